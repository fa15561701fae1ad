using System.Globalization;
using System.Xml.Linq;

namespace HotPrints.Classes.Langs
{
    /// <summary>
    /// Translates UI texts from the language files ./Langs/&lt;culture&gt;.xml, in which each
    /// section is an element holding one element per text.
    /// </summary>
    public class UIConverter
    {
        public static UIConverter Instance { get; } = new UIConverter();

        /// <summary>
        /// Returns the text of key in section for the culture, or null when its file has none.
        /// </summary>
        public string GetString(string section, string key, CultureInfo culture)
        {
            return (string)XElement.Load(GetLangFile(culture)).Element(section)?.Element(key);
        }

        internal static string GetLangFile(CultureInfo culture)
        {
            return "./Langs/" + culture.Name + ".xml";
        }
    }
}
