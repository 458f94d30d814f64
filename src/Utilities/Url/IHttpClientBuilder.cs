/*
 * Fluent HttpClient setup: the With methods return the builder for chaining, and Create builds the
 * client.
 */
using System;
using System.Net.Http;

namespace DeepL.Utilities.Url
{
    public interface IHttpClientBuilder
    {
        IHttpClientBuilder WithoutCommonRequestHeader();

        IHttpClientBuilder WithHttpClient(Action<HttpClient> setup);

        IHttpClientBuild Create();
    }
}
