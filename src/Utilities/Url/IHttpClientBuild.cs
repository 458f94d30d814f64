/*
 * Exposes the HttpClient made by IHttpClientBuilder.Create.
 */
using System.Net.Http;

namespace DeepL.Utilities.Url
{
    public interface IHttpClientBuild
    {
        HttpClient CurrentHttpClient { get; }
    }
}
