/*
 * Holds the glossary service address, which is fixed at construction.
 */
using DeepL.Utilities.Url;

namespace DeepL.Models.Routing
{
    public class Routes
    {
        public Routes(IUrl glossaryRoute)
        {
            this.GlossaryRoute = glossaryRoute;
        }

        public IUrl GlossaryRoute { get; }
    }
}
