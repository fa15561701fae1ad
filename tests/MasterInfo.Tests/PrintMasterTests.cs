using System.Diagnostics;
using System.IO;
using System.Net;
using MasterInfo;
using Xunit;

public class PrintMasterTests
{
    [Fact]
    public void ClearDevicesClearsAKnownNodeOfThePrintMasterServer()
    {
        WorkFolder.Enter();
        File.WriteAllText("devices.txt", "7=DS80-1, DS80-2\n8=DS80D-1\n");
        using (Process server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(WorkFolder.Output, "PrintMaster.exe") + "\" devices.txt")
            { UseShellExecute = false, RedirectStandardOutput = true }))
        {
            try
            {
                Assert.StartsWith("PrintMaster stand-in listening", server.StandardOutput.ReadLine());
                Assert.Equal("Clear devices successful", HelperMethods.ClearDevices("localhost", "7"));
                Assert.Equal("Cleared node 7: DS80-1, DS80-2", server.StandardOutput.ReadLine());
                Assert.Equal("Clear devices successful", HelperMethods.ClearDevices("localhost", "7"));
                Assert.Equal("Cleared node 7: ", server.StandardOutput.ReadLine());
                Assert.Equal("Clear devices failed", HelperMethods.ClearDevices("localhost", "9"));
            }
            finally
            {
                server.Kill();
            }
        }
        Assert.Throws<WebException>(() => HelperMethods.ClearDevices("localhost", "7"));
    }

    [Fact]
    public void WithoutTheDatabaseThereIsNoNodeToClear()
    {
        Assert.Empty(wDatabaseManager.ReadDBQuery("SELECT 1"));
        Assert.Equal("Could not determine node id to clear devices", HelperMethods.ClearDevices());
        Assert.Equal("Could not determine node id to clear devices", HelperMethods.ClearDevices("localhost"));
    }
}
