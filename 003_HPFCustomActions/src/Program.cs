/*
 * Logs a start marker, logs the installed version only if the executable exists, replays
 * configuration through ICMConfiguration, then logs its messages. Every write ends in the
 * single-string Log, which appends one timestamped line.
 */
using HFPCustomActions;
using System;
using System.Collections.Generic;
using System.IO;

namespace HPFCustomActions
{
    class Program
    {
        private static FileInfo CustomActionsLog = new FileInfo(@"C:\IXVONO\Hot Folder\log\CustomActions.log");

        static void Main(string[] args)
        {
            Log("[START]");
            ICMConfiguration Config = new ICMConfiguration();
            if (File.Exists(@"c:\IXVONO\Hot Folder\Hot Folder.exe"))
            {
                Log(@"Current Hot Folder version : {0}", Config.HFPVersion);
            }
            else
            {
                Log("Previous version was not found");
            }

            Config.ReplayICMValue();

            // Messages is read only after ReplayICMValue returns, and only each entry's Value is
            // written.
            foreach (KeyValuePair<int, string> Msg in Config.Messages)
            {
                Log(Msg.Value);
            }
            Log("[END]");
        }

        public static void Log(string log, params object[] parameters)
        {
            Log(string.Format(log, parameters));
        }

        public static void Log(string Log)
        {
            // Any failure, such as a missing log folder, is swallowed, so logging never stops the
            // run.
            try
            {
                // Passing true opens the file for appending, so each run adds to the lines already
                // there.
                using (var str = new StreamWriter(CustomActionsLog.FullName, true))
                {
                    str.WriteLine(DateTime.Now.ToString() + " : " + Log);
                }
            }
            catch (Exception)
            { }
        }
    }
}
