using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlebex.Core.Threading
{
	/// <summary>A disposer that remebers any list of disposalbe items as they are being added and Disposes them all when it gets disposed.</summary>
	public class MultiDisposer: List<IDisposable>, IDisposable
	{
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		public TItem Add<TItem>(TItem item)
			where TItem: IDisposable
		{
			// Returning the item allows inline use, as in var f = disposer.Add(new Foo()).
			base.Add( item );
			return item;
		}

		protected virtual void Dispose(bool disposing)
		{
			if ( disposing )
			{
				// Disposed in reverse order of addition. Items are not removed, so a second
				// Dispose disposes them again.
				foreach ( var disposable in Enumerable.Reverse(this) )
				{
					disposable.Dispose();
				}
			}
		}
	}
}
