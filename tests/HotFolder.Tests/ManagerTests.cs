/*
 * Tests ICMManager against a throwaway working folder. It checks which printers Load lists, how
 * profile selection updates the printer's default and survives a save, and how GetDefaultICMFile
 * picks a row. Every test first calls LayOut, which resets the manager's static configuration and
 * writes fresh XML and profile folders, so no test sees another's state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Hot_Folder.Classes;
using HotPrints.Classes.Printers.Definitions;
using Xunit;

public class ManagerTests
{
    /// <summary>
    /// Five rows cover distinct cases: a default present on disk, a default missing from its
    /// folder, a disabled printer, a folder never created (NoDir), and an empty default with a
    /// folder holding no profiles.
    /// </summary>
    const string Config = @"<ICMConfigurations>
  <Printer><Enabled>true</Enabled><PrinterTypes>0</PrinterTypes><PrinterName>DS80</PrinterName><ICMFolder>DS80</ICMFolder><DefaultICM>b.icm</DefaultICM><PurePremium>false</PurePremium></Printer>
  <Printer><Enabled>true</Enabled><PrinterTypes>1</PrinterTypes><PrinterName>Premium</PrinterName><ICMFolder>Premium</ICMFolder><DefaultICM>missing.icc</DefaultICM><PurePremium>true</PurePremium></Printer>
  <Printer><Enabled>false</Enabled><PrinterTypes>1</PrinterTypes><PrinterName>Off</PrinterName><ICMFolder>Off</ICMFolder><DefaultICM>z.icc</DefaultICM><PurePremium>false</PurePremium></Printer>
  <Printer><Enabled>true</Enabled><PrinterTypes>1</PrinterTypes><PrinterName>NoDir</PrinterName><ICMFolder>NoDir</ICMFolder><DefaultICM>z.icc</DefaultICM><PurePremium>true</PurePremium></Printer>
  <Printer><Enabled>true</Enabled><PrinterTypes>1</PrinterTypes><PrinterName>Empty</PrinterName><ICMFolder>Empty</ICMFolder><DefaultICM /><PurePremium>false</PurePremium></Printer>
</ICMConfigurations>";

    /// <summary>Lays out a working folder and forgets the configuration that ICMManager keeps once loaded.</summary>
    static void LayOut()
    {
        WorkFolder.Enter();
        // The configuration is cached in a static field once loaded; clearing it by reflection
        // makes Load read this test's XML rather than whatever an earlier test left.
        typeof(ICMManager).GetField("m_icmconfigurations", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Directory.CreateDirectory("Res");
        File.WriteAllText("Res/ICMConfigurations.xml", Config);
        // NoDir is left out on purpose, so its printer has no profile folder.
        foreach (string dir in new[] { "ds80", "Premium", "Off", "Empty" })
        {
            Directory.CreateDirectory("DLL/ICM/" + dir);
        }
        Icc.Write("DLL/ICM/ds80/a.ICC", 2, "Matte");
        Icc.Write("DLL/ICM/ds80/b.icm", 4, "Glossy");
        // A non-profile file beside the profiles; the listing test expects only a.ICC and b.icm,
        // with mixed-case extensions both accepted.
        File.WriteAllText("DLL/ICM/ds80/notes.txt", "");
        Icc.Write("DLL/ICM/Premium/z.icc", 2, "Premium");
        Icc.Write("DLL/ICM/Off/z.icc", 2, "Off");
        File.WriteAllText("DLL/ICM/Empty/notes.txt", "");
    }

    [Fact]
    public void LoadListsTheProfilesOfEachEnabledPrinterWithAFolder()
    {
        LayOut();
        ICMManager manager = new ICMManager();
        manager.Load();

        // The disabled printer and NoDir are absent, while Empty stays even though its folder has
        // no profiles.
        Assert.Equal(new[] { "DS80", "Premium", "Empty" }, manager.Select(i => i.PrinterName));
        Assert.Equal(new[] { "a.ICC", "b.icm" }, manager[0].ListICMData.Select(d => d.Name).OrderBy(n => n));
        Assert.Equal("b.icm", manager[0].CurrentICMData.Name);
        Assert.Equal("Glossy", manager[0].CurrentProfileDescription);
        // Premium's configured missing.icc is not in its folder, yet the current profile comes
        // back as z.icc, the folder's only profile.
        Assert.Equal("z.icc", manager[1].CurrentICMData.Name);
        Assert.Empty(manager[2].ListICMData);
        Assert.Null(manager[2].CurrentICMData);
    }

    [Fact]
    public void SelectingAProfileMakesItThePrintersDefaultAndSaveWritesIt()
    {
        LayOut();
        // Saving right after LayOut must reproduce the file exactly, so the writer keeps element
        // order and formatting.
        ICMManager.SaveICMConfigurations();
        Assert.Equal(Config, File.ReadAllText("Res/ICMConfigurations.xml"));

        ICMManager manager = new ICMManager();
        manager.Load();
        ICMItem item = manager[0];
        List<string> changed = new List<string>();
        item.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
        item.CurrentICMData = item.ListICMData.First(d => d.Name == "a.ICC");

        // Setting the profile raises these three notifications in this order, with the date
        // property spelled as it is declared.
        Assert.Equal(new[] { "CurrentICMData", "CurrrentProfileDate", "CurrentProfileDescription" }, changed);
        Assert.Equal("a.ICC", item.CurrentICMConfigurationsPrinter.DefaultICM);
        ICMManager.SaveICMConfigurations();
        Assert.Contains("<DefaultICM>a.ICC</DefaultICM>", File.ReadAllText("Res/ICMConfigurations.xml"));
    }

    [Fact]
    public void GetDefaultICMFileMatchesPrinterTypeAndPurePremium()
    {
        LayOut();
        // As expected here: DS80 without PurePremium takes the DS80 row, DS80D with PurePremium
        // takes the first enabled type-1 PurePremium row (Premium), and DS80D without it falls
        // back to b.icm.
        Assert.Equal("b.icm", ICMManager.GetDefaultICMFile(PrinterTypes.DS80, false));
        Assert.Equal("missing.icc", ICMManager.GetDefaultICMFile(PrinterTypes.DS80D, true));
        Assert.Equal("b.icm", ICMManager.GetDefaultICMFile(PrinterTypes.DS80D, false));
        // The third argument turns the name into a relative path built from the row's ICMFolder as
        // configured.
        Assert.Equal("./DLL/ICM/DS80/b.icm", ICMManager.GetDefaultICMFile(PrinterTypes.DS80, false, true));
        // No DS80 row has PurePremium set, so the result is an empty string, not null.
        Assert.Equal("", ICMManager.GetDefaultICMFile(PrinterTypes.DS80, true));
    }
}
