using System.Collections.Generic;
using System.Data.Common;

namespace MasterInfo
{
    public static class PrintTurbineProperties
    {
        /// <summary>
        /// This kiosk's node id in the PrintMaster database; null when no row comes back.
        /// </summary>
        public static string NodeID { get; private set; }

        static PrintTurbineProperties() // read once, as a missing server waits out the connection timeout
        {
            List<DbDataRecord> records = wDatabaseManager.ReadDBQuery("SELECT TOP 1 NODE_ID FROM NODE");
            if (records.Count > 0)
            {
                NodeID = records[0][0].ToString();
            }
        }
    }
}
