using System.Globalization;
using System.IO;

namespace HotPrints.Classes.Langs
{
    /// <summary>
    /// Holds the selected UI language: the machine's UI culture when there is a language file for
    /// it, else en-US.
    /// </summary>
    public class SupportedLangs
    {
        public static SupportedLangs Instance { get; } = new SupportedLangs();

        public SupportedLang SelectedLang { get; private set; }

        private SupportedLangs()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            if (!File.Exists(UIConverter.GetLangFile(culture)))
            {
                culture = new CultureInfo("en-US");
            }
            SelectedLang = new SupportedLang(culture);
        }
    }

    public class SupportedLang
    {
        public SupportedLang(CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
        }

        public CultureInfo CultureInfo { get; private set; }
    }
}
