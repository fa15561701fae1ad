/*
 * Builds a static list of installed Windows printers through WMI when the class is first used. For
 * each Win32_Printer it looks up the port, the port's host address, the driver and a status text,
 * and each lookup can fail alone, leaving that field "unknown". Status codes are turned into text
 * through a fixed lookup table.
 */
using System;
using System.Collections.Generic;

namespace MasterInfo
{
    public static class WindowsPrinters
    {
        /// <summary>
        /// Maps Win32_Printer PrinterStatus codes 1 to 7 to text. Any other code has no entry.
        /// </summary>
        private static Dictionary<Int16, string> PrinterStatus = new Dictionary<Int16, string>();
        public class Printer
        {
            public string Name { get; set; }
            public string Port { get; set; }
            public string PortIP { get; set; }
            public string Driver { get; set; }
            public string Status { get; set; }
        }
        public static List<Printer> PrintersList = new List<Printer>();
        static WindowsPrinters()
        {
            PrinterStatusLookup();
            Load();
        }

        private static void PrinterStatusLookup()
        {
            // Clearing first keeps the Add calls from throwing on duplicate keys if this method
            // runs again.
            PrinterStatus.Clear();
            PrinterStatus.Add(1, "Other Unknown");
            PrinterStatus.Add(2, "Unknown Status");
            PrinterStatus.Add(3, "Idle");
            PrinterStatus.Add(4, "Printing");
            PrinterStatus.Add(5, "Warming Up");
            PrinterStatus.Add(6, "Stopped Printing");
            PrinterStatus.Add(7, "Offline");
        }

        /// <summary>
        /// Prepares a value to sit inside a single-quoted WQL literal. For example, Front's\Desk
        /// becomes Front\'s\\Desk.
        /// </summary>
        private static string EscapeWql(string value)
        {
            if (value == null)
                return value;
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of each quote is not doubled again.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private static void Load()
        {
            var printerCollection = HelperMethods.GetWMIManagementObjectCollection("SELECT * FROM Win32_Printer");
            foreach (System.Management.ManagementObject printer in printerCollection)
            {
                // Each field below is fetched by a separate query that finds this printer again by
                // name, rather than being read from this object.
                string printerName = printer["Name"].ToString();
                string printerPort = "unknown";
                string printerDriver = "unknown";
                string printerPortIP = "unknown";
                string printerStatus = "unknown";
                short printerStatusValue = 0;
                try
                {
                    printerPort = HelperMethods.GetWMIManagementObjectValue(string.Format("SELECT * FROM Win32_Printer WHERE Name LIKE '{0}'", EscapeWql(printerName)), "PortName");
                }
                catch { }
                try
                {
                    // Uses the port found above. If that lookup failed, this searches for a port
                    // named "unknown".
                    printerPortIP = HelperMethods.GetWMIManagementObjectValue(string.Format("SELECT * FROM Win32_TCPIPPrinterPort WHERE Name LIKE '{0}'", EscapeWql(printerPort)), "HostAddress");
                }
                catch { }
                try
                {
                    printerDriver = HelperMethods.GetWMIManagementObjectValue(string.Format("SELECT * FROM Win32_Printer WHERE Name LIKE '{0}'", EscapeWql(printerName)), "DriverName");
                }
                catch { }
                try
                {
                    // A non-numeric or missing value throws, which is swallowed, and the value
                    // stays 0.
                    printerStatusValue = Convert.ToInt16(HelperMethods.GetWMIManagementObjectValue(string.Format("SELECT * FROM Win32_Printer WHERE Name LIKE '{0}'", EscapeWql(printerName)), "PrinterStatus"));

                }
                catch { }
                // Code 0 and unlisted codes keep "unknown", e.g. 3 gives "Idle" and 9 stays
                // "unknown".
                if (PrinterStatus.ContainsKey(printerStatusValue))
                {
                    printerStatus = PrinterStatus[printerStatusValue];
                }
                AddPrinter(printerName, printerPort, printerPortIP, printerDriver, printerStatus);
            }
        }
        private static void AddPrinter(
                string printername,
                string port,
                string portIP,
                string driver,
                string status)
        {
            Printer P = new Printer()
            {
                Name = printername,
                Port = port,
                PortIP = portIP,
                Driver = driver,
                Status = status
            };

            PrintersList.Add(P);

        }
    }
}
