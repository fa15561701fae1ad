/*
 * Turns the printer list in an XML settings file into observable items, one for each enabled
 * printer whose profile folder exists under ./DLL/ICM/, each holding the .icc and .icm files found
 * there and a selected profile. The settings are deserialized lazily into a static field shared by
 * every instance and by the static helpers, so Load, GetDefaultICMFile and SaveICMConfigurations
 * all read and write the same object. Load relies on GetDefaultICMFile to choose which profile
 * starts selected, falling back to the first file found.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using HotPrints.Classes.Printers.Definitions;
using HotFolderPrint.Commons;

namespace Hot_Folder.Classes
{
    class ICMManager : ThreadSafeObservableCollection<ICMItem>
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Relative path, so it resolves against the process's current working directory rather
        /// than the executable's folder.
        /// </summary>
        private static string     m_strFilename = @"./Res/ICMConfigurations.xml";
        /// <summary>
        /// Stays null until a deserialization succeeds; a failed load leaves it null, so the next
        /// Load or GetDefaultICMFile call tries to read the file again.
        /// </summary>
        private static ICMConfigurations m_icmconfigurations;

        public void Load()
        {
            // Clearing first lets Load be called again to rebuild the whole list from disk instead
            // of appending duplicates.
            this.Clear();

            ICMItem icmItem;
            string[] currdirs;

            string currfoldername;
            string fileExtension;
            bool blDefIcmFound = false;

            if( m_icmconfigurations == null )
                LoadICMConfigurations();

            if( m_icmconfigurations != null &&
                m_icmconfigurations.Printer != null )
            {
                currdirs = Directory.GetDirectories("./DLL/ICM/");

                foreach( ICMConfigurationsPrinter printer in m_icmconfigurations.Printer )
                {
                    if( printer.Enabled )
                    {
                        foreach( string currdir in currdirs )
                        {
                            currfoldername = Path.GetFileName(currdir);

                            // Folder names are compared case-insensitively, so a configured "DS80"
                            // matches a directory named "ds80".
                            if( printer.ICMFolder.ToLower() == currfoldername.ToLower() )
                            {
                                icmItem = new ICMItem();
                                icmItem.CurrentICMConfigurationsPrinter = printer;
                                icmItem.ListICMData = new ThreadSafeObservableCollection<ICMData>();

                                foreach( string currfile in Directory.GetFiles(currdir) )
                                {
                                    fileExtension = Path.GetExtension(currfile).ToLower();

                                    if( fileExtension == ".icc" || fileExtension == ".icm" )
                                    {
                                        icmItem.AddProfile(currfile, false);
                                    }
                                }

                                // The variable now holds the default profile's file name, not a
                                // folder; the lookup takes the first configuration entry with the
                                // same printer type and PurePremium value, which need not be this
                                // printer entry.
                                currfoldername = GetDefaultICMFile((PrinterTypes)printer.PrinterTypes, printer.PurePremium);
                                blDefIcmFound = false;

                                if( string.IsNullOrEmpty(currfoldername) == false)
                                {
                                    foreach( var item in icmItem.ListICMData )
                                    {
                                        // Exact, case-sensitive comparison between the listed
                                        // profile name and the configured DefaultICM value.
                                        if( item.Name == currfoldername )
                                        {
                                            icmItem.CurrentICMData = item;
                                            blDefIcmFound          = true;
                                            break;
                                        }
                                    }
                                }

                                // When no default is configured or the configured file is absent,
                                // the first profile found becomes current; with no profiles at
                                // all, CurrentICMData is left unassigned.
                                if( blDefIcmFound == false )
                                {
                                    if( icmItem.ListICMData.Count > 0 )
                                        icmItem.CurrentICMData = icmItem.ListICMData[0];
                                }

                                this.Add(icmItem);

                                // Each enabled printer produces at most one item, taken from the
                                // first matching directory.
                                break;
                            }
                        }
                    }
                }
            }
        }

#region Static functions

        /// <summary>
        /// Replaces the cached settings with the file's contents; any read or parse exception is
        /// logged and swallowed, leaving the previous value in place.
        /// </summary>
        public static void LoadICMConfigurations()
        {
            // load the data from the file
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ICMConfigurations));

                using( StreamReader sr = new StreamReader( m_strFilename ) )
                {
                    m_icmconfigurations = (ICMConfigurations)serializer.Deserialize(sr);
                    sr.Close();
                }
            }
            catch( Exception ex )
            {
                log.Error("ICMManger::SaveICMConfigurations() failed to load the configurations. Exception: ", ex);
            }
        }

        /// <summary>
        /// Does nothing until settings have been loaded, then overwrites the XML file with the
        /// cached object.
        /// </summary>
        public static void SaveICMConfigurations()
        {
            if( m_icmconfigurations == null )
                return;

            // Save the data to the file
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ICMConfigurations));

                using( StreamWriter sw = new StreamWriter( m_strFilename ) )
                {
                    serializer.Serialize( sw, m_icmconfigurations );
                    sw.Close();
                }
            }
            catch( Exception ex )
            {
                log.Error("ICMManger::SaveICMConfigurations() failed to save the configurations. Exception: ", ex);
            }
        }
        

        /// <summary>
        /// Returns an empty string when the settings cannot be loaded or no entry matches; with
        /// a_blFullPath, ICMFolder "X" and DefaultICM "Y.icc" give "./DLL/ICM/X/Y.icc".
        /// </summary>
        public static string GetDefaultICMFile(PrinterTypes a_printertype, bool a_blPurePremium, bool a_blFullPath = false)
        {
            string strFound = "";

            if( m_icmconfigurations == null )
                LoadICMConfigurations();

            if( m_icmconfigurations != null &&
                m_icmconfigurations.Printer != null )
            {
                PrinterTypes printertype;

                foreach( ICMConfigurationsPrinter printer in m_icmconfigurations.Printer )
                {
                    printertype = (PrinterTypes)printer.PrinterTypes;

                    if( printertype == a_printertype ||
                        (printertype == PrinterTypes.DS80 && a_printertype == PrinterTypes.DS80D) )  // the DS80D using the DS80 moduels
                    {
                        // PurePremiumSpecified is not consulted, so an entry whose XML omits
                        // PurePremium deserializes as false and matches only non-premium requests.
                        if( printer.PurePremium == a_blPurePremium )
                        {
                            if( a_blFullPath )
                                strFound = @"./DLL/ICM/" +  printer.ICMFolder + @"/" + printer.DefaultICM;
                            else
                                strFound = printer.DefaultICM;
                            // The first matching entry wins; later entries for the same type are
                            // ignored.
                            break;
                        }
                    }
                }
            }

            return strFound;
        }

#endregion
    }
}
