/*
 * Parameters for getTermDictionary. The termbase id is held in Id but serialized as "termbaseId",
 * next to the "xx>yy" language pair.
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
    internal class GetTermDictionaryParameter
    {
        public GetTermDictionaryParameter(string id, string languagePair)
        {
            this.Id = id;
            this.LanguagePair = languagePair;
        }

        [JsonProperty("termbaseId")] public string Id { get; }

        [JsonProperty("languagePair")] public string LanguagePair { get; }
    }
}
