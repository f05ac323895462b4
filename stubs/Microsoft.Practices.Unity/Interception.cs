// Stand-in for Microsoft.Practices.Unity.Interception 2.x (not served). Only the types Norlebex.Core.IoC
// (Norlebex.Core.IoC) names in its interception adapters; no caller outside 029 enables interception,
// so the stand-in does not intercept and says so when asked to.
using System;
using System.Collections;
using System.Reflection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public delegate IMethodReturn InvokeHandlerDelegate(IMethodInvocation input, GetNextHandlerDelegate getNext);

    public delegate InvokeHandlerDelegate GetNextHandlerDelegate();

    public interface ICallHandler
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext);

        int Order { get; set; }
    }

    public interface IMatchingRule
    {
        bool Matches(MethodBase member);
    }

    public interface IMethodInvocation
    {
        object Target { get; }

        MethodBase MethodBase { get; }

        IParameterCollection Arguments { get; }

        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);

        IMethodReturn CreateExceptionMethodReturn(Exception ex);
    }

    public interface IMethodReturn
    {
        object ReturnValue { get; set; }

        Exception Exception { get; set; }
    }

    public interface IParameterCollection : IList
    {
        object this[string parameterName] { get; set; }

        ParameterInfo GetParameterInfo(int index);

        ParameterInfo GetParameterInfo(string parameterName);
    }

    public class TransparentProxyInterceptor
    {
    }

    public class Interception : UnityContainerExtension
    {
        /// <summary>
        /// Throws here, unlike Unity's Interception, which records the interceptor as the default
        /// for the type and returns itself for chaining.
        /// </summary>
        public Interception SetDefaultInterceptorFor<TTypeToIntercept>(TransparentProxyInterceptor interceptor)
        {
            throw new NotSupportedException("Interception is not part of the Unity stand-in.");
        }

        public PolicyDefinition AddPolicy(string policyName)
        {
            throw new NotSupportedException("Interception is not part of the Unity stand-in.");
        }

        /// <summary>
        /// Adds nothing in this stub, while Unity's extension adds its interception strategies and
        /// policies to the container, so adding this extension changes no build.
        /// </summary>
        protected override void Initialize()
        {
        }
    }

    public class PolicyDefinition
    {
        private PolicyDefinition()
        {
        }

        public PolicyDefinition AddCallHandler(ICallHandler callHandler) => this;

        public PolicyDefinition AddCallHandler(string callHandlerName) => this;

        public PolicyDefinition AddMatchingRule(IMatchingRule matchingRule) => this;

        public PolicyDefinition AddMatchingRule(string matchingRuleName) => this;
    }
}
