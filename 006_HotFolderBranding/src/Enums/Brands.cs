/*
 * Brands selectable in Branding.json; their names become resource key prefixes.
 */
namespace HotFolder.Branding.Enums
{
    public enum Brands
    {
        Default = 0,
        IAM = 1,
        PIE = 2
    }
}
