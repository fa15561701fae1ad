/*
 * Checks how BrandManagerService maps a resource name to a file or folder. The brand named in
 * Branding.json comes from a Debug folder four levels up or from the working folder itself, and it
 * sends lookups to Brand.<name> first, then to the plain path. No file, or the Default brand,
 * leaves plain paths only. Each test lays out its own working folder.
 */
using System;
using System.IO;
using HotFolder.Branding;
using Xunit;

public class BrandManagerServiceTests
{
    /// <summary>
    /// The folder that Instance was built from, which no later layout changes.
    /// </summary>
    static readonly string BrandedDir;

    /// <summary>Instance is made once per process, on the first use of the class, from the working folder of that moment.</summary>
    static BrandManagerServiceTests()
    {
        BrandedDir = LayOut("{\"Brand\":\"IAM\"}");
        Assert.NotNull(BrandManagerService.Instance);
    }

    /// <summary>Lays out a working folder four levels below a Debug folder, with two brands' resources and plain ones.</summary>
    static string LayOut(string brandingJson)
    {
        string dir = WorkFolder.Enter("a/b/c/d");
        if (brandingJson != null)
        {
            Directory.CreateDirectory("../../../../Debug");
            File.WriteAllText("../../../../Debug/Branding.json", brandingJson);
        }
        foreach (string folder in new[] { "Brand.IAM/Images", "Brand.PIE/Images", "Images" })
        {
            Directory.CreateDirectory(folder);
        }
        foreach (string file in new[] { "Brand.IAM/logo.png", "Brand.IAM/Images/bg.png", "Brand.PIE/logo.png", "logo.png", "plain.txt" })
        {
            File.WriteAllText(file, file);
        }
        return dir;
    }

    [Fact]
    public void ABrandsResourcesComeFromItsFolder()
    {
        string dir = BrandedDir;
        // Going back is needed because LayOut in any earlier test leaves the working folder
        // elsewhere.
        Directory.SetCurrentDirectory(dir);
        IBrandManagerService brands = BrandManagerService.Instance;

        Assert.Equal(Path.Combine(dir, "Brand.IAM/logo.png"), brands.GetResFile("logo.png").FullName);
        Assert.Equal(Path.Combine(dir, "Brand.IAM/Images/bg.png"), brands.GetResFile("Images/bg.png").FullName);
        Assert.Equal(Path.Combine(dir, "Brand.IAM/Images"), brands.GetResDir("Images").FullName);
        // plain.txt has no copy under Brand.IAM, so the lookup falls back to the plain path.
        Assert.Equal(Path.Combine(dir, "plain.txt"), brands.GetResFile("plain.txt").FullName);
        Assert.Null(brands.GetResFile("none.txt"));
        Assert.Null(brands.GetResDir("None"));
        Assert.Null(brands.GetResFile(""));
        Assert.Null(brands.GetResDir(" "));

        // An installed program keeps Branding.json beside its resources.
        LayOut(null);
        File.WriteAllText("Branding.json", "{\"Brand\":\"PIE\"}");
        // Passing true lets Activator call the non-public constructor, so this service reads the
        // new folder instead of reusing Instance.
        IBrandManagerService installed = (IBrandManagerService)Activator.CreateInstance(typeof(BrandManagerService), true);
        Assert.Equal(Path.GetFullPath("Brand.PIE/logo.png"), installed.GetResFile("logo.png").FullName);
    }

    [Fact]
    public void WithoutABrandResourcesArePlainPaths()
    {
        foreach (string json in new[] { null, "{\"Brand\":\"Default\"}" })
        {
            string dir = LayOut(json);
            IBrandManagerService brands = (IBrandManagerService)Activator.CreateInstance(typeof(BrandManagerService), true);

            Assert.Equal(Path.Combine(dir, "logo.png"), brands.GetResFile("logo.png").FullName);
            Assert.Equal(Path.Combine(dir, "Images"), brands.GetResDir("Images").FullName);
            // bg.png exists only under Brand.IAM, so without a brand it is not found.
            Assert.Null(brands.GetResFile("Images/bg.png"));
        }
    }
}
