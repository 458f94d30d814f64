/*
 * Parameters for changeTermbaseName. The new name serializes under "name", and the termbase id
 * under the key "id".
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
    internal class ChangeTermbaseNameParameter
    {
        public ChangeTermbaseNameParameter(string name, string termbaseId)
        {
            this.Name = name;
            this.TermbaseId = termbaseId;
        }

        [JsonProperty("name")] public string Name { get; }

        [JsonProperty("id")] public string TermbaseId { get; }
    }
}
