// Stand-in for the desktop program's sign-in: no credentials; SignIn() and SignOut() set the current
// user and publish the change.
using System;
using System.Reactive.Subjects;
using DeepL.Models.Account;

namespace Stubs
{
    public class LoginFacade : ILoginFacade
    {
        private readonly Subject<User> userChanges = new();

        public IObservable<User> ObserveUserChanges => userChanges;

        public User CurrentUser { get; private set; } = new(false);

        public void SignIn()
        {
            Publish(new User(true));
        }

        public void SignOut()
        {
            Publish(new User(false));
        }

        private void Publish(User user)
        {
            CurrentUser = user;
            userChanges.OnNext(user);
        }
    }
}
