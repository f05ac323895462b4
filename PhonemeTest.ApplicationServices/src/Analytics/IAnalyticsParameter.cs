namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	/// <summary>
	/// This is the analytics parameter interface defining all methods which must be implemented in concrete analytics parameter implementations.
	/// </summary>
	public interface IAnalyticsParameter
    {
		/// <summary>
		/// Gets the value of the analytics parameter.
		/// </summary>
		string Value { get; }
    }
}
