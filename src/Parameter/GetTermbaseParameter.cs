/*
 * Parameter object for getTermbaseInfo. The termbase id serializes under the key "id".
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
  internal class GetTermbaseParameter
  {
    public GetTermbaseParameter(string termbaseId)
    {
      this.TermbaseId = termbaseId;
    }

    [JsonProperty("id")] public string TermbaseId { get; }
  }
}
