/*
 * Read-only wrapper that forwards Code and Name to a COM Manufacturer.
 * Noah3ModuleSever.Manufacturers creates one of these per entry on each enumeration.
 */
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Manufacturer : INoahManufacturer
    {
        private readonly Manufacturer _manufacturer;

        public Noah3Manufacturer(Manufacturer manufacturer)
        {
            _manufacturer = manufacturer;
        }

        public int Code
        {
            get { return _manufacturer.Code; }
        }

        public string Name
        {
            get { return _manufacturer.Name; }
        }
    }
}
