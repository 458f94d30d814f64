/*
 * Reads only the result member of a JSON-RPC response into T.
 */
using Newtonsoft.Json;

namespace DeepL.Rpc.TextTranslation
{
    public class JsonRpcResponseDto<T>
    {
        [JsonProperty("result")]
        public T Result { get; set; } = default!;
    }
}
