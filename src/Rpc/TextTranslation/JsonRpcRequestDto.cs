/*
 * The request object that Newtonsoft.Json turns into JSON text. The attributes fix the member
 * names to jsonrpc, method, params and id, and the version member is always 2.0.
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.TextTranslation
{
    /// <summary>
    /// A JSON-RPC 2.0 request.
    /// </summary>
    public class JsonRpcRequestDto
    {
        public JsonRpcRequestDto(string method, object @params, int id)
        {
            this.Method = method;
            this.Params = @params;
            this.Id = id;
        }

        [JsonProperty("jsonrpc")] public string JsonRpc => "2.0";

        [JsonProperty("method")] public string Method { get; }

        [JsonProperty("params")] public object Params { get; }

        [JsonProperty("id")] public int Id { get; }
    }
}
