namespace Hot_Folder.Classes.Printers.Enums
{
    public enum PaperTypes
    {
        NA = 0,
        /// <summary>用紙シート選択 1L判 1コマ</summary>
        CSP_L = 1,
        /// <summary>用紙シート選択 2L判 2コマ</summary>
        CSP_2L = 2,
        /// <summary>用紙シート選択 ポストカード判 1コマ</summary>
        CSP_PC = 3,
        /// <summary>用紙シート選択 A5判 1コマ</summary>
        CSP_A5 = 4,
        /// <summary>用紙シート選択 A5W判 1コマ</summary>
        CSP_A5W = 5,
        /// <summary>用紙シート選択 ポストカード判 2コマ</summary>
        CSP_PCx2 = 6,
        /// <summary>用紙シート選択 1L判 2コマ</summary>
        CSP_Lx2 = 7,
        /// <summary>用紙シート選択 ポストカード判 巻取り</summary>
        CSP_PC_REWIND = 8,
        /// <summary>用紙シート選択 1L判 巻取り</summary>
        CSP_L_REWIND = 9,
        /// <summary>6×4.5판 1coma</summary>
        CSP_6x4P5 = 12,
        /// <summary>KP-D90 6x4.5인쇄 2coma</summary>
        CSP_6x4P5x2 = 13,
        /// <summary>KP-D90 6x4.5 巻取り</summary>
        CSP_6x4P5_REWIND = 14,
        /// <summary> Cut紙 8x10</summary>
        CSP_8X10 = 31,
        /// <summary> Cut紙 8x12</summary>
        CSP_8X12 = 32,
        /// <summary> Cut紙 8x4</summary>
        CSP_8X4 = 33,
        /// <summary> Cut紙 8x5</summary>
        CSP_8X5 = 34,
        /// <summary> Cut紙 8x6</summary>
        CSP_8X6 = 35,
        /// <summary> Cut紙 8x8</summary>
        CSP_8X8 = 36,
        /// <summary> Cut8x4-2コマ</summary>
        CSP_8X4X2 = 37,
        /// <summary> Cut8x5-2コマ</summary>
        CSP_8X5X2 = 38,
        /// <summary> Cut8x6-2コマ</summary>
        CSP_8X6X2 = 39,
        /// <summary> Cut8x5 8x4</summary>
        CSP_8X5_8X4 = 40,
        /// <summary> Cut 8x6 8x4</summary>
        CSP_8X6_8X4 = 41,
        /// <summary> Cut8x6 8x5</summary>
        CSP_8X6_8X5 = 42,
        /// <summary> Cut紙 8x8 8x4</summary>
        CSP_8X8_8X4 = 43,
        /// <summary>CSP_8X4_X3</summary>
        CSP_8X4_X3 = 44,
        /// <summary>用紙シート選択 8×4巻取り</summary>
        CSP_8x4_REWIND = 48,
        /// <summary>用紙シート選択 8×5巻取り</summary>
        CSP_8x5_REWIND = 49,
        /// <summary>用紙シート選択 8×6巻取り</summary>
        CSP_8x6_REWIND = 50,
        /// <summary> 4x4인쇄</summary>
        CSP_4x4 = 54,
        /// <summary> 4x6인쇄</summary>
        CSP_4x6 = 55,
        /// <summary> 4x8인쇄</summary>
        CSP_4x8 = 56,
        /// <summary> 4.5x4.5인쇄</summary>
        CSP_4P5x4P5 = 57,
        /// <summary> 4.5x6인쇄</summary>
        CSP_4P5x6 = 58,
        /// <summary> 4.5x8인쇄</summary>
        CSP_4P5x8 = 59,
        /// <summary> A5판형1코마인쇄 A4용지</summary>
        CSP_A5FORMAT = 71,
        /// <summary> A5판형2코마인쇄 A4용지</summary>
        CSP_A5X2 = 72,
        /// <summary> 자동 권취 A5판형1코마인쇄 A4용지</summary>
        CSP_A5_REWIND = 73,
        /// <summary> A4x5인쇄 A4용지</summary>
        CSP_A4X5 = 74,
        /// <summary> A4x6인쇄 A4용지</summary>
        CSP_A4X6 = 75,
        /// <summary> A4x8인쇄 A4용지</summary>
        CSP_A4X8 = 76,
        /// <summary> A4x10인쇄 A4용지</summary>
        CSP_A4X10 = 77,
        /// <summary> A4판형1코마인쇄 A4용지</summary>
        CSP_A4FORMAT = 78,
        /// <summary> A4x5인쇄 2코마 A4용지</summary>
        CSP_A4X5X2 = 79,
        /// <summary> 자동 권취 A4x5인쇄 A4용지</summary>
        CSP_A4X5_REWIND = 80,
        /// <summary>8x10cut纸</summary>
        CSP_8x10_CutPaper = 131,
        /// <summary>8x12cut纸</summary>
        CSP_8x12_CutPaper = 132,
        /// <summary>8x6x2cut纸</summary>
        CSP_8x6x2_CutPaper = 139,
        /// <summary>8x10 50cut纸</summary>
        CSP_8x10_50_CutPaper = 151,
        /// <summary>8x10 75cut纸</summary>
        CSP_8x10_75_CutPaper = 152,
        /// <summary>8x4x3cut纸</summary>
        CSP_8x4x3_CutPaper = 153,
        /// <summary>8x10双面cut片前面</summary>
        CSP_8x10_DuplexCutPaper_F = 231,
        /// <summary>8x12双面cut片前面</summary>
        CSP_8x12_DuplexCutPaper_F = 232,
        /// <summary> 8x6x2双面cut片front</summary>
        CSP_8x6x2_DuplexCutPaper_F = 239,
        /// <summary>8x10 50双面cut片正</summary>
        CSP_8x10_50_DuplexCutPaper_F = 251,
        /// <summary>8x10 75双面cut纸正面</summary>
        CSP_8x10_75_DuplexCutPaper_F = 252,
        /// <summary>8x4x3双面cut纸正面</summary>
        CSP_8x4x3_DuplexCutPaper_F = 253,
        /// <summary>8x10双面cut片反面</summary>
        CSP_8x10_DuplexCutPape_R = 331,
        /// <summary>8x12双面cut纸反面</summary>
        CSP_8x12_DuplexCutPaper_R = 332,
        /// <summary>8x6x2双面cut片背面</summary>
        CSP_8x6x2_DuplexCutPaper_R = 339,
        /// <summary>8x10 50双面cut纸背面</summary>
        CSP_8x10_50_DuplexCutPaper_R = 351,
        /// <summary>8x10 75双面cut纸背面</summary>
        CSP_8x10_75_DuplexCutPaper_R = 352,
        /// <summary>8x4x3双面cut纸背面</summary>
        CSP_8x4x3_DuplexCutPaper_R = 353,
        /// <summary>D990 幅(實4x4、實4x6、V4x8)×4コマcutシート</summary>
        CSP_4x4x2x3_CutPaper = 154,
        /// <summary>D990 幅(實4x4、實4x6、V4x8)×4コマ 両面cutシート（表）</summary>
        CSP_4x4x2x3_DuplexCutPaper_F = 254,
        /// <summary>D990 幅(實4x4、實4x6、V4x8)×4コマ 両面cutシート（裏）</summary>
        CSP_4x4x2x3_DuplexCutPaper_R = 354,
        /// <summary>用紙サイズMAX paper</summary>
        CSP_MAXPAPER = 360

    }
}
