/*
 * Maps data values to positions along an axis by straight-line interpolation between the axis Min
 * and Max, and converts positions back to values. It also builds evenly spaced major ticks with
 * minor ticks between them. Both mappings read orientation, dimension and range from the axis on
 * every call, so they follow changes without any cached state.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public class LinearScale : ScaleBase
    {
        public LinearScale(Axis axis)
            : base(axis)
        {
        }

        /// <summary>
        /// When IsInverse XOR horizontal is true, the position grows from 0 with the value;
        /// otherwise it is measured back from dim, which puts Min at the bottom of a non-inverted
        /// vertical axis. Example with Min 0, Max 100, dim 200 and value 25: a horizontal axis
        /// gives 200 * 0.25 = 50, and a vertical one gives 200 - 50 = 150.
        /// </summary>
        public override double GetPositionByValue(double dataValue, bool coerceToAxisRange)
        {
            var orientation = _axis.Orientation;
            var dim = _axis.Dimension;
            var min = _axis.Min;
            var max = _axis.Max;

            // return 0 if axis has no dimension yet.
            if (dim == 0)
            {
                return 0;
            }

            dataValue = coerceToAxisRange ? CoerceToAxisRange(dataValue) : dataValue;

            if (_axis.IsInverse ^ orientation == Orientation.Horizontal)
            {
                return dim * ((dataValue - min) / (max - min));
            }
            else
            {
                return dim - (dim * ((dataValue - min) / (max - min)));
            }
        }

        /// <summary>
        /// Reverses GetPositionByValue using the same direction rule. On a vertical axis of dim 200
        /// spanning 0..100, position 150 gives ((200 - 150) / 200) * 100 + 0 = 25. Coercion applies
        /// to the computed value, not to the position.
        /// </summary>
        public override double GetValueByPosition(double position, bool coerceToAxisRange)
        {
            var orientation = _axis.Orientation;
            var dim = _axis.Dimension;
            var min = _axis.Min;
            var max = _axis.Max;

            double result;
            if (_axis.IsInverse ^ orientation == Orientation.Horizontal)
            {
                result = ((position / dim) * (max - min)) + min;
            }
            else
            {
                result = (((dim - position) / dim) * (max - min)) + min;
            }

            return coerceToAxisRange ? CoerceToAxisRange(result) : result;
        }

        /// <summary>
        /// Walks from the rounded start in steps of the major distance while at or below the axis
        /// Max. At each step it adds a major tick, then the minor ticks before the next major step,
        /// dropping any minor tick past Max. With a major distance of 10 and a minor distance of 2,
        /// minorStepsPerMajor is 5, and each major tick is followed by minor ticks at +2, +4, +6
        /// and +8.
        /// </summary>
        protected override IList<Tick> BuildTicks(double size, double maxLabelSize)
        {
            var majorDistance = GetMajorInterval(size, maxLabelSize, _axis.Min, _axis.Max);

            // The minor step is the major interval scaled down twice; minorStepsPerMajor counts
            // minor steps per major step, so that many minus one minor ticks go in between.
            var minorDistance = ScaleDown(ScaleDown(majorDistance));

            var min = RoundMin(_axis.Min, majorDistance);
            var max = RoundMax(_axis.Max, majorDistance);

            var count = (int)((max - min) / majorDistance);
            var minorStepsPerMajor = (int)(majorDistance / minorDistance);
            
            // The capacity is only a starting size; the list grows if more ticks are added.
            IList<Tick> ticks = new List<Tick>(count * minorStepsPerMajor);

            var pos = min;
            while (pos <= _axis.Max)
            {
                ticks.Add(new Tick(pos, TickType.Major));

                for (int i = 1; i < minorStepsPerMajor; i++)
                {
                    var dist = pos + (minorDistance * i);
                    if (dist <= _axis.Max)
                    {
                        ticks.Add(new Tick(dist, TickType.Minor));
                    }
                }

                pos += majorDistance;
            }

            return ticks;
        }
    }
}
