/*
 * Access token response: the token text, its lifetime in seconds, and an expiration time kept as
 * an unparsed string.
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.Glossary.Dto
{
    internal class TermbaseAccessTokenDto
    {
        [JsonProperty("lifetimeSeconds")]
        public int LifetimeSeconds { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; } = string.Empty;

        [JsonProperty("expirationTime")]
        public string ExpirationTime { get; set; } = string.Empty;
    }
}
