/*
 * Tests how profiles made by Icc.Write are read: IcmInfo's header and tag fields,
 * ICMItem.AddProfile's return codes and list entries, DisplayName shortening, and text read from
 * the language file.
 */
using System;
using System.IO;
using Hot_Folder.Classes;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void IcmInfoReadsTheHeaderAndTheTags()
    {
        WorkFolder.Enter();
        Icc.Write("v2.icc", 2, "DS80 Matte Fine Art Paper Profile 2019");
        Icc.Write("v4.icc", 4, "Glossy");

        using (IcmInfo v2 = new IcmInfo(new FileInfo("v2.icc")))
        {
            // Raw signatures map to readable text: "prtr" gives the device class, "MSFT" the
            // platform, and the 'tech' tag's "dsub" the technology.
            Assert.Equal("Output Device profile", v2.DeviceClass);
            Assert.Equal(new DateTime(2019, 5, 17), v2.ProfileDate);
            Assert.Equal("Microsoft Corporation", v2.PlatformSignature);
            Assert.Equal("DS80 Matte Fine Art Paper Profile 2019", v2.ProfileDescriptionTag);
            Assert.Equal("Dye Sublimation Printer", v2.technologyTag);
            Assert.Equal("Copyright 2019 Kiosk", v2.copyrightTag);
            Assert.Equal(2, v2.ProfileMajorVersion);
            Assert.Equal(0x20, v2.ProfileMinorVersion);
            // A tag missing from the table yields an empty string, not an exception.
            Assert.Equal("", v2.LocateTag("wtpt"));
        }
        using (IcmInfo v4 = new IcmInfo(new FileInfo("v4.icc")))
        {
            Assert.Equal(4, v4.ProfileMajorVersion);
            Assert.Equal("Glossy", v4.ProfileDescriptionTag);
            Assert.Equal("Dye Sublimation Printer", v4.technologyTag);
        }
    }

    [Fact]
    public void AddProfileListsEachFileOnceWithItsDescriptionAndDate()
    {
        WorkFolder.Enter();
        Icc.Write("fine.icc", 2, "DS80 Matte Fine Art Paper Profile 2019");
        File.WriteAllText("broken.icm", "not a profile");
        ICMItem item = new ICMItem();

        // Codes as observed: 0 added, 1 already listed (compared ignoring path and case), 2 file
        // missing. A file that is not a profile is still added when the second argument is true.
        Assert.Equal(0, item.AddProfile(Path.GetFullPath("fine.icc")));
        Assert.Equal(1, item.AddProfile("FINE.ICC"));
        Assert.Equal(2, item.AddProfile("missing.icc"));
        Assert.Equal(0, item.AddProfile("broken.icm", true));

        Assert.Equal(2, item.ListICMData.Count);
        Assert.Equal("fine.icc", item.ListICMData[0].Name);
        // Descriptions longer than 30 characters keep their first 30 plus "...".
        Assert.Equal("DS80 Matte Fine Art Paper Prof...", item.ListICMData[0].Description);
        Assert.Equal(new DateTime(2019, 5, 17).ToShortDateString(), item.ListICMData[0].ProfileDate);
        // The last added entry becomes current, even though it could not be read as a profile.
        Assert.Same(item.ListICMData[1], item.CurrentICMData);
        Assert.Equal("broken.icm", item.CurrentICMData.Name);
        // An unreadable profile leaves the description and date as empty strings.
        Assert.Equal("", item.CurrentProfileDescription);
        Assert.Equal("", item.CurrrentProfileDate);

        // A view that clears its selection leaves the printer's default profile.
        item.CurrentICMConfigurationsPrinter = new ICMConfigurationsPrinter { DefaultICM = "fine.icc" };
        // A null selection leaves DefaultICM unchanged.
        item.CurrentICMData = null;
        Assert.Equal("fine.icc", item.CurrentICMConfigurationsPrinter.DefaultICM);
    }

    [Fact]
    public void DisplayNameShortensNamesOver21Characters()
    {
        // A 26-character name over the 21 limit keeps its first 15 and last 6 characters around
        // "...". The 21-character name on the next line stays whole.
        Assert.Equal("abcdefghijklmno...uv.icm", new ICMData { Name = "abcdefghijklmnopqrstuv.icm" }.DisplayName);
        Assert.Equal("abcdefghijklmnopq.icm", new ICMData { Name = "abcdefghijklmnopq.icm" }.DisplayName);
    }

    [Fact]
    public void AddProfileTextComesFromTheShippedLanguageFile()
    {
        // Runs in the test output folder, where the language file is deployed, instead of a fresh
        // working folder.
        Directory.SetCurrentDirectory(WorkFolder.Output);
        Assert.Equal("Add new profile", new ICMItem().AddProfileText);
    }
}
