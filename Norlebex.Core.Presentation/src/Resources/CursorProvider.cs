using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Resources;

namespace Norlebex.Core.Presentation.Resources {
	/// <summary>
	/// Implements a data resource provider for a <see cref="Cursor"/> which automatically initializes the cursor from
	/// an application resource.
	/// </summary>
	public sealed class CursorProvider : DataSourceProvider {
		private Uri _source;

		/// <summary>
		/// Gets or sets the source where the cursor is retrieved from.
		/// </summary>
		/// <value>The source.</value>
		public Uri Source {
			get { return (_source); }
			set {
				if (_source != value) {
					_source = value;
					// The args are cached in a static field, so no new args object is allocated on
					// each change.
					OnPropertyChanged(SourceArgs);
				}
			}
		}

		private static readonly System.ComponentModel.PropertyChangedEventArgs SourceArgs = new System.ComponentModel.PropertyChangedEventArgs("Source");

		/// <summary>
		/// 	Derived classes override this method to implement the query.
		/// </summary>
		protected override void BeginQuery() {
			Cursor cursor = null;
			// A null Source, or a resource that cannot be found, finishes the query with a null
			// cursor instead of throwing.
			if (Source != null) {
				StreamResourceInfo resourceStream = Application.GetResourceStream(Source);
				if (resourceStream != null) {
					using (System.IO.Stream stream = resourceStream.Stream) {
						// The Cursor constructor reads the stream immediately, so it is safe to
						// dispose the stream right after creating the cursor.
						cursor = new Cursor(stream);
					}
				}
			}
			// This runs synchronously on the calling thread, so the query completes inside
			// BeginQuery itself.
			OnQueryFinished(cursor);
		}

	}
}
