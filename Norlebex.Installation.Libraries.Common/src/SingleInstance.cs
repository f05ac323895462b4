/*
 * Detects whether another process holds a system-wide named mutex. TryRegisterSingleInstance asks
 * InterProcessMutexFactory for an initially owned mutex under the name. It keeps that mutex in a
 * SingleInstance only when this call created it. Disposing that object releases and closes the
 * mutex, which frees the name again. SingleInstanceExists probes by registering and disposing at
 * once.
 */
using System;
using System.Globalization;
using System.Threading;
using Norlebex.Installation.Libraries.Common.Win32;

namespace Norlebex.Installation.Libraries.Common
{
    public sealed class SingleInstance : IDisposable
    {
        private Mutex _mutex;

        private SingleInstance(Mutex mutex)
        {
            _mutex = mutex;
        }

        private static string GlobalInstanceName(string instanceName)
        {
            // On Windows NT with a major version above 4 the name gets the Global\ prefix so it is
            // shared across sessions; for example "Setup" becomes "Global\Setup".
            return
                string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}{1}",
                    Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major > 4
                        ? @"Global\"
                        : string.Empty,
                    instanceName);
        }

        public static bool SingleInstanceExists(string instanceName)
        {
            SingleInstance singleInstance;

            if (TryRegisterSingleInstance(instanceName, out singleInstance))
            {
                singleInstance.Dispose();

                return false;
            }

            return true;
        }

        public static bool TryRegisterSingleInstance(string instanceName, out SingleInstance singleInstance)
        {
            Extensions.ArgumentNotNullOrEmpty(instanceName, "instanceName");
            instanceName = GlobalInstanceName(instanceName);

            singleInstance = null;
            bool createdNew = false;

            try
            {
                INamedMutexFactory namedMutexFactory = new InterProcessMutexFactory();
                Mutex mutex = namedMutexFactory.CreateMutex(true, instanceName, out createdNew);

                // When the mutex already existed, its handle is closed at once and singleInstance
                // stays null.
                if (createdNew == false)
                {
                    mutex.Close();
                }
                else
                {
                    singleInstance = new SingleInstance(mutex);
                }
            }
            catch (ApplicationException)
            {
                createdNew = false;
            }

            return createdNew;
        }

        public void Dispose()
        {
            if (_mutex != null)
            {
                // ReleaseMutex must run on the thread that acquired the mutex, because a Win32
                // mutex is owned by a thread.
                _mutex.ReleaseMutex();
                _mutex.Close();
                _mutex = null;

                GC.SuppressFinalize(this);
            }
        }
    }
}
