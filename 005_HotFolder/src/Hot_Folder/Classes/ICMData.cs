/*
 * Computes a shortened label for a colour-profile file name so that long names fit in the
 * interface, while keeping the start, the last two characters of the stem and the extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using HotPrints.Classes.Printers.Definitions;

namespace Hot_Folder.Classes
{
    public class ICMData
    {
        public string ProfileDate { get; set; }
        public string Description { get; set; }
        public string Name        { get; set; }

        public string DisplayName
        {
            get
            {
                // Names of 22 or more characters are cut, for example
                // "ColorProfileGlossyPaper.icc" (27) becomes "ColorProfileGlo" + "..." + "er" +
                // ".icc"; shorter, null or empty names are returned unchanged.
                if( string.IsNullOrEmpty(Name) == false  &&  Name.Length > 21 )
                {
                    String strFilename = Path.GetFileNameWithoutExtension(Name);
                    strFilename = strFilename.Remove(0, strFilename.Length  - 2);

                    return Name.Remove(15) + "..." + strFilename + Path.GetExtension(Name);
                }

                return Name;
            }
        }
    }
}
