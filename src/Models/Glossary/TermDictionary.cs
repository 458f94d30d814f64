/*
 * Holds one termbase's terms for a single source and target language, with each entry mapping a
 * source term to a target term. The termbase reference, id and languages are fixed after
 * construction, but the entries dictionary itself can still be edited.
 */
using System.Collections.Generic;
using System.Globalization;

namespace DeepL.Models.Glossary
{
    public class TermDictionary
    {
        public TermDictionary(Termbase termbase, int id, CultureInfo sourceLanguage, CultureInfo targetLanguage,
            IDictionary<string, string> entries)
        {
            this.Termbase = termbase;
            this.Id = id;
            this.SourceLanguage = sourceLanguage;
            this.TargetLanguage = targetLanguage;
            this.Entries = entries;
        }

        public Termbase Termbase { get; }

        public int Id { get; }

        public CultureInfo SourceLanguage { get; }

        public CultureInfo TargetLanguage { get; }

        public IDictionary<string, string> Entries { get; }
    }
}
