/*
 * Keeps an address in absolute form. A relative or malformed address throws UriFormatException at
 * construction.
 */
using System;

namespace DeepL.Utilities.Url
{
    public class Url : IUrl
    {
        public Url(string absoluteAddress)
        {
            this.FullPathWithQuery = new Uri(absoluteAddress, UriKind.Absolute).AbsoluteUri;
        }

        public string FullPathWithQuery { get; }
    }
}
