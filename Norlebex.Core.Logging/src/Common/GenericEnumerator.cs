/*
 * Adapts a non-generic IEnumerator to IEnumerator<T>. MoveNext and Reset are forwarded, and each
 * Current item is cast to T. Dispose does nothing, so the wrapped enumerator is never disposed
 * through this wrapper.
 */
using System.Collections;
using System.Collections.Generic;

namespace Norlebex.Core.Logging.Common
{
	internal sealed class GenericEnumerator<T> : IEnumerator<T>
	{
		#region Fields

		private readonly IEnumerator _enumerator;

    #endregion

    #region Constructors

		public GenericEnumerator(IEnumerator enumerator)
		{
			_enumerator = enumerator;
		}

    #endregion

    #region IDisposable Members

		public void Dispose()
		{
		}

    #endregion

    #region IEnumerator Members

		public bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		public void Reset()
		{
			_enumerator.Reset();
		}

		public T Current
		{
			// An item that is not a T throws InvalidCastException here.
			get { return (T)_enumerator.Current; }
		}

		object IEnumerator.Current
		{
			get { return Current; }
		}

    #endregion
	}
}
