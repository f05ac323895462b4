namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System.Linq;

    /// <summary>
    /// Extensions methods that help to use the data series
    /// for measurement instead of plotting uses.
    /// </summary>
    public static class DataSerieExtensions
    {
        /// <summary>
        /// Tries to get the X value for an Y value.
        /// </summary>
        /// <param name="lineDataSerie">The line data serie.</param>
        /// <param name="valueY">The Y value.</param>
        /// <param name="valueX">The X value.</param>
        /// <returns><c>true</c> if a point was found; <c>false</c> otherwise.</returns>
        public static bool TryGetValueX(this LineDataSerie lineDataSerie, double valueY, out double valueX)
        {
            valueX = double.NaN;

            if (!lineDataSerie.HasData)
            {
                return false;
            }

            // Exact floating-point match: a Y that differs by rounding is not found.
            var matches = lineDataSerie.DataPoints.Where(t => t.Y == valueY);
            if (!matches.Any())
            {
                return false;
            }

            // If several points share this Y, the first one in list order wins.
            valueX = matches.FirstOrDefault().X;
            return true;
        }

        /// <summary>
        /// Tries to get the Y value for an X value.
        /// </summary>
        /// <param name="lineDataSerie">The line data serie.</param>
        /// <param name="valueX">The X value.</param>
        /// <param name="valueY">The Y value.</param>
        /// <returns><c>true</c> if a point was found; <c>false</c> otherwise.</returns>
        public static bool TryGetValueY(this LineDataSerie lineDataSerie, double valueX, out double valueY)
        {
            valueY = double.NaN;

            if (!lineDataSerie.HasData)
            {
                return false;
            }
            
            // Exact match on X; no interpolation between points.
            var matches = lineDataSerie.DataPoints.Where(t => t.X == valueX);
            if (!matches.Any())
            {
                return false;
            }

            valueY = matches.FirstOrDefault().Y;
            return true;
        }
    }
}
