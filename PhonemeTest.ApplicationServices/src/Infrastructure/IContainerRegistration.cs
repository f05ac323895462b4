namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure
{
	using System;

	/// <summary>
	/// Registers the services of the application services layer in the application's container.
	/// </summary>
	public interface IContainerRegistration
	{
		void RegisterSingleton<TFrom>();

		void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

		/// <summary>
		/// The action runs once, after the singleton has been created.
		/// </summary>
		void RegisterSingleton<TFrom, TTo>(Action<TTo, IContainer> initializeAction) where TTo : TFrom;

		void RegisterType<TFrom, TTo>() where TTo : TFrom;

		void RegisterSingletonInstance<TTo>(TTo instance);
	}
}
