/*
 * Turns a language code such as de into the shared, read-only CultureInfo for it.
 */
using System.Globalization;

namespace DeepL.Models.Localization
{
    public class Cultures : ICultures
    {
        public CultureInfo ResolveLanguageCode(string languageCode)
        {
            return CultureInfo.GetCultureInfo(languageCode);
        }
    }
}
