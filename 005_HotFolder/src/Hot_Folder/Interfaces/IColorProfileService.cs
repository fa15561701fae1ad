/*
 * Contract for color profiles: it lists device profiles, adds a profile from a path for a device,
 * finds one by printer type, premium flag and media id, and saves.
 */
using Hot_Folder.Models;
using System.Collections.Generic;
using HotPrints.Classes.Printers.Definitions;

namespace Hot_Folder.Interfaces
{
    public interface IColorProfileService
    {
        List<ColorProfileDeviceModel> DeviceProfiles { get; }

        ColorProfileModel AddProfile(ColorProfileDeviceModel devModel, string path);

        ColorProfileModel GetProfile(PrinterTypes printerType, bool purePremium, int mediaTypeId);

        void Save();
    }
}
