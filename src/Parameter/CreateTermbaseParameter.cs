/*
 * Parameter object for createTermbase, carrying the termbase name under the key "name".
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Parameter
{
  internal class CreateTermbaseParameter
  {
    public CreateTermbaseParameter(string name)
    {
      this.Name = name;
    }

    [JsonProperty("name")] public string Name { get; }
  }
}
