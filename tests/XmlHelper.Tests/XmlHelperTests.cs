/*
 * Tests XmlHelper's read and edit calls against small XML files written in each test.
 * WorkFolder.Xml compares the results as compact XML, so any indenting the helper saves with does
 * not matter.
 */
using System.IO;
using IXVONO.XmlHelper;
using Xunit;

public class XmlHelperTests
{
    // Under Mono this fixed path is one file name in the working folder.
    const string Launchpad = @"c:\ZENRITIA\Launchpad\res\StartupApplications.xml";
    /// <summary>
    /// The first two paths differ only in case, so the remove test can show that only the first
    /// match goes.
    /// </summary>
    const string Apps = "<Applications><App Path=\"c:\\Tools\\a.exe\" /><App Path=\"c:\\tools\\A.exe\" /><App Path=\"c:\\b.exe\" /></Applications>";

    readonly XmlHelper helper = new XmlHelper();

    /// <summary>
    /// Each test gets a new empty working folder, so relative names like c.xml never share files
    /// between tests.
    /// </summary>
    public XmlHelperTests()
    {
        WorkFolder.Enter();
    }

    [Fact]
    public void UpdateXMLValueSetsTheTextOfEveryMatch()
    {
        File.WriteAllText("c.xml", "<config><Port>1</Port><Port>2</Port><Name>a</Name></config>");
        // Without CDATA, the ampersand is saved escaped as &amp; in the text.
        Assert.True(helper.UpdateXMLValue("c.xml", "/config/Port", "80 & 81", XmlHelper.CDATA.NoCDATA));
        Assert.True(helper.UpdateXMLValue("c.xml", "/config/Name", "<b>", XmlHelper.CDATA.UseCDATA));
        // Both Port elements got the new text, not only the first.
        Assert.Equal("<config><Port>80 &amp; 81</Port><Port>80 &amp; 81</Port><Name><![CDATA[<b>]]></Name></config>", WorkFolder.Xml("c.xml"));
        // A missing file gives false rather than an exception.
        Assert.False(helper.UpdateXMLValue("missing.xml", "/config/Port", "1", XmlHelper.CDATA.NoCDATA));
    }

    [Fact]
    public void UpdateXMLValueWithCDATAGivesEveryMatchItsOneSection()
    {
        File.WriteAllText("c.xml", "<r><n>1</n><n>2</n></r>");
        Assert.True(helper.UpdateXMLValue("c.xml", "/r/n", "x<y", XmlHelper.CDATA.UseCDATA));
        Assert.Equal("<r><n><![CDATA[x<y]]></n><n><![CDATA[x<y]]></n></r>", WorkFolder.Xml("c.xml"));
    }

    [Fact]
    public void AddXMLNodeAddsAChildOnlyWhenNoneHasItsName()
    {
        File.WriteAllText("c.xml", "<config><net><Port>1</Port></net></config>");
        // The parent path here has no leading slash.
        Assert.True(helper.AddXMLNode("c.xml", "config/net", "Host", "kiosk"));
        Assert.Equal("<config><net><Port>1</Port><Host>kiosk</Host></net></config>", WorkFolder.Xml("c.xml"));
        string added = File.ReadAllText("c.xml");
        // Port already exists under net, so the call returns false and the file stays exactly as
        // it was.
        Assert.False(helper.AddXMLNode("c.xml", "config/net", "Port", "2"));
        Assert.Equal(added, File.ReadAllText("c.xml"));
    }

    [Fact]
    public void UpdateXMLAttributeChangesEveryMatch()
    {
        File.WriteAllText("c.xml", "<apps><app id=\"a\" on=\"0\" /><app id=\"b\" on=\"0\" /><app id=\"c\">x</app></apps>");
        Assert.True(helper.UpdateXMLAttribute("c.xml", "/apps/app", "on", "1"));
        // App c had no on attribute and still has none, so only matches that already hold the
        // attribute change.
        Assert.Equal("<apps><app id=\"a\" on=\"1\" /><app id=\"b\" on=\"1\" /><app id=\"c\">x</app></apps>", WorkFolder.Xml("c.xml"));
        Assert.False(helper.UpdateXMLAttribute("missing.xml", "/apps/app", "on", "1"));
    }

    [Fact]
    public void UpdateXMLAttributeBySearchChangesTheFirstNodeWhoseAttributeHoldsTheValue()
    {
        File.WriteAllText("c.xml", "<apps><app on=\"0\" /><app id=\"MNM_app\" on=\"0\" /><app id=\"mnm_2\" on=\"0\" /></apps>");
        // The search ignores case and matches part of the value: "mnm" finds "MNM_app" first. The
        // app with no id is skipped, and mnm_2 is left alone.
        Assert.True(helper.UpdateXMLAttribute("c.xml", "apps/app", "id", "mnm", "on", "1"));
        Assert.Equal("<apps><app on=\"0\" /><app id=\"MNM_app\" on=\"1\" /><app id=\"mnm_2\" on=\"0\" /></apps>", WorkFolder.Xml("c.xml"));
        Assert.False(helper.UpdateXMLAttribute("c.xml", "apps/app", "id", "zzz", "on", "1"));
    }

    [Fact]
    public void AddNewStartupApplicationInsertsOneAppAtThePosition()
    {
        File.WriteAllText(Launchpad, "<Applications><App Path=\"c:\\a.exe\" /><App Path=\"c:\\b.exe\" /></Applications>");
        // Position 1 puts the new App after the first existing one. Empty arguments leave out Args
        // and StopPath.
        Assert.True(helper.AddNewStartupApplication(@"c:\New.exe", "", "true", "false", "", "true", 1));
        // Position 0 puts the App before all others.
        Assert.True(helper.AddNewStartupApplication(@"c:\Args.exe", "-x", "false", "true", "stop.exe", "false", 0));
        // This path differs from c:\New.exe only in case, so the call returns true but adds
        // nothing.
        Assert.True(helper.AddNewStartupApplication(@"C:\NEW.EXE", "-y", "false", "false", "", "false", 0));
        Assert.Equal("<Applications><App Path=\"c:\\Args.exe\" Args=\"-x\" RequiresForeground=\"false\" RestartIfRunning=\"true\" StopPath=\"stop.exe\" WaitForExit=\"false\" />"
            + "<App Path=\"c:\\a.exe\" /><App Path=\"c:\\New.exe\" RequiresForeground=\"true\" RestartIfRunning=\"false\" WaitForExit=\"true\" /><App Path=\"c:\\b.exe\" /></Applications>", WorkFolder.Xml(Launchpad));
    }

    [Fact]
    public void RemoveStartupApplicationRemovesTheFirstMatchOnly()
    {
        File.WriteAllText(Launchpad, Apps);
        // "TOOLS\A" matches both Tools paths regardless of case, yet only the first is removed.
        Assert.True(helper.RemoveStartupApplication(@"TOOLS\A"));
        Assert.Equal(Apps.Replace("<App Path=\"c:\\Tools\\a.exe\" />", ""), WorkFolder.Xml(Launchpad));
        // No path holds "zzz", and the call still returns true with the file unchanged.
        Assert.True(helper.RemoveStartupApplication("zzz"));
        Assert.Equal(Apps.Replace("<App Path=\"c:\\Tools\\a.exe\" />", ""), WorkFolder.Xml(Launchpad));
    }

    [Fact]
    public void GetXmlValueReadsTheFirstMatch()
    {
        File.WriteAllText("c.xml", "<config><Port>1</Port><Port>2</Port></config>");
        Assert.Equal("1", XmlHelper.GetXmlValue("c.xml", "/config/Port"));
        // A missing element and a missing file both give an empty string.
        Assert.Equal("", XmlHelper.GetXmlValue("c.xml", "/config/Host"));
        Assert.Equal("", XmlHelper.GetXmlValue("missing.xml", "/config/Port"));
    }
}
