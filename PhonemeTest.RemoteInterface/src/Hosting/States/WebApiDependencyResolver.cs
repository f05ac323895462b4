/*
 * Adapts the dependency container to Web API's resolver. Web API begins one scope per request.
 * Each scope is a child container with the four state controllers registered as singletons,
 * wrapped in a new resolver whose Dispose releases that child. A failed lookup returns null so
 * that Web API falls back to its default construction.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Hosting.States
{
    using System;
    using System.Collections.Generic;
    using System.Web.Http.Dependencies;
    using Norlebex.Core.IoC;
    using Norlebex.PhonemeTest.RemoteInterface.Server.States;

    public class WebApiDependencyResolver : IDependencyResolver
    {
        #region fields

        private readonly IDependencyInjectionContainer _container;
        private readonly object _lock = new object();

        #endregion

        #region constructors

        public WebApiDependencyResolver(IDependencyInjectionContainer container)
        {
            _container = container;
        }
        #endregion

        #region IDependencyResolver implementation

        public IDependencyScope BeginScope()
        {
            IDependencyInjectionContainer child;
            // Serializes child creation and registration on the shared container, since concurrent
            // requests can begin scopes at the same time.
            lock (_lock)
            {
                child = _container.CreateChildContainer();
                child.RegisterSingleton<ApplicationStateController>();
                child.RegisterSingleton<RecognitionStateController>();
                child.RegisterSingleton<DistinctionStateController>();
                child.RegisterSingleton<DetectionStateController>();
            }
            return new WebApiDependencyResolver(child);
        }

        public void Dispose()
        {
            _container.Dispose();
        }

        public object GetService(Type serviceType)
        {
            try
            {
                return _container.Resolve(serviceType);
            }
            catch (ResolutionFailedException)
            {
                // Null lets Web API fall back to its built-in default for that type.
                return null;
            }
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            // An empty list makes Web API keep its own default services for every multi-service
            // lookup.
            return new List<object>();
        }
        #endregion
    }
}
