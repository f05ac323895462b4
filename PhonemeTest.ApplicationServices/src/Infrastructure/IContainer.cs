namespace Norlebex.PhonemeTest.ApplicationServices.Infrastructure
{
	/// <summary>
	/// Resolves services from the application's container.
	/// </summary>
	public interface IContainer
	{
		T Resolve<T>();
	}
}
