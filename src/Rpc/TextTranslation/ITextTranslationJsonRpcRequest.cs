/*
 * A prepared JSON-RPC call, made of a target address and its already serialized JSON body.
 */
using DeepL.Utilities.Url;

namespace DeepL.Rpc.TextTranslation
{
    public interface ITextTranslationJsonRpcRequest
    {
        IUrl Url { get; }

        string JsonContent { get; }
    }
}
