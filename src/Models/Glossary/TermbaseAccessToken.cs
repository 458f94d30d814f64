/*
 * An access token for a termbase, with its lifetime in seconds and the moment it expires, all
 * fixed at construction.
 */
using System;

namespace DeepL.Models.Glossary
{
    public class TermbaseAccessToken
    {
        public TermbaseAccessToken(string token, int lifetimeSeconds, DateTimeOffset expirationTime)
        {
            this.Token = token;
            this.LifetimeSeconds = lifetimeSeconds;
            this.ExpirationTime = expirationTime;
        }

        public string Token { get; }

        public int LifetimeSeconds { get; }

        public DateTimeOffset ExpirationTime { get; }
    }
}
