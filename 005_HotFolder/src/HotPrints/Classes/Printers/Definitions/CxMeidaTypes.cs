namespace HotPrints.Classes.Printers.Definitions
{
    /// <summary>
    /// Values are fixed numbers rather than sequential ones, so changing them alters any stored or
    /// compared values. Legacy and CreativeXpert sizes sit in separate ranges.
    /// </summary>
    public enum CxMeidaTypes
    {
        Unknown,

        // LEGACY _prefix for Media Types
        _DSC = 100,
        _L   = 200,
        _PC  = 301,

        // CreativeXpert _prefix for Media Types
        _2DSC = 110,
        _2L   = 210,
        _A5   = 310,
        _A5W  = 400,
        _8x10 = 500,
        _8x12 = 510,

        _A4   = 600,
    }
}
