/*
 * Container-neutral interception contracts. A handler states through Matches whether it applies to
 * a method, and Invoke receives the call description plus an INextInvoker to continue the chain.
 * IMethodInvocation exposes the target, method and arguments, and builds either a normal or an
 * exception result as IMethodReturn.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Norlebex.Core.IoC.Interception
{
    public interface IInterceptionHandler
    {
        bool Matches(MethodBase member);

        IMethodReturn Invoke(IMethodInvocation input, INextInvoker nextInvoker);
    }

    public interface IMethodInvocation
    {
        object Target { get; }

        MethodBase MethodBase { get; }

        IParameterCollection Arguments { get; }

        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);

        IMethodReturn CreateExceptionMethodReturn(Exception exception);
    }

    public interface IMethodReturn
    {
        object ReturnValue { get; set; }

        Exception Exception { get; set; }
    }

    public interface INextInvoker
    {
        IMethodReturn Invoke(IMethodInvocation input);
    }

    public interface IParameterCollection : IList
    {
        ParameterInfo GetParameterInfo(int index);

        ParameterInfo GetParameterInfo(string parameterName);

        object this[string parameterName] { get; set; }
    }
}
