/*
 * Wraps a Unity method return as the library's type; ReturnValue and Exception read and write
 * straight through, so a library handler's changes are present in the Unity object handed back
 * through OriginalObject.
 */
using System;
using System.Diagnostics;
using OriginalIMethodReturn = Microsoft.Practices.Unity.InterceptionExtension.IMethodReturn;


namespace Norlebex.Core.IoC.Unity.Interception
{
	[DebuggerStepThrough]
	internal class MethodReturnAdapter : Norlebex.Core.IoC.Interception.IMethodReturn
	{
		private readonly OriginalIMethodReturn _originalMethodReturn;


		public MethodReturnAdapter(OriginalIMethodReturn originalMethodReturn)
		{
			_originalMethodReturn = originalMethodReturn.ArgumentNotNull("originalMethodReturn");
		}


		public OriginalIMethodReturn OriginalObject
		{
			get { return _originalMethodReturn; }
		}


		public object ReturnValue
		{
			get { return _originalMethodReturn.ReturnValue; }
			set { _originalMethodReturn.ReturnValue = value; }
		}


		public Exception Exception
		{
			get { return _originalMethodReturn.Exception; }
			set { _originalMethodReturn.Exception = value; }
		}
	}
}
