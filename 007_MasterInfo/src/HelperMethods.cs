/*
 * Static helpers that read and write Windows registry values, lines of text settings files, XML
 * files through XPath, file versions, WMI query results and a remote clear-devices HTTP page. Most
 * methods report their outcome as a returned string: either the value found or a fixed message
 * such as "File not found" or "Key not found". Callers therefore compare against those messages
 * rather than catch exceptions, though a few methods let exceptions through. Every XML writer
 * loads the whole file into an XmlDocument, changes it and saves it back to the same path.
 * CreateXmlElement hands work to SetXmlValue and SetXmlCDataValue, which reload the file it has
 * just saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Security.AccessControl;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;

namespace MasterInfo
{
    /// <summary>
    /// The class holds no fields. Every method works only on its arguments, and for ClearDevices
    /// also on PrintTurbineProperties.NodeID, so calls need no particular order.
    /// </summary>
    public static class HelperMethods
    {
        #region Registry Methodology
        /// <summary>
        /// Returns the named value of a subkey as text, or one of three fixed messages: subkey
        /// missing, value missing, or any exception. The subkey is opened with write access, so a
        /// key the process may read but not write ends in "Exception Error" rather than its value.
        /// RegistryView picks the 64-bit or 32-bit registry view on 64-bit Windows.
        /// </summary>
        public static string CheckRegKey(RegistryHive hive, RegistryView view, string regkey, string key)
        {
            try
            {
                RegistryKey RegKey = RegistryKey.OpenBaseKey(hive, view);
                RegistryKey SubKey = RegKey.OpenSubKey(regkey, true);
                if (SubKey != null)
                {
                    if (SubKey.GetValue(key) != null)
                    {
                        // ToString turns a DWORD of 5 into "5". A multi-string value comes back as
                        // the array's type name, not its strings.
                        return SubKey.GetValue(key).ToString();
                    }
                    else
                    {
                        return "Key name not found";
                    }
                }
                else
                {
                    return "Key not found";
                }
            }
            catch (Exception)
            {
                return "Exception Error";
            }
        }
        /// <summary>
        /// Looks for SubKeyName under each immediate subkey of RootKey, in enumeration order, and
        /// returns the full name of the first one that opens, or "Key not found". Keys that can't
        /// be opened with full control are skipped by the empty catch, so a key that exists but
        /// grants less access counts as not found. An empty SubKeyName makes First throw outside
        /// any try whenever RootKey has a subkey.
        /// </summary>
        public static string FindRegKey(RegistryKey RootKey, string SubKeyName)
        {
            RegistryKey regKeyAppRoot = null;
            String[] rSubKeys = RootKey.GetSubKeyNames();

            foreach (string sk in rSubKeys)
            {
                string skFinal = "";
                string skFirstChar = SubKeyName.First<char>().ToString();
                if (skFirstChar != "@\"")
                {
                    // Example: subkey "Foo" and SubKeyName "Bar\Baz" give the candidate path
                    // "Foo\Bar\Baz", relative to RootKey.
                    skFinal = sk + "\\" + SubKeyName;
                }
                else
                {
                    skFinal = sk + SubKeyName;
                }

                try
                {
                    // OpenSubKey returns null for a missing path, so only a key that actually
                    // opens stops the loop.
                    regKeyAppRoot = RootKey.OpenSubKey(skFinal, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
                    if (regKeyAppRoot != null)
                    {
                        break;
                    }
                }
                catch { }
            }

            try
            {
                if (regKeyAppRoot != null)
                {
                    // Name is the full path including the hive, e.g.
                    // HKEY_LOCAL_MACHINE\SOFTWARE\Foo\Bar. The finally block closes the key only
                    // after this string has been read.
                    return regKeyAppRoot.Name;
                }
                else
                {
                    return "Key not found";
                }
            }
            catch (Exception ex)
            {
                return String.Format("Exception : {0}", ex.Message);
            }
            finally
            {
                if (regKeyAppRoot != null)
                {
                    regKeyAppRoot.Close();
                }
            }
        }

        /// <summary>
        /// Returns the first line of inFile whose lower-cased text contains keyword, whole and
        /// unsplit. The keyword itself isn't lower-cased, so it must be given in lower case. For
        /// example, "version" matches a line "Version=2" but "Version" matches nothing. Matching is
        /// by substring, so the first line that merely contains the keyword wins.
        /// </summary>
        public static string ParseInIFile(string keyword, string inFile)
        {
            if (File.Exists(@inFile))
            {
                StreamReader streamReader = new StreamReader(inFile);
                try
                {
                    while (!streamReader.EndOfStream)
                    {
                        var line = streamReader.ReadLine();
                        if (line.ToLower().Contains(keyword))
                        {
                            // Return the entire line for this method
                            System.Threading.Thread.Sleep(500); // forced wait so that stream reader can complete
                            streamReader.Close();
                            streamReader.Dispose();
                            return line;
                        }
                    }
                    streamReader.Close();
                    // Reached when the end of the file passes with no match, which includes an
                    // empty file.
                    return "Keyword not found";
                }
                catch (Exception)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                    // Read failures return "ERROR". The StreamReader is created before the try, so
                    // failing to open an existing file throws to the caller.
                    return "ERROR";
                }
            }
            else
            {
                return "File not found";
            }
        }
        /// <summary>
        /// Same search as the two-argument overload, but it returns the text after the first
        /// delimiter, and every character of splitChar counts as a delimiter. Example: keyword
        /// "version", splitChar "=" and line "Version=1.2=3" split into "Version", "1.2" and "3",
        /// returning "1.2", so text after a second delimiter is dropped. A matching line with no
        /// delimiter is returned whole.
        /// </summary>
        public static string ParseInIFile(string keyword, string splitChar, string inFile)
        {
            if (File.Exists(@inFile))
            {
                StreamReader streamReader = new StreamReader(inFile);
                try
                {
                    while (!streamReader.EndOfStream)
                    {
                        var line = streamReader.ReadLine();
                        if (line.ToLower().Contains(keyword))
                        {
                            // Split the line, and return the second piece, the right side of the delimiter
                            var splitLine = line.Split(splitChar.ToCharArray());
                            if (splitLine != null && splitLine.Length > 1)
                            {
                                System.Threading.Thread.Sleep(500); // forced wait so that stream reader can complete
                                streamReader.Close();
                                streamReader.Dispose();
                                return splitLine[1]; // Select the right-side of the equals sign
                            }
                            else
                            {
                                streamReader.Close();
                                return line;
                            }
                        }
                    }
                    streamReader.Close();
                    return "Keyword not found";
                }
                catch (Exception)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                    return "ERROR";
                }
            }
            else
            {
                return "File not found";
            }
        }
        #endregion

        #region Xml Methods
        /// <summary>
        /// Reads the whole file into a read-only XPathDocument, so the stream and reader can close
        /// before the document is queried. DTDs inside the file are parsed. With a null resolver,
        /// no external DTD or entity is fetched.
        /// </summary>
        private static XPathDocument LoadXPathDocument(string file)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
            using (FileStream stream = File.OpenRead(file))
            {
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    return new XPathDocument(reader);
                }
            }
        }

        /// <summary>
        /// Finds the first value of an xml node matching the xpath query key. 
        /// This will return the first occurence and stop; no dup nodes will be returned in order to keep a simple method.
        /// Example: GetXmlValue(someDirectory/file.xml, "/Kiosk/node");
        /// </summary>
        /// <param name="file"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public static string GetXmlValue(string file, string query)
        {
            // Lookup failures, including a malformed file or an invalid XPath expression, come
            // back as the exception text prefixed with the file name instead of being thrown.
            try
            {
                if (File.Exists(@file))
                {
                    XPathDocument xpathDoc = LoadXPathDocument(@file);
                    // A query without a leading slash is evaluated from the document root, so
                    // "system_version/wag_sw" and "/system_version/wag_sw" select the same nodes.
                    var xpathIterator = xpathDoc.CreateNavigator().Select(query);
                    while (xpathIterator.MoveNext())
                    {
                        // Value is the joined text of the node and all its descendants, without
                        // markup: <a><b>x</b><c>y</c></a> gives "xy".
                        return xpathIterator.Current.Value;
                    }
                    // Returned when the expression is valid but matches no node; a malformed
                    // expression throws and is caught below.
                    return "Query not valid";
                }
                else
                {
                    return "File not found";
                }
            }
            catch (Exception ex)
            {
                return String.Format("Exception on file {0} : {1}", file, ex.Message);
            }
        }
        /// <summary>
        /// Finds the first value of an xml attribute matching the xpath query key. 
        /// This will return the first occurence and stop; no dup nodes will be returned in order to keep a simple method.
        /// Example: GetXmlAttributeValue(file directory/file.xml, "/Kiosk/node", "attribute name");
        /// </summary>
        /// <param name="file"></param>
        /// <param name="query"></param>
        /// <param name="attributename"></param>
        /// <returns></returns>
        public static string GetXmlAttributeValue(string file, string query, string attributename)
        {
            // This method has no try, unlike GetXmlValue, so errors reach the caller: an access
            // failure, malformed XML or an invalid query.
            if (File.Exists(@file))
            {
                XPathDocument xpathDoc = LoadXPathDocument(@file);
                var xpathIterator = xpathDoc.CreateNavigator().Select(query);
                while (xpathIterator.MoveNext())
                {
                    // GetAttribute returns an empty string, not a message, when the first matching
                    // node lacks the attribute; later matches are not looked at.
                    return xpathIterator.Current.GetAttribute(attributename, "");
                }
                return "Query not valid";
            }
            else
            {
                return "File not found";
            }
        }

        /// <summary>
        /// Returns one navigator per node matched by query, in document order, or an empty list
        /// when the file is missing or nothing matches. The GetXmlValueFromNavCollection overloads
        /// then run further queries relative to each entry.
        /// </summary>
        public static List<XPathNavigator> XPathNavigatorCollection(string file, string query)
        {
            List<XPathNavigator> pthNavigatorColl = new List<XPathNavigator>();
            if (File.Exists(@file))
            {
                XPathDocument xpathDoc = LoadXPathDocument(@file);
                var xpathIterator = xpathDoc.CreateNavigator().Select(query);
                while (xpathIterator.MoveNext())
                {
                    // The iterator may reuse one navigator for Current as it moves, so a separate
                    // copy is stored; otherwise the entries could all end on the last node.
                    XPathNavigator nav = xpathIterator.Current.CreateNavigator();
                    pthNavigatorColl.Add(nav);
                }
                return pthNavigatorColl;
            }
            else
            {
                return pthNavigatorColl;
            }
        }

        /// <summary>
        /// Evaluates query relative to nav's position and returns the first match's InnerXml, which
        /// keeps child markup. For &lt;a&gt;&lt;b&gt;x&lt;/b&gt;&lt;/a&gt; and query "a" the result
        /// is "&lt;b&gt;x&lt;/b&gt;", where GetXmlValue would give "x".
        /// </summary>
        public static string GetXmlValueFromNavCollection(XPathNavigator nav, string query)
        {
            var navIT = nav.Select(query);
            while (navIT.MoveNext())
            {
                return navIT.Current.InnerXml;
            }
            return "Query not found";
        }

        /// <summary>
        /// Unlike the two-argument overload, the loop doesn't stop at the first match, so the
        /// attribute of the last matching node is returned. Example: nodes &lt;n id="1"/&gt; and
        /// &lt;n id="2"/&gt; both match "n", giving "2". A last match that lacks the attribute
        /// gives an empty string.
        /// </summary>
        public static string GetXmlValueFromNavCollection(XPathNavigator nav, string query, string attributename)
        {
            string rval = "Query not found";
            var navIT = nav.Select(query);
            while (navIT.MoveNext())
            {
                rval = navIT.Current.GetAttribute(attributename, "");
            }
            return rval;
        }

        /// <summary>
        /// Creates a collection of all xml child node names and their innerxml values using a sorteddictionary. 
        /// API call = HelperMethods.XmlCollection(file, query)
        /// </summary>
        /// <param name="file"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public static SortedDictionary<string, string> XmlCollection(string file, string query)
        {
            SortedDictionary<string, string> xCollection = new SortedDictionary<string, string>();

            if (File.Exists(@file))
            {
                XPathDocument XPD = LoadXPathDocument(@file);
                var xpathIterator = XPD.CreateNavigator().Select(query);
                while (xpathIterator.MoveNext())
                {
                    if (!xCollection.ContainsKey(xpathIterator.Current.Name))
                    {
                        xCollection.Add(xpathIterator.Current.Name, xpathIterator.Current.InnerXml);
                    }
                }
                return xCollection;
            }
            else
            {
                return xCollection;
            }
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// Passes an executable file path string and returns the file version.
        /// Example: GetExeVersion("c:\someprog.exe");
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string GetExeVersion(string file)
        {
            // The existence check comes first, so a missing path returns "File not found"; only a
            // failure reading an existing file returns "Exception error". FileVersion is the
            // version string stored in the file's version resource.
            if (File.Exists(@file))
            {
                try
                {
                    FileVersionInfo FVI = FileVersionInfo.GetVersionInfo(@file);
                    return FVI.FileVersion;
                }
                catch
                {
                    return "Exception error";
                }
            }
            else
            {
                return "File not found";
            }
        }
        /// <summary>
        /// Returns a collection of WMI results based on user query.
        /// Example: GetWMIManagementObjectCollection("SELECT * FROM Win32_Printer");
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static ManagementObjectCollection GetWMIManagementObjectCollection(string query)
        {
            // The query is WQL. Nothing here catches, so WMI errors reach the caller. The returned
            // collection is IDisposable and the caller owns it.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(@query);
            if (searcher != null)
            {
                ManagementObjectCollection moc = searcher.Get();
                if (moc != null)
                {
                    return moc;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// First item in the collection of WMI results based on user query. Paired with the property name the value is returned.
        /// Example: GetWMIManagementObjectValue("SELECT * FROM Win32_Printer", "Name");
        /// </summary>
        /// <param name="WMIQuery"></param>
        /// <param name="PropertyName"></param>
        /// <returns></returns>
        public static string GetWMIManagementObjectValue(string WMIQuery, string PropertyName)
        {
            // Returns the named property of the first object the query yields. An unknown property
            // name, or a property whose value is null, throws inside the try and yields "Exception
            // error".
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(@WMIQuery);
            try
            {
                if (searcher != null)
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        return mo[PropertyName].ToString();
                    }
                    // Reached when the query yields no objects at all, not when the property is
                    // missing.
                    return "Property not found";
                }
                return "Object not found";
            }
            catch
            {
                return "Exception error";
            }
        }

        /// <summary>
        /// Adds &lt;element&gt;value&lt;/element&gt; as a child of the node at parentNode and saves
        /// the file. When such a child already exists, it sets the first one's content through
        /// SetXmlValue instead. parentNode is a path from the root without a leading slash, such as
        /// "Kiosk/Downloads", because it is used both inside "/{0}/{1}" and as a query relative to
        /// the document.
        /// </summary>
        public static string CreateXmlElement(FileInfo file, string parentNode, string element, string value)
        {
            try
            {
                if (file.Exists)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    // A file that isn't well-formed XML throws here, and the outer catch turns it
                    // into an exception message.
                    xDoc.Load(file.FullName);
                    // Use a tag node to see if it exists
                    XmlElement xe = (XmlElement)xDoc.SelectSingleNode(String.Format("/{0}/{1}", parentNode, element));
                    if (xe == null)
                    {
                        // If parentNode matches no node, xnode is null and AppendChild throws,
                        // which the catch reports as an exception creating the element.
                        XmlNode xnode = xDoc.SelectSingleNode(parentNode);

                        // Create the element
                        XmlNode xNewElem = xDoc.CreateElement(element);
                        // InnerXml parses value as markup: "<x/>" becomes a child element, and
                        // "a<b" throws and ends in the exception message.
                        xNewElem.InnerXml = value;

                        xnode.AppendChild(xNewElem);
                        xDoc.Save(file.FullName);

                        return String.Format("Successfully created new element {0}", element);
                    }
                    else
                    {
                        // SetXmlValue prefixes another slash, so the query it runs is
                        // "//parent/element", which matches that path at any depth. The first
                        // match in document order gets the value.
                        return HelperMethods.SetXmlValue(file, String.Format("/{0}/{1}", parentNode, element), value);
                    }
                }
                else
                {
                    return "File not found";
                }
            }
            catch (Exception ex)
            {
                return String.Format("Exception creating element {0} : {1}", element, ex.Message);
            }
        }

        /// <summary>
        /// Extends the four-argument overload with CDATA content and optional duplicates. With
        /// CreateOverride true, or when /parentNode/element doesn't exist, a new element is
        /// appended to the first node matching parentNode. It is then filled with CDATA or through
        /// SetXmlValue, unless value is null or empty. With CreateOverride false and the element
        /// present, CDATA replaces the first existing element's content. Plain text is refused when
        /// a child named element already holds exactly that text; otherwise it overwrites the first
        /// one.
        /// </summary>
        public static string CreateXmlElement(FileInfo file, string parentNode, string element, string value, bool CDATA, bool CreateOverride)
        {
            try
            {
                if (file.Exists)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    xDoc.Load(file.FullName);

                    // Use a tag node to see if it exists
                    XmlElement xe = (XmlElement)xDoc.SelectSingleNode(String.Format("/{0}/{1}", parentNode, element));
                    string outMsg = "";

                    if (xe == null || CreateOverride)    // Create node if it doesnt exist OR if the user wishes to make dup nodes
                    {
                        XmlNode xnode = xDoc.SelectSingleNode(parentNode);

                        // Create the element
                        XmlNode xNewElem = xDoc.CreateElement(element);

                        xnode.AppendChild(xNewElem);
                        // The empty element is saved before any content is added, so a later
                        // failure, such as an invalid value in SetXmlValue, still leaves it in the
                        // file.
                        xDoc.Save(file.FullName);

                        if (String.IsNullOrEmpty(value)) // Created a new element but user passed no value
                        {
                            return String.Format("No value passed. Created as a parent node {0}", element);
                        }

                        // Create a cdata
                        if (CDATA)
                        {
                            XmlCDataSection cnode = xDoc.CreateCDataSection(value);
                            xNewElem.AppendChild(cnode);
                            // Saving again from the same in-memory document overwrites the earlier
                            // save, now with the CDATA child included.
                            xDoc.Save(file.FullName);
                        }
                        else
                        {
                            // "[last()]" picks the element just appended. SetXmlValue prefixes a
                            // slash, giving "/parent/element[last()]", and reloads the file saved
                            // above.
                            outMsg = HelperMethods.SetXmlValue(file, String.Format("{0}/{1}[last()]", parentNode, element), value);
                        }

                        return String.Format("Successfully created new element {0} with CDATA {1}", element, value);
                    }
                    else
                    {
                        if (CDATA)
                        {
                            // See if the node already exists
                            var xpathQuery = String.Format("/{0}/{1}", parentNode, element);
                            var xpathIterator = xDoc.CreateNavigator().Select(xpathQuery);

                            while (xpathIterator.MoveNext())
                            {
                                // SetXmlCDataValue reloads the file and replaces all content of
                                // the first matching element with a single CDATA section.
                                outMsg = HelperMethods.SetXmlCDataValue(file, String.Format("/{0}/{1}", parentNode, element), value);
                                return String.Format("Element already existed with override false. {0}", outMsg);
                            }

                            // Else - create it
                            XmlNode xnode = xDoc.SelectSingleNode(parentNode);

                            // Create the element
                            XmlNode xNewElem = xDoc.CreateElement(element);
                            xDoc.Save(file.FullName);

                            if (String.IsNullOrEmpty(value)) // Created a new element but user passed no value
                            {
                                return String.Format("No value passed. Created as a parent node {0}", element);
                            }

                            // Create a cdata
                            XmlCDataSection cnode = xDoc.CreateCDataSection(value);
                            xnode.AppendChild(xNewElem);
                            xNewElem.AppendChild(cnode);
                            xDoc.Save(file.FullName);

                            return String.Format("Successfully created new element {0} with CDATA {1}", element, value);
                        }
                        else // Dont create dups
                        {
                            // Children of every node matching parentNode are compared by name and
                            // by InnerText, which ignores markup and is case-sensitive. For
                            // example, value "1" is refused if any <element>1</element> already
                            // sits there.
                            XmlNodeList nodeList = xDoc.SelectNodes(String.Format("/{0}/*", parentNode));
                            foreach (XmlNode x in nodeList)
                            {
                                if (x.InnerText == value && x.Name == element)
                                {
                                    // We found a dup
                                    return String.Format("There is a duplicate value {0} element within {1}/{2}. Element will not be created.", value, parentNode, element);
                                }
                            }

                            // No equal value was found, so the first existing element is
                            // overwritten rather than a new one added.
                            outMsg = HelperMethods.SetXmlValue(file, String.Format("/{0}/{1}", parentNode, element), value);
                            return outMsg;
                        }
                    }
                }
                else
                {
                    return "File not found";
                }
            }
            catch (Exception ex)
            {
                return String.Format("Exception creating element {0} : {1}", element, ex.Message);
            }
        }

        /// <summary>
        /// Sets the inner text of an existing xml node using xpath query within a xml file.
        /// Example: SetXmlValue(filename, "Kiosk/Downloads/UpdateMe", "true");
        /// </summary>
        /// <param name="file"></param>
        /// <param name="query"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SetXmlValue(FileInfo file, string query, string value)
        {
            // The query gets a slash prepended: "Kiosk/Downloads/UpdateMe" becomes
            // "/Kiosk/Downloads/UpdateMe", while a query already starting with a slash becomes a
            // "//" query that matches at any depth. Only the first match is changed.
            if (file.Exists)
            {
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.XmlResolver = null;
                XmlDoc.Load(file.FullName);

                var xpathIterator = XmlDoc.CreateNavigator().Select(String.Format("/{0}", query));
                while (xpathIterator.MoveNext())
                {
                    // InnerXml parses value as markup and replaces all children. Text with a bare
                    // "<" or "&" throws, and nothing here catches it.
                    xpathIterator.Current.InnerXml = value;
                    XmlDoc.Save(file.FullName);
                    return String.Format("Successfully set {0}", query);
                }
                return String.Format("Query {0} not found", query);
            }
            else
            {
                return "File not found";
            }
        }

        /// <summary>
        /// Replaces everything inside the first node matched by "/" + query with one CDATA section
        /// holding value, so markup characters in value are stored literally. The same slash rule
        /// as in SetXmlValue applies to query.
        /// </summary>
        public static string SetXmlCDataValue(FileInfo file, string query, string value)
        {
            if (file.Exists)
            {
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.XmlResolver = null;
                XmlDoc.Load(file.FullName);
                XmlNode node = XmlDoc.SelectSingleNode(String.Format("/{0}", query));
                if (node != null)
                {
                    XmlCDataSection cnode = XmlDoc.CreateCDataSection(value);
                    // Clearing first removes old text, elements and CDATA, so the node ends with
                    // only the new section.
                    node.InnerXml = "";
                    node.AppendChild(cnode);
                    XmlDoc.Save(file.FullName);
                    return String.Format("Successfully set {0}", query);
                }
                return String.Format("Query {0} not found", query);
            }
            else
            {
                return "File not found";
            }
        }
        /// <summary>
        /// Sets the inner text of an existing xml node attribute using xml attribute name and xpath query within a xml file.
        /// Example: SetXmlValue(filenameobject, "Kiosk/Downloads/UpdateMe", "isDev", "true");
        /// </summary>
        /// <param name="file"></param>
        /// <param name="query"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SetXmlAttributeValue(FileInfo file, string query, string attributeName, string value)
        {
            // Sets the attribute on the first matched node that has it. Matched nodes without the
            // attribute are skipped, and if none has it the result says the query was not found.
            // The attribute is never created here; CreateXmlAttribute does that.
            if (file.Exists)
            {
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.XmlResolver = null;
                XmlDoc.Load(file.FullName);

                var xpathIterator = XmlDoc.CreateNavigator().Select(String.Format("/{0}", query));
                while (xpathIterator.MoveNext())
                {
                    // MoveToAttribute moves the iterator's current navigator onto the attribute
                    // node, so the InnerXml set below changes the attribute's value rather than
                    // the element.
                    if (!xpathIterator.Current.MoveToAttribute(attributeName, ""))
                    {
                        continue;
                    }
                    xpathIterator.Current.InnerXml = value;
                    XmlDoc.Save(file.FullName);
                    return String.Format("Successfully set {0}", query);
                }
                return String.Format("Query {0} not found", query);
            }
            else
            {
                return "File not found";
            }
        }
        /// <summary>
        /// Creates a custom attribute at a specific location within a xml document.
        /// Example: CreateXmlAttribute(KAD, "Kiosk/System", "IsForceRemove", "true");
        /// </summary>
        /// <param name="file"></param>
        /// <param name="parentQuery"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public static string CreateXmlAttribute(FileInfo file, string parentQuery, string attributeName, string attrValue)
        {
            // The attribute goes on the first node matched by "/" + parentQuery. If the node
            // already has an attribute with this name, Append replaces it, so the call also works
            // as an update.
            if (file.Exists)
            {
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.XmlResolver = null;
                XmlDoc.Load(file.FullName);
                XmlNode node = XmlDoc.SelectSingleNode(String.Format("/{0}", parentQuery));
                if (node != null)
                {
                    XmlAttribute xmlAttr = XmlDoc.CreateAttribute(attributeName);
                    // InnerXml on an attribute parses entity references, so "a&amp;b" is stored as
                    // a&b. A bare "&" throws here, outside the try below, so it reaches the
                    // caller.
                    xmlAttr.InnerXml = attrValue;

                    // Node now has the attribute
                    try
                    {
                        node.Attributes.Append(xmlAttr);
                        XmlDoc.Save(file.FullName);
                        return String.Format("Successfully created new xml attribute {0} in node {1}", attributeName, parentQuery);
                    }
                    catch (Exception ex)
                    {
                        return String.Format("CreateXmlAttribute Exception : {0}", ex.Message);
                    }
                }
                return String.Format("Parent query {0} not found", parentQuery);
            }
            else
            {
                return "File not found";
            }
        }

        /// <summary>
        /// Writes a value under regkey, creating the subkey and any missing parents when it doesn't
        /// exist. The value must fit valueType, e.g. an int for DWord. A mismatch throws and is
        /// returned as a "SetRegKey Exception" message, as is any access failure.
        /// </summary>
        public static string SetRegKey(RegistryHive hive, RegistryView view, string regkey, string key, RegistryValueKind valueType, object value)
        {
            try
            {
                RegistryKey RegKey = RegistryKey.OpenBaseKey(hive, view);
                RegistryKey SubKey = RegKey.OpenSubKey(regkey, true);
                if (SubKey != null)
                {
                    SubKey.SetValue(key, value, valueType);
                    return String.Format("Successfully set key {0}", key);
                }
                else
                {
                    RegistryKey SubKeyNew = RegKey.CreateSubKey(regkey);
                    SubKeyNew.SetValue(key, value, valueType);
                    return String.Format("Successfully set key {0}", key);
                }
            }
            catch (Exception ex)
            {
                return String.Format("SetRegKey Exception : {0}", ex.Message);
            }
        }

        /// <summary>
        /// Sends an HTTP GET to the clear-devices page on this machine for
        /// PrintTurbineProperties.NodeID. It reports success when the response body contains
        /// "success", compared case-sensitively. Request and read failures come back as the bare
        /// exception message, with no fixed prefix.
        /// </summary>
        public static string ClearDevices()
        {
            if (PrintTurbineProperties.NodeID != null)
            {
                StringBuilder ptURL = new StringBuilder();
                ptURL.Append("http://localhost:8080/printmaster/xml/clearDevices.jsp?NODE_ID=");
                ptURL.Append(PrintTurbineProperties.NodeID);

                try
                {
                    WebRequest PT_REQ = WebRequest.Create(ptURL.ToString());
                    WebResponse PT_RESP = PT_REQ.GetResponse();
                    StreamReader PT_RESP_STREAM = new StreamReader(PT_RESP.GetResponseStream());
                    string PT_RESP_STRING = PT_RESP_STREAM.ReadToEnd();
                    PT_RESP.Close();

                    if (PT_RESP_STRING.Contains("success"))
                    {
                        return "Clear devices successful";
                    }
                    else
                    {
                        return "Clear devices failed";
                    }
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return "Could not determine node id to clear devices";
        }

        /// <summary>
        /// Same request as the parameterless overload, but to serverName on the same port and path.
        /// Nothing here catches, so network or HTTP errors such as a 404 throw to the caller.
        /// </summary>
        public static string ClearDevices(string serverName)
        {
            if (PrintTurbineProperties.NodeID != null)
            {
                StringBuilder ptURL = new StringBuilder();
                ptURL.Append("http://" + serverName + ":8080/printmaster/xml/clearDevices.jsp?NODE_ID=");
                ptURL.Append(PrintTurbineProperties.NodeID);
                WebRequest PT_REQ = WebRequest.Create(ptURL.ToString());
                WebResponse PT_RESP = PT_REQ.GetResponse();
                StreamReader PT_RESP_STREAM = new StreamReader(PT_RESP.GetResponseStream());
                string PT_RESP_STRING = PT_RESP_STREAM.ReadToEnd();
                PT_RESP.Close();

                if (PT_RESP_STRING.Contains("success"))
                {
                    return "Clear devices successful";
                }
                else
                {
                    return "Clear devices failed";
                }
            }
            return "Could not determine node id to clear devices";
        }

        /// <summary>
        /// Takes the node id as an argument, so it doesn't depend on PrintTurbineProperties. Like
        /// the one-argument overload, it lets every exception through, and both values go into the
        /// URL as given.
        /// </summary>
        public static string ClearDevices(string serverName, string nodeID)
        {
            WebRequest PT_REQ = WebRequest.Create(String.Format("http://{0}:8080/printmaster/xml/clearDevices.jsp?NODE_ID={1}", serverName, nodeID));
            WebResponse PT_RESP = PT_REQ.GetResponse();
            StreamReader PT_RESP_STREAM = new StreamReader(PT_RESP.GetResponseStream());
            string PT_RESP_STRING = PT_RESP_STREAM.ReadToEnd();
            PT_RESP.Close();
            if (PT_RESP_STRING.Contains("success"))
            {
                return "Clear devices successful";
            }
            else
            {
                return "Clear devices failed";
            }
        }
        #endregion

        /// <summary>
        /// Searches the immediate subkeys of RootKey for SubKeyName, building paths as the
        /// two-argument overload does. On the first candidate whose value names include ValueName,
        /// it overwrites that value with Value as RegValueType. Candidates that exist but lack
        /// ValueName are closed and the search goes on. The name check uses ordinal equality, so
        /// "version" doesn't match a value named "Version".
        /// </summary>
        public static string FindRegKey(RegistryKey RootKey, string SubKeyName, string ValueName, Object Value, RegistryValueKind RegValueType)
        {
            RegistryKey regKeyAppRoot = null;
            String[] rSubKeys = RootKey.GetSubKeyNames();

            foreach (string sk in rSubKeys)
            {
                string skFinal = "";
                string skFirstChar = SubKeyName.First<char>().ToString();
                if (skFirstChar != "@\"")
                {
                    skFinal = sk + "\\" + SubKeyName;
                }
                else
                {
                    skFinal = sk + SubKeyName;
                }

                try
                {
                    regKeyAppRoot = RootKey.OpenSubKey(skFinal, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
                    if (regKeyAppRoot != null)
                    {
                        string[] valNames = regKeyAppRoot.GetValueNames();
                        if (valNames.Contains(ValueName))
                            break;
                        regKeyAppRoot.Close();
                        // Resetting to null stops a closed key from being used after the loop when
                        // no later candidate matches.
                        regKeyAppRoot = null;
                    }
                }
                catch { }
            }

            try
            {
                if (regKeyAppRoot != null)
                {
                    // A Value that doesn't fit RegValueType throws here and comes back as an
                    // "Exception : " message; the finally still closes the key.
                    regKeyAppRoot.SetValue(ValueName, Value, RegValueType);
                    return "Successfully changed the key value";
                }
                else
                {
                    return "Key not found";
                }
            }
            catch (Exception ex)
            {
                return String.Format("Exception : {0}", ex.Message);
            }
            finally
            {
                if (regKeyAppRoot != null)
                {
                    regKeyAppRoot.Close();
                }
            }
        }
    }
}
