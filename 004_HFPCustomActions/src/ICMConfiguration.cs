/*
 * Copies each printer's DefaultICM value from an older ICMConfigurations XML file into a newer
 * one. A ReplayICMValue overload fixes the two file paths, then calls CaptureSettings, which reads
 * each child of ICMConfigurations in the original file into OriginalPrinters keyed by its
 * ICMFolder text. It then calls ReplaySettings, which loads the upgraded file, writes each
 * captured DefaultICM into Printer elements with the same ICMFolder, and saves it. Every step logs
 * to Messages, and failures come back as a false return rather than as an exception.
 */
using MasterInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace HFPCustomActions
{
    public class ICMConfiguration
    {
        /// <summary>
        /// Expression-bodied, so the version is read from the executable again on every access.
        /// </summary>
        public string HFPVersion => HelperMethods.GetExeVersion(@"c:\IXVONO\Hot Folder\Hot Folder.exe");

        /// <summary>
        /// Default paths for the parameterless overload; the two-argument overload overwrites both
        /// fields, so later parameterless calls reuse the last files passed in.
        /// </summary>
        private FileInfo OriginalFile = new FileInfo(@"C:\IXVONO\HFPStaging\ICMConfigurations.xml");
        private FileInfo UpgradedFile = new FileInfo(@"C:\IXVONO\Hot Folder\Res\ICMConfigurations.xml");
        public List<XPathNavigator> OriginalPrinterList = new List<XPathNavigator>();
        /// <summary>
        /// ICMFolder text mapped to element name and inner XML for every descendant element of that
        /// printer; after capture, only printers that had a DefaultICM remain.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> OriginalPrinters = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Keys give log order; see Message for how collisions are resolved.
        /// </summary>
        public SortedDictionary<int, string> Messages = new SortedDictionary<int, string>();

        public ICMConfiguration()
        {
        }

        /// <summary>
        /// Using default values of OriginalFile and UpgradedFile attributes
        /// </summary>
        /// <returns>True if replay was successful</returns>
        public Boolean ReplayICMValue()
        {
            try
            {
                Message(0, string.Format("Original File : {0}", OriginalFile.FullName));
                Message(0, string.Format("Upgraded File : {0}", UpgradedFile.FullName));

                // Capture must run first, because ReplaySettings only works from what
                // CaptureSettings put into OriginalPrinters.
                if (!CaptureSettings())
                {
                    Message(0, string.Format("There was a problem capturing the settings of {0}", OriginalFile.FullName));
                    return false;
                }

                if (!ReplaySettings())
                {
                    Message(0, string.Format("There was a problem replaying the settings to {0}", UpgradedFile.FullName));
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Message(0, string.Format("Exception error in ReplayICMValue : {0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Receives values of OriginalFile and UpgradedFile attributes directly
        /// </summary>
        /// <param name="OriginalXmlFile">The XML file containing the original printer configs</param>
        /// <param name="UpgradedXmlFile">The XML file to receive the printer configs from original printer configs</param>
        public Boolean ReplayICMValue(FileInfo OriginalXmlFile, FileInfo UpgradedXmlFile)
        {
            try
            {
                OriginalFile = OriginalXmlFile;
                UpgradedFile = UpgradedXmlFile;

                Message(0, string.Format("Original File : {0}", OriginalFile.FullName));
                Message(0, string.Format("Upgraded File : {0}", UpgradedFile.FullName));

                if (!CaptureSettings())
                {
                    Message(0, string.Format("There was a problem capturing the settings of {0}", OriginalFile.FullName));
                    return false;
                }

                if (!ReplaySettings())
                {
                    Message(0, string.Format("There was a problem replaying the settings to {0}", UpgradedFile.FullName));
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Message(0, string.Format("Exception error in ReplayICMValue : {0}", ex.Message));
                return false;
            }
        }

        private bool CaptureSettings()
        {
            try
            {
                if (!OriginalFile.Exists)
                {
                    Message(0, string.Format("{0} did not exist. Aborting.", OriginalFile.FullName));
                    return false;
                }

                // Cleared so a second replay on the same instance does not carry printers over
                // from an earlier file.
                OriginalPrinterList = HelperMethods.XPathNavigatorCollection(OriginalFile.FullName, "ICMConfigurations/*");
                OriginalPrinters.Clear();

                foreach (XPathNavigator Printer in OriginalPrinterList)
                {
                    XPathNodeIterator ICMFolderIterator = Printer.Select("ICMFolder");
                    string PrinterID = String.Empty;
                    // If a printer has several ICMFolder elements, the last one wins.
                    while (ICMFolderIterator.MoveNext())
                    {
                        PrinterID = ICMFolderIterator.Current.InnerXml;
                    }

                    // One printer without an ICMFolder aborts the whole capture, even if other
                    // printers were fine.
                    if (string.IsNullOrEmpty(PrinterID))
                    {
                        Message(0, string.Format("PrinterName was not found"));
                        return false;
                    }

                    Message(0, string.Format("A setting for printer {0} was found", PrinterID));
                    Dictionary<string, string> Settings = new Dictionary<string, string>();
                    // Indexer assignment means a later printer with the same ICMFolder replaces
                    // the earlier one's settings.
                    OriginalPrinters[PrinterID] = Settings;

                    // Includes every descendant element but not the printer element itself, so
                    // ICMFolder is stored too. Dictionary.Add throws on a repeated element name,
                    // and the catch below turns that into a failed capture.
                    XPathNodeIterator PrinterIterator = Printer.SelectDescendants(XPathNodeType.Element, false);
                    while (PrinterIterator.MoveNext())
                    {
                        OriginalPrinters[PrinterID].Add(PrinterIterator.Current.Name, PrinterIterator.Current.InnerXml);
                    }

                    // Settings is the same object stored in OriginalPrinters, so this checks what
                    // the loop just filled.
                    if (!Settings.ContainsKey("DefaultICM"))
                    {
                        Message(0, string.Format("The original file for printer {0} had no DefaultICM to replay", PrinterID));
                        OriginalPrinters.Remove(PrinterID);
                        continue;
                    }

                    Message(0, string.Format("The original file for printer {0} contained {1} printer settings. DefaultICM was {2}", PrinterID, OriginalPrinters[PrinterID].Count, OriginalPrinters[PrinterID]["DefaultICM"]));
                }

                return true;
            }
            catch (Exception ex)
            {
                Message(0, string.Format("Exception error in CaptureSettings : {0}", ex.Message));
                return false;
            }
        }

        private bool ReplaySettings()
        {
            try
            {
                XmlDocument NewFileXmlDocument = new XmlDocument();
                NewFileXmlDocument.Load(UpgradedFile.FullName);

                foreach (KeyValuePair<string, Dictionary<string, string>> OriginalPrinter in OriginalPrinters)
                {
                    string PrinterID = OriginalPrinter.Key;

                    // XPathLiteral quotes the ID so apostrophes or double quotes in it cannot
                    // break the expression. Only elements named Printer match here, while capture
                    // accepted any child element name.
                    XPathNodeIterator PrinterIterator = NewFileXmlDocument.CreateNavigator().Select("ICMConfigurations/Printer[ICMFolder=" + XPathLiteral(PrinterID) + "]");

                    while (PrinterIterator.MoveNext())
                    {
                        Message(0, string.Format("A setting to replay for printer {0} was found", PrinterID));

                        XPathNodeIterator PrinterDescendantIterator = PrinterIterator.Current.CreateNavigator().Select("DefaultICM");
                        // A matching printer with no DefaultICM in the upgraded file is left
                        // unchanged; only its first DefaultICM is set.
                        if (!PrinterDescendantIterator.MoveNext())
                        {
                            continue;
                        }
                        // The value was captured as InnerXml and is written back as InnerXml, so
                        // any markup inside it is carried over as markup.
                        PrinterDescendantIterator.Current.InnerXml = OriginalPrinters[PrinterID]["DefaultICM"];

                        Message(0, string.Format("[{0}] Replaying {1} = {2}", PrinterID, "DefaultICM", OriginalPrinters[PrinterID]["DefaultICM"]));
                    }
                }

                // Saved even when no printer matched, rewriting the upgraded file in place.
                NewFileXmlDocument.Save(UpgradedFile.FullName);
                Message(0, string.Format("Settings replayed and save to {0}", UpgradedFile.FullName));
                return true;
            }
            catch (Exception ex)
            {
                Message(0, string.Format("Exception error in ReplaySettings : {0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Builds an XPath string literal for any text. For example, ab'c"d holds both quote kinds,
        /// so it becomes concat('ab',"'",'c"d').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        private void Message(int number, string message)
        {
            // Every caller passes 0, so each entry moves to the first free key and the log keeps
            // call order. For example, with keys 0 and 1 already taken, a new message is stored at
            // 2.
            while (Messages.ContainsKey(number))
            {
                number++;
            }
            Messages.Add(number, message);
        }
    }
}
