/*
 * Lists three media classes numbered 1 to 3, so the default value 0 matches no member.
 */
using Hot_Folder.Classes.Printers.Definitions;

namespace Hot_Folder.Classes.Printers.Definitions
{
    public enum MediaClasses
    {
        SD = 1,
        PD = 2,
        PP = 3
    }
}
