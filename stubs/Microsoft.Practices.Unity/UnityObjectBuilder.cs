// Stand-in for Microsoft.Practices.Unity.ObjectBuilder of Unity 2.x (not served): build stages,
// resolver and selector policies and the Unity strategies that Norlebex.Core.IoC puts in
// its container. Written from Norlebex.Core.IoC's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Microsoft.Practices.Unity.ObjectBuilder
{
    public enum UnityBuildStage
    {
        TypeMapping,
        Lifetime,
        PreCreation,
        Creation,
        Initialization,
        PostInitialization
    }

    /// <summary>
    /// Resolves the type under the name (null: the default registration) within the current resolve.
    /// </summary>
    public class NamedTypeDependencyResolverPolicy : IDependencyResolverPolicy
    {
        public NamedTypeDependencyResolverPolicy(Type type, string name)
        {
            Type = type;
            Name = name;
        }

        public Type Type { get; }

        public string Name { get; }

        public object Resolve(IBuilderContext context) => context.NewBuildUp(new NamedTypeBuildKey(Type, Name));
    }

    /// <summary>
    /// [InjectionConstructor], else the longest constructor the container can supply; a parameter
    /// marked [Dependency(name)] is resolved under that name.
    /// </summary>
    public class DefaultUnityConstructorSelectorPolicy : ConstructorSelectorPolicyBase<InjectionConstructorAttribute>
    {
        protected override IDependencyResolverPolicy CreateResolver(ParameterInfo parameter) => DefaultResolver(parameter);

        internal static IDependencyResolverPolicy DefaultResolver(ParameterInfo parameter)
        {
            var dependency = parameter.GetCustomAttribute<DependencyAttribute>(false);
            return dependency != null ? dependency.CreateResolver(parameter.ParameterType) : new NamedTypeDependencyResolverPolicy(parameter.ParameterType, null);
        }
    }

    public class DefaultUnityMethodSelectorPolicy : MethodSelectorPolicyBase<InjectionMethodAttribute>
    {
        protected override IDependencyResolverPolicy CreateResolver(ParameterInfo parameter) => DefaultUnityConstructorSelectorPolicy.DefaultResolver(parameter);
    }

    /// <summary>
    /// Writable properties marked [Dependency].
    /// </summary>
    public class DefaultUnityPropertySelectorPolicy : IPropertySelectorPolicy
    {
        public IEnumerable<KeyValuePair<PropertyInfo, IDependencyResolverPolicy>> SelectProperties(IBuilderContext context)
        {
            return from property in context.BuildKey.Type.GetProperties()
                   let dependency = property.GetCustomAttribute<DependencyAttribute>(true)
                   where dependency != null && property.CanWrite
                   select new KeyValuePair<PropertyInfo, IDependencyResolverPolicy>(property, dependency.CreateResolver(property.PropertyType));
        }
    }

    /// <summary>
    /// Builds T[] from every named registration of T.
    /// </summary>
    public class ArrayResolutionStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            var type = context.BuildKey.Type;
            if (context.Existing != null || !type.IsArray)
            {
                return;
            }
            var elementType = type.GetElementType();
            var items = UnityContainer.RegisteredNames(context.Container, elementType).Select(name => context.NewBuildUp(new NamedTypeBuildKey(elementType, name))).ToArray();
            var array = Array.CreateInstance(elementType, items.Length);
            Array.Copy(items, array, items.Length);
            context.Existing = array;
            context.BuildComplete = true;
        }
    }

    /// <summary>
    /// Unity's hierarchical lifetime (one instance per child container) is not registered by any
    /// caller, so this strategy has no lifetime to copy into a child container; lifetimes are
    /// handled by LifetimeStrategy.
    /// </summary>
    public class HierarchicalLifetimeStrategy : BuilderStrategy
    {
    }

    /// <summary>
    /// Build plan for Func&lt;T&gt;: a delegate that resolves T (under the key's name) from the
    /// resolving container when it is called.
    /// </summary>
    public class DeferredResolveBuildPlanPolicy : IBuildPlanPolicy
    {
        public void BuildUp(IBuilderContext context)
        {
            if (context.Existing == null)
            {
                var resultType = context.BuildKey.Type.GetGenericArguments()[0];
                var create = typeof(DeferredResolveBuildPlanPolicy).GetMethod(nameof(CreateFunc), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(resultType);
                context.Existing = create.Invoke(null, new object[] { context.Container, context.BuildKey.Name });
            }
        }

        private static Func<T> CreateFunc<T>(IUnityContainer container, string name) => () => (T)container.Resolve(typeof(T), name);
    }
}
