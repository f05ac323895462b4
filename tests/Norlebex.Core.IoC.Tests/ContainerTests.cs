/*
 * Tests for the dependency injection container made by DependencyInjectionContainerFactory, each
 * run against a container wired by CreateCoreContainer and mostly resolved through child
 * containers of it. The tests check that a singleton is one instance across parent and children
 * and is disposed with the parent, and that a SingletonLifetimeManager still answers after two
 * threads have both set a value. They also check that a log service parameter receives the name
 * from its attribute, and that an unregistered interface fails with ResolutionFailedException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norlebex.Core.IoC.Unity.Lifetime;
using Norlebex.Core.IoC.NamedInitialization;
using Norlebex.Core.Logging;
using Xunit;

namespace Norlebex.Core.IoC.Tests
{
    public class ContainerTests
    {
        // Composed as PhonemeTest.Infrastructure's Core.CreateContainer does; callers get a child of it.
        static IDependencyInjectionContainer CreateCoreContainer()
        {
            var core = DependencyInjectionContainerFactory.CreateDependencyInjectionContainer();
            core.RegisterNamedDependencyAttribute<NamedDependencyAttribute>(a => a.InstanceName);
            // An empty or null ExplicitName falls back to the requesting type's log category;
            // Consumer asks with "X", so its log gets the name "X".
            core.RegisterTypeBasedDependencyAttribute<LogServiceNameAttribute>((a, type) => string.IsNullOrEmpty(a.ExplicitName) ? type.AsLogCategory() : a.ExplicitName);
            // Any ILogService request is built as NamedTestLogService, and the container then
            // passes it the name chosen by the attribute handlers above.
            core.RegisterNamedInitializationMapping<ILogService, NamedTestLogService>();
            return core;
        }

        public interface IClock { }

        public class Clock : IClock, IDisposable
        {
            /// <summary>
            /// Public so the test can see, after the container is gone, whether disposal reached
            /// the instance.
            /// </summary>
            public bool Disposed;
            public void Dispose() { Disposed = true; }
        }

        public class Consumer
        {
            public readonly ILogService Log;
            public Consumer([LogServiceName("X")] ILogService log) { Log = log; }
        }

        // Like PhonemeTest.Infrastructure's NamedLogService: gets its name from the container after construction.
        public class NamedTestLogService : ILogService, INamedInitialization
        {
            public string Name;
            /// <summary>
            /// The name arrives only after construction, so Name is null until the container calls
            /// Initialize.
            /// </summary>
            public void Initialize(string name) { Name = name; }
            public string Category => Name;
            public bool IsDebug => false;
            public bool IsInfo => false;
            public bool IsWarning => false;
            public bool IsError => false;
            public bool IsFatal => false;
            public void Debug(object message) { }
            public void Info(object message) { }
            public void Warn(object message) { }
            public void Error(object message) { }
            public void Fatal(object message) { }
            public void Debug(object message, Exception t) { }
            public void Info(object message, Exception t) { }
            public void Warn(object message, Exception t) { }
            public void Error(object message, Exception t) { }
            public void Fatal(object message, Exception t) { }
            public void DebugFormat(string format, params object[] args) { }
            public void InfoFormat(string format, params object[] args) { }
            public void WarnFormat(string format, params object[] args) { }
            public void ErrorFormat(string format, params object[] args) { }
            public void FatalFormat(string format, params object[] args) { }
        }

        [Fact]
        public void SingletonByInterfaceIsOneInstanceInChildContainersAndIsDisposedWithTheContainer()
        {
            Clock clock;
            using (var core = CreateCoreContainer())
            {
                // Registered on the parent, so the children made below share the parent's one
                // instance rather than each building their own.
                core.RegisterSingleton<IClock, Clock>();
                clock = (Clock)core.CreateChildContainer().Resolve<IClock>();
                Assert.Same(clock, core.Resolve<IClock>());
                Assert.Same(clock, core.CreateChildContainer().Resolve<IClock>());
                Assert.False(clock.Disposed);
            }
            // Checked after the using block, so this passes only if disposing the parent container
            // also disposed the singleton.
            Assert.True(clock.Disposed);
        }

        [Fact]
        public void SingletonIsReleasedByItsBuilderWhenAnotherThreadSetsItMeanwhile()
        {
            var manager = new SingletonLifetimeManager();
            var missed = new ManualResetEventSlim();
            var built = new ManualResetEventSlim();
            // The builder reads first and signals "missed", then waits until the main thread has
            // set its own value before it sets a second one.
            var builder = new Thread(() => { manager.GetValue(); missed.Set(); built.Wait(); manager.SetValue(new Clock()); });
            builder.Start();
            missed.Wait();
            manager.SetValue(new Clock());
            built.Set();
            builder.Join();
            // The last read runs on a pool thread, so if either SetValue left the manager unable
            // to answer, the test fails after five seconds instead of hanging.
            Assert.True(Task.Run(() => manager.GetValue()).Wait(5000));
        }

        [Fact]
        public void LogServiceParameterIsInitializedWithTheAttributeName()
        {
            using (var core = CreateCoreContainer())
            {
                var consumer = core.CreateChildContainer().Resolve<Consumer>();
                // Assert.IsType both checks the runtime type and returns the log cast to it, so
                // its Name can be read.
                Assert.Equal("X", Assert.IsType<NamedTestLogService>(consumer.Log).Name);
            }
        }

        [Fact]
        public void UnregisteredInterfaceFailsWithResolutionFailedException()
        {
            using (var core = CreateCoreContainer())
            {
                // Nothing maps IClock in this container, so the resolve through the child must
                // throw this exception type.
                Assert.Throws<ResolutionFailedException>(() => core.CreateChildContainer().Resolve<IClock>());
            }
        }
    }
}
