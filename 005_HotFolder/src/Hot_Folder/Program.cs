using System;

namespace Hot_Folder
{
    /// <summary>
    /// Console start of Hot Folder: loads the colour profiles of the configured printers from the
    /// working folder (./Res/ICMConfigurations.xml and ./DLL/ICM/) and lists them.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            Classes.ICMManager icmManager = new Classes.ICMManager();
            icmManager.Load();

            foreach (Classes.ICMItem icmItem in icmManager)
            {
                Console.WriteLine("Printer : {0}", icmItem.PrinterName);
                if (icmItem.CurrentICMData != null)
                {
                    Console.WriteLine("  Selected profile : {0} | {1} | {2}", icmItem.CurrentICMData.Name, icmItem.CurrentProfileDescription, icmItem.CurrrentProfileDate);
                }
                foreach (Classes.ICMData icmData in icmItem.ListICMData)
                {
                    Console.WriteLine("  Profile : {0} | {1} | {2}", icmData.Name, icmData.Description, icmData.ProfileDate);
                }
            }
        }
    }
}
