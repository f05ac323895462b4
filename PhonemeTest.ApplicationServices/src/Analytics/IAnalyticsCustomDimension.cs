namespace Norlebex.PhonemeTest.ApplicationServices.Analytics
{
	/// <summary>
	/// This is an analytics custom dimension, an entity that can be used to segment events and pageview metrics in reports.
	/// </summary>
	public interface IAnalyticsCustomDimension : IAnalyticsParameter
	{
		/// <summary>
		/// Gets the index of the analytics custom dimension in the corresponding analytics model.
		/// </summary>
		int Index { get;  }
	}
}
