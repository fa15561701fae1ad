/*
 * Tests the upgrade that carries each printer's DefaultICM from an old ICMConfigurations.xml into
 * the newly installed one. It runs the ClassTester and HPFCustomActions programs in-process on
 * fixed install paths, and it also calls ICMConfiguration.ReplayICMValue directly. Each test
 * enters a fresh working folder and copies the built Res/ICMConfigurations.xml from the output
 * folder to serve as the upgraded file.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using HFPCustomActions;
using Xunit;

public class UpgradeTests
{
    /// <summary>
    /// Two printers whose DefaultICM values, fine.icc and glossy.icm, the upgraded file must take
    /// on.
    /// </summary>
    const string Original = @"<ICMConfigurations>
  <Printer><Enabled>true</Enabled><PrinterTypes>0</PrinterTypes><PrinterName>DS80</PrinterName><ICMFolder>DS80</ICMFolder><DefaultICM>fine.icc</DefaultICM><PurePremium>false</PurePremium></Printer>
  <Printer><Enabled>true</Enabled><PrinterTypes>1</PrinterTypes><PrinterName>DS80D</PrinterName><ICMFolder>DS80D</ICMFolder><DefaultICM>glossy.icm</DefaultICM><PurePremium>false</PurePremium></Printer>
</ICMConfigurations>";

    static void RunMain(string assembly)
    {
        // Runs the named assembly's Main in this process with no arguments, so its relative paths
        // resolve against the test's working folder.
        Assembly.Load(assembly).EntryPoint.Invoke(null, new object[] { new string[0] });
    }

    static string DefaultICM(string file, string folder)
    {
        XmlDocument doc = new XmlDocument { InnerXml = File.ReadAllText(file) };
        // Finds the Printer whose ICMFolder equals folder; if no printer matches, the node is null
        // and the test fails with an exception.
        return doc.SelectSingleNode("ICMConfigurations/Printer[ICMFolder='" + folder + "']/DefaultICM").InnerText;
    }

    [Fact]
    public void TheProgramsReplayTheDefaultProfilesOnTheFixedPathsAndLog()
    {
        // Under Mono the fixed Windows paths are file names in the working folder, but the upgraded
        // file is loaded from the folder tree that its backslashes make.
        WorkFolder.Enter();
        File.WriteAllText(@"C:\IXVONO\HFPStaging\ICMConfigurations.xml", Original);
        Directory.CreateDirectory("C:/IXVONO/Hot Folder/Res");
        File.Copy(Path.Combine(WorkFolder.Output, "Res/ICMConfigurations.xml"), "C:/IXVONO/Hot Folder/Res/ICMConfigurations.xml");

        RunMain("ClassTester");
        Assert.Equal("fine.icc", DefaultICM(@"C:\IXVONO\Hot Folder\Res\ICMConfigurations.xml", "DS80"));
        Assert.Equal("glossy.icm", DefaultICM(@"C:\IXVONO\Hot Folder\Res\ICMConfigurations.xml", "DS80D"));

        // First run: no Hot Folder.exe exists yet, which the log reports as "Previous version was
        // not found".
        RunMain("HPFCustomActions");
        File.Copy(Path.Combine(WorkFolder.Output, "Hot Folder.exe"), @"c:\IXVONO\Hot Folder\Hot Folder.exe");
        RunMain("HPFCustomActions");

        // Drops each line's prefix up to the first " : " so the messages compare as plain text.
        string[] log = File.ReadAllLines(@"C:\IXVONO\Hot Folder\log\CustomActions.log").Select(l => l.Substring(l.IndexOf(" : ") + 3)).ToArray();
        Assert.Equal(new[] { "[START]", "Previous version was not found" }, log.Take(2));
        // The last [START] opens the second run, and the line just before it is the first run's
        // [END].
        int second = System.Array.LastIndexOf(log, "[START]");
        Assert.Equal(new[] { "[END]", "[START]", "Current Hot Folder version : 1.0.0.0" }, log.Skip(second - 1).Take(3));
        Assert.Contains("[DS80] Replaying DefaultICM = fine.icc", log.Skip(second));
        Assert.Contains("[DS80D] Replaying DefaultICM = glossy.icm", log.Skip(second));
        Assert.StartsWith("Settings replayed and save to ", log[log.Length - 2]);
        Assert.Equal("[END]", log.Last());
    }

    [Fact]
    public void ReplayICMValueCarriesTheDefaultProfileOfEachPrinter()
    {
        WorkFolder.Enter();
        File.WriteAllText("original.xml", Original);
        File.Copy(Path.Combine(WorkFolder.Output, "Res/ICMConfigurations.xml"), "upgraded.xml");

        ICMConfiguration config = new ICMConfiguration();
        Assert.True(config.ReplayICMValue(new FileInfo("original.xml"), new FileInfo("upgraded.xml")));

        Assert.Equal("fine.icc", DefaultICM("upgraded.xml", "DS80"));
        Assert.Equal("glossy.icm", DefaultICM("upgraded.xml", "DS80D"));
        Assert.Equal("DS80D", new XmlDocument { InnerXml = File.ReadAllText("upgraded.xml") }.SelectSingleNode("//Printer[2]/PrinterName").InnerText);
        // Six is the number of child elements of the DS80 Printer in Original.
        Assert.Contains("The original file for printer DS80 contained 6 printer settings. DefaultICM was fine.icc", config.Messages.Values);

        // A printer of the upgraded file without DefaultICM keeps its content.
        File.WriteAllText("upgraded.xml", Original.Replace("<DefaultICM>glossy.icm</DefaultICM>", ""));
        // DS80D has no DefaultICM in the upgraded file, so the replay adds none and leaves its
        // other five elements as they were.
        Assert.True(new ICMConfiguration().ReplayICMValue(new FileInfo("original.xml"), new FileInfo("upgraded.xml")));
        Assert.Equal("fine.icc", DefaultICM("upgraded.xml", "DS80"));
        Assert.Equal("<Enabled>true</Enabled><PrinterTypes>1</PrinterTypes><PrinterName>DS80D</PrinterName><ICMFolder>DS80D</ICMFolder><PurePremium>false</PurePremium>",
            new XmlDocument { InnerXml = File.ReadAllText("upgraded.xml") }.SelectSingleNode("//Printer[2]").InnerXml);
    }

    [Fact]
    public void ReplayICMValueFailsWithoutTheOriginalFileOrAPrinterFolder()
    {
        WorkFolder.Enter();
        File.WriteAllText("upgraded.xml", Original);

        ICMConfiguration missing = new ICMConfiguration();
        Assert.False(missing.ReplayICMValue(new FileInfo("original.xml"), new FileInfo("upgraded.xml")));
        Assert.Contains(missing.Messages.Values, m => m.EndsWith("original.xml did not exist. Aborting."));

        File.WriteAllText("original.xml", Original.Replace("<ICMFolder>DS80D</ICMFolder>", ""));
        ICMConfiguration noFolder = new ICMConfiguration();
        Assert.False(noFolder.ReplayICMValue(new FileInfo("original.xml"), new FileInfo("upgraded.xml")));
        Assert.Contains("PrinterName was not found", noFolder.Messages.Values);
        // A failing replay saves nothing, so the upgraded file is left exactly as written, DS80
        // included.
        Assert.Equal(Original, File.ReadAllText("upgraded.xml"));
    }
}
