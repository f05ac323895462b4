using Norlebex.Core.Presentation.Infrastructure.Internal;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Workflows;

namespace Norlebex.Core.Presentation.Infrastructure {
	/// <summary>
	/// Implements registration extensions methods that register infrastructural services.
	/// </summary>
	public static class ServiceInfrastructureHelper {
		/// <summary>
		/// The common log category used by the <see cref="BackgroundTasksService"/>.
		/// </summary>
		/// <remarks>Normally the service writes into the general UiFramework Log. With this category this can be changed by
		/// a specific <see cref="IBackgroundTasksLogService" /> service.</remarks>
		public const string BackgroundTasksServiceLogCategory = "UiFramework.Threading.BackgroundTasksService";

		/// <summary>
		/// Registers a background task service.
		/// </summary>
		/// <typeparam name="TLogService">The type of the exception log service.</typeparam>
		/// <param name="container">The dependency injection container.</param>
		public static void RegisterBackgroundTasksService<TLogService>(this IDependencyInjectionContainer container) 
			where TLogService : IBackgroundTasksLogService {
			Guard.ArgumentNotNull(container, "container");

			// The concrete BackgroundTasksService is registered as a singleton first, so that both
			// interface mappings below resolve to that same instance. This relies on the container
			// resolving the concrete type for RegisterType.
			container.RegisterSingleton<BackgroundTasksService>();
			container.RegisterSingleton<IBackgroundTasksLogService, TLogService>();

			// IBackgroundTasksService and IBackgroundTasksServiceManagement are two views on the
			// single BackgroundTasksService instance.
			container.RegisterType<IBackgroundTasksService, BackgroundTasksService>();
			container.RegisterType<IBackgroundTasksServiceManagement, BackgroundTasksService>();
		}

		/// <summary>
		/// Registers a <see cref="QueuedBackgroundTasksService" /> as <see cref="IQueuedBackgroundTasksService"/> within
		/// the container.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		/// <param name="maxParallelBackgroundTasksCount">The max parallel background tasks count.</param>
		public static void RegisterQueuedBackgroundTasksService(this IDependencyInjectionContainer container, int maxParallelBackgroundTasksCount) {
			Guard.ArgumentNotNull(container, "container");

			// The initializer runs with the count captured at registration time. No range check on
			// the count is made here.
			container.RegisterSingleton<IQueuedBackgroundTasksService, QueuedBackgroundTasksService>(
				service => service.Initialize(maxParallelBackgroundTasksCount));
		}

		/// <summary>
		/// Registers a <see cref="QueuedBackgroundTasksService" /> as <see cref="IQueuedBackgroundTasksService"/> within
		/// the container with a certain instance name.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		/// <param name="instanceName">The instance name for the
		/// <see cref="IQueuedBackgroundTasksService" /> registration.</param>
		/// <param name="maxParallelBackgroundTasksCount">The max parallel background tasks count.</param>
		public static void RegisterQueuedBackgroundTasksService(this IDependencyInjectionContainer container, string instanceName, int maxParallelBackgroundTasksCount) {
			Guard.ArgumentNotNull(container, "container");
			// An empty name is rejected, so a named registration cannot collide with the unnamed
			// one registered by the other overload.
			Guard.ArgumentNotNullOrEmpty(instanceName, "instanceName");

			// Each distinct instance name gets its own singleton with its own parallelism limit.
			container.RegisterSingleton<IQueuedBackgroundTasksService, QueuedBackgroundTasksService>(
				instanceName,
				service => service.Initialize(maxParallelBackgroundTasksCount));
		}

		/// <summary>
		/// Registers the infrastructure for workflows.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		public static void RegisterWorkflowInfrastructure(this IDependencyInjectionContainer container) {
			Guard.ArgumentNotNull(container, "container");

			// WorkflowRegistrationService follows the same singleton-plus-interface pattern, so
			// both interfaces share one instance.
			container.RegisterSingleton<WorkflowRegistrationService>();
			container.RegisterType<IWorkflowRegistrationManagement, WorkflowRegistrationService>();
			container.RegisterType<IWorkflowRegistrationService, WorkflowRegistrationService>();

			// The factory containers wrap this same container and are registered as fixed
			// instances before the factories that depend on them.
			container.RegisterSingletonInstance<WorkflowFactory.IContainer>(new WorkflowFactoryContainer(container));
			container.RegisterSingleton<IWorkflowFactory, WorkflowFactory>();

			container.RegisterSingletonInstance<ChildWorkflowFactory.IContainer>(new ChildWorkflowFactoryContainer(container));
			container.RegisterSingleton<IChildWorkflowFactory, ChildWorkflowFactory>();
		}
	}
}
