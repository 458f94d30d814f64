/*
 * Serializes the DTO once, at construction, with Newtonsoft.Json's default settings. JsonContent
 * then keeps that text even if the Params object changes later.
 */
using DeepL.Utilities.Url;
using Newtonsoft.Json;

namespace DeepL.Rpc.TextTranslation
{
    public class TextTranslationJsonRpcRequest : ITextTranslationJsonRpcRequest
    {
        public TextTranslationJsonRpcRequest(IUrl url, JsonRpcRequestDto request)
        {
            this.Url = url;
            this.JsonContent = JsonConvert.SerializeObject(request);
        }

        public IUrl Url { get; }

        public string JsonContent { get; }
    }
}
