/*
 * Each public method loads a whole XML file into memory with external resolution turned off, finds
 * nodes by XPath, edits them and saves the file back in place. Every call is therefore a full
 * read, modify and write, and nothing is kept between calls. Instance methods return true on
 * success and false on a missing file or a caught exception, logging either way. The startup-list
 * methods always work on one fixed file and match entries by a case-insensitive substring of their
 * Path attribute, while the static reader returns the first matching value.
 */
using System;
using System.Xml;
using System.IO;
using log4net;
using System.Reflection;
using System.Xml.XPath;

namespace IXVONO.XmlHelper
{
  public class XmlHelper
  {
    //Log is the logger of the base application.  
    private static readonly ILog log = LogManager.GetLogger (MethodBase.GetCurrentMethod ().DeclaringType);

    /// <summary>
    /// Sets the text of every node the XPath query matches. With UseCDATA it clears the node's
    /// value and appends a new CDATA section; otherwise the navigator writes the value as plain
    /// text. Returns false without logging when the file is missing.
    /// </summary>
    public bool UpdateXMLValue (string file, string query, string value, CDATA cdataMode)
    {
      try {
        if (File.Exists (file)) {
          XmlDocument xmldoc = new XmlDocument ();
          // A null resolver keeps Load from fetching external DTDs or entities that the file
          // refers to.
          xmldoc.XmlResolver = null;
          xmldoc.Load (file);
          XPathNodeIterator it = xmldoc.CreateNavigator ().Select (query);
          while (it.MoveNext ()) {

            if (cdataMode == CDATA.UseCDATA) {
              it.Current.SetValue ("");
              XmlCDataSection cdata = xmldoc.CreateCDataSection (value); 
              XmlNode node = (XmlNode) it.Current.UnderlyingObject;
              node.AppendChild (cdata);
            } else {
              it.Current.SetValue (value);
            }
          }
          // The file is saved once after all matches, even when the query matched nothing, so a
          // query that matches nothing still rewrites the file and returns true.
          xmldoc.Save (file);
          log.InfoFormat ("Setting {0} = {1} to file {2}", query, value, file);
          return true;
        } else
          return false;
      } catch (Exception e) {
        log.ErrorFormat ("ERROR : Failed to update xml file : {0} query : {1} value : {2}.  {3}", file, query, value, e.Message);
        // After logging, the error path waits for a console key press before returning false.
        Console.WriteLine ("Error: {0}", e);
        Console.WriteLine ("Press any key to continue....");
        Console.ReadKey ();
        return false;
      }
    }

    /// <summary>
    /// Appends an element named node, with value as its text, under the element at /parentnode. It
    /// does this only if no existing child of that element has the same name. For example, a file
    /// that already has /config/Port makes a call with parentnode config and node Port return false
    /// without saving.
    /// </summary>
    public bool AddXMLNode (string file, string parentnode, string node, string value)
    {
      try {
        if (File.Exists (file)) {
          XmlDocument xmldoc = new XmlDocument ();
          xmldoc.XmlResolver = null;
          xmldoc.Load (file);
          // parentnode is joined into a path from the root, so it must be a plain path such as
          // a/b.
          XPathNodeIterator it = xmldoc.CreateNavigator ().Select ("/" + parentnode + "/*");

          while (it.MoveNext ()) {

            if (it.Current.Name.Equals (node)) {
              return false;
            }
          }
          XmlNode parent = xmldoc.SelectSingleNode ("/" + parentnode);
          XmlNode newNode = xmldoc.CreateElement (node);
          newNode.InnerText = value;
          parent.AppendChild (newNode);
          xmldoc.Save (file);
          log.InfoFormat ("Successfully added node : {0} to {1} value : {2} to file : {3}", node, parentnode, value, file);
          return true;
        } else
          return false;

      } catch (Exception e) {
        log.ErrorFormat ("Failed to add node : {0} to {1} value : {2} to file : {3}.  {4}", node, parentnode, value, file, e.Message);
        Console.WriteLine ("Error: " + e);
        Console.WriteLine ("Press any key to continue....");
        Console.ReadKey ();
        return false;
      }
    }

    /// <summary>
    /// This overload does not check File.Exists first. A missing file makes Load throw, and the
    /// catch returns false.
    /// </summary>
    public bool UpdateXMLAttribute (string file, string query, string AttrName, string value)
    {
      try {
        XmlDocument xmldoc = new XmlDocument ();
        xmldoc.XmlResolver = null;
        xmldoc.Load (file);
        XPathNodeIterator it = xmldoc.CreateNavigator ().Select (query);

        while (it.MoveNext ()) {
          // Moves onto the named attribute in no namespace; MoveToParent then returns to the
          // element so the iterator can advance. A match without the attribute is left as it is.
          if (it.Current.MoveToAttribute (AttrName, "")) {
            it.Current.SetValue (value);
            it.Current.MoveToParent ();
          }
        }
        xmldoc.Save (file);
        log.InfoFormat ("Successfully updated {0} attribute {1} to {2} for file {3}", query, AttrName, value, file);
        return true;
      } catch (Exception e) {
        log.ErrorFormat ("Failed to update {0} attribute {1} to {2} for file {3}. {4}", query, AttrName, value, file, e.Message);
        return false;
      }
    }

    /// <summary>
    /// searchs for a node based on attribute (id in <app id="mnm_app"/ ) to search on, will search for the attribute with AttributeValue  ex.mnm_app
    /// and will change the attribute pertaining to ChangeAttributeName  (to be used as a filter if the id attribute is not present)
    /// and would update the value as passed.
    /// </summary>
    /// <returns><c>true</c>, if XM attribute was updated, <c>false</c> otherwise.</returns>
    /// <param name="file">File.</param>
    /// <param name="query">Query.</param>
    /// <param name="searchAttr">Search attribute.</param>
    /// <param name="searchValue">Search value.</param>
    /// <param name="changeAttribute">Change attribute.</param>
    /// <param name="value">Value.</param>
    public bool UpdateXMLAttribute (string file, string query, string searchAttr, string searchValue, string changeAttribute, string value)
    {
      try {
        if (!File.Exists (file)) {
          log.ErrorFormat ("{0} did not exist.", file);
          return false;
        }
        XmlDocument xmldoc = new XmlDocument ();
        xmldoc.XmlResolver = null;
        xmldoc.Load (file);
        // Only nodes under the root-anchored query that carry searchAttr are selected, so reading
        // Attributes[searchAttr] below always finds the attribute.
        XmlNodeList nodeList = xmldoc.SelectNodes ("/" + query + "[@" + searchAttr + "]");
        if (nodeList.Count > 0) {
          foreach (XmlNode node in nodeList) {
            string searchVar = node.Attributes [searchAttr].Value;

            // Matching is a case-insensitive substring: searchValue mnm matches id MNM_app. The
            // first match is changed, the file is saved and the method returns, so any later
            // matches are left unchanged.
            if (searchVar.ToLower ().Contains (searchValue.ToLower ())) {
              node.Attributes [changeAttribute].Value = value;
              xmldoc.Save (file);
              log.InfoFormat ("Changed XML Attribute {0} to {1} of file {2}", changeAttribute, value, file);
              return true;
            }
          }
        }
        log.ErrorFormat ("Could not update {0} for file {1}", changeAttribute, file);
        return false;
      } catch (Exception e) {
        log.ErrorFormat ("Failed to change XML Attribute {0} to {1} of file {2} : {3}", changeAttribute, value, file, e.Message);
        return false;
      }
    }

    /// <summary>
    /// Builds an App element and inserts it among the existing /Applications/App entries at index
    /// position. If an entry's Path already contains App, ignoring case, the method returns true
    /// without editing, so repeated calls add only one entry.
    /// </summary>
    public bool AddNewStartupApplication (string App, string args, string foreground, string restartifrunning, string stoppath, string waitforexit, int position)
    {
      try {
        string file = "c:\\ZENRITIA\\Launchpad\\res\\StartupApplications.xml";
        XmlDocument xmldoc = new XmlDocument ();
        xmldoc.XmlResolver = null;
        xmldoc.Load (file);
        XmlNodeList nodeList = xmldoc.SelectNodes ("/Applications/App");

        foreach (XmlNode node in nodeList) {
          if (node.Attributes ["Path"].Value.ToLower ().Contains (App.ToLower ())) {
            log.WarnFormat ("{0} already exists in startupapplications. Will not edit.", App);
            return true;
          }
        }
        XmlNode root = xmldoc.SelectSingleNode ("/Applications");
        XmlNode startup = xmldoc.CreateElement ("App");
        //start creating attributes
        XmlAttribute path = xmldoc.CreateAttribute ("Path");
        path.Value = App;
        XmlAttribute argsa = xmldoc.CreateAttribute ("Args");
        argsa.Value = args;
        XmlAttribute requiresforeground = xmldoc.CreateAttribute ("RequiresForeground");
        requiresforeground.Value = foreground;
        XmlAttribute restartifrunninga = xmldoc.CreateAttribute ("RestartIfRunning");
        restartifrunninga.Value = restartifrunning;
        XmlAttribute stoppatha = xmldoc.CreateAttribute ("StopPath");
        stoppatha.Value = stoppath;
        XmlAttribute waitforexita = xmldoc.CreateAttribute ("WaitForExit");
        waitforexita.Value = waitforexit;


        //now append attributes
        startup.Attributes.Append (path);
        // Args and StopPath are left off the element when null or empty; the other attributes are
        // always written, in this order.
        if (!string.IsNullOrEmpty (args)) {
          startup.Attributes.Append (argsa);
        }
        startup.Attributes.Append (requiresforeground);
        startup.Attributes.Append (restartifrunninga);
        if (!string.IsNullOrEmpty (stoppath)) {
          startup.Attributes.Append (stoppatha);
        }
                
        startup.Attributes.Append (waitforexita);

        //now add the node to the xml document.
        root.InsertBefore (startup, nodeList [position]);
        xmldoc.Save (file);


        log.InfoFormat ("Successfully added : {0} to {1} at position {2}", App, file, position);
        return true;

      } catch (Exception e) {
        log.ErrorFormat ("Failed to add new StartupApplication to launchpad : {0} : {1}", App, e.Message);
        return false;
      }
    }

    /// <summary>
    /// Removes the first entry whose Path contains App, ignoring case. It also returns true when
    /// nothing matched, so false means only that an exception was caught.
    /// </summary>
    public bool RemoveStartupApplication (string App)
    {
      try {
        string file = "c:\\ZENRITIA\\Launchpad\\res\\StartupApplications.xml";
        XmlDocument xmldoc = new XmlDocument ();
        xmldoc.XmlResolver = null;
        xmldoc.Load (file);
        XmlNodeList nodeList = xmldoc.SelectNodes ("/Applications/App");

        foreach (XmlNode node in nodeList) {
          if (node.Attributes ["Path"].Value.ToLower ().Contains (App.ToLower ())) {
            // Saving and returning inside the loop means at most one entry is removed per call.
            node.ParentNode.RemoveChild (node);
            xmldoc.Save (file);
            log.InfoFormat ("Successfully removed {0} in startupapplications.", App);
            return true;
          }
        }
        log.InfoFormat ("Did not find : {0} in file {1}. No edits were made.", App, file);
        return true;
      } catch (Exception e) {
        log.ErrorFormat ("Failed to remove StartupApplication from launchpad : {0} : {1}", App, e.Message);
        return false;
      }
    }

    /// <summary>
    /// Returns the string value of the first node the query matches. It returns an empty string
    /// when the file is missing or nothing matches, so a match that is empty looks like a failure.
    /// It catches no exceptions, so a malformed file or an invalid query throws to the caller.
    /// </summary>
    public static string GetXmlValue (string file, string query)
    {
      if (!File.Exists (file)) {
        log.ErrorFormat ("The file {0} did not exist to get a value.", file);
        return "";
      }
      XmlReaderSettings settings = new XmlReaderSettings ();
      // DTDs are parsed rather than rejected, which is the default, but with a null resolver no
      // external DTD or entity is loaded.
      settings.DtdProcessing = DtdProcessing.Parse;
      settings.XmlResolver = null;
      XPathDocument doc;
      using (FileStream stream = File.OpenRead (file))
      using (XmlReader reader = XmlReader.Create (stream, settings)) {
        // The read-only XPathDocument is built while the stream is open; the using blocks then
        // close the file before the query runs.
        doc = new XPathDocument (reader);
      }
            
      XPathNavigator nav = doc.CreateNavigator ();
            
      XPathNodeIterator it = nav.Select (query);
            
      // The body returns on the first match, so the loop acts as a single if.
      while (it.MoveNext ()) {
        return it.Current.Value;
      }
      log.WarnFormat ("The value for {0} could not be found in {1}", query, file);
      return string.Empty;
    }

    /// <summary>
    /// Chooses how UpdateXMLValue writes text: as a CDATA section or as plain text that is escaped
    /// on save.
    /// </summary>
    public enum CDATA
    {
      UseCDATA,
      NoCDATA
    }
  }
}
