/*
 * Termbase as deserialized from JSON: id as a GUID string, a one-letter rights code, and embedded
 * term dictionary summaries, which default to an empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Dto
{
    internal class TermbaseDto
    {
        [JsonProperty("id")]
        public string Id { get; set; } = string.Empty;

        [JsonProperty("name")]
        public string Name { get; set; } = string.Empty;

        [JsonProperty("rights")]
        public string Rights { get; set; } = string.Empty;

        [JsonProperty("termDictionaries")]
        public List<TermDictionaryInfoDto> TermDictionaryInfos { get; set; } = new List<TermDictionaryInfoDto>();
    }
}
