/*
 * Uses WMI to enumerate Plug and Play entities once, in the static constructor. Four filtered
 * queries pick out printers, scanners and receipt printers into Devices, and a final unfiltered
 * query puts every entity into All_Devices. AddDevice turns each WMI object into a Device that
 * keeps all of its properties as strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace MasterInfo
{
    public static class USBPlugAndPlayInfo
    {
        public class Device
        {
            public string DeviceName { get; set; }
            public string WMIQuery { get; set; }
            public string Label { get; set; }
            public string Keyword { get; set; }
            public SortedDictionary<string, string> Properties { get; set; }
        }
        public class DeviceProperties
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
        /// <summary>
        /// An entity matching a filter appears both here and in All_Devices. It can also appear
        /// more than once here if it matches several filtered queries.
        /// </summary>
        public static List<Device> Devices;
        public static List<Device> All_Devices;
        static USBPlugAndPlayInfo()
        {
            Devices = new List<Device>();
            All_Devices = new List<Device>();
            FindUSBDevices();
        }
        private static void FindUSBDevices()
        {
            // LIKE with % on both sides matches the text anywhere in the Name property.
            var deviceCollection = HelperMethods.GetWMIManagementObjectCollection("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%dai nippon%'");
            foreach (ManagementObject device in deviceCollection)
            {
                AddDevice(device, "dia nippon", "DS Printer");
            }
            // This query matches on the Service property rather than on Name.
            var scannerCollection = HelperMethods.GetWMIManagementObjectCollection("SELECT * FROM Win32_PnPEntity WHERE Service LIKE '%usbscan%'");
            foreach (ManagementObject device in scannerCollection)
            {
                AddDevice(device, "epson", "scanner");
            }
            var sonyReceipt = HelperMethods.GetWMIManagementObjectCollection("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%tm/ba/eu printer%'");
            foreach (ManagementObject device in sonyReceipt)
            {
                AddDevice(device, "tm/ba/eu printer", "receipt");
            }
            var niiReceipt = HelperMethods.GetWMIManagementObjectCollection("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%NII%'");
            foreach (ManagementObject device in niiReceipt)
            {
                AddDevice(device, "NII", "receipt");
            }
            // Every entity is returned. The label "All" routes these into All_Devices and the
            // keyword is left empty.
            var all = HelperMethods.GetWMIManagementObjectCollection("SELECT * FROM Win32_PnPEntity");
            foreach (ManagementObject device in all)
            {
                AddDevice(device, "", "All");
            }
           
        }

        /// <summary>
        /// Keyword and label are stored as given and are not checked against the device. Only the
        /// label decides which list receives the Device.
        /// </summary>
        private static void AddDevice(ManagementObject device, string keyword, string label)
        {
            SortedDictionary<string, string> properties = new SortedDictionary<string, string>();

            // get device name
            string name = "unknown";
            try
            {
                // A missing or null Name makes this throw. The exception is swallowed and the name
                // stays "unknown".
                name = device.GetPropertyValue("Name").ToString();
            }
            catch { }

            // get creation class name - needed to refine our WMIQuery
            string className="query unknown";
            try
            {
                className = device.GetPropertyValue("CreationClassName").ToString();
            }
            catch { }

            // get all the properties and put them into the properties collection
            // saving us from having to refine the query later.
            foreach (var props in device.Properties)
            {
                string value;
                // Null values are stored as the text "null" so that every property name maps to a
                // string.
                if (props.Value != null)
                    value = props.Value.ToString();
                else value = "null";
                properties.Add(props.Name, value);
            }

            // instantiate a device and add it to the collection
            Device item = new Device()
            {
                DeviceName = name,
                WMIQuery = className,
                Label = label,
                Keyword = keyword,
                Properties = properties
            };
            // Only the exact label "All" goes to All_Devices; any other label goes to Devices.
            if (label == "All")
                All_Devices.Add(item);
            else
                Devices.Add(item);
        }
    }
}
