/*
 * Declares color-management types: an enum of bitmap format codes, a progress callback signature
 * taking maximum and current counts plus caller data, and a profile record holding a type, profile
 * data as a string and its size.
 */
using System;

namespace HotPrints.Classes.Printers.Helpers
{
    public enum BMFORMAT //enum lpBMFormat
    {
        BM_x555RGB = 0,
        /// <summary>
        /// Codes above 255 group by high byte: 257 to 260 are 0x101 to 0x104, 513 to 521 are 0x201
        /// to 0x209, and 1281 to 1285 are 0x501 to 0x505.
        /// </summary>
        BM_x555XYZ = 257,		/*0001_0000_0001b*/
        BM_x555Yxy = 258,
        BM_x555Lab = 259,
        BM_x555G3CH = 260,
        BM_RGBTRIPLETS = 2,
        BM_BGRTRIPLETS = 4,
        BM_XYZTRIPLETS = 513,
        BM_YxyTRIPLETS = 514,
        BM_LabTRIPLETS = 515,
        BM_G3CHTRIPLETS = 516,
        BM_5CHANNEL = 517,
        BM_6CHANNEL = 518,
        BM_7CHANNEL = 519,
        BM_8CHANNEL = 520,
        BM_GRAY = 521,
        BM_xRGBQUADS = 8,
        BM_xBGRQUADS = 16,
        BM_xG3CHQUADS = 772,
        BM_KYMCQUADS = 773,
        BM_CMYKQUADS = 32,
        BM_10b_RGB = 9,
        BM_10b_XYZ = 1025,
        BM_10b_Yxy = 1026,
        BM_10b_Lab = 1027,
        BM_10b_G3CH = 1028,
        BM_NAMED_INDEX = 1029,
        BM_16b_RGB = 10,
        BM_16b_XYZ = 1281,
        BM_16b_Yxy = 1282,
        BM_16b_Lab = 1283,
        BM_16b_G3CH = 1284,
        BM_16b_GRAY = 1285,
        /// <summary>
        /// Every value is explicit, so this last member still equals 1.
        /// </summary>
        BM_565RGB = 1,
    }

    public delegate Boolean ICMProgressProcCallback(UInt32 ulMax, UInt32 ulCurrent, Int32 ulCallbackData);

    public struct tagPROFILE
    {
        public uint dwType;
        public string pProfileData;
        public uint cbDataSize;
    };
}
