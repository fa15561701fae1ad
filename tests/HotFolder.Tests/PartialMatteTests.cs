/*
 * Tests AdminPartialMatteManager loading a partialMatte XML, saving it, reloading it unchanged,
 * and loading a missing file. Describe flattens the size and every pattern field into one string,
 * so a single assertion compares everything.
 */
using System.IO;
using System.Linq;
using HotFolderPrint.Classes.InputManagement.Admin;
using Xunit;

public class PartialMatteTests
{
    static string Describe(AdminPartialMatteManager manager)
    {
        return manager.partialMatteSize + ": " + string.Join("; ", manager.Select(p => string.Join(" ", p.name, p.enabled, p.RootDir.FullName,
            p.Horizontal.File.FullName, p.Horizontal.width, p.Horizontal.height, p.Vertical.File.FullName, p.Vertical.width, p.Vertical.height)));
    }

    [Fact]
    public void LoadReadsEachPatternAndSaveWritesItBack()
    {
        string dir = WorkFolder.Enter();
        Directory.CreateDirectory("Mattes/8x10");
        // The two names are written differently, one in CDATA and one as plain text, so both forms
        // must parse to the same kind of string.
        File.WriteAllText("Mattes/8x10/partialMatte.xml", @"<partialMattePatterns size=""8x10"">
  <partialMatte><enabled>true</enabled><name><![CDATA[Heart]]></name>
    <horizontal><path>h.png</path><width>1200</width><height>800</height></horizontal>
    <vertical><path>v.png</path><width>800</width><height>1000</height></vertical></partialMatte>
  <partialMatte><enabled>false</enabled><name>Star</name>
    <horizontal><path>sh.png</path><width>12</width><height>8</height></horizontal>
    <vertical><path>sv.png</path><width>8</width><height>10</height></vertical></partialMatte>
</partialMattePatterns>");
        FileInfo file = new FileInfo("Mattes/8x10/partialMatte.xml");
        AdminPartialMatteManager manager = new AdminPartialMatteManager();
        manager.Load(file);

        // RootDir resolves to PartialMatte/<size>/<name> under the working folder, whereas image
        // paths resolve next to the XML inside a folder named after the pattern, e.g.
        // Mattes/8x10/Heart/h.png.
        string expected = string.Format("8x10: Heart True {0}/PartialMatte/8x10/Heart {0}/Mattes/8x10/Heart/h.png 1200 800 {0}/Mattes/8x10/Heart/v.png 800 1000; "
            + "Star False {0}/PartialMatte/8x10/Star {0}/Mattes/8x10/Star/sh.png 12 8 {0}/Mattes/8x10/Star/sv.png 8 10", new DirectoryInfo(dir).FullName);
        Assert.Equal(expected, Describe(manager));

        // Reloading into a new manager proves Save wrote something that parses back to the same
        // values.
        manager.Save();
        AdminPartialMatteManager again = new AdminPartialMatteManager();
        again.Load(file);
        Assert.Equal(expected, Describe(again));

        // Loading a missing file into a filled manager leaves it empty, so Load drops earlier
        // patterns rather than keeping them.
        again.Load(new FileInfo("Mattes/none.xml"));
        Assert.Empty(again);
    }
}
