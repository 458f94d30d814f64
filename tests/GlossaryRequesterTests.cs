/*
 * Integration tests that drive GlossaryRequester over real HTTP against a GlossaryServer on a free
 * loopback port. Each test seeds or inspects the server's in-memory GlossaryStore directly, calls
 * the requester, then checks both the returned models and the stored state. xUnit creates a new
 * instance for each test, so each test gets its own server, store and sign-in, and dictionary ids
 * start again at 1. Together the tests pin down the wire format: tab-separated entry lines, de>en
 * language pairs, single-letter rights codes and trimmed names and terms.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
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
using Xunit;

namespace Glossary.Tests
{
    /// <summary>
    /// Each test runs the GlossaryRequester, built as the example builds it, against its own stand-in service.
    /// </summary>
    public sealed class GlossaryRequesterTests : IDisposable
    {
        /// <summary>
        /// GetCultureInfo returns cached cultures, which must compare equal to those the requester
        /// reads from pair codes such as de&gt;en.
        /// </summary>
        private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de");
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en");
        private readonly CompositeDisposable disposables = new();
        private readonly LoginFacade loginFacade = new();
        private readonly GlossaryServer server;
        private readonly string address;
        private readonly GlossaryRequester requester;

        public GlossaryRequesterTests()
        {
            // Binding port 0 lets the system pick a free loopback port. The probe is then stopped
            // so that GlossaryServer can listen on that port.
            TcpListener probe = new(IPAddress.Loopback, 0);
            probe.Start();
            // The trailing slash is needed because HttpListener only accepts prefixes that end in
            // /.
            address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            server = new GlossaryServer(address);
            requester = NewRequester();
            // Signing in after the requester exists is deliberate: the tests rely on a requester
            // built while signed out working once SignIn publishes the change.
            loginFacade.SignIn();
        }

        /// <summary>
        /// The server's data, which tests seed and inspect without going through HTTP.
        /// </summary>
        private GlossaryStore Store => server.Store;

        /// <summary>
        /// Wired like the example's requester, but the Serilog logger has no sinks, so log output
        /// is dropped. Every requester made here shares loginFacade and disposables.
        /// </summary>
        private GlossaryRequester NewRequester() => new(() => new HttpClientBuilder(), new TextTranslationRules(),
            loginFacade, disposables, new Router(new Url(address)),
            (url, dto) => new TextTranslationJsonRpcRequest(url, dto), new Cultures(),
            new Logger(new LoggerConfiguration().CreateLogger()));

        /// <summary>
        /// Seeds a termbase with rights code a and returns a matching local Termbase; code a reads
        /// as Admin.
        /// </summary>
        private Termbase AddKitchen() => new(Store.AddTermbase("Kitchen", "a"), "Kitchen", TermbaseRight.Admin);

        public void Dispose()
        {
            // Disposes whatever was added to the composite shared with the requesters, then closes
            // the listener, which ends the server's serve loop.
            disposables.Dispose();
            server.Dispose();
        }

        [Fact]
        public async Task GetTermbasesListsEachTermbaseWithItsDictionaries()
        {
            Guid id = Store.AddTermbase("Kitchen", "a");
            // This store is fresh, so this first dictionary gets id 1; Garden has no dictionaries.
            int dictionaryId = Store.SaveDictionary(id, "de>en", "Messer\tknife");
            Store.AddTermbase("Garden", "a");

            List<Termbase> termbases = (await requester.GetTermbases()).ToList();

            // The expected order is the order in which the termbases were added to the store.
            Assert.Equal(new[] { "Kitchen", "Garden" }, termbases.Select(termbase => termbase.Name));
            TermDictionaryInfo info = Assert.Single(termbases[0].TermDictionaryInfos);
            // Pair de>en must come back as a German source and an English target; the tuples
            // compare element by element.
            Assert.Equal((dictionaryId, German, English), (info.Id, info.SourceLanguage, info.TargetLanguage));
        }

        [Fact]
        public async Task GetTermbaseReadsOneTermbase()
        {
            Guid id = Store.AddTermbase("Kitchen", "a");

            Termbase termbase = await requester.GetTermbase(id);

            // Rights code a must read as TermbaseRight.Admin.
            Assert.Equal((id, "Kitchen", TermbaseRight.Admin), (termbase.Id, termbase.Name, termbase.Right));
        }

        [Fact]
        public async Task GetTermDictionariesReadsEachDictionaryWithItsEntries()
        {
            Termbase termbase = AddKitchen();
            Store.SaveDictionary(termbase.Id, "de>en", "Messer\tknife");
            // Stored entries are tab-separated source and target terms, one pair per line. Here
            // de>en gets id 1 and fr>en gets id 2.
            int french = Store.SaveDictionary(termbase.Id, "fr>en", "couteau\tknife\nfourchette\tfork");

            List<TermDictionary> dictionaries = (await requester.GetTermDictionaries(termbase)).ToList();

            Assert.Equal(2, dictionaries.Count);
            // dictionaries[1] is fr>en, following the store's insertion order.
            Assert.Equal((french, "fr", "en"),
                (dictionaries[1].Id, dictionaries[1].SourceLanguage.Name, dictionaries[1].TargetLanguage.Name));
            Assert.Equal("fork", dictionaries[1].Entries["fourchette"]);
            // Each dictionary must reference the very Termbase object passed in, not a copy.
            Assert.Same(termbase, dictionaries[0].Termbase);
        }

        [Fact]
        public async Task GetTermDictionaryReadsThePairsDictionary()
        {
            Termbase termbase = AddKitchen();
            Store.SaveDictionary(termbase.Id, "en>de", "knife\tMesser");
            // en>de is added first with id 1 and de>en gets id 2, so a result with id 2 shows that
            // the requester asked for source>target, not the reverse.
            int id = Store.SaveDictionary(termbase.Id, "de>en", "Messer\tknife");

            TermDictionary dictionary = await requester.GetTermDictionary(termbase, German, English);

            Assert.Equal(id, dictionary.Id);
            Assert.Equal(new Dictionary<string, string> { ["Messer"] = "knife" }, dictionary.Entries);
        }

        [Fact]
        public async Task UpdateTermDictionaryStoresTheEntriesUnderTheNewId()
        {
            Termbase termbase = AddKitchen();

            TermDictionary saved = await requester.UpdateTermDictionary(new TermDictionary(termbase, 0, German,
                English, new Dictionary<string, string> { ["Messer"] = "knife" }));

            // StoredDictionary is a record, so Equal compares both the id and the exact entries
            // text, Messer, a tab, then knife.
            Assert.Equal(new GlossaryStore.StoredDictionary(saved.Id, "Messer\tknife"),
                Store.Termbases[termbase.Id].Dictionaries["de>en"]);
        }

        [Fact]
        public async Task CreateTermbaseCreatesATrimmedAdminTermbase()
        {
            // Leading and trailing spaces are expected to be trimmed before the name is sent.
            Termbase termbase = await requester.CreateTermbase("  Kitchen ");

            Assert.Equal(("Kitchen", TermbaseRight.Admin), (termbase.Name, termbase.Right));
            // GlossaryStore creates termbases with rights code a, which reads as Admin.
            Assert.Equal("Kitchen", Store.Termbases[termbase.Id].Name);
        }

        [Fact]
        public async Task ChangeTermbaseNameRenamesAndKeepsTheDictionaries()
        {
            Guid id = Store.AddTermbase("Kitchen", "a");
            Store.SaveDictionary(id, "de>en", "Messer\tknife");
            // Reading the termbase through the requester fills its TermDictionaryInfos with the
            // de>en summary.
            Termbase termbase = await requester.GetTermbase(id);

            Termbase renamed = await requester.ChangeTermbaseName(termbase, " Cutlery ");

            Assert.Equal("Cutlery", Store.Termbases[id].Name);
            Assert.Equal(("Cutlery", id), (renamed.Name, renamed.Id));
            // Assert.Equal compares the lists element by element, and TermDictionaryInfo has no
            // Equals override. So the renamed termbase must hold the same info objects, not newly
            // read copies.
            Assert.Equal(termbase.TermDictionaryInfos, renamed.TermDictionaryInfos);
        }

        [Fact]
        public async Task DeleteTermbaseRemovesIt()
        {
            Guid id = Store.AddTermbase("Kitchen", "a");

            // Only the id is read on deletion, so a locally built Termbase is enough.
            await requester.DeleteTermbase(new Termbase(id, "Kitchen", TermbaseRight.Admin));

            Assert.Empty(Store.Termbases);
        }

        [Fact]
        public async Task GetTermbaseAccessTokenReadsTokenLifetimeAndExpiry()
        {
            Termbase termbase = AddKitchen();

            TermbaseAccessToken token = await requester.GetTermbaseAccessToken(termbase);

            Assert.NotEmpty(token.Token);
            Assert.Equal(3600, token.LifetimeSeconds);
            // The window allows up to 100 seconds between the server computing the expiry and this
            // check.
            Assert.InRange(token.ExpirationTime - DateTimeOffset.UtcNow, TimeSpan.FromSeconds(3500), TimeSpan.FromSeconds(3600));
        }

        [Fact]
        public async Task RightsCodesMapToTermbaseRights()
        {
            // Codes a, e, u and x must read as Admin, ReadWrite, Read and Unknown, in the order
            // they were added.
            foreach (string code in new[] { "a", "e", "u", "x" })
            {
                Store.AddTermbase(code, code);
            }

            IEnumerable<Termbase> termbases = await requester.GetTermbases();

            Assert.Equal(new[] { TermbaseRight.Admin, TermbaseRight.ReadWrite, TermbaseRight.Read, TermbaseRight.Unknown },
                termbases.Select(termbase => termbase.Right));
        }

        [Fact]
        public async Task EntryLinesWithoutTabAreDroppedTextAfterASecondTabIgnoredAndNullEntriesReadAsNone()
        {
            Termbase termbase = AddKitchen();
            // The line without a tab and the empty line are dropped, and the text after Gabel's
            // second tab is ignored, leaving two entries.
            Store.SaveDictionary(termbase.Id, "de>en", "Messer\tknife\nno tab\n\nGabel\tfork\tnote");
            // null! stores a JSON null as the entries of en>de, which must read as an empty
            // dictionary.
            Store.SaveDictionary(termbase.Id, "en>de", null!);

            TermDictionary dictionary = await requester.GetTermDictionary(termbase, German, English);

            Assert.Equal(new Dictionary<string, string> { ["Messer"] = "knife", ["Gabel"] = "fork" }, dictionary.Entries);
            Assert.Empty((await requester.GetTermDictionary(termbase, English, German)).Entries);
        }

        [Fact]
        public async Task UpdateTermDictionarySendsOrderedTrimmedEntriesAndFailsOnAStalePreviousId()
        {
            Termbase termbase = AddKitchen();
            // Expected on the wire: keys and values trimmed, the blank key and Teller's empty
            // value dropped, and the rest sorted by key, so Gabel comes before Messer.
            TermDictionary edited = new(termbase, 0, German, English, new Dictionary<string, string>
            {
                ["Messer "] = " knife", ["Gabel"] = "fork", [" "] = "blank", ["Teller"] = ""
            });

            await requester.UpdateTermDictionary(edited);

            Assert.Equal("Gabel\tfork\nMesser\tknife", Store.Termbases[termbase.Id].Dictionaries["de>en"].Entries);
            // edited still carries id 0, while the first save left de>en under id 1. GlossaryStore
            // therefore answers 409, and the requester must throw exactly Exception, the type that
            // ThrowsAsync checks.
            await Assert.ThrowsAsync<Exception>(() => requester.UpdateTermDictionary(edited));
        }

        [Fact]
        public async Task NonSuccessStatusThrows()
        {
            // A fresh Guid is unknown to the store, so both calls get a 404 from GlossaryServer.
            Termbase unknown = new(Guid.NewGuid(), "Unknown", TermbaseRight.Admin);

            await Assert.ThrowsAsync<Exception>(() => requester.GetTermbase(unknown.Id));
            await Assert.ThrowsAsync<Exception>(() => requester.DeleteTermbase(unknown));
        }

        [Fact]
        public async Task CallsAreRefusedWhileSignedOutAndWorkAfterSigningIn()
        {
            loginFacade.SignOut();

            await Assert.ThrowsAsync<InvalidOperationException>(() => requester.CreateTermbase("Kitchen"));
            // The refusal must come before any request is sent, so the store stays empty.
            Assert.Empty(Store.Termbases);
            // A requester built while signed out refuses calls too.
            await Assert.ThrowsAsync<InvalidOperationException>(() => NewRequester().GetTermbases());

            loginFacade.SignIn();
            // After SignIn, both the existing requester and a newly built one work.
            await requester.CreateTermbase("Kitchen");
            Assert.Single(Store.Termbases);
            Assert.Single(await NewRequester().GetTermbases());
        }
    }
}
