namespace Norlebex.Core.Logging.Infrastructure
{
	/// <summary>
	/// Turns a requested category into the name that is matched against the configured patterns.
	/// </summary>
	public interface ICategoryNameAdjuster
	{
		string AdjustCategoryName(string categoryName);
	}
}
