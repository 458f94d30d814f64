/*
 * Maps a language code to its CultureInfo, such as de to German.
 */
using System.Globalization;

namespace DeepL.Models.Localization
{
    public interface ICultures
    {
        CultureInfo ResolveLanguageCode(string languageCode);
    }
}
