/*
 * Parameter object for getTermbaseAccessToken, sending the termbase id string under the key
 * "termbaseId".
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
    internal class GetTermbaseAccessTokenParameter
    {
        public GetTermbaseAccessTokenParameter(string termbaseId)
        {
            this.TermbaseId = termbaseId;
        }

        [JsonProperty("termbaseId")] public string TermbaseId { get; }
    }
}
