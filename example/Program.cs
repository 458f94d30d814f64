// Does the host program's part: builds a GlossaryRequester on the glossary address given as the first
// argument, signs in, runs each job once, then signs out and shows that a call is refused.
using System.Globalization;
using System.Reactive.Disposables;
using DeepL.Models.Glossary;
using DeepL.Models.Localization;
using DeepL.Models.Routing;
using DeepL.Rpc.Glossary;
using DeepL.Rpc.TextTranslation;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Url;
using Serilog;
using Stubs;

using CompositeDisposable disposables = new();
// Starts with a signed-out user. The requester built below is used only after SignIn, and it
// refuses calls again after SignOut.
LoginFacade loginFacade = new();
Cultures cultures = new();
// Needs an absolute address in args[0]: a missing argument throws IndexOutOfRangeException, and a
// relative one makes Url throw. The builder factory gives a fresh HttpClientBuilder on each call,
// and the request factory serializes each DTO at once.
GlossaryRequester requester = new(() => new HttpClientBuilder(), new TextTranslationRules(), loginFacade,
    disposables, new Router(new Url(args[0])), (url, dto) => new TextTranslationJsonRpcRequest(url, dto), cultures,
    new Logger(new LoggerConfiguration().WriteTo.Console().CreateLogger()));
loginFacade.SignIn();

// Culture names print as codes, so a German-to-English dictionary shows as de>en.
void Print(Termbase termbase) => Console.WriteLine($"  termbase {termbase.Id} '{termbase.Name}', rights {termbase.Right}, " +
    $"dictionaries: {string.Join(", ", termbase.TermDictionaryInfos.Select(info => $"{info.Id} {info.SourceLanguage.Name}>{info.TargetLanguage.Name}"))}");
void PrintDictionary(TermDictionary dictionary) => Console.WriteLine(
    $"  dictionary {dictionary.Id} {dictionary.SourceLanguage.Name}>{dictionary.TargetLanguage.Name}: " +
    string.Join(", ", dictionary.Entries.Select(entry => $"{entry.Key} = {entry.Value}")));

Console.WriteLine("CreateTermbase:");
Termbase termbase = await requester.CreateTermbase("Example terms");
Print(termbase);
Console.WriteLine("ChangeTermbaseName:");
// Name is read-only, so the renamed termbase comes back as a new object that replaces the
// variable.
termbase = await requester.ChangeTermbaseName(termbase, "Kitchen terms");
Print(termbase);
Console.WriteLine("UpdateTermDictionary:");
CultureInfo german = cultures.ResolveLanguageCode("de"), english = cultures.ResolveLanguageCode("en");
// Id 0 goes in; the returned dictionary carries the id that the service assigned.
PrintDictionary(await requester.UpdateTermDictionary(new TermDictionary(termbase, 0, german, english,
    new Dictionary<string, string> { ["Messer"] = "knife", ["Gabel"] = "fork" })));
Console.WriteLine("GetTermbases:");
foreach (Termbase each in await requester.GetTermbases())
{
    Print(each);
}

Console.WriteLine("GetTermbase:");
Print(await requester.GetTermbase(termbase.Id));
Console.WriteLine("GetTermDictionaries:");
foreach (TermDictionary dictionary in await requester.GetTermDictionaries(termbase))
{
    PrintDictionary(dictionary);
}

Console.WriteLine("GetTermDictionary:");
PrintDictionary(await requester.GetTermDictionary(termbase, german, english));
Console.WriteLine("GetTermbaseAccessToken:");
TermbaseAccessToken token = await requester.GetTermbaseAccessToken(termbase);
// The o format prints the expiry as round-trip ISO 8601 text, including its offset.
Console.WriteLine($"  token {token.Token}, lifetime {token.LifetimeSeconds} s, expires {token.ExpirationTime:o}");
Console.WriteLine("DeleteTermbase:");
// The local Termbase object can still be printed after the service has deleted it.
await requester.DeleteTermbase(termbase);
Console.WriteLine($"  deleted {termbase.Id}");

loginFacade.SignOut();
Console.WriteLine("After SignOut, GetTermbases:");
try
{
    // Only InvalidOperationException, the refusal while signed out, is caught; any other failure
    // ends the program.
    await requester.GetTermbases();
}
catch (InvalidOperationException exception)
{
    Console.WriteLine($"  refused: {exception.Message}");
}
