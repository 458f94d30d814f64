using System;
using System.Net.Http;

namespace DeepL.Utilities.Url
{
    public class HttpClientBuilder : IHttpClientBuilder, IHttpClientBuild
    {
        private Action<HttpClient> setup = _ => { };

        public HttpClient CurrentHttpClient { get; private set; } = null!;

        /// <summary>
        /// This builder adds no common request header, so there is nothing to leave out.
        /// </summary>
        public IHttpClientBuilder WithoutCommonRequestHeader()
        {
            return this;
        }

        public IHttpClientBuilder WithHttpClient(Action<HttpClient> setup)
        {
            this.setup = setup;
            return this;
        }

        /// <summary>
        /// Creates the client and runs the given setup on it.
        /// </summary>
        public IHttpClientBuild Create()
        {
            CurrentHttpClient = new HttpClient();
            setup(CurrentHttpClient);
            return this;
        }
    }
}
