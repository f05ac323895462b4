// Stand-in for the injection members and attributes of Microsoft.Practices.Unity 2.x (not served),
// as Norlebex.Core.IoC uses them in registrations and policies.
using System;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.ObjectBuilder;

namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// Part of a registration that adds policies for the target build key (implementationType, name).
    /// </summary>
    public abstract class InjectionMember
    {
        public abstract void AddPolicies(Type serviceType, Type implementationType, string name, IPolicyList policies);
    }

    /// <summary>
    /// Selects the constructor whose parameters take the given resolved parameters, in order.
    /// </summary>
    public class InjectionConstructor : InjectionMember
    {
        private readonly ResolvedParameter[] _parameters;

        public InjectionConstructor(params object[] parameterValues)
        {
            _parameters = parameterValues.Cast<ResolvedParameter>().ToArray();
        }

        public override void AddPolicies(Type serviceType, Type implementationType, string name, IPolicyList policies)
        {
            var constructor = implementationType.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == _parameters.Length
                                  && c.GetParameters().Zip(_parameters, (p, v) => p.ParameterType.IsAssignableFrom(v.ParameterType)).All(match => match))
                              ?? throw new InvalidOperationException($"{implementationType} has no constructor taking ({string.Join(", ", _parameters.Select(p => p.ParameterType))}).");
            var selected = new SelectedMember(constructor, _parameters.Select(p => (IDependencyResolverPolicy)new NamedTypeDependencyResolverPolicy(p.ParameterType, p.Name)).ToArray());
            policies.Set<IConstructorSelectorPolicy>(new SpecifiedConstructorSelectorPolicy(selected), new NamedTypeBuildKey(implementationType, name));
        }

        private sealed class SpecifiedConstructorSelectorPolicy : IConstructorSelectorPolicy
        {
            private readonly SelectedMember _constructor;

            public SpecifiedConstructorSelectorPolicy(SelectedMember constructor)
            {
                _constructor = constructor;
            }

            public SelectedMember SelectConstructor(IBuilderContext context) => _constructor;
        }
    }

    /// <summary>
    /// A constructor argument resolved from the container by type and name (null: the default registration).
    /// </summary>
    public class ResolvedParameter
    {
        public ResolvedParameter(Type parameterType, string name = null)
        {
            ParameterType = parameterType;
            Name = name;
        }

        public Type ParameterType { get; }

        public string Name { get; }
    }

    /// <summary>
    /// Builds the object by calling the factory with the container the resolve was started on.
    /// </summary>
    public class InjectionFactory : InjectionMember, IBuildPlanPolicy
    {
        private readonly Func<IUnityContainer, object> _factoryFunc;

        public InjectionFactory(Func<IUnityContainer, object> factoryFunc)
        {
            _factoryFunc = factoryFunc;
        }

        public override void AddPolicies(Type serviceType, Type implementationType, string name, IPolicyList policies)
        {
            policies.Set<IBuildPlanPolicy>(this, new NamedTypeBuildKey(implementationType, name));
        }

        public void BuildUp(IBuilderContext context)
        {
            if (context.Existing == null)
            {
                context.Existing = _factoryFunc(context.Container);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InjectionMethodAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a parameter or property to be resolved under the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(string name = null)
        {
            Name = name;
        }

        public string Name { get; }

        public IDependencyResolverPolicy CreateResolver(Type typeToResolve) => new NamedTypeDependencyResolverPolicy(typeToResolve, Name);
    }
}
