/*
 * Declares the asynchronous glossary operations. They cover reading termbases and their
 * per-language-pair term dictionaries, replacing a dictionary's entries, creating, renaming and
 * deleting termbases, and fetching a termbase access token. Each method takes an optional
 * cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace DeepL.Models.Glossary
{
    public interface IGlossaryRequester
    {
        Task<IEnumerable<Termbase>> GetTermbases(CancellationToken cancellationToken = default);

        Task<Termbase> GetTermbase(Guid id, CancellationToken cancellationToken = default);

        Task<IEnumerable<TermDictionary>> GetTermDictionaries(Termbase termbase,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asks for one dictionary of the termbase, picked by source and target language together.
        /// </summary>
        Task<TermDictionary> GetTermDictionary(Termbase termbase, CultureInfo sourceLanguage,
            CultureInfo targetLanguage, CancellationToken cancellationToken = default);

        Task<TermDictionary> UpdateTermDictionary(TermDictionary termDictionary,
            CancellationToken cancellationToken = default);

        Task<Termbase> CreateTermbase(string name, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a Termbase rather than changing the given one, since Termbase.Name is read-only.
        /// </summary>
        Task<Termbase> ChangeTermbaseName(Termbase termbase, string newName,
            CancellationToken cancellationToken = default);

        Task DeleteTermbase(Termbase termbase, CancellationToken cancellationToken = default);

        Task<TermbaseAccessToken> GetTermbaseAccessToken(Termbase termbase,
            CancellationToken cancellationToken = default);
    }
}
