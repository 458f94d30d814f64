/*
 * Access levels on a termbase; Unknown comes first, so it is the enum's default value.
 */
namespace DeepL.Models.Glossary
{
    public enum TermbaseRight
    {
        Unknown,
        Read,
        ReadWrite,
        Admin
    }
}
