/*
 * Wraps a COM module object. Name and ModuleId are read live from it, and Module exposes the raw
 * object so the query builder can place it on the server's session filter.
 */
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Module : INoahModule
    {
        private readonly Interop.Telvara.ModuleServer.Module _module;

        public Noah3Module(Interop.Telvara.ModuleServer.Module module)
        {
            _module = module;
        }

        public Interop.Telvara.ModuleServer.Module Module
        {
            get { return _module; }
        }

        public string Name
        {
            get
            {
                return _module.Name;
            }
        }

        public int ModuleId
        {
            get
            {
                return _module.ModuleID;
            }
        }
    }
}
