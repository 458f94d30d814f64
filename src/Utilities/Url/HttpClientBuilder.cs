using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;

namespace DeepL.Utilities.Url
{
    public class HttpClientBuilder : IHttpClientBuilder, IHttpClientBuild
    {
        private bool withCommonRequestHeader = true;
        private Action<HttpClient> setup = _ => { };

        public HttpClient CurrentHttpClient { get; private set; } = null!;

        public IHttpClientBuilder WithoutCommonRequestHeader()
        {
            withCommonRequestHeader = false;
            return this;
        }

        public IHttpClientBuilder WithHttpClient(Action<HttpClient> setup)
        {
            this.setup = setup;
            return this;
        }

        /// <summary>
        /// Creates the client and runs the given setup on it. The common request header is a
        /// User-Agent naming this library and its version.
        /// </summary>
        public IHttpClientBuild Create()
        {
            CurrentHttpClient = new HttpClient();
            setup(CurrentHttpClient);
            if (withCommonRequestHeader)
            {
                AssemblyName library = typeof(HttpClientBuilder).Assembly.GetName();
                CurrentHttpClient.DefaultRequestHeaders.UserAgent.Add(
                    new ProductInfoHeaderValue(library.Name!, library.Version!.ToString()));
            }

            return this;
        }
    }
}
