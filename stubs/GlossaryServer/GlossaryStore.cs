// Stand-in for the glossary JSON-RPC service, which can't be had here: the service's termbases, kept
// in memory, and the work of each method that the library sends.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Stubs
{
    public class GlossaryStore
    {
        private int lastDictionaryId;

        public Dictionary<Guid, StoredTermbase> Termbases { get; } = new();

        public Guid AddTermbase(string name, string rights)
        {
            Guid id = Guid.NewGuid();
            Termbases[id] = new StoredTermbase { Name = name, Rights = rights };
            return id;
        }

        /// <summary>
        /// Stores the entries text under a new id. A given previousId must be the pair's current id.
        /// </summary>
        public int SaveDictionary(Guid termbaseId, string languagePair, string entries, int? previousId = null)
        {
            Dictionary<string, StoredDictionary> dictionaries = Termbases[termbaseId].Dictionaries;
            if (previousId != null && dictionaries.TryGetValue(languagePair, out StoredDictionary? current) &&
                current.Id != previousId)
            {
                throw new ConflictException($"{previousId} is not the current id of {languagePair}");
            }

            dictionaries[languagePair] = new StoredDictionary(++lastDictionaryId, entries);
            return lastDictionaryId;
        }

        /// <summary>
        /// Runs one method and gives back its result. An unknown method, termbase or dictionary
        /// throws KeyNotFoundException, a refused change ConflictException.
        /// </summary>
        public JsonNode? Call(string method, JsonObject parameters)
        {
            string Text(string key) => (string)parameters[key]!;
            StoredTermbase Find(string key) => Termbases[Guid.Parse(Text(key))];
            switch (method)
            {
                case "createTermbase":
                    return AddTermbase(Text("name"), "a").ToString();
                case "getTermbases":
                    return new JsonArray(Termbases.Select(termbase => TermbaseJson(termbase.Key, termbase.Value)).ToArray());
                case "getTermbaseInfo":
                    return TermbaseJson(Guid.Parse(Text("id")), Find("id"));
                case "changeTermbaseName":
                    Find("id").Name = Text("name");
                    return null;
                case "deleteTermbase":
                    return Termbases.Remove(Guid.Parse(Text("id"))) ? null : throw new KeyNotFoundException(Text("id"));
                case "getTermDictionaries":
                    return new JsonArray(Find("termbaseId").Dictionaries
                        .Select(dictionary => DictionaryJson(dictionary.Key, dictionary.Value)).ToArray());
                case "getTermDictionary":
                    return DictionaryJson(Text("languagePair"), Find("termbaseId").Dictionaries[Text("languagePair")]);
                case "changeTermDictionary":
                    return SaveDictionary(Guid.Parse(Text("termbaseId")), Text("languagePair"), Text("entries"),
                        (int)parameters["previousId"]!);
                case "getTermbaseAccessToken":
                    Find("termbaseId");
                    return new JsonObject
                    {
                        ["token"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)),
                        ["lifetimeSeconds"] = 3600,
                        ["expirationTime"] = DateTimeOffset.UtcNow.AddSeconds(3600).ToString("o")
                    };
                default:
                    throw new KeyNotFoundException("Unknown method " + method);
            }
        }

        private static JsonObject TermbaseJson(Guid id, StoredTermbase termbase)
        {
            return new JsonObject
            {
                ["id"] = id.ToString(),
                ["name"] = termbase.Name,
                ["rights"] = termbase.Rights,
                ["termDictionaries"] = new JsonArray(termbase.Dictionaries.Select(dictionary =>
                    (JsonNode)new JsonObject { ["id"] = dictionary.Value.Id, ["languagePair"] = dictionary.Key }).ToArray())
            };
        }

        private static JsonObject DictionaryJson(string languagePair, StoredDictionary dictionary)
        {
            return new JsonObject
            {
                ["id"] = dictionary.Id, ["languagePair"] = languagePair, ["entries"] = dictionary.Entries
            };
        }

        public class StoredTermbase
        {
            public string Name { get; set; } = string.Empty;

            public string Rights { get; init; } = string.Empty;

            public Dictionary<string, StoredDictionary> Dictionaries { get; } = new();
        }

        public record StoredDictionary(int Id, string Entries);

        public class ConflictException(string message) : Exception(message);
    }
}
