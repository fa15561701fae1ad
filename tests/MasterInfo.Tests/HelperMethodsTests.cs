/*
 * Exercises MasterInfo.HelperMethods for registry keys, INI lines, file versions and XML reading
 * and writing. The helpers report outcomes as status strings rather than exceptions, and the tests
 * pin those exact strings. The constructor returns to Machine's folder, so the registry and files
 * laid out there are what these helpers see.
 */
using System.IO;
using System.Linq;
using MasterInfo;
using Microsoft.Win32;
using Xunit;

public class HelperMethodsTests
{
    public HelperMethodsTests()
    {
        // The layout is built once per process; this only switches the current directory back to
        // it.
        Machine.Enter();
    }

    [Fact]
    public void RegistryKeysAreSetAndFound()
    {
        const string settings = @"SOFTWARE\Vendor\App1\Settings";
        Assert.Equal("Successfully set key Port", HelperMethods.SetRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, settings, "Port", RegistryValueKind.DWord, 80));
        Assert.Equal("Successfully set key Host", HelperMethods.SetRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, settings, "Host", RegistryValueKind.String, "kiosk"));
        Assert.Equal("kiosk", HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, settings, "Host"));

        RegistryKey vendor = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Vendor");
        // FindRegKey searches below the given key by subkey name, here two levels down, and
        // returns the full path. It is lowercased because hive-name casing may differ.
        Assert.Equal(@"hkey_local_machine\software\vendor\app1\settings", HelperMethods.FindRegKey(vendor, "Settings").ToLower());
        Assert.Equal("Key not found", HelperMethods.FindRegKey(vendor, "Missing"));
        Assert.Equal("Successfully changed the key value", HelperMethods.FindRegKey(vendor, "Settings", "Port", 81, RegistryValueKind.DWord));
        Assert.Equal("81", HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, settings, "Port"));
        Assert.Equal("Key not found", HelperMethods.FindRegKey(vendor, "Missing", "Port", 82, RegistryValueKind.DWord));
        Assert.Equal("Key not found", HelperMethods.FindRegKey(vendor, "Settings", "Color", 82, RegistryValueKind.DWord));
        // CheckRegKey tells a missing value apart from a missing key.
        Assert.Equal("Key name not found", HelperMethods.CheckRegKey(RegistryHive.LocalMachine, RegistryView.Registry64, settings, "Color"));
    }

    [Fact]
    public void ParseInIFileFindsTheFirstLineWithTheKeyword()
    {
        WorkFolder.Enter();
        // Two lines match the keyword in different case, to show which one is returned.
        File.WriteAllText("kiosk.ini", "[main]\nServer=print01\nserver=print02\n");
        // Matching ignores case and returns the first whole line; the overload with a separator
        // returns only the text after it.
        Assert.Equal("Server=print01", HelperMethods.ParseInIFile("server", "kiosk.ini"));
        Assert.Equal("print01", HelperMethods.ParseInIFile("server", "=", "kiosk.ini"));
        // A matching line with no separator comes back whole.
        Assert.Equal("[main]", HelperMethods.ParseInIFile("main", "=", "kiosk.ini"));
        Assert.Equal("Keyword not found", HelperMethods.ParseInIFile("port", "kiosk.ini"));
        Assert.Equal("Keyword not found", HelperMethods.ParseInIFile("port", "=", "kiosk.ini"));
        Assert.Equal("File not found", HelperMethods.ParseInIFile("server", "none.ini"));
        Assert.Equal("File not found", HelperMethods.ParseInIFile("server", "=", "none.ini"));
    }

    [Fact]
    public void GetExeVersionReadsTheFileVersion()
    {
        // tomo.exe is a copy of MasterInfo's own assembly, so its file version is 1.0.0.0.
        Assert.Equal("1.0.0.0", HelperMethods.GetExeVersion(@"c:\zenritia\tomo\tomo.exe"));
        Assert.Equal("File not found", HelperMethods.GetExeVersion("none.exe"));
    }

    [Fact]
    public void XmlReadersFindTheFirstMatch()
    {
        WorkFolder.Enter();
        File.WriteAllText("r.xml", "<Kiosk><minilab model=\"DL\"><model>A</model></minilab><minilab model=\"QSS\"><model>B</model></minilab><id>7</id></Kiosk>");
        File.WriteAllText("bad.xml", "<Kiosk>");

        // Returns the text of the first matching node; a query with no match gives "Query not
        // valid".
        Assert.Equal("A", HelperMethods.GetXmlValue("r.xml", "/Kiosk/minilab/model"));
        Assert.Equal("Query not valid", HelperMethods.GetXmlValue("r.xml", "/Kiosk/none"));
        Assert.Equal("File not found", HelperMethods.GetXmlValue("none.xml", "/Kiosk"));
        // Malformed XML is caught and reported with the file name prefixed to the exception
        // message.
        Assert.StartsWith("Exception on file bad.xml : ", HelperMethods.GetXmlValue("bad.xml", "/Kiosk"));

        Assert.Equal("DL", HelperMethods.GetXmlAttributeValue("r.xml", "/Kiosk/minilab", "model"));
        Assert.Equal("Query not valid", HelperMethods.GetXmlAttributeValue("r.xml", "/Kiosk/none", "model"));
        Assert.Equal("File not found", HelperMethods.GetXmlAttributeValue("none.xml", "/Kiosk", "model"));

        var minilabs = HelperMethods.XPathNavigatorCollection("r.xml", "/Kiosk/minilab");
        Assert.Equal(2, minilabs.Count);
        Assert.Empty(HelperMethods.XPathNavigatorCollection("none.xml", "/Kiosk/minilab"));
        // Queries on a navigator are relative to its node, so "model" reads the second minilab's
        // child.
        Assert.Equal("B", HelperMethods.GetXmlValueFromNavCollection(minilabs[1], "model"));
        Assert.Equal("Query not found", HelperMethods.GetXmlValueFromNavCollection(minilabs[1], "none"));
        var kiosk = HelperMethods.XPathNavigatorCollection("r.xml", "/Kiosk")[0];
        // With two minilab children, the attribute comes back from the second one, "QSS".
        Assert.Equal("QSS", HelperMethods.GetXmlValueFromNavCollection(kiosk, "minilab", "model"));
        Assert.Equal("Query not found", HelperMethods.GetXmlValueFromNavCollection(kiosk, "none", "model"));

        // Each entry pairs a child name with its inner XML. Keys come out alphabetically, and the
        // repeated minilab keeps only its first value.
        Assert.Equal(new[] { "id=7", "minilab=<model>A</model>" }, HelperMethods.XmlCollection("r.xml", "/Kiosk/*").Select(p => p.Key + "=" + p.Value));
        Assert.Empty(HelperMethods.XmlCollection("none.xml", "/Kiosk/*"));
    }

    [Fact]
    public void XmlWritersCreateAndSetNodesAndAttributes()
    {
        WorkFolder.Enter();
        File.WriteAllText("k.xml", "<Kiosk><System><Port>1</Port></System></Kiosk>");
        FileInfo k = new FileInfo("k.xml");

        // The parent path is passed without a leading slash, and the success message reports the
        // absolute path. A second call for an existing name sets its value instead of adding an
        // element.
        Assert.Equal("Successfully created new element Host", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Host", "kiosk1"));
        Assert.Equal("Successfully set /Kiosk/System/Host", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Host", "kiosk2"));
        // The two flags are CDATA and then override. With override true, a second Note is added
        // although one already exists.
        Assert.Equal("Successfully created new element Note with CDATA <b>", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Note", "<b>", true, false));
        Assert.Equal("Successfully created new element Note with CDATA <i>", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Note", "<i>", true, true));
        Assert.Equal("Successfully created new element Mode with CDATA day", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Mode", "day", false, false));
        // An empty value creates an empty element; the next call, on that existing element with
        // override false, sets its value.
        Assert.Equal("No value passed. Created as a parent node Empty", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Empty", "", false, false));
        Assert.Equal("Element already existed with override false. Successfully set /Kiosk/System/Empty", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Empty", "x", true, false));
        // A sibling with the same name and value blocks creation, while a different value (next
        // line) sets the existing Port.
        Assert.Equal("There is a duplicate value 1 element within Kiosk/System/Port. Element will not be created.", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Port", "1", false, false));
        Assert.Equal("Successfully set /Kiosk/System/Port", HelperMethods.CreateXmlElement(k, "Kiosk/System", "Port", "2", false, false));

        Assert.Equal("Successfully set Kiosk/System/Host", HelperMethods.SetXmlValue(k, "Kiosk/System/Host", "kiosk3"));
        Assert.Equal("Successfully set Kiosk/System/Mode", HelperMethods.SetXmlCDataValue(k, "Kiosk/System/Mode", "&"));
        Assert.Equal("Successfully set Kiosk/System/Empty", HelperMethods.SetXmlCDataValue(k, "Kiosk/System/Empty", "y"));
        Assert.Equal("Successfully created new xml attribute On in node Kiosk/System", HelperMethods.CreateXmlAttribute(k, "Kiosk/System", "On", "true"));
        Assert.Equal("Successfully set Kiosk/System", HelperMethods.SetXmlAttributeValue(k, "Kiosk/System", "On", "false"));
        Assert.Equal("Query Kiosk/System/Port not found", HelperMethods.SetXmlAttributeValue(k, "Kiosk/System/Port", "On", "x"));
        // The final document confirms the order of creation, the duplicate Note, Port set to 2 and
        // the attribute changed to false.
        Assert.Equal("<Kiosk><System On=\"false\"><Port>2</Port><Host>kiosk3</Host><Note><![CDATA[<b>]]></Note><Note><![CDATA[<i>]]></Note>"
            + "<Mode><![CDATA[&]]></Mode><Empty><![CDATA[y]]></Empty></System></Kiosk>", WorkFolder.Xml("k.xml"));

        Assert.Equal("Query Kiosk/None not found", HelperMethods.SetXmlValue(k, "Kiosk/None", "x"));
        Assert.Equal("Query Kiosk/None not found", HelperMethods.SetXmlCDataValue(k, "Kiosk/None", "x"));
        Assert.Equal("Query Kiosk/None not found", HelperMethods.SetXmlAttributeValue(k, "Kiosk/None", "On", "x"));
        // CreateXmlAttribute words its missing-node message differently, as "Parent query".
        Assert.Equal("Parent query Kiosk/None not found", HelperMethods.CreateXmlAttribute(k, "Kiosk/None", "On", "x"));
        FileInfo none = new FileInfo("none.xml");
        // Every writer reports a missing file with the same string.
        Assert.All(new[]
        {
            HelperMethods.CreateXmlElement(none, "Kiosk", "A", "1"), HelperMethods.CreateXmlElement(none, "Kiosk", "A", "1", true, true),
            HelperMethods.SetXmlValue(none, "Kiosk", "1"), HelperMethods.SetXmlCDataValue(none, "Kiosk", "1"),
            HelperMethods.SetXmlAttributeValue(none, "Kiosk", "A", "1"), HelperMethods.CreateXmlAttribute(none, "Kiosk", "A", "1"),
        }, answer => Assert.Equal("File not found", answer));
    }

    [Fact]
    public void CreateXmlElementWithOverrideWritesTheValueIntoTheNewElement()
    {
        WorkFolder.Enter();
        File.WriteAllText("k.xml", "<Kiosk><Server>one</Server></Kiosk>");
        // With override true and an existing Server, a second Server is appended with the new
        // value, and the first is kept unchanged.
        HelperMethods.CreateXmlElement(new FileInfo("k.xml"), "Kiosk", "Server", "two", false, true);
        Assert.Equal("<Kiosk><Server>one</Server><Server>two</Server></Kiosk>", WorkFolder.Xml("k.xml"));
    }
}
