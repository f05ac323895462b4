/*
 * Library next-invoker over Unity's next-handler delegate; it accepts only MethodInvocationAdapter
 * inputs, because it needs the wrapped Unity invocation.
 */
using System;
using System.Diagnostics;
using Microsoft.Practices.Unity.InterceptionExtension;


namespace Norlebex.Core.IoC.Unity.Interception
{
	[DebuggerStepThrough]
	internal class NextInvoker : Norlebex.Core.IoC.Interception.INextInvoker
	{
		private readonly GetNextHandlerDelegate _getNext;


		public NextInvoker(GetNextHandlerDelegate getNext)
		{
			_getNext = getNext.ArgumentNotNull("getNext");
		}


		public Norlebex.Core.IoC.Interception.IMethodReturn Invoke(Norlebex.Core.IoC.Interception.IMethodInvocation input)
		{
			var concreteInput = input as MethodInvocationAdapter;

			if(concreteInput == null)
			{
				throw new InvalidOperationException("Requires use of concrete adapter types");
			}
			// getNext is called once to get the next handler and is also passed to it, so that
			// handler can continue the chain.
			return new MethodReturnAdapter(_getNext().Invoke(concreteInput.OriginalObject, _getNext));
		}
	}
}
