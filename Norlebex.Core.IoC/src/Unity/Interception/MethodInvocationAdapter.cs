/*
 * Wraps a Unity method invocation as the library's invocation type, forwarding target, method and
 * arguments. Its Create methods wrap Unity's returns in MethodReturnAdapter, which
 * InterceptionHandlerAdapter needs in order to unwrap results, and OriginalObject lets NextInvoker
 * pass the Unity invocation along.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using OriginalIMethodInvocation = Microsoft.Practices.Unity.InterceptionExtension.IMethodInvocation;
using Norlebex.Core.IoC.Interception;


namespace Norlebex.Core.IoC.Unity.Interception
{
	[DebuggerStepThrough]
	internal class MethodInvocationAdapter : IMethodInvocation
	{
		private readonly OriginalIMethodInvocation _originalMethodInvocation;


		public MethodInvocationAdapter(OriginalIMethodInvocation originalMethodInvocation)
		{
			_originalMethodInvocation = originalMethodInvocation.ArgumentNotNull("originalMethodInvocation");
		}


		public OriginalIMethodInvocation OriginalObject
		{
			get { return _originalMethodInvocation; }
		}


		public object Target
		{
			get { return _originalMethodInvocation.Target; }
		}


		public MethodBase MethodBase
		{
			get { return _originalMethodInvocation.MethodBase; }
		}


		public IParameterCollection Arguments
		{
			// Each read builds a new adapter over the same Unity collection, so a write made
			// through any of them reaches the invocation.
			get { return new ParameterCollectionAdapter(_originalMethodInvocation.Arguments); }
		}


		public IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs)
		{
			// Always wrapping the result keeps it acceptable to InterceptionHandlerAdapter, which
			// rejects other return types.
			return new MethodReturnAdapter(_originalMethodInvocation.CreateMethodReturn(returnValue, outputs));
		}


		public IMethodReturn CreateExceptionMethodReturn(Exception exception)
		{
			return new MethodReturnAdapter(_originalMethodInvocation.CreateExceptionMethodReturn(exception));
		}
	}
}
