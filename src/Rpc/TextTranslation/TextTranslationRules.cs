/*
 * Shared rules for JSON-RPC calls: asking for JSON replies, handing out request ids and checking
 * addresses.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

namespace DeepL.Rpc.TextTranslation
{
    public class TextTranslationRules : ITextTranslationRules
    {
        /// <summary>
        /// The last id handed out. It starts at 0, so the first CreateId returns 1.
        /// </summary>
        private int lastId;

        public void SetupHttpClient(HttpClient httpClient)
        {
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public int CreateId()
        {
            // Interlocked gives concurrent callers distinct ids; after int.MaxValue the counter
            // wraps to int.MinValue.
            return Interlocked.Increment(ref lastId);
        }

        /// <summary>
        /// Gives back the address when it is an absolute http or https one, and throws otherwise.
        /// </summary>
        public string CheckUrl(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri? uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return uri.AbsoluteUri;
            }

            throw new ArgumentException($"Not an absolute http or https address: '{url}'", nameof(url));
        }
    }
}
