/*
 * Tries to register this process as the single instance under the fixed name in
 * SingletonCheckMutexName, passing on the result from SingleInstance.
 */
using Norlebex.Core.Threading;

namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Internal
{
    public static class ApplicationSingletonCheck
    {
        private const string SingletonCheckMutexName = "PhonemeTest";

        public static bool TryRegisterSingleInstance(out SingleInstance singleInstance)
        {
            return SingleInstance.TryRegisterSingleInstance(SingletonCheckMutexName, out singleInstance, null);
        }
    }
}
