using System;
using System.Threading;

namespace Norlebex.Core.Threading
{
	/// <summary>
	/// Creates a named synchronization object which is kept locked as long as the object remains in memory
	/// (app will release when it is shut down).
	/// Withhold a strong reference to the SingleInstance object returned by TryRegisterSingleInstance.
	/// On Windows NT 5 and later the name is placed in the Global\ namespace.
	///	</summary>
	public sealed class SingleInstance: IDisposable
	{
		private Mutex _mutex;

		private SingleInstance(Mutex mutex)
		{
			_mutex = mutex;
		}

		/// <summary>
		/// For example, "App" becomes @"Global\App" on NT 5 and later, making the name shared
		/// across sessions, and stays "App" otherwise.
		/// </summary>
		private static string GlobalInstanceName(string instanceName)
		{
			return Format.Invariant(
				"{0}{1}",
				Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major > 4
					? @"Global\" : string.Empty,
				instanceName);
		}

		/// <summary>
		/// Indicates whether a single instance sessionis already registerd or not.
		/// </summary>
		/// <param name="instanceName">Instance name.</param>
		/// <returns><b>true</b> if single instance is already registerd otherwise false.</returns>
		public static bool SingleInstanceExists(string instanceName)
		{
			SingleInstance si;
			// Checking takes the mutex briefly. A concurrent registration elsewhere in that window
			// sees it as taken.
			if (TryRegisterSingleInstance(instanceName, out si))
			{
				si.Dispose();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Tries to register a single instance registerion object.
		/// </summary>
		/// <param name="instanceName">Instance name.</param>
		/// <param name="singleInstance">
		/// The single instance to be assigned upon return. Hold on to this otherwise the single instance object getts disposed by the garbage collection.
		/// </param>
		/// <param name="mutexFactory">The mutex factory</param>
		/// <returns>
		/// <b>true</b> if the lock was acquired and returned in <paramref name="singleInstance"/>,
		/// or <b>false</b> if a single instance is already registered.
		/// </returns>
		public static bool TryRegisterSingleInstance(string instanceName, out SingleInstance singleInstance, INamedMutexFactory mutexFactory = null)
		{
			Guard.ArgumentNotNullOrEmpty(instanceName, "instanceName");

			if (mutexFactory == null)
			{
				mutexFactory = new InterProcessMutexFactory();
			}

			instanceName = GlobalInstanceName(instanceName);
			singleInstance = null;
			bool createdNew = false;
			try
			{
				// Requests initial ownership; only the creator keeps its handle, and every later
				// caller closes its handle at once.
				Mutex mutex = mutexFactory.CeateMutex(true, instanceName, out createdNew);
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
				// An ApplicationException from the factory is reported as not registered.
				createdNew = false;
			}

			return createdNew;
		}

		public void Dispose()
		{
			if(_mutex != null)
			{
				// ReleaseMutex must run on the thread that registered, which owns the mutex. The
				// null check makes repeated Dispose calls a no-op.
				_mutex.ReleaseMutex();
				_mutex.Close();
				_mutex = null;
				GC.SuppressFinalize( this );
			}
		}
	}
}
