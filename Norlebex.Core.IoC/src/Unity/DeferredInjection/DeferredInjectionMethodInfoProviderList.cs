/*
 * Composite provider that asks its members in insertion order and returns the first method found;
 * an empty list or no match gives false with a null method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
	internal sealed class DeferredInjectionMethodInfoProviderList : List<IDeferredInjectionMethodInfoProvider>, IDeferredInjectionMethodInfoProvider
	{
		public bool TryGetInjectionMethodInfo(Type classType, Attribute[] attributes, out MethodInfo injectionMethod)
		{
			foreach(var methodInfoProvider in this)
			{
				if(methodInfoProvider.TryGetInjectionMethodInfo(classType, attributes, out injectionMethod))
				{
					return true;
				}
			}

			injectionMethod = null;
			return false;
		}
	}
}
