/*
 * Shape of Branding.json, deserialized once when the brand manager starts.
 */
using HotFolder.Branding.Enums;

namespace HotFolder.Branding.Models
{
    internal class BrandingModel
    {
        public Brands Brand { get; set; }
    }
}
