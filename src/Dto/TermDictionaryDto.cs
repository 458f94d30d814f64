/*
 * JSON shape of a full term dictionary: numeric id, language pair string, and all entries packed
 * into one text string.
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Dto
{
    internal class TermDictionaryDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("languagePair")]
        public string LanguagePair { get; set; } = string.Empty;

        [JsonProperty("entries")]
        public string Entries { get; set; } = string.Empty;
    }
}
