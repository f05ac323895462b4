/*
 * Adds using-friendly methods to ReaderWriterLockSlim: each enters one lock mode and returns a
 * disposable that exits that same mode.
 */
using System;
using System.Threading;

namespace Norlebex.Core.Threading
{
	public class ExtendedReaderWriterLock: ReaderWriterLockSlim
	{
		/// <summary>
		/// Built once per instance and returned on every call, so acquiring a lock allocates
		/// nothing new.
		/// </summary>
		readonly IDisposable _readLockDisposable;
		readonly IDisposable _writeLockDisposable;
		readonly IDisposable _upgradableLockDisposable;

		public ExtendedReaderWriterLock()
		{
			_readLockDisposable = new DelegateDisposable(ExitReadLock);
			_writeLockDisposable = new DelegateDisposable(ExitWriteLock);
			_upgradableLockDisposable = new DelegateDisposable(ExitUpgradeableReadLock);
		}

		public ExtendedReaderWriterLock(LockRecursionPolicy recursionPolicy) : base(recursionPolicy)
		{
			_readLockDisposable = new DelegateDisposable(ExitReadLock);
			_writeLockDisposable = new DelegateDisposable(ExitWriteLock);
			_upgradableLockDisposable = new DelegateDisposable(ExitUpgradeableReadLock);
		}

		public IDisposable ReadLock()
		{
			// The lock is entered before the disposable is returned, so a failed enter leaves
			// nothing to dispose.
			EnterReadLock();
			return _readLockDisposable;
		}

		public IDisposable WriteLock()
		{
			EnterWriteLock();
			return _writeLockDisposable;
		}

		public IDisposable UpgradeableReadLock()
		{
			EnterUpgradeableReadLock();
			return _upgradableLockDisposable;
		}
	}
}
