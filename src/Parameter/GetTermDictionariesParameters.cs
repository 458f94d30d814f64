/*
 * Parameters for getTermDictionaries. The constructor takes the termbase GUID and stores its
 * string form, serialized as "termbaseId".
 */
using System;
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
    internal class GetTermDictionariesParameters
    {
        public GetTermDictionariesParameters(Guid termbaseId)
        {
            this.TermbaseId = termbaseId.ToString();
        }

        [JsonProperty("termbaseId")] public string TermbaseId { get; }
    }
}
