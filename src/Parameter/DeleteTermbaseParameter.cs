/*
 * Parameter object for deleteTermbase. The termbase id serializes under the JSON key "id".
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
  internal class DeleteTermbaseParameter
  {
    public DeleteTermbaseParameter(string termbaseId)
    {
      this.TermbaseId = termbaseId;
    }

    [JsonProperty("id")] public string TermbaseId { get; }
  }
}
