/*
 * Checks how the printer list and the USB Plug and Play device lists turn machine data into
 * fields. Each test joins every entry's fields into one string, so a single Assert.Equal checks
 * both the values and their order.
 */
using System.Linq;
using MasterInfo;
using Xunit;

public class WmiTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Machine.Enter runs before every test.
    /// </summary>
    public WmiTests()
    {
        Machine.Enter();
    }

    [Fact]
    public void WindowsPrintersListsEachPrinterWithItsPortDriverAndStatus()
    {
        // Missing values are expected as the text "Property not found" or "unknown", not as empty
        // strings.
        Assert.Equal(new[]
        {
            @"DS80 O'Brien\Front | IP_192.0.2.5 | 192.0.2.5 | DS80 Driver | Idle",
            @"DS80 O'Brien\Front 2 | USB002 | Property not found | Other | Offline",
            "Receipt | USB001 | Property not found | TM-T88 | unknown",
        }, WindowsPrinters.PrintersList.Select(p => string.Join(" | ", p.Name, p.Port, p.PortIP, p.Driver, p.Status)));
    }

    [Fact]
    public void USBPlugAndPlayInfoLabelsTheKnownDevices()
    {
        Assert.Equal(new[]
        {
            "DS Printer Dai Nippon Printing DS80 Win32_PnPEntity",
            "scanner unknown Win32_PnPEntity",
            "receipt TM/BA/EU Printer query unknown",
            "receipt NII Receipt query unknown",
        }, USBPlugAndPlayInfo.Devices.Select(d => string.Join(" ", d.Label, d.DeviceName, d.WMIQuery)));
        Assert.Equal(new[] { @"CreationClassName=Win32_PnPEntity", @"DeviceID=USB\VID_1343", "Name=Dai Nippon Printing DS80", "Service=usbprint" },
            USBPlugAndPlayInfo.Devices[0].Properties.Select(p => p.Key + "=" + p.Value));
        // All_Devices has five entries, and each carries the label "All".
        Assert.Equal(5, USBPlugAndPlayInfo.All_Devices.Count);
        Assert.All(USBPlugAndPlayInfo.All_Devices, d => Assert.Equal("All", d.Label));
    }
}
