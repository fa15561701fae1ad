/*
 * Gathers facts about an installed application into static members: file versions, firmware
 * settings, input-device configuration and the disk space used by four content directories. The
 * static constructor fills the settings, input-device data and space totals once, on first use of
 * the class. In contrast, the version, pricing and promotion properties read their files again on
 * every get. The nested classes only carry data, and the private Get and Add methods fill them
 * from XML and the file system.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MasterInfo
{
    public static class TomoProperties
    {
        /// <summary>
        /// Content, Calendars, Borders and Gifting each pair a fixed directory with a SpaceUsed
        /// total in whole megabytes. GetSpace fills that total; a fresh instance holds 0 until
        /// then.
        /// </summary>
        public class Content
        {
            public long SpaceUsed { get; set; }
            public DirectoryInfo Path = new DirectoryInfo("c:\\ZENRITIA\\Content");
        }
        public class Calendars
        {
            public long SpaceUsed { get; set; }
            public DirectoryInfo Path = new DirectoryInfo("c:\\ZENRITIA\\Tomo\\Calendars");
        }
        public class Borders
        {
            public long SpaceUsed { get; set; }
            public DirectoryInfo Path = new DirectoryInfo("c:\\ZENRITIA\\Tomo\\Borders\\Default");
        }
        public class Gifting
        {
            public long SpaceUsed { get; set; }
            public DirectoryInfo Path = new DirectoryInfo("c:\\ZENRITIA\\Tomo\\Gifting");
        }
        /// <summary>
        /// Every value here is kept as the string read from the XML. Nothing is parsed into numbers
        /// or booleans, so callers must interpret the text themselves.
        /// </summary>
        public class InputDevices
        {
            public class SocialMedia
            {
                public string Name { get; set; }
                public string Enabled { get; set; }
                public string FriendsEnabled { get; set; }
                public string AuthenticationMethod { get; set; }
                public string ClientID { get; set; }
            }
            public class Scanner
            {
                public string TwainName { get; set; }
                public string ICM { get; set; }
                public string ShowUI { get; set; }
                public string StraightCall { get; set; }
                public string CropAfterScan { get; set; }
                public class Offsets
                {
                    public string Left { get; set; }
                    public string Top { get; set; }
                }
                /// <summary>
                /// Created with the Scanner, so OffSets is never null even when no scanner entry
                /// exists.
                /// </summary>
                public Offsets OffSets = new Offsets();
            }
            public class DigitalMediaExcludeDirs
            {
                public string Directory { get; set; }
            }
            public class AllowedFileTypes
            {
                public string FileExtension { get; set; }
                /// <summary>
                /// The numeric values are Video = 0 and Image = 1, but the XML type attribute uses
                /// "0" for image and "1" for video. Map only through the string comparisons in
                /// GetInputDeviceInfo and never by casting a number to this enum.
                /// </summary>
                public enum FileType
                {
                    Video,
                    Image,
                    NotSupported
                }
                public FileType Type { get; set; }
            }
            public List<SocialMedia> SocialMediaList = new List<SocialMedia>();
            public Scanner ScannerInfo = new Scanner();
            public List<DigitalMediaExcludeDirs> DigitalMediaExcludeList = new List<DigitalMediaExcludeDirs>();
            public List<AllowedFileTypes> AllowedFileTypesList = new List<AllowedFileTypes>();
        }
        /// <summary>
        /// Each property asks HelperMethods.GetExeVersion for a library's version at the moment of
        /// the get. Nothing is stored, so a file replaced on disk shows its new version on the next
        /// read.
        /// </summary>
        public class WebProviders
        {
            public string WebProvidersVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders.dll"); }
            }
            public string WebFacebookVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders\WebFacebook.dll"); }
            }
            public string WebFlikrVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders\WebFlikr.dll"); }
            }
            public string WebInstagramVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders\WebInstagram.dll"); }
            }
            public string WebLifePicsVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders\WebLifepics.dll"); }
            }
            public string WebPicasaVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders\WebPicasa.dll"); }
            }
            public string WebSmugmugVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders\WebSmugmug.dll"); }
            }
            public string WebTorranorVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\WebProviders\WebTorranor.dll"); }
            }
            public string SecurityVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\Security.dll"); }
            }
            public string LoginProcessVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\LoginProcess.dll"); }
            }
            public string LoginProcessResultVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\LoginProcessResult.dll"); }
            }
            public string OAuth2LoginVersion
            {
                get { return HelperMethods.GetExeVersion(@"c:\ZENRITIA\Tomo\OAuth2Login.dll"); }
            }
        }
        public class Pricing
        {
            public FileInfo PricingXml = new FileInfo(@"c:\Torranor\Pricing\Pricing.xml");
            /// <summary>
            /// Runs an XPath lookup on the pricing file each time it is read.
            /// </summary>
            public string Version
            {
                get { return HelperMethods.GetXmlValue(PricingXml.FullName, "/products/version"); }
            }
            public string LastWriteTime
            {
                get
                {
                    if (PricingXml.Exists)
                        return File.GetLastWriteTime(PricingXml.FullName).ToString();
                    else return "File not found";
                }
            }
            public string FileSize
            {
                get
                {
                    // Length is divided by 1024 with integer division and truncates to whole
                    // kilobytes, e.g. 2047 bytes gives "1" and any file under 1024 bytes gives
                    // "0".
                    if (PricingXml.Exists)
                        return (PricingXml.Length / 1024).ToString();
                    else return "File not Found";
                }
            }
        }
        public class Promotions
        {
            public FileInfo PromotionsXml = new FileInfo(@"c:\Torranor\Pricing\Promotions.xml");
            /// <summary>
            /// Version and DoCoupon are attributes of the root kioskCoupon element and are read
            /// from the file on every get.
            /// </summary>
            public string Version
            {
                get { return HelperMethods.GetXmlAttributeValue(PromotionsXml.FullName, "/kioskCoupon", "version"); }
            }
            public string DoCoupon
            {
                get { return HelperMethods.GetXmlAttributeValue(PromotionsXml.FullName, "/kioskCoupon", "do_coupon"); }
            }
            public string LastWriteTime
            {
                get
                {
                    if (PromotionsXml.Exists)
                        return File.GetLastWriteTime(PromotionsXml.FullName).ToString();
                    else return "File not found";
                }
            }
            public string FileSize
            {
                get
                {
                    if (PromotionsXml.Exists)
                        return (PromotionsXml.Length / 1024).ToString();
                    else return "File not Found";
                }
            }
        }
        
        /// <summary>
        /// GetFwSettings replaces this empty dictionary with the collection built from the settings
        /// file's child elements.
        /// </summary>
        public static SortedDictionary<string, string> Fw_Settings = new SortedDictionary<string, string>();
        /// <summary>
        /// Field initializers run before the static constructor body, so these instances already
        /// exist when GetInfo runs.
        /// </summary>
        public static WebProviders WebProvidersInfo = new WebProviders();
        public static Pricing PricingInfo = new Pricing();
        public static Promotions PromotionsInfo = new Promotions();

        /// <summary>
        /// Like the WebProviders versions, these read the file on every get and are not stored.
        /// </summary>
        public static string TomoVersion
        {
            get { return HelperMethods.GetExeVersion(@"c:\zenritia\tomo\tomo.exe"); }
        }
        public static string PcpDllVersion
        {
            get { return HelperMethods.GetExeVersion(@"c:\zenritia\tomo\pcp.dll"); }
        }
        public static string LeadToolsVersion
        {
            get { return HelperMethods.GetExeVersion(@"c:\zenritia\tomo\LeadTools.dll"); }
        }
        public static string DNPWPDVersion
        {
            get { return HelperMethods.GetExeVersion(@"c:\zenritia\tomo\DNPWPD.dll"); }
        }
        /// <summary>
        /// These four are assigned only inside GetSpace, during the static constructor.
        /// </summary>
        public static Content ContentInfo { get; set; }
        public static Calendars CalendarInfo { get; set; }
        public static Borders BordersInfo { get; set; }
        public static Gifting GiftingInfo { get; set; }
        public static InputDevices InputDeviceInfo { get; set; }
        /// <summary>
        /// Set by its initializer before the static constructor body runs, so GetInputDeviceInfo
        /// can rely on it.
        /// </summary>
        private static FileInfo InputDevicesPath = new FileInfo(@"c:\ZENRITIA\Tomo\Res\InputDevices.xml");

        /// <summary>
        /// Runs once, before the first access to any static member. If anything in GetInfo throws,
        /// the type fails to initialize and every later access throws TypeInitializationException.
        /// </summary>
        static TomoProperties() // THIS CLASS CONSTRUCTOR
        {
            GetInfo();
        }
        /// <summary>
        /// Each space step builds a new instance and passes it to GetSpace, which publishes it
        /// through the matching static property and fills its total.
        /// </summary>
        private static void GetInfo()
        {
            GetFwSettings();
            GetInputDeviceInfo();
            
            Content content = new Content();
            GetSpace(content);

            Calendars calendar = new Calendars();
            GetSpace(calendar);

            Borders borders = new Borders();
            GetSpace(borders);

            Gifting gifting = new Gifting();
            GetSpace(gifting);
        }
        private static void GetFwSettings()
        {
            Fw_Settings = HelperMethods.XmlCollection(@"c:\zenritia\tomo\res\fw_settings.xml", "/settings/*");
        }
        /// <summary>
        /// Picks the branch with type tests. An object of any other type matches no branch and
        /// changes nothing.
        /// </summary>
        private static void GetSpace(object classname)
        {
            if (classname is Content)
            {
                ContentInfo = (Content)classname;
                ContentInfo.SpaceUsed = CalculateSpaceUsed(ContentInfo.Path);
            }
            if (classname is Calendars)
            {
                CalendarInfo = (Calendars)classname;
                CalendarInfo.SpaceUsed = CalculateSpaceUsed(CalendarInfo.Path);
            }
            if (classname is Borders)
            {
                BordersInfo = (Borders)classname;
                BordersInfo.SpaceUsed = CalculateSpaceUsed(BordersInfo.Path);
            }
            if (classname is Gifting)
            {
                GiftingInfo = (Gifting)classname;
                GiftingInfo.SpaceUsed = CalculateSpaceUsed(GiftingInfo.Path);
            }
        }
        /// <summary>
        /// Adds the length of every file under the directory, including subfolders, then converts
        /// to whole megabytes. Any exception, such as a missing directory or a denied subfolder,
        /// makes the whole result 0.
        /// </summary>
        private static long CalculateSpaceUsed(DirectoryInfo dir)
        {
            long totalSize = 0;
            try
            {
                foreach (var fileIN in dir.GetFiles("*.*", SearchOption.AllDirectories))
                {
                    totalSize = totalSize + fileIN.Length;
                }
                // Two integer divisions truncate, e.g. 5,000,000 bytes gives 4882 KB and then 4
                // MB.
                return totalSize / 1024 / 1024;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        private static void GetInputDeviceInfo()
        {
            // Must be created first because AddSocialMediaItem and AddAllowedFileType append to
            // its lists.
            InputDeviceInfo = new InputDevices();

            var list = HelperMethods.XPathNavigatorCollection(InputDevicesPath.FullName, "/InputDevices/Device[Type='WebMedia']");
            // Each WebMedia device adds one SocialMedia entry, in document order. Its SubType
            // becomes the entry's Name.
            foreach (var nav in list)
            {
                string subType = HelperMethods.GetXmlValueFromNavCollection(nav, "SubType");
                string enabled = HelperMethods.GetXmlValueFromNavCollection(nav, "Enabled");
                string friends = HelperMethods.GetXmlValueFromNavCollection(nav, "Enabled", "Friends");
                string auth = HelperMethods.GetXmlValueFromNavCollection(nav, "AuthenticationMethod");
                string clientID = HelperMethods.GetXmlValueFromNavCollection(nav, "ClientID");
                AddSocialMediaItem(subType, enabled, friends, auth, clientID);
            }
            list.Clear();
            list = HelperMethods.XPathNavigatorCollection(InputDevicesPath.FullName, "/InputDevices/Device[Type='FlatbedScanner']");
            // Only the first FlatbedScanner device is read. With none, the ScannerInfo strings
            // stay null.
            if (list.Count != 0)
            {
                InputDeviceInfo.ScannerInfo.TwainName = HelperMethods.GetXmlValueFromNavCollection(list[0], "TwainName");
                InputDeviceInfo.ScannerInfo.ShowUI = HelperMethods.GetXmlValueFromNavCollection(list[0], "ShowUI");
                InputDeviceInfo.ScannerInfo.ICM = HelperMethods.GetXmlValueFromNavCollection(list[0], "ICM");
                InputDeviceInfo.ScannerInfo.StraightCall = HelperMethods.GetXmlValueFromNavCollection(list[0], "StraightCall");
                InputDeviceInfo.ScannerInfo.CropAfterScan = HelperMethods.GetXmlValueFromNavCollection(list[0], "CropAfterScan");
                InputDeviceInfo.ScannerInfo.OffSets.Left = HelperMethods.GetXmlValueFromNavCollection(list[0], "Offsets/Left");
                InputDeviceInfo.ScannerInfo.OffSets.Top = HelperMethods.GetXmlValueFromNavCollection(list[0], "Offsets/Top");
            }
            list.Clear();
            list = HelperMethods.XPathNavigatorCollection(InputDevicesPath.FullName, "/InputDevices/Device[Type='DigitalMedia']/ExcludeDirectories/Path");
            foreach (var nav in list)
            {

                InputDevices.DigitalMediaExcludeDirs item = new InputDevices.DigitalMediaExcludeDirs();
                // InnerXml returns the escaped form of the text, so a character such as & appears
                // as &amp; in the stored directory.
                item.Directory = nav.InnerXml;
                InputDeviceInfo.DigitalMediaExcludeList.Add(item);
            }
            list.Clear();
            list = HelperMethods.XPathNavigatorCollection(InputDevicesPath.FullName, "/InputDevices/AllowedFileTypes/*");
            foreach (var nav in list)
            {
                string fileExtention = nav.InnerXml;
                // GetAttribute returns an empty string when the attribute is absent, which falls
                // through to NotSupported.
                string stype = nav.GetAttribute("type", "");
                InputDevices.AllowedFileTypes.FileType type;
                // For example, type="0" gives Image, type="1" gives Video, and "2" or a missing
                // attribute gives NotSupported.
                if (stype == "0")
                    type = InputDevices.AllowedFileTypes.FileType.Image;
                else if (stype == "1")
                    type = InputDevices.AllowedFileTypes.FileType.Video;
                else
                    type = InputDevices.AllowedFileTypes.FileType.NotSupported;
                AddAllowedFileType(fileExtention, type);
            }
        }
        private static void AddAllowedFileType(string fileExtention, InputDevices.AllowedFileTypes.FileType type)
        {
            InputDevices.AllowedFileTypes item = new InputDevices.AllowedFileTypes()
            {
                FileExtension = fileExtention,
                Type = type
            };
            InputDeviceInfo.AllowedFileTypesList.Add(item);
        }
        private static void AddSocialMediaItem(string name, string enabled, string friends, string auth, string clientID)
        {
            InputDevices.SocialMedia item = new InputDevices.SocialMedia()
            {
                Name = name,
                Enabled = enabled,
                FriendsEnabled = friends,
                AuthenticationMethod = auth,
                ClientID = clientID
            };
            InputDeviceInfo.SocialMediaList.Add(item);
        }
    }
}
