/*
 * The sign-in state that ILoginFacade reports as CurrentUser and through ObserveUserChanges.
 */
namespace DeepL.Models.Account
{
    public class User
    {
        public User(bool isLoggedIn)
        {
            this.IsLoggedIn = isLoggedIn;
        }

        public bool IsLoggedIn { get; }
    }
}
