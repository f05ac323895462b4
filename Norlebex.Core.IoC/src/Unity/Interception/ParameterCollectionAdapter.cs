/*
 * Exposes a Unity parameter collection as the library's collection by forwarding each member, so
 * reads and writes act on the Unity arguments themselves. Position and name lookups, enumeration
 * and the IList operations all behave as the wrapped Unity collection defines, including any
 * exceptions it throws for bad indexes, unknown names or changes it refuses.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using OriginalIParameterCollection = Microsoft.Practices.Unity.InterceptionExtension.IParameterCollection;

namespace Norlebex.Core.IoC.Unity.Interception
{
	[DebuggerStepThrough]
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "Instances have array-like semantics")]
	internal class ParameterCollectionAdapter : Norlebex.Core.IoC.Interception.IParameterCollection
	{
		private readonly OriginalIParameterCollection _originalParameterCollection;


		public ParameterCollectionAdapter(OriginalIParameterCollection originalParameterCollection)
		{
			_originalParameterCollection = originalParameterCollection.ArgumentNotNull("originalParameterCollection");
		}


		/// <summary>
		/// Enumerates the Unity collection's argument values directly.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _originalParameterCollection.GetEnumerator();
		}


		/// <summary>
		/// Copies the argument values into array, starting at index.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			_originalParameterCollection.CopyTo(array, index);
		}


		public int Count
		{
			get { return _originalParameterCollection.Count; }
		}


		public object SyncRoot
		{
			get { return _originalParameterCollection.SyncRoot; }
		}


		public bool IsSynchronized
		{
			get { return _originalParameterCollection.IsSynchronized; }
		}


		/// <summary>
		/// This and the other mutators only forward; whether they succeed depends on the Unity
		/// collection's IsReadOnly and IsFixedSize.
		/// </summary>
		public int Add(object value)
		{
			return _originalParameterCollection.Add(value);
		}


		public bool Contains(object value)
		{
			return _originalParameterCollection.Contains(value);
		}


		public void Clear()
		{
			_originalParameterCollection.Clear();
		}


		public int IndexOf(object value)
		{
			return _originalParameterCollection.IndexOf(value);
		}


		public void Insert(int index, object value)
		{
			_originalParameterCollection.Insert(index, value);
		}


		public void Remove(object value)
		{
			_originalParameterCollection.Remove(value);
		}


		public void RemoveAt(int index)
		{
			_originalParameterCollection.RemoveAt(index);
		}


		/// <summary>
		/// An explicit implementation, so the positional indexer is reachable only through an
		/// IList-typed reference.
		/// </summary>
		object IList.this[int index]
		{
			get { return _originalParameterCollection[index]; }
			set { _originalParameterCollection[index] = value; }
		}


		public bool IsReadOnly
		{
			get { return _originalParameterCollection.IsReadOnly; }
		}


		public bool IsFixedSize
		{
			get { return _originalParameterCollection.IsFixedSize; }
		}


		/// <summary>
		/// Returns reflection data for the parameter at a position; the overload below finds it by
		/// parameter name.
		/// </summary>
		public ParameterInfo GetParameterInfo(int index)
		{
			return _originalParameterCollection.GetParameterInfo(index);
		}


		public ParameterInfo GetParameterInfo(string parameterName)
		{
			return _originalParameterCollection.GetParameterInfo(parameterName);
		}


		/// <summary>
		/// Also explicit, so indexing by name needs a reference typed as the library's parameter
		/// collection.
		/// </summary>
		object Norlebex.Core.IoC.Interception.IParameterCollection.this[string parameterName]
		{
			get
			{
				return _originalParameterCollection[parameterName];
			}
			set
			{
				_originalParameterCollection[parameterName] = value;
			}
		}
	}
}
