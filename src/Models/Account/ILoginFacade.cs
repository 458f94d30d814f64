using System;

namespace DeepL.Models.Account
{
    /// <summary>
    /// The program's sign-in, handed in by the host.
    /// </summary>
    public interface ILoginFacade
    {
        IObservable<User> ObserveUserChanges { get; }

        User CurrentUser { get; }
    }
}
