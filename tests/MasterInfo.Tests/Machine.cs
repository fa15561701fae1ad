/*
 * Builds the sample machine once, the first time Machine is touched, because LayOut runs from a
 * static field initializer. It creates one working folder and points the registry and WMI
 * environment variables into it. It then writes every fixture file the tests read. Enter
 * afterwards only returns the current directory to that folder. The variables are set here so they
 * exist before MasterInfo first opens the registry or queries instances.
 */
using System;
using System.IO;
using System.Linq;

/// <summary>
/// The sample machine: files at MasterInfo's fixed paths (under Mono, names in the working folder),
/// Mono's registry and the WMI stand-in's instances, laid out once per process before MasterInfo's
/// static classes first read them.
/// </summary>
static class Machine
{
    /// <summary>
    /// The store element names, in the order the test lists the StoreConfiguration fields. Each is
    /// written with its own upper-cased name as its value, so a mismatch shows which field read the
    /// wrong node.
    /// </summary>
    public static readonly string[] StoreNodes = { "store_number", "street_address_1", "street_address_2", "store_name", "city", "county", "state",
        "postal_code", "zip_code", "country", "minilab", "phone_number", "pc_plus_ip", "kiosk_ip", "kiosk_number", "store_defaultgateway",
        "computername", "fuji_IP", "local_region" };

    /// <summary>
    /// Initialised once per process; every Enter returns to this same folder.
    /// </summary>
    static readonly string Dir = LayOut();

    public static void Enter()
    {
        Directory.SetCurrentDirectory(Dir);
    }

    static string LayOut()
    {
        string dir = WorkFolder.Enter();
        // Must be set before the registry or WMI is first used in the process, or those reads go
        // elsewhere.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
        Environment.SetEnvironmentVariable("WMI_INSTANCES_FILE", Path.Combine(dir, "wmi.xml"));
        // Only the version line is read back, as MasterRevision "5.2.1".
        File.WriteAllText(@"c:\dnppia\master.properties", "name=kiosk\nversion=5.2.1\n");
        File.WriteAllText(@"d:\system_version.xml", "<system_version><wag_sw>10.4</wag_sw><template>T-77</template></system_version>");
        File.WriteAllText(@"d:\licensed_content_version.xml", "<system_version><licensed_content_version>3.1</licensed_content_version></system_version>");
        File.WriteAllText(@"C:\torranor\apps\autoupdate\Kiosk_Update_Config.xml", "<updates><version_info version=\"2.0.9\" /></updates>");
        File.WriteAllText(@"C:\Torranor\Reporting\SingleVersionInfo\version.xml",
            "<Kiosk><minilab><model>DL-600</model><phaser>P-1</phaser><poster_printer>PP-2</poster_printer></minilab><firmware_version>8.0</firmware_version></Kiosk>");
        File.WriteAllText(@"d:\storeconfiguration.xml", "<store_details>" + string.Concat(StoreNodes.Select(n => "<" + n + ">" + n.ToUpper() + "</" + n + ">")) + "</store_details>");
        Directory.CreateDirectory(@"d:\KioskArchive/old");
        // A text file and a zip in a subfolder sit beside the two zips; the archive list must
        // return only a.zip and b.zip.
        foreach (string file in new[] { "a.zip", "b.zip", "notes.txt", "old/c.zip" })
        {
            File.WriteAllText(@"d:\KioskArchive/" + file, "");
        }

        // Copying the test's MasterInfo assembly gives these files a real version resource, read
        // back as 1.0.0.0.
        string assembly = typeof(MasterInfo.HelperMethods).Assembly.Location;
        File.Copy(assembly, @"c:\zenritia\tomo\tomo.exe");
        File.Copy(assembly, @"c:\ZENRITIA\Tomo\WebProviders\WebFacebook.dll");
        // The 2100 spaces push Pricing.xml just past 2 KB. The test expects FileSize "2" for it
        // and "0" for the short Promotions file, consistent with whole kilobytes rounded down.
        File.WriteAllText(@"c:\Torranor\Pricing\Pricing.xml", "<products><version>2026.12</version>" + new string(' ', 2100) + "</products>");
        File.WriteAllText(@"c:\Torranor\Pricing\Promotions.xml", "<kioskCoupon version=\"7\" do_coupon=\"true\" />");
        // Volume appears twice; the settings list keeps the first value, 5.
        File.WriteAllText(@"c:\zenritia\tomo\res\fw_settings.xml", "<settings><Volume>5</Volume><Language>en</Language><Volume>9</Volume></settings>");
        Directory.CreateDirectory(@"c:\ZENRITIA\Content/photos");
        // Two mebibytes plus 10 bytes, which ContentInfo reports as SpaceUsed 2.
        File.WriteAllBytes(@"c:\ZENRITIA\Content/photos/big.jpg", new byte[2 * 1024 * 1024 + 10]);
        // Covers each device kind read: two web media entries with the Friends attribute, a
        // scanner with offsets, an exclude list, and extensions with type 0, type 1 and no type.
        File.WriteAllText(@"c:\ZENRITIA\Tomo\Res\InputDevices.xml", @"<InputDevices>
  <Device><Type>WebMedia</Type><SubType>Facebook</SubType><Enabled Friends=""true"">true</Enabled><AuthenticationMethod>OAuth2</AuthenticationMethod><ClientID>fb-1</ClientID></Device>
  <Device><Type>WebMedia</Type><SubType>Flickr</SubType><Enabled Friends=""false"">false</Enabled><AuthenticationMethod>Token</AuthenticationMethod><ClientID>fl-2</ClientID></Device>
  <Device><Type>FlatbedScanner</Type><TwainName>EPSON</TwainName><ICM>scan.icm</ICM><ShowUI>false</ShowUI><StraightCall>true</StraightCall><CropAfterScan>true</CropAfterScan><Offsets><Left>3</Left><Top>4</Top></Offsets></Device>
  <Device><Type>DigitalMedia</Type><ExcludeDirectories><Path>C:\Windows</Path><Path>$RECYCLE.BIN</Path></ExcludeDirectories></Device>
  <AllowedFileTypes><Ext type=""0"">.jpg</Ext><Ext type=""1"">.mp4</Ext><Ext>.raw</Ext></AllowedFileTypes>
</InputDevices>");

        // Printer, port and device instances for the WMI queries; the first printer's name holds
        // an apostrophe and a backslash.
        File.WriteAllText("wmi.xml", @"<Instances>
  <Win32_Printer Name=""DS80 O'Brien\Front"" PortName=""IP_192.0.2.5"" DriverName=""DS80 Driver"" PrinterStatus=""3"" />
  <Win32_Printer Name=""DS80 O'Brien\Front 2"" PortName=""USB002"" DriverName=""Other"" PrinterStatus=""7"" />
  <Win32_Printer Name=""Receipt"" PortName=""USB001"" DriverName=""TM-T88"" PrinterStatus=""9"" />
  <Win32_TCPIPPrinterPort Name=""IP_192.0.2.5"" HostAddress=""192.0.2.5"" />
  <Win32_PnPEntity Name=""Dai Nippon Printing DS80"" CreationClassName=""Win32_PnPEntity"" DeviceID=""USB\VID_1343"" Service=""usbprint"" />
  <Win32_PnPEntity CreationClassName=""Win32_PnPEntity"" Service=""USBSCAN"" />
  <Win32_PnPEntity Name=""TM/BA/EU Printer"" Service=""usbprint"" />
  <Win32_PnPEntity Name=""NII Receipt"" />
  <Win32_PnPEntity Name=""USB Root Hub"" Service=""usbhub"" />
</Instances>");
        return dir;
    }
}
