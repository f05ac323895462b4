using System;

namespace Norlebex.Core
{
	/// <summary>An <see cref="IDisposable"/> that runs an action when it gets disposed.</summary>
	public class DelegateDisposable : IDisposable
	{
		private readonly Action _disposeAction;
		private readonly bool _alwaysRun;
		private bool _disposed;

		public DelegateDisposable(Action disposeAction)
			: this(disposeAction, false)
		{
		}

		/// <param name="disposeAction">The action to run.</param>
		/// <param name="alwaysRun">True runs the action on every call of Dispose; false runs it on the first call only.</param>
		public DelegateDisposable(Action disposeAction, bool alwaysRun)
		{
			_disposeAction = Guard.ArgumentNotNull(disposeAction, "disposeAction");
			_alwaysRun = alwaysRun;
		}

		public void Dispose()
		{
			if (_disposed && !_alwaysRun)
			{
				return;
			}

			_disposed = true;
			_disposeAction();
		}
	}
}
