/*
 * Runs ReplayICMValue once on a new ICMConfiguration, ignoring arguments.
 */
namespace ClassTester
{
    class Program
    {
        static void Main(string[] args)
        {
            var icm = new HFPCustomActions.ICMConfiguration();
            icm.ReplayICMValue();

        }
    }
}
