/*
 * Exposes kiosk setup details as static properties, most of which re-read their source through
 * HelperMethods on every get. The sources are values under one registry setup key, XML version and
 * store configuration files, and a properties file. Missing files, keys or nodes usually reach
 * callers as HelperMethods' message strings, such as "File not found", in place of values. The
 * static constructor creates the three nested info objects and lists the archive folder's .zip
 * files once; that list isn't refreshed afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using Microsoft.Win32;

namespace MasterInfo
{
    /// <summary>
    /// Nothing is cached except KioskArchiveList, so two reads of the same property can differ if
    /// the files or registry change in between.
    /// </summary>
    public static class IXVONOMasterDetails
    {
        /// <summary>
        /// These are shared instances. The nested classes' getters reach their file paths through
        /// Minilab and StoreConfigurationInfo, so replacing these fields changes which file every
        /// instance reads.
        /// </summary>
        public static DeploymentInfo DeployInfo;
        public static MinilabInfo Minilab;
        public static StoreConfiguration StoreConfigurationInfo;
        /// <summary>
        /// Folder scanned once, by GetKioskArchive during type initialization.
        /// </summary>
        private static DirectoryInfo KioskArchivePath;

        /// <summary>
        /// Runs once, before the first use of any static member. GetInfo must come after
        /// KioskArchivePath is set because it scans that folder.
        /// </summary>
        static IXVONOMasterDetails()
        {
            DeployInfo = new DeploymentInfo();
            Minilab = new MinilabInfo();
            StoreConfigurationInfo = new StoreConfiguration();
            KioskArchivePath = new DirectoryInfo(@"d:\KioskArchive");
            GetInfo();
        }

        #region General Info
        public static string DeployedOnDate
        {
            get
            {
                // Read from the 64-bit view; a missing key or value gives a CheckRegKey message
                // such as "Key not found" instead of a date.
                return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "DeployedOnDate");
            }
        }
        public static string MasterRevision
        {
            get
            {
                // Finds the first line containing "version" in any case and returns the text after
                // its first "=", e.g. "version=4.2" gives "4.2". An earlier line such as
                // "subversion=1" would win instead.
                return HelperMethods.ParseInIFile("version", "=", @"c:\dnppia\master.properties");
            }
        }
        public static string KioskVersion
        {
            get
            {
                // The relative query is evaluated from the document root and returns the text of
                // the first wag_sw element under system_version.
                return HelperMethods.GetXmlValue(@"d:\system_version.xml", "system_version/wag_sw");
            }
        }
        public static string TemplateVersion
        {
            get
            {
                return HelperMethods.GetXmlValue(@"d:\system_version.xml", "system_version/template");
            }
        }
        public static string LicensedContentVersion
        {
            get
            {
                return HelperMethods.GetXmlValue(@"d:\licensed_content_version.xml", "system_version/licensed_content_version");
            }
        }
        public static string KioskUpdateConfigVersion
        {
            get
            {
                // GetXmlAttributeValue has no catch, so a malformed update config throws from this
                // getter instead of returning a message.
                return HelperMethods.GetXmlAttributeValue(@"C:\torranor\apps\autoupdate\Kiosk_Update_Config.xml", "/updates/version_info", "version");
            }
        }
        /// <summary>
        /// Filled by the static constructor with the archive folder's top-level .zip files; the
        /// public setter lets callers replace it.
        /// </summary>
        public static List<FileInfo> KioskArchiveList { get; set; }
        #endregion


        #region Deployment Info
        /// <summary>
        /// Contains boolean set by the Kiosk install.
        /// </summary>
        public class DeploymentInfo
        {
            #region Properties
            /// <summary>
            /// Every DeploymentInfo getter reads a value of the same setup key through CheckRegKey.
            /// Values come back as stored text, not parsed into booleans, so callers compare
            /// strings.
            /// </summary>
            public string Automan
            {
                get
                {
                    return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "Automan");
                }
            }
            public string TemplateLoad
            {
                get
                {
                    return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "TemplateLoad");
                }
            }
            public string ConfigScript
            {
                get
                {
                    // The value name includes the ".bat" extension, unlike the other names read in
                    // this class.
                    return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "Config.bat");
                }
            }
            public string Security
            {
                get
                {
                    return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "Security");
                }
            }
            public string SSH
            {
                get
                {
                    return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "SSH");
                }
            }
            public string Autologon
            {
                get
                {
                    // The value name "AutoLogon" differs from the property only in case; registry
                    // value names are case-insensitive.
                    return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "AutoLogon");
                }
            }
            public string McAfee
            {
                get
                {
                    return HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, "SOFTWARE\\IXVONO\\KioskSetup", "McAfee");
                }
            }
            #endregion
        }
        #endregion

        #region Minilab Info
        /// <summary>
        /// Contains the version xml file information.
        /// </summary>
        public class MinilabInfo
        {
            /// <summary>
            /// The getters below don't read this field. They read the File of the shared
            /// IXVONOMasterDetails.Minilab instance, so changing File on another MinilabInfo
            /// doesn't change what its properties return.
            /// </summary>
            public FileInfo File = new FileInfo(@"C:\Torranor\Reporting\SingleVersionInfo\version.xml");

            #region Properties
            public string Model
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.Minilab.File.FullName, "/Kiosk/minilab/model");
                }
            }
            public string Phaser
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.Minilab.File.FullName, "/Kiosk/minilab/phaser");
                }
            }
            public string PosterPrinter
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.Minilab.File.FullName, "/Kiosk/minilab/poster_printer");
                }
            }
            public string Firmware
            {
                get
                {
                    // firmware_version sits directly under Kiosk, not under minilab.
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.Minilab.File.FullName, "/Kiosk/firmware_version");
                }
            }
            #endregion
        }
        #endregion

        #region Store Configuration
        /// <summary>
        /// Contains the storeconfiguration xml file information. Generated by the install to d:\storeconfiguration.xml
        /// </summary>
        public class StoreConfiguration
        {
            /// <summary>
            /// As in MinilabInfo, the getters read the shared StoreConfigurationInfo.File, not this
            /// instance's field.
            /// </summary>
            public FileInfo File = new FileInfo(@"d:\storeconfiguration.xml");

            #region Parsed Store Information
            public string StoreNumber
            {
                get
                {
                    // Each store getter reloads and parses the whole file, so reading many fields
                    // parses it once per field.
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/store_number");
                }
            }
            public string Address1
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/street_address_1");
                }
            }
            public string Address2
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/street_address_2");
                }
            }
            public string StoreName
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/store_name");
                }
            }
            public string City
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/city");
                }
            }
            /// <summary>
            /// When the file lacks one of the county, state, postal or zip elements, its getter
            /// returns "Query not valid" rather than an empty string.
            /// </summary>
            public string County_UK
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/county");
                }
            }
            public string State_US
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/state");
                }
            }
            public string PostalCode_UK
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/postal_code");
                }
            }
            public string ZipCode_US
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/zip_code");
                }
            }
            public string Country
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/country");
                }
            }
            public string Minilab
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/minilab");
                }
            }
            public string PhoneNumber
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/phone_number");
                }
            }
            public string PcPlusIP
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/pc_plus_ip");
                }
            }
            public string KioskIP
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/kiosk_ip");
                }
            }
            public string KioskNumber
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/kiosk_number");
                }
            }
            public string StoreDefaultGateway
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/store_defaultgateway");
                }
            }
            public string ComputerName
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/computername");
                }
            }
            public string FujiIP
            {
                get
                {
                    // XPath names are case-sensitive, so the element must be spelled fuji_IP in
                    // the file.
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/fuji_IP");
                }
            }
            public string LocalRegion
            {
                get
                {
                    return HelperMethods.GetXmlValue(IXVONOMasterDetails.StoreConfigurationInfo.File.FullName, "/store_details/local_region");
                }
            }
            #endregion
        }
        #endregion

        #region Methodology
        /// <summary>
        /// Only the archive scan runs at initialization; every other value is read when its getter
        /// is called.
        /// </summary>
        private static void GetInfo()
        {
            GetKioskArchive();
        }  
        private static void GetKioskArchive()
        {
            // A new empty list is created even when the folder is missing, so KioskArchiveList
            // isn't null after initialization unless a caller sets it so.
            KioskArchiveList = new List<FileInfo>();
            if (KioskArchivePath.Exists)
            {
                // Subfolders are not searched, and the files keep the order the file system
                // returns them in, with no sorting.
                FileInfo[] files = KioskArchivePath.GetFiles("*.zip", SearchOption.TopDirectoryOnly);
                foreach (FileInfo file in files)
                {
                    KioskArchiveList.Add(file);
                }
            }
        }
        #endregion
    }
}
