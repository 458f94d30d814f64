/*
 * Names one dictionary of a termbase by id and language pair, without its entries; Termbase keeps
 * these in TermDictionaryInfos.
 */
using System.Globalization;

namespace DeepL.Models.Glossary
{
    public class TermDictionaryInfo
    {
        public TermDictionaryInfo(int id, CultureInfo sourceLanguage, CultureInfo targetLanguage)
        {
            this.Id = id;
            this.SourceLanguage = sourceLanguage;
            this.TargetLanguage = targetLanguage;
        }

        public int Id { get; }

        public CultureInfo SourceLanguage { get; }

        public CultureInfo TargetLanguage { get; }
    }
}
