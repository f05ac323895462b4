using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Norlebex.Core
{
	/// <summary>
	/// Every method here is an extension on the delegate, so it may be called on a null handler
	/// when there are no subscribers.
	/// </summary>
	public static class PropertyChangedEventHandlerExtensions
	{
		/// <summary>
		/// Changes the value of a field and notify the specified handler of the change if the value differs the existing value.
		/// </summary>
		[DebuggerStepThrough]
		[global::Norlebex.Core.NotifyPropertyChangedInvocator("propertyName")]
		public static bool ChangeAndNotify<TField>(this PropertyChangedEventHandler handler, ref TField field, TField fieldValue, object sender, [CallerMemberName] string propertyName = null)
		{
			// The static object.Equals handles nulls and uses the type's own Equals; value types
			// are boxed.
			if (!Equals(field, fieldValue))
			{
				// The field is assigned before notifying, so handlers already read the new value.
				field = fieldValue;
				handler.Notify(sender, propertyName);

				// True only when the value changed and a notification was raised.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Changes the value of a field and notifies the change of the property that the expression names, as in () => Property.
		/// </summary>
		[DebuggerStepThrough]
		public static bool ChangeAndNotify<TField>(this PropertyChangedEventHandler handler, ref TField field, TField fieldValue, object sender, Expression<Func<TField>> property)
		{
			return handler.ChangeAndNotify(ref field, fieldValue, sender, ((MemberExpression)property.Body).Member.Name);
		}

		/// <summary>
		/// Notifies the specified handler of a property change.
		/// </summary>
		[global::Norlebex.Core.NotifyPropertyChangedInvocator("propertyName")]
		[DebuggerStepThrough]
		public static void Notify(this PropertyChangedEventHandler handler, object sender, string propertyName)
		{
			var h = handler;
			// A null handler is a no-op.
			if (h != null) h(sender, new PropertyChangedEventArgs(propertyName));
		}
	}
}
