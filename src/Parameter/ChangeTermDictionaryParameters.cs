/*
 * Parameters for changeTermDictionary: the termbase id, the "xx>yy" language pair, the id of the
 * dictionary being replaced (sent as previousId), and the entries as newline-joined, tab-separated
 * lines.
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
    internal class ChangeTermDictionaryParameters
    {
        public ChangeTermDictionaryParameters(string termbaseId, string languagePair, int previousId, string entries)
        {
            this.TermbaseId = termbaseId;
            this.LanguagePair = languagePair;
            this.PreviousId = previousId;
            this.Entries = entries;
        }

        [JsonProperty("termbaseId")] public string TermbaseId { get; }

        [JsonProperty("languagePair")] public string LanguagePair { get; }

        [JsonProperty("previousId")] public int PreviousId { get; }

        [JsonProperty("entries")] public string Entries { get; }
    }
}
