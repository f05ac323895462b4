/*
 * Splits a 32-bit module id into its high 16 bits (manufacturer) and its low 16 bits (local id).
 */
namespace Norlebex.NoahIntegration.Module
{
    public static class ModuleId
    {
        public static int Manufacturer(int moduleId)
        {
            // Masking after the shift keeps the result in 0 to 0xFFFF even for a negative id.
            // Example: 0x0500FA gives manufacturer 0x05 and local id 0xFA.
            return (moduleId >> 16) & 0xFFFF;
        }

        public static int LocalId(int moduleId)
        {
            return moduleId & 0xFFFF;
        }
    }
}
