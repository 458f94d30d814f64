using DeepL.Utilities.Url;

namespace DeepL.Models.Routing
{
    /// <summary>
    /// Holds the service addresses that its caller reads from a setting.
    /// </summary>
    public class Router : IRouter
    {
        public Router(IUrl glossaryRoute)
        {
            this.Routes = new Routes(glossaryRoute);
        }

        public Routes Routes { get; }
    }
}
