/*
 * Sends glossary operations to the service as JSON-RPC POST requests and maps the JSON responses
 * into termbase, term dictionary and access token models. Every public method goes through
 * PostRequestAsync, which relies on CallPostAsync to build the request with the injected factory
 * and post it over a shared HTTP client; a non-success status becomes an exception. The endpoint
 * in url is shared state: it holds the router's glossary route while a user is logged in, holds
 * null otherwise, and is recomputed on every login change, so calls made while logged out throw.
 * Language pairs travel as "xx>yy" strings, and dictionary entries as newline-separated,
 * tab-delimited key/value lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models;
using DeepL.Models.Account;
using DeepL.Models.Glossary;
using DeepL.Models.Localization;
using DeepL.Models.Routing;
using DeepL.Rpc.Glossary.Dto;
using DeepL.Rpc.Glossary.Parameter;
using DeepL.Rpc.TextTranslation;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Json;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Url;

namespace DeepL.Rpc.Glossary
{
  internal class GlossaryRequester : IGlossaryRequester
  {
    /// <summary>
    /// Static, so every instance deserializes response bodies with the same converter.
    /// </summary>
    private static readonly JsonConvert jsonConverter = new JsonConvert(true);
    private readonly ITextTranslationRules rules;
    private readonly ILogger logger;
    private readonly IHttpClientBuild httpClientBuild;
    private readonly Func<IUrl, JsonRpcRequestDto, ITextTranslationJsonRpcRequest> requestFactory;
    private readonly ICultures cultures;
    /// <summary>
    /// Null while logged out. Written by the constructor and the login-change subscription, and
    /// read by CallPostAsync on every request.
    /// </summary>
    private IUrl? url;

    public GlossaryRequester(Func<IHttpClientBuilder> httpClientBuilderFactory, ITextTranslationRules rules,
      ILoginFacade loginFacade, CompositeDisposable compositeDisposable, IRouter router, Func<IUrl,
        JsonRpcRequestDto, ITextTranslationJsonRpcRequest> requestFactory, ICultures cultures, ILogger logger)
    {
      this.rules = rules;
      this.logger = logger;
      this.requestFactory = requestFactory;
      this.cultures = cultures;
      // The client is built once, without common request headers and configured by
      // rules.SetupHttpClient. CallPostAsync reads CurrentHttpClient afresh on each call.
      httpClientBuild = httpClientBuilderFactory()
        .WithoutCommonRequestHeader()
        .WithHttpClient(rules.SetupHttpClient)
        .Create();
      // Recomputes the endpoint whenever the user changes. The subscription is disposed together
      // with compositeDisposable.
      loginFacade.ObserveUserChanges.Subscribe(change => { url = DetermineUrl(change.IsLoggedIn, router); })
        .DisposeLaterBy(compositeDisposable);
      // Sets the starting value from the current user, so url matches the login state at
      // construction whenever the stream first emits.
      url = DetermineUrl(loginFacade.CurrentUser.IsLoggedIn, router);
    }

    /// <summary>
    /// Returns the glossary route only for a logged-in user and logs the chosen address, or an
    /// empty string when there is none.
    /// </summary>
    private IUrl? DetermineUrl(bool isUserLoggedIn, IRouter router)
    {
      IUrl? result = isUserLoggedIn ? router.Routes.GlossaryRoute : null;
      logger.Info("Using address for {Name}: '{Address}'", GetType().Name, result?.FullPathWithQuery ?? string.Empty);
      return result;
    }

    public async Task<IEnumerable<Termbase>> GetTermbases(CancellationToken cancellationToken = default)
    {
      // A null parameter makes CallPostAsync send an empty object. ToList runs the CreateTermbase
      // mapping here, so parse errors surface in this call rather than during later enumeration.
      TermbaseDto[] termbases = await PostRequestAsync<TermbaseDto[]>("getTermbases", null, cancellationToken);
      return termbases.Select(CreateTermbase).ToList();
    }

    public async Task<Termbase> GetTermbase(Guid id, CancellationToken cancellationToken = default)
    {
      TermbaseDto termbase = await PostRequestAsync<TermbaseDto>("getTermbaseInfo",
        new GetTermbaseParameter(id.ToString()), cancellationToken);

      return CreateTermbase(termbase);
    }

    public async Task<IEnumerable<TermDictionary>> GetTermDictionaries(Termbase termbase,
      CancellationToken cancellationToken = default)
    {
      TermDictionaryDto[] dictionaryDtos = await PostRequestAsync<TermDictionaryDto[]>(
        "getTermDictionaries",
        new GetTermDictionariesParameters(termbase.Id), cancellationToken);

      // Each result gets the caller's termbase. Its cultures are decoded from the response's
      // language pair, and its entries are parsed from the packed string.
      return dictionaryDtos.Select(termDictionaryDto =>
      {
        (CultureInfo sourceCulture, CultureInfo targetCulture) = FromLanguagePair(termDictionaryDto.LanguagePair);
        return new TermDictionary(termbase, termDictionaryDto.Id, sourceCulture, targetCulture,
          ParseTermDictionaryEntries(termDictionaryDto.Entries));
      }).ToList();
    }

    public async Task<TermDictionary> GetTermDictionary(Termbase termbase, CultureInfo sourceLanguage,
      CultureInfo targetLanguage,
      CancellationToken cancellationToken = default)
    {
      TermDictionaryDto result = await PostRequestAsync<TermDictionaryDto>("getTermDictionary",
        new GetTermDictionaryParameter(termbase.Id.ToString(), ToLanguagePair(sourceLanguage, targetLanguage)),
        cancellationToken);
      // Unlike GetTermDictionaries, the cultures come from the caller's arguments, not from the
      // response.
      return new TermDictionary(termbase, result.Id, sourceLanguage, targetLanguage,
        ParseTermDictionaryEntries(result.Entries));
    }

    /// <summary>
    /// Keeps the first two tab-separated fields of each line and drops lines without a tab. For
    /// example, "cat\tKatze\nhund" gives {"cat": "Katze"}. An empty string gives an empty
    /// dictionary. A key that appears twice makes ToDictionary throw ArgumentException.
    /// </summary>
    private static IDictionary<string, string> ParseTermDictionaryEntries(string entries)
    {
      return entries.Split('\n')
        .Select(entryLine => entryLine.Split('\t'))
        .Where(splittedLine => splittedLine.Length > 1)
        .ToDictionary(splittedLine => splittedLine[0], splittedLine => splittedLine[1]);
    }

    public async Task<TermDictionary> UpdateTermDictionary(TermDictionary termDictionary,
      CancellationToken cancellationToken = default)
    {
      // The entries are sorted ordinally by untrimmed key, and pairs with a blank key or value are
      // skipped. Each key and value is trimmed and joined with a tab, and the lines are joined
      // with "\n". For example, {"b ": "x", "a": " y", "c": ""} is sent as "a\ty\nb\tx". The old
      // id goes as previousId, and the response is the new id.
      int termDictionaryId = await PostRequestAsync<int>("changeTermDictionary",
        new ChangeTermDictionaryParameters(termDictionary.Termbase.Id.ToString(),
          ToLanguagePair(termDictionary.SourceLanguage, termDictionary.TargetLanguage),
          termDictionary.Id,
          string.Join("\n",
            termDictionary.Entries
              .OrderBy(entry => entry.Key, StringComparer.Ordinal)
              .Where(entry => !string.IsNullOrWhiteSpace(entry.Key) && !string.IsNullOrWhiteSpace(entry.Value))
              .Select(entry => $"{entry.Key.Trim()}\t{entry.Value.Trim()}"))),
        cancellationToken);
      // The returned dictionary has the new id but the caller's own Entries, not the filtered and
      // trimmed set that was sent.
      return new TermDictionary(termDictionary.Termbase, termDictionaryId, termDictionary.SourceLanguage,
        termDictionary.TargetLanguage, termDictionary.Entries);
    }

    public async Task<Termbase> CreateTermbase(string name, CancellationToken cancellationToken = default)
    {
      string termbaseName = name.Trim();
      // The response is the new termbase id as a string. Guid.Parse throws FormatException if it
      // is not a GUID.
      string termbaseId =
        await PostRequestAsync<string>("createTermbase", new CreateTermbaseParameter(termbaseName), cancellationToken);
      // The result is built locally: the trimmed name with the Admin right, and no dictionary
      // infos.
      return new Termbase(Guid.Parse(termbaseId), termbaseName, TermbaseRight.Admin);
    }

    public async Task<Termbase> ChangeTermbaseName(Termbase termbase, string newName,
      CancellationToken cancellationToken = default)
    {
      string termbaseName = newName.Trim();
      // The response body is not read. The result copies id, right and dictionary infos, with only
      // the name replaced by its trimmed form.
      await PostRequestAsync("changeTermbaseName",
        new ChangeTermbaseNameParameter(termbaseName, termbase.Id.ToString()), cancellationToken);
      Termbase result = new(termbase.Id, termbaseName, termbase.Right);
      result.TermDictionaryInfos.AddRange(termbase.TermDictionaryInfos);
      return result;
    }

    public async Task DeleteTermbase(Termbase termbase, CancellationToken cancellationToken = default)
    {
      await PostRequestAsync("deleteTermbase", new DeleteTermbaseParameter(termbase.Id.ToString()), cancellationToken);
    }

    public async Task<TermbaseAccessToken> GetTermbaseAccessToken(Termbase termbase,
      CancellationToken cancellationToken = default)
    {
      TermbaseAccessTokenDto tokenDto =
        await PostRequestAsync<TermbaseAccessTokenDto>("getTermbaseAccessToken",
          new GetTermbaseAccessTokenParameter(termbase.Id.ToString()), cancellationToken);

      // DateTimeOffset.Parse uses the current culture and throws FormatException on an empty or
      // unrecognized expiration string.
      return new TermbaseAccessToken(tokenDto.Token, tokenDto.LifetimeSeconds,
        DateTimeOffset.Parse(tokenDto.ExpirationTime));
    }

    /// <summary>
    /// For example, en-US and de-DE give "en&gt;de".
    /// </summary>
    private static string ToLanguagePair(CultureInfo sourceLanguage, CultureInfo targetLanguage)
    {
      return sourceLanguage.TwoLetterISOLanguageName.ToLower() + ">" +
             targetLanguage.TwoLetterISOLanguageName.ToLower();
    }

    /// <summary>
    /// Reads fixed positions 0–1 and 3–4, so "en&gt;de" yields en and de. A string shorter than
    /// five characters throws ArgumentOutOfRangeException.
    /// </summary>
    private (CultureInfo, CultureInfo) FromLanguagePair(string languagePair)
    {
      return (cultures.ResolveLanguageCode(languagePair.Substring(0, 2)), cultures.ResolveLanguageCode(languagePair.Substring(3, 2)));
    }

#pragma warning disable CA1506
    /// <summary>
    /// On success, deserializes the body as a JSON-RPC envelope and returns its Result. A body that
    /// deserializes to null throws. On failure, logs a warning and throws with the status code.
    /// </summary>
    private async Task<T> PostRequestAsync<T>(string functionName, object? param = null,
      CancellationToken cancellationToken = default)
    {
      HttpResponseMessage response = await CallPostAsync(functionName, param, cancellationToken);
      if (response.IsSuccessStatusCode)
      {
        string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        JsonRpcResponseDto<T>? result = jsonConverter.Deserialize<JsonRpcResponseDto<T>>(content);
        if (result == null)
        {
          throw new Exception("Unexpected response for " + functionName);
        }

        return result.Result;
      }

      logger.Warning("Unexpected response for {FunctionName}: {StatusCode}", functionName, response.StatusCode);
      throw new Exception($"Unexpected response for {functionName}: {response.StatusCode}");
    }

    /// <summary>
    /// Same status check as the generic overload, but the response body is ignored.
    /// </summary>
    private async Task PostRequestAsync(string functionName, object? param = null,
      CancellationToken cancellationToken = default)
    {
      HttpResponseMessage response = await CallPostAsync(functionName, param, cancellationToken);
      if (!response.IsSuccessStatusCode)
      {
        logger.Warning("Unexpected response for {FunctionName}: {StatusCode}", functionName, response.StatusCode);
        throw new Exception($"Unexpected response for {functionName}: {response.StatusCode}");
      }
    }
#pragma warning restore CA1506

    private async Task<HttpResponseMessage> CallPostAsync(string functionName, object? param = null,
      CancellationToken cancellationToken = default)
    {
      // The only place the logged-out state is enforced; every public call reaches it.
      if (url == null)
      {
        throw new InvalidOperationException("Glossray Api is only usable for logged in users");
      }

      // Each call gets a fresh id from rules.CreateId. A missing parameter is replaced by an empty
      // object, so the JSON still carries a params object.
      ITextTranslationJsonRpcRequest request = requestFactory(url, new JsonRpcRequestDto(functionName,
        param ?? new object(),
        rules.CreateId()));
      StringContent content = new(request.JsonContent, Encoding.UTF8, "application/json");
      // The request's URL passes through rules.CheckUrl before posting.
      return await httpClientBuild.CurrentHttpClient
        .PostAsync(rules.CheckUrl(request.Url.FullPathWithQuery), content, cancellationToken)
        .ConfigureAwait(false);
    }

    private Termbase CreateTermbase(TermbaseDto termbaseDto)
    {
      // Rights code "a" maps to Admin, "e" to ReadWrite and "u" to Read. Any other value,
      // including empty, maps to Unknown. Guid.Parse throws on a malformed id.
      Termbase result = new(Guid.Parse(termbaseDto.Id), termbaseDto.Name, termbaseDto.Rights switch
      {
        "a" => TermbaseRight.Admin,
        "e" => TermbaseRight.ReadWrite,
        "u" => TermbaseRight.Read,
        _ => TermbaseRight.Unknown
      });
      foreach (TermDictionaryInfoDto termDictionaryInfoDto in termbaseDto.TermDictionaryInfos)
      {
        // Same fixed-position decoding as FromLanguagePair, so each pair must have the "xx>yy"
        // form.
        string source = termDictionaryInfoDto.LanguagePair.Substring(0, 2);
        string target = termDictionaryInfoDto.LanguagePair.Substring(3, 2);
        CultureInfo sourceCulture = cultures.ResolveLanguageCode(source);
        CultureInfo targetCulture = cultures.ResolveLanguageCode(target);
        result.TermDictionaryInfos.Add(new TermDictionaryInfo(termDictionaryInfoDto.Id, sourceCulture, targetCulture));
      }

      return result;
    }
  }
}
