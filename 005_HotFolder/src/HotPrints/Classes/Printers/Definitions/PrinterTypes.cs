namespace HotPrints.Classes.Printers.Definitions
{
    /// <summary>
    /// The printer models; ICMConfigurations.xml stores them by number in PrinterTypes.
    /// </summary>
    public enum PrinterTypes
    {
        DS80  = 0,
        DS80D = 1,
    }
}
