/*
 * Uses a named, machine-wide mutex to tell whether a named instance is already registered.
 * TryRegisterSingleInstance creates and owns the mutex, and the returned object keeps it until
 * Dispose releases and closes it. SingleInstanceExists registers and then disposes at once, so it
 * only probes; it reports true when this process could not be the one that created the mutex.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Norlebex.Chinook.Installation.Common
{
    public sealed class SingleInstance : IDisposable
    {
        private SingleInstance(Mutex mutex)
        {
            _mutex = mutex;
        }

        private static string GlobalInstanceName(string instanceName)
        {
            // Windows NT 5 and later get the "Global\" kernel namespace, so "Foo" becomes
            // "Global\Foo" and is seen across terminal sessions.
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}{1}",
                Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major > 4 ? @"Global\" : string.Empty,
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
            // A null or empty name throws before any mutex is touched.
            instanceName.ArgumentNotNullOrEmpty("instanceName");

            instanceName = GlobalInstanceName(instanceName);
            singleInstance = null;

            bool createdNew = false;
            try
            {
                Win32.INamedMutexFactory mutexFactory = new Win32.InterProcessMutexFactory();
                var mutex = mutexFactory.CreateMutex(true, instanceName, out createdNew);
                // An existing mutex means another registration exists, so the opened handle is
                // closed and no instance is returned.
                if (!createdNew)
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
                // An ApplicationException during creation is reported as "not created", and
                // singleInstance stays null.
                createdNew = false;
            }

            return createdNew;
        }

        public void Dispose()
        {
            // Setting the field to null makes a second Dispose a no-op.
            if (_mutex != null)
            {
                _mutex.ReleaseMutex();
                _mutex.Close();
                _mutex = null;

                GC.SuppressFinalize(this);
            }
        }

        private Mutex _mutex;
    }
}
