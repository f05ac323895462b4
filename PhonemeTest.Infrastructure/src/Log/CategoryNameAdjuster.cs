using Norlebex.Core.Logging.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Log
{
    public class CategoryNameAdjuster : ICategoryNameAdjuster
    {
        #region ICategoryNameAdjuster Members

        /// <summary>
        /// Null or empty input gives the empty string.
        /// </summary>
        public string AdjustCategoryName(string categoryName)
        {
            if (string.IsNullOrEmpty(categoryName))
            {
                return string.Empty;
            }

            // Strips the product namespace prefix anywhere in the name, so
            // "Norlebex.PhonemeTest.Log.X" becomes "Log.X".
            return categoryName.Replace("Norlebex.PhonemeTest.", "");
        }

        #endregion
    }
}
