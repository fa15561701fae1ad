/*
 * Tests IXVONOMasterDetails and TomoProperties, whose static properties read fixed registry keys
 * and files. The values are compared with what Machine laid out. The constructor returns to
 * Machine's folder before each test.
 */
using System.IO;
using System.Linq;
using MasterInfo;
using Microsoft.Win32;
using Xunit;

public class MasterDetailsTests
{
    public MasterDetailsTests()
    {
        Machine.Enter();
    }

    [Fact]
    public void DeployInfoReadsTheKioskSetupKey()
    {
        // Checked before the KioskSetup key is written. Registry changes persist for the whole
        // process because Machine is built only once.
        Assert.Equal("Key not found", IXVONOMasterDetails.DeployedOnDate);
        using (RegistryKey setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\IXVONO\KioskSetup"))
        {
            // Each value holds its own name plus " set", so a misrouted field is easy to spot.
            // McAfee's value is never written, so it reads "Key name not found".
            foreach (string name in new[] { "Automan", "TemplateLoad", "Config.bat", "Security", "SSH", "AutoLogon", "DeployedOnDate" })
            {
                setup.SetValue(name, name + " set");
            }
        }
        IXVONOMasterDetails.DeploymentInfo deploy = IXVONOMasterDetails.DeployInfo;
        Assert.Equal(new[] { "Automan set", "TemplateLoad set", "Config.bat set", "Security set", "SSH set", "AutoLogon set", "Key name not found" },
            new[] { deploy.Automan, deploy.TemplateLoad, deploy.ConfigScript, deploy.Security, deploy.SSH, deploy.Autologon, deploy.McAfee });
        Assert.Equal("DeployedOnDate set", IXVONOMasterDetails.DeployedOnDate);
    }

    [Fact]
    public void VersionsArchivesMinilabAndStoreComeFromTheirFiles()
    {
        Assert.Equal("5.2.1", IXVONOMasterDetails.MasterRevision);
        Assert.Equal("10.4", IXVONOMasterDetails.KioskVersion);
        Assert.Equal("T-77", IXVONOMasterDetails.TemplateVersion);
        Assert.Equal("3.1", IXVONOMasterDetails.LicensedContentVersion);
        Assert.Equal("2.0.9", IXVONOMasterDetails.KioskUpdateConfigVersion);
        // Only top-level .zip files count; notes.txt and old/c.zip are excluded.
        Assert.Equal(new[] { "a.zip", "b.zip" }, IXVONOMasterDetails.KioskArchiveList.Select(f => f.Name).OrderBy(n => n));

        IXVONOMasterDetails.MinilabInfo minilab = IXVONOMasterDetails.Minilab;
        Assert.Equal(new[] { "DL-600", "P-1", "PP-2", "8.0" }, new[] { minilab.Model, minilab.Phaser, minilab.PosterPrinter, minilab.Firmware });

        IXVONOMasterDetails.StoreConfiguration store = IXVONOMasterDetails.StoreConfigurationInfo;
        // The field order mirrors StoreNodes, so each field must come from the node of the same
        // position.
        Assert.Equal(Machine.StoreNodes.Select(n => n.ToUpper()), new[] { store.StoreNumber, store.Address1, store.Address2, store.StoreName, store.City,
            store.County_UK, store.State_US, store.PostalCode_UK, store.ZipCode_US, store.Country, store.Minilab, store.PhoneNumber, store.PcPlusIP,
            store.KioskIP, store.KioskNumber, store.StoreDefaultGateway, store.ComputerName, store.FujiIP, store.LocalRegion });
    }

    [Fact]
    public void TomoPropertiesReadTheTomoFiles()
    {
        Assert.Equal("1.0.0.0", TomoProperties.TomoVersion);
        Assert.Equal("1.0.0.0", TomoProperties.WebProvidersInfo.WebFacebookVersion);
        // No PCP DLL was laid out, so the version reads "File not found".
        Assert.Equal("File not found", TomoProperties.PcpDllVersion);

        TomoProperties.Pricing pricing = TomoProperties.PricingInfo;
        // LastWriteTime is the file time in default string form, and FileSize is "2" for the
        // padded file.
        Assert.Equal(new[] { "2026.12", File.GetLastWriteTime(@"c:\Torranor\Pricing\Pricing.xml").ToString(), "2" }, new[] { pricing.Version, pricing.LastWriteTime, pricing.FileSize });
        TomoProperties.Promotions promotions = TomoProperties.PromotionsInfo;
        Assert.Equal(new[] { "7", "true", "0" }, new[] { promotions.Version, promotions.DoCoupon, promotions.FileSize });

        // Keys come out alphabetically, and the duplicate Volume keeps its first value.
        Assert.Equal(new[] { "Language=en", "Volume=5" }, TomoProperties.Fw_Settings.Select(s => s.Key + "=" + s.Value));
        Assert.Equal(2, TomoProperties.ContentInfo.SpaceUsed);
        // No calendar content was laid out, so the space used is 0.
        Assert.Equal(0, TomoProperties.CalendarInfo.SpaceUsed);

        // In a fresh empty folder the fixed paths find nothing; FileSize's message is capitalised
        // differently from the others.
        WorkFolder.Enter();
        TomoProperties.Pricing none = new TomoProperties.Pricing();
        Assert.Equal(new[] { "File not found", "File not found", "File not Found" }, new[] { none.Version, none.LastWriteTime, none.FileSize });
    }

    [Fact]
    public void InputDeviceInfoReadsTheInputDevicesFile()
    {
        TomoProperties.InputDevices devices = TomoProperties.InputDeviceInfo;
        // FriendsEnabled comes from the Enabled element's Friends attribute, and Enabled from its
        // text.
        Assert.Equal(new[] { "Facebook true true OAuth2 fb-1", "Flickr false false Token fl-2" },
            devices.SocialMediaList.Select(s => string.Join(" ", s.Name, s.Enabled, s.FriendsEnabled, s.AuthenticationMethod, s.ClientID)));
        TomoProperties.InputDevices.Scanner scanner = devices.ScannerInfo;
        Assert.Equal(new[] { "EPSON", "scan.icm", "false", "true", "true", "3", "4" },
            new[] { scanner.TwainName, scanner.ICM, scanner.ShowUI, scanner.StraightCall, scanner.CropAfterScan, scanner.OffSets.Left, scanner.OffSets.Top });
        Assert.Equal(new[] { @"C:\Windows", "$RECYCLE.BIN" }, devices.DigitalMediaExcludeList.Select(d => d.Directory));
        // Type 0 maps to Image and 1 to Video; an Ext with no type is NotSupported.
        Assert.Equal(new[] { ".jpg Image", ".mp4 Video", ".raw NotSupported" }, devices.AllowedFileTypesList.Select(t => t.FileExtension + " " + t.Type));
    }
}
