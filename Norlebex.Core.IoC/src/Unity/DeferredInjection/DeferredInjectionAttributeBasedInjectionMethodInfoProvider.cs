/*
 * Finds a class's deferred injection method from the first attribute of type TAttribute among
 * those passed in: a callback reads a method name from that attribute, and the method is looked up
 * on the class by that name.
 */
using System;
using System.Globalization;
using System.Reflection;


namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
	public class DeferredInjectionAttributeBasedInjectionMethodInfoProvider<TAttribute> : IDeferredInjectionMethodInfoProvider
		where TAttribute : Attribute
	{
		/// <summary>
		/// Only public instance methods, inherited ones included, are found, so a static or
		/// non-public method counts as missing.
		/// </summary>
		private const BindingFlags MethodBindingFlags = BindingFlags.Instance | BindingFlags.Public;
		private readonly Func<TAttribute, string> _injectionMethodNameCallback;
        
        
        public DeferredInjectionAttributeBasedInjectionMethodInfoProvider(Func<TAttribute, string> injectionMethodNameCallback)
        {
            _injectionMethodNameCallback = injectionMethodNameCallback.ArgumentNotNull("injectionMethodNameCallback");
        }


		public bool TryGetInjectionMethodInfo(Type classType, Attribute[] attributes, out MethodInfo injectionMethod)
		{
			foreach(var attribute in attributes)
			{
				var targetAttribute = attribute as TAttribute;

				if(targetAttribute != null)
				{
					var injectionMethodName = _injectionMethodNameCallback(targetAttribute);
					// GetMethod throws AmbiguousMatchException if several public overloads share
					// the name, and ArgumentNullException if the callback returns null.
					injectionMethod = classType.GetMethod(injectionMethodName, MethodBindingFlags);

					// A matching attribute that names a missing method throws instead of returning
					// false, so later providers in a list are never asked.
					if(injectionMethod == null)
					{
						throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Injection method with name '{0}' not found on type '{1}'", injectionMethodName, classType));
					}

					return true;
				}
			}

			injectionMethod = null;
			return false;
		}
	}
}
