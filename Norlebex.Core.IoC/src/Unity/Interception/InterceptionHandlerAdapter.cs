/*
 * Lets a library interception handler serve as both Unity call handler and matching rule. Matches
 * is forwarded directly, while Invoke wraps Unity's invocation and next-handler delegate in
 * library adapters, then unwraps the handler's result back to Unity's type.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Practices.Unity.InterceptionExtension;

namespace Norlebex.Core.IoC.Unity.Interception
{
	[DebuggerStepThrough]
	internal class InterceptionHandlerAdapter : ICallHandler, IMatchingRule
	{
		private readonly Norlebex.Core.IoC.Interception.IInterceptionHandler _interceptionHandler;


		public InterceptionHandlerAdapter(Norlebex.Core.IoC.Interception.IInterceptionHandler interceptionHandler)
		{
			_interceptionHandler = interceptionHandler.ArgumentNotNull("interceptionHandler");
		}


		public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
		{
			// The handler must return a MethodReturnAdapter, obtained from the invocation's Create
			// methods or from the next invoker, or GetOriginal throws InvalidOperationException.
			return GetOriginal(_interceptionHandler.Invoke(new MethodInvocationAdapter(input), new NextInvoker(getNext)));
		}


		public int Order { get; set; }


		public bool Matches(MethodBase member)
		{
			return _interceptionHandler.Matches(member);
		}


		private IMethodReturn GetOriginal(Norlebex.Core.IoC.Interception.IMethodReturn methodReturn)
		{
			var methodReturnAdapter = methodReturn as MethodReturnAdapter;

			if(methodReturnAdapter == null)
			{
				throw new InvalidOperationException("IMethodReturn must be created using factory methods");
			}

			return methodReturnAdapter.OriginalObject;
		}
	}
}
