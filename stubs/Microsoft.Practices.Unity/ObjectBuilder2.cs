// Stand-in for Microsoft.Practices.ObjectBuilder2 of Unity 2.x (not served): build keys, policy
// lists, the build context, the staged strategy chain and the strategies that Norlebex.Core.IoC
// plugs into. Written from Norlebex.Core.IoC's callers; plans run by reflection, no dynamic methods are emitted.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.ObjectBuilder;

namespace Microsoft.Practices.ObjectBuilder2
{
    public interface IBuilderPolicy
    {
    }

    public sealed class NamedTypeBuildKey
    {
        public NamedTypeBuildKey(Type type, string name)
        {
            Type = type;
            Name = name;
        }

        public Type Type { get; }

        public string Name { get; }

        public override bool Equals(object obj) => obj is NamedTypeBuildKey other && other.Type == Type && other.Name == Name;

        public override int GetHashCode() => (Type, Name).GetHashCode();

        public override string ToString() => Type + (Name == null ? "" : " '" + Name + "'");
    }

    public interface IPolicyList
    {
        /// <summary>
        /// Looks up the policy for the key, then for the key's open generic type, then the default
        /// (null key); localOnly leaves out the lists this one falls back to.
        /// </summary>
        T Get<T>(object buildKey, bool localOnly = false) where T : class, IBuilderPolicy;

        void Set<T>(T policy, object buildKey) where T : IBuilderPolicy;

        void SetDefault<T>(T policy) where T : IBuilderPolicy;

        void SetDefault(Type policyInterface, IBuilderPolicy policy);
    }

    public class PolicyList : IPolicyList
    {
        private readonly PolicyList _inner;
        private readonly ConcurrentDictionary<(Type, object), IBuilderPolicy> _policies = new ConcurrentDictionary<(Type, object), IBuilderPolicy>();

        public PolicyList(PolicyList inner = null)
        {
            _inner = inner;
        }

        public T Get<T>(object buildKey, bool localOnly = false) where T : class, IBuilderPolicy
        {
            var policy = Find(typeof(T), buildKey, localOnly);
            if (policy == null && buildKey is NamedTypeBuildKey key && key.Type.IsGenericType)
            {
                var definition = key.Type.GetGenericTypeDefinition();
                policy = Find(typeof(T), new NamedTypeBuildKey(definition, key.Name), localOnly) ?? Find(typeof(T), definition, localOnly);
            }
            return (T)(policy ?? Find(typeof(T), null, localOnly));
        }

        public void Set<T>(T policy, object buildKey) where T : IBuilderPolicy => _policies[(typeof(T), buildKey)] = policy;

        public void SetDefault<T>(T policy) where T : IBuilderPolicy => Set(policy, null);

        public void SetDefault(Type policyInterface, IBuilderPolicy policy) => _policies[(policyInterface, null)] = policy;

        internal void Clear() => _policies.Clear();

        private IBuilderPolicy Find(Type policyInterface, object buildKey, bool localOnly)
        {
            return _policies.TryGetValue((policyInterface, buildKey), out var policy) ? policy
                : localOnly ? null : _inner?.Find(policyInterface, buildKey, false);
        }
    }

    public interface IBuilderContext
    {
        NamedTypeBuildKey BuildKey { get; set; }

        object Existing { get; set; }

        /// <summary>
        /// Set by a strategy to skip the strategies after it.
        /// </summary>
        bool BuildComplete { get; set; }

        /// <summary>
        /// Policies of this resolve; lookups fall back to PersistentPolicies.
        /// </summary>
        IPolicyList Policies { get; }

        IPolicyList PersistentPolicies { get; }

        /// <summary>
        /// The container the resolve was started on.
        /// </summary>
        IUnityContainer Container { get; }

        object NewBuildUp(NamedTypeBuildKey buildKey);
    }

    internal sealed class BuilderContext : IBuilderContext
    {
        private readonly StrategyChain _chain;
        internal readonly List<IRequiresRecovery> Recoveries = new List<IRequiresRecovery>();
        internal ILifetimePolicy NewValueLifetime;

        internal BuilderContext(IUnityContainer container, StrategyChain chain, PolicyList persistentPolicies, IPolicyList policies, NamedTypeBuildKey buildKey)
        {
            Container = container;
            _chain = chain;
            PersistentPolicies = persistentPolicies;
            Policies = policies ?? new PolicyList(persistentPolicies);
            BuildKey = buildKey;
        }

        public NamedTypeBuildKey BuildKey { get; set; }
        public object Existing { get; set; }
        public bool BuildComplete { get; set; }
        public IPolicyList Policies { get; }
        public IPolicyList PersistentPolicies { get; }
        public IUnityContainer Container { get; }

        /// <summary>
        /// A nested build shares this resolve's policies (per-resolve lifetimes, named initialization).
        /// </summary>
        public object NewBuildUp(NamedTypeBuildKey buildKey)
        {
            return new BuilderContext(Container, _chain, (PolicyList)PersistentPolicies, Policies, buildKey).BuildUp();
        }

        internal object BuildUp()
        {
            try
            {
                _chain.BuildUp(this);
                return Existing;
            }
            catch
            {
                Recoveries.ForEach(recovery => recovery.Recover());
                throw;
            }
        }
    }

    public interface IBuilderStrategy
    {
        void PreBuildUp(IBuilderContext context);

        void PostBuildUp(IBuilderContext context);
    }

    public abstract class BuilderStrategy : IBuilderStrategy
    {
        public virtual void PreBuildUp(IBuilderContext context)
        {
        }

        public virtual void PostBuildUp(IBuilderContext context)
        {
        }
    }

    /// <summary>
    /// Strategies in stage order; a child container's chain runs its parent's strategies of each
    /// stage before its own.
    /// </summary>
    public sealed class StagedStrategyChain
    {
        private readonly StagedStrategyChain _inner;
        private readonly List<IBuilderStrategy>[] _stages = Enum.GetValues(typeof(UnityBuildStage)).Cast<object>().Select(_ => new List<IBuilderStrategy>()).ToArray();

        internal StagedStrategyChain(StagedStrategyChain inner)
        {
            _inner = inner;
        }

        public void Add(IBuilderStrategy strategy, UnityBuildStage stage)
        {
            lock (_stages)
            {
                _stages[(int)stage].Add(strategy);
            }
        }

        public void AddNew<TStrategy>(UnityBuildStage stage) where TStrategy : IBuilderStrategy, new() => Add(new TStrategy(), stage);

        public void Clear()
        {
            lock (_stages)
            {
                Array.ForEach(_stages, stage => stage.Clear());
            }
        }

        public StrategyChain MakeStrategyChain() => new StrategyChain(Enumerable.Range(0, _stages.Length).SelectMany(StageStrategies));

        private IEnumerable<IBuilderStrategy> StageStrategies(int stage)
        {
            lock (_stages)
            {
                return (_inner?.StageStrategies(stage) ?? Enumerable.Empty<IBuilderStrategy>()).Concat(_stages[stage]).ToList();
            }
        }
    }

    /// <summary>
    /// Runs PreBuildUp in order until a strategy completes the build, then PostBuildUp backwards
    /// over the strategies that ran. Serves as build plan too.
    /// </summary>
    public sealed class StrategyChain : IBuildPlanPolicy
    {
        private readonly IBuilderStrategy[] _strategies;

        internal StrategyChain(IEnumerable<IBuilderStrategy> strategies)
        {
            _strategies = strategies.ToArray();
        }

        public void BuildUp(IBuilderContext context)
        {
            var i = 0;
            for (; i < _strategies.Length && !context.BuildComplete; i++)
            {
                _strategies[i].PreBuildUp(context);
            }
            for (i--; i >= 0; i--)
            {
                _strategies[i].PostBuildUp(context);
            }
        }
    }

    public interface IDependencyResolverPolicy : IBuilderPolicy
    {
        object Resolve(IBuilderContext context);
    }

    public interface ILifetimePolicy : IBuilderPolicy
    {
        object GetValue();

        void SetValue(object newValue);

        void RemoveValue();
    }

    /// <summary>
    /// Called when a build fails after the lifetime policy gave no value.
    /// </summary>
    public interface IRequiresRecovery
    {
        void Recover();
    }

    public interface IBuildPlanPolicy : IBuilderPolicy
    {
        void BuildUp(IBuilderContext context);
    }

    public interface IBuildPlanCreatorPolicy : IBuilderPolicy
    {
        IBuildPlanPolicy CreatePlan(IBuilderContext context, NamedTypeBuildKey buildKey);
    }

    /// <summary>
    /// The plan is the chain of build plan strategies, read at each build.
    /// </summary>
    public class DynamicMethodBuildPlanCreatorPolicy : IBuildPlanCreatorPolicy
    {
        private readonly StagedStrategyChain _strategies;

        public DynamicMethodBuildPlanCreatorPolicy(StagedStrategyChain strategies)
        {
            _strategies = strategies;
        }

        /// <summary>
        /// Unlike Unity, which compiles the build plan strategies into a dynamic method for the
        /// type, this returns a new StrategyChain over the strategies staged at the moment of the
        /// call. Strategies added later therefore take part in later builds of any key.
        /// </summary>
        public IBuildPlanPolicy CreatePlan(IBuilderContext context, NamedTypeBuildKey buildKey) => _strategies.MakeStrategyChain();
    }

    /// <summary>
    /// Plans here run by reflection, so no builder method is created; the policy only takes its place.
    /// </summary>
    public interface IDynamicBuilderMethodCreatorPolicy : IBuilderPolicy
    {
    }

    /// <summary>
    /// Empty here. In Unity, the default policy creates the DynamicMethod that a plan is emitted
    /// into; nothing in this file reads this one.
    /// </summary>
    public class DefaultDynamicBuilderMethodCreatorPolicy : IDynamicBuilderMethodCreatorPolicy
    {
    }

    public sealed class BuildKeyMappingPolicy : IBuilderPolicy
    {
        public BuildKeyMappingPolicy(NamedTypeBuildKey target)
        {
            Target = target;
        }

        public NamedTypeBuildKey Target { get; }
    }

    /// <summary>
    /// A constructor or method with the resolvers of its parameters.
    /// </summary>
    public sealed class SelectedMember
    {
        public SelectedMember(MethodBase member, IDependencyResolverPolicy[] parameterResolvers)
        {
            Member = member;
            ParameterResolvers = parameterResolvers;
        }

        public MethodBase Member { get; }

        public IDependencyResolverPolicy[] ParameterResolvers { get; }

        public object Invoke(IBuilderContext context, object target)
        {
            var arguments = ParameterResolvers.Select(resolver => resolver.Resolve(context)).ToArray();
            try
            {
                return Member is ConstructorInfo constructor ? constructor.Invoke(arguments) : Member.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                // Reflection wraps whatever the member throws in TargetInvocationException.
                // Rethrowing the inner exception with its captured stack lets callers see the
                // member's own exception, as they would from Unity's compiled plans, which call
                // the member directly.
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }
    }

    public interface IConstructorSelectorPolicy : IBuilderPolicy
    {
        SelectedMember SelectConstructor(IBuilderContext context);
    }

    public interface IMethodSelectorPolicy : IBuilderPolicy
    {
        IEnumerable<SelectedMember> SelectMethods(IBuilderContext context);
    }

    public interface IPropertySelectorPolicy : IBuilderPolicy
    {
        IEnumerable<KeyValuePair<PropertyInfo, IDependencyResolverPolicy>> SelectProperties(IBuilderContext context);
    }

    /// <summary>
    /// Takes the public constructor marked with the attribute, else the one with the most
    /// parameters that the container can supply: a parameter of a value type or string, by
    /// reference or a pointer needs a registration.
    /// </summary>
    public abstract class ConstructorSelectorPolicyBase<TInjectionConstructorMarkerAttribute> : IConstructorSelectorPolicy
        where TInjectionConstructorMarkerAttribute : Attribute
    {
        public SelectedMember SelectConstructor(IBuilderContext context)
        {
            var constructors = context.BuildKey.Type.GetConstructors();
            var marked = constructors.FirstOrDefault(c => c.IsDefined(typeof(TInjectionConstructorMarkerAttribute), true));
            // In Unity, two marked constructors throw, and so does a tie for the most parameters;
            // otherwise the longest constructor is taken outright. This stub takes the first
            // marked constructor, else walks from most to fewest parameters and keeps the first
            // whose parameters CanSupply accepts, giving null when none does. Example: with
            // constructors (string s) and () and no string registration, () is chosen.
            return (marked == null ? null : Select(marked))
                ?? constructors.OrderByDescending(c => c.GetParameters().Length).Select(Select)
                               .FirstOrDefault(selected => selected.Member.GetParameters().Zip(selected.ParameterResolvers, (p, r) => CanSupply(context, p, r)).All(ok => ok));
        }

        protected abstract IDependencyResolverPolicy CreateResolver(ParameterInfo parameter);

        private SelectedMember Select(ConstructorInfo constructor) => new SelectedMember(constructor, constructor.GetParameters().Select(CreateResolver).ToArray());

        private static bool CanSupply(IBuilderContext context, ParameterInfo parameter, IDependencyResolverPolicy resolver)
        {
            var type = parameter.ParameterType;
            if (type.IsByRef || type.IsPointer)
            {
                return false;
            }
            // A parameter whose resolver is not a NamedTypeDependencyResolverPolicy, or whose
            // resolved type is a reference type other than string, always counts as suppliable. A
            // value type or string counts only when the container has a registration under that
            // type and name.
            return !(resolver is NamedTypeDependencyResolverPolicy named && (named.Type.IsValueType || named.Type == typeof(string)))
                || context.Container.IsRegistered(named.Type, named.Name);
        }
    }

    public abstract class MethodSelectorPolicyBase<TInjectionMethodMarkerAttribute> : IMethodSelectorPolicy
        where TInjectionMethodMarkerAttribute : Attribute
    {
        public IEnumerable<SelectedMember> SelectMethods(IBuilderContext context)
        {
            return context.BuildKey.Type.GetMethods()
                          .Where(m => m.IsDefined(typeof(TInjectionMethodMarkerAttribute), true))
                          .Select(m => new SelectedMember(m, m.GetParameters().Select(CreateResolver).ToArray()));
        }

        protected abstract IDependencyResolverPolicy CreateResolver(ParameterInfo parameter);
    }

    /// <summary>
    /// Redirects the build key by the mapping registered for it (from RegisterType(from, to)).
    /// </summary>
    public class BuildKeyMappingStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            var mapping = context.Policies.Get<BuildKeyMappingPolicy>(context.BuildKey);
            if (mapping != null)
            {
                context.BuildKey = mapping.Target;
            }
        }
    }

    /// <summary>
    /// Hands out the value the lifetime policy of the build key keeps, or keeps the newly built one.
    /// A per-resolve policy found for the key gets a fresh copy in this resolve's policies.
    /// </summary>
    public class LifetimeStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            if (context.Existing != null)
            {
                return;
            }
            var lifetime = context.Policies.Get<ILifetimePolicy>(context.BuildKey, true);
            if (lifetime == null)
            {
                lifetime = context.Policies.Get<ILifetimePolicy>(context.BuildKey);
                if (lifetime is PerResolveLifetimeManager)
                {
                    lifetime = new PerResolveLifetimeManager();
                    context.Policies.Set(lifetime, context.BuildKey);
                }
            }
            if (lifetime == null)
            {
                return;
            }
            var existing = lifetime.GetValue();
            if (existing != null)
            {
                context.Existing = existing;
                context.BuildComplete = true;
                return;
            }
            var builderContext = (BuilderContext)context;
            builderContext.NewValueLifetime = lifetime;
            if (lifetime is IRequiresRecovery recovery)
            {
                builderContext.Recoveries.Add(recovery);
            }
        }

        public override void PostBuildUp(IBuilderContext context)
        {
            ((BuilderContext)context).NewValueLifetime?.SetValue(context.Existing);
        }
    }

    /// <summary>
    /// Runs the build plan registered for the key (a factory, Func&lt;&gt;), else the one the
    /// creator policy makes.
    /// </summary>
    public class BuildPlanStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            // Unity stores a newly created plan in the persistent policies under the key. Here a
            // created plan is never stored, so for a key with no registered plan the creator runs
            // again on every build.
            var plan = context.Policies.Get<IBuildPlanPolicy>(context.BuildKey)
                       ?? context.Policies.Get<IBuildPlanCreatorPolicy>(context.BuildKey).CreatePlan(context, context.BuildKey);
            plan.BuildUp(context);
        }
    }

    public class DynamicMethodConstructorStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            if (context.Existing != null)
            {
                return;
            }
            var type = context.BuildKey.Type;
            if (type.IsInterface || type.IsAbstract)
            {
                throw new InvalidOperationException($"The type {type} is an interface or abstract class and cannot be constructed. Is a registration missing?");
            }
            var constructor = context.Policies.Get<IConstructorSelectorPolicy>(context.BuildKey).SelectConstructor(context)
                              ?? throw new InvalidOperationException($"The type {type} has no public constructor whose parameters the container can supply.");
            context.Existing = constructor.Invoke(context, null);
        }
    }

    public class DynamicMethodCallStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            foreach (var method in context.Policies.Get<IMethodSelectorPolicy>(context.BuildKey).SelectMethods(context))
            {
                method.Invoke(context, context.Existing);
            }
        }
    }

    public class DynamicMethodPropertySetterStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            foreach (var property in context.Policies.Get<IPropertySelectorPolicy>(context.BuildKey).SelectProperties(context))
            {
                property.Key.SetValue(context.Existing, property.Value.Resolve(context));
            }
        }
    }
}
