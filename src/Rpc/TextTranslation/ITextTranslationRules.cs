/*
 * HTTP client setup, request id creation and address checking for JSON-RPC calls.
 */
using System.Net.Http;

namespace DeepL.Rpc.TextTranslation
{
    public interface ITextTranslationRules
    {
        void SetupHttpClient(HttpClient httpClient);

        int CreateId();

        string CheckUrl(string url);
    }
}
