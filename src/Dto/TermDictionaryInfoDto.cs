/*
 * Summary of a term dictionary inside a termbase listing. Ready defaults to true when the JSON
 * omits it.
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Dto
{
    internal class TermDictionaryInfoDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("languagePair")]
        public string LanguagePair { get; set; } = string.Empty;

        [JsonProperty("ready")]
        public bool IsReady { get; set; } = true;
    }
}
