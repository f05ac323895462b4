/*
 * Exposes registration to the application layer by forwarding each call to an internal
 * registration object. The overload that takes an initialization callback works differently: it
 * registers on the underlying container directly and gives the callback an IContainer view of that
 * same container. Initialization code can then resolve further services without seeing the
 * container type.
 */
using Norlebex.Core.IoC;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.ApplicationServices
{
    public class ContainerRegistration : IContainerRegistration
    {
        private readonly IContainerRegistrationInternal _containerRegistration;

        public ContainerRegistration(IContainerRegistrationInternal containerRegistration)
        {
            _containerRegistration = containerRegistration;
        }

        public void RegisterSingleton<TFrom>()
        {
            _containerRegistration.RegisterSingleton<TFrom>();
        }

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _containerRegistration.RegisterSingleton<TFrom, TTo>();
        }

        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            _containerRegistration.RegisterType<TFrom, TTo>();
        }

        public void RegisterSingleton<TFrom, TTo>(System.Action<TTo, IContainer> initializeAction) where TTo : TFrom
        {
            // Inside this class, ContainerAdapter refers to the nested private type below, which
            // takes the raw container. It is not the public adapter of the same name, which wraps
            // a container manager.
            var container = _containerRegistration.UnderlyingContainer;
            var containerAdapter = new ContainerAdapter(container);

            // The lambda captures the one adapter built at registration time and passes it with
            // the new instance to the caller's action.
            container.RegisterSingleton<TFrom, TTo>(x =>
                                                 {
                                                     initializeAction(x, containerAdapter);
                                                 });
        }

        public void RegisterSingletonInstance<TTo>(TTo instance)
        {
            _containerRegistration.RegisterSingletonInstance(instance);
        }

        public void RegisterSingletonInstance<TTo>(string name, TTo instance)
        {
            _containerRegistration.RegisterSingletonInstance(name, instance);
        }

        private class ContainerAdapter : IContainer
        {
            private readonly IDependencyInjectionContainer _container;

            public ContainerAdapter(IDependencyInjectionContainer container)
            {
                _container = container;
            }

            public T Resolve<T>()
            {
                return _container.Resolve<T>();
            }
        }
    }
}
