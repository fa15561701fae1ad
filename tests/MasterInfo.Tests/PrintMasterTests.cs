/*
 * Starts helper servers under mono from the test output folder and waits for each one's ready
 * line. Each test then calls HelperMethods.ClearDevices and wDatabaseManager and reads each
 * server's standard output to see which request arrived. Servers are killed in finally, so a
 * failed assertion does not leave them running.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using MasterInfo;
using Xunit;

public class PrintMasterTests
{
    /// <summary>Starts a stand-in from the test output folder once it says that it listens.</summary>
    static Process Start(string program, string arguments)
    {
        // The program path is quoted in case it holds spaces, and standard output is redirected so
        // the test can read the ready line and the later per-request lines.
        Process server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(WorkFolder.Output, program) + "\" " + arguments)
            { UseShellExecute = false, RedirectStandardOutput = true });
        // ReadLine blocks until the first line, so no call is made before the server listens.
        Assert.Contains("stand-in listening", server.StandardOutput.ReadLine());
        return server;
    }

    [Fact]
    public void ClearDevicesClearsAKnownNodeOfThePrintMasterServer()
    {
        WorkFolder.Enter();
        // Each line maps a node id to its device list.
        File.WriteAllText("devices.txt", "7=DS80-1, DS80-2\n8=DS80D-1\n");
        using (Process server = Start("PrintMaster.exe", "devices.txt"))
        {
            try
            {
                Assert.Equal("Clear devices successful", HelperMethods.ClearDevices("localhost", "7"));
                Assert.Equal("Cleared node 7: DS80-1, DS80-2", server.StandardOutput.ReadLine());
                // Clearing the same node again still succeeds, now with an empty list; an unknown
                // node (next call) reports failure.
                Assert.Equal("Clear devices successful", HelperMethods.ClearDevices("localhost", "7"));
                Assert.Equal("Cleared node 7: ", server.StandardOutput.ReadLine());
                Assert.Equal("Clear devices failed", HelperMethods.ClearDevices("localhost", "9"));
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }
        }
        // Once the server is gone, ClearDevices throws WebException instead of returning a status
        // string.
        Assert.Throws<WebException>(() => HelperMethods.ClearDevices("localhost", "7"));
    }

    [Fact]
    public void ClearDevicesClearsThisKioskNodeFromTheDatabase()
    {
        WorkFolder.Enter();
        // TOP 1 picks the first data row, node 8, which is the node cleared on the print server.
        File.WriteAllText("NODE.csv", "NODE_ID,NAME\n8,kiosk-8\n7,kiosk-7\n");
        File.WriteAllText("devices.txt", "7=DS80-1\n8=DS80D-1,DS80D-2\n");
        using (Process database = Start("SqlServer.exe", "."))
        using (Process server = Start("PrintMaster.exe", "devices.txt"))
        {
            try
            {
                // Without arguments, ClearDevices asks the database for this kiosk's node id
                // before clearing that node on the print server.
                Assert.Equal("Clear devices successful", HelperMethods.ClearDevices());
                Assert.Equal("SELECT TOP 1 NODE_ID FROM NODE", database.StandardOutput.ReadLine());
                Assert.Equal("Cleared node 8: DS80D-1, DS80D-2", server.StandardOutput.ReadLine());
                Assert.Equal("Clear devices successful", HelperMethods.ClearDevices("localhost"));
                Assert.Equal("Cleared node 8: ", server.StandardOutput.ReadLine());

                // wDatabaseManager passes these queries through to the same database, as the
                // following log lines show.
                Assert.Empty(wDatabaseManager.ReadDBQuery("SELECT NODE_ID FROM DEVICE"));
                Assert.True(wDatabaseManager.ExecuteDBQuery("DELETE FROM NODE"));
                Assert.Equal("SELECT NODE_ID FROM DEVICE", database.StandardOutput.ReadLine());
                Assert.Equal("DELETE FROM NODE", database.StandardOutput.ReadLine());
            }
            finally
            {
                server.Kill();
                database.Kill();
                server.WaitForExit();
                database.WaitForExit();
            }
        }
        // With the database stopped, ExecuteDBQuery returns false instead of throwing.
        Assert.False(wDatabaseManager.ExecuteDBQuery("DELETE FROM NODE"));
    }
}
