/*
 * Hands the integration layer a new entry point on each call, either a Noah3EntryPoint or a
 * StandaloneEntryPoint, so no state is shared between the instances it returns.
 */
using Norlebex.NoahIntegration.EntryPoints;
using Norlebex.NoahIntegration.EntryPoints.Noah;
using Norlebex.NoahIntegration.EntryPoints.Standalone;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Noah.Telvara;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Standalone;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting
{
    public class EntryPointFactory : IEntryPointFactory
    {
        public INoah3EntryPoint CreateNoah3EntryPoint()
        {
            return new Noah3EntryPoint();
        }

        public IStandaloneEntryPoint CreateStandaloneEntryPoint()
        {
            return new StandaloneEntryPoint();
        }
    }
}
