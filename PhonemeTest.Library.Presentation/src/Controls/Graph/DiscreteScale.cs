namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// A scale which provides null support.
    /// </summary>
    public class DiscreteScale : ScaleBase
    {
        readonly List<Tick> _ticks = new List<Tick>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteScale"/> class.
        /// </summary>
        /// <param name="axis">The axis.</param>
        public DiscreteScale(Axis axis)
            : base(axis)
        {
            this.CanAutoLabel = false;
            this.IsDataDependant = true;
        }

        /// <summary>
        /// Calculates the position that this axis has for a specific value.
        /// </summary>
        /// <param name="dataValue">The value to calculate the position for.</param>
        /// <param name="coerceToAxisRange">The coerce to axis range.</param>
        /// <returns>
        /// The coordinate position in pixels, relative to the total
        /// plot area range.
        /// </returns>
        public override double GetPositionByValue(double dataValue, bool coerceToAxisRange)
        {
            if (coerceToAxisRange)
            {
                dataValue = this.CoerceToAxisRange(dataValue);
            }
            
            // Ticks are built lazily from the data when asked for before any build.
            if (this._ticks.Count == 0)
            {
                this.BuildTicks();
            }

            // Only values that are exactly a tick get a slot; any other value maps to position 0.
            Tick tick = this._ticks.FirstOrDefault(t => t.Value == dataValue);
            if (tick != null)
            {
                int i = this._ticks.IndexOf(tick);
                // Each tick owns an equal slot. On a normal horizontal axis slot i begins at
                // Dimension / count * i, e.g. 300 / 3 * 1 = 100.
                if (this._axis.IsInverse ^ this._axis.Orientation == Orientation.Horizontal)
                {
                    return this._axis.Dimension / this._ticks.Count * i;
                }

                // The other orientation counts slots from the far end, so index 0 takes the last
                // slot.
                return this._axis.Dimension - (this._axis.Dimension / this._ticks.Count * (i + 1));
            }

            return 0.0;
        }

        /// <summary>
        /// Calculates the value that this axis has at a specific position.
        /// </summary>
        /// <param name="position">The input position for the scaling calculations.</param>
        /// <param name="coerceToAxisRange">The value used to determine if 
        /// auto coercing is enabled - the return value will be
        /// coerced to the axis range if <c>true</c>.
        /// </param>
        /// <returns>
        /// The calculated value that this ScaleBase will indicate a specific 
        /// chart value has at the position parameter specified.
        /// </returns>
        public override double GetValueByPosition(double position, bool coerceToAxisRange)
        {
            if (this._ticks.Count == 0)
            {
                this.BuildTicks();
            }

            // Still empty after a build means no data, so 0 is returned.
            if (this._ticks.Count == 0)
            {
                return 0.0;
            }
            
            if (this._axis.IsInverse ^ this._axis.Orientation == Orientation.Horizontal)
            {
                int tickNumber = 0;
                if (position >= 0)
                {
                    // For example position 150 with Dimension 300 and four ticks gives floor(2.0)
                    // = 2; positions past the end are clamped to the last tick.
                    tickNumber = (int)Math.Floor(position / this._axis.Dimension * this._ticks.Count);
                }

                if (tickNumber >= this._ticks.Count)
                {
                    tickNumber = this._ticks.Count - 1;
                }

                if (coerceToAxisRange)
                {
                    return this.CoerceToAxisRange(this._ticks[tickNumber].Value);
                }

                return this._ticks[tickNumber].Value;
            }
            else
            {
                // A negative position keeps the full count and so resolves to the first tick.
                int tickNumber = this._ticks.Count;
                if (position >= 0)
                {
                    // For example position 150, Dimension 300 and four ticks gives ceil(2.0) = 2,
                    // so index count - 2 = 2.
                    tickNumber = (int)Math.Ceiling(position / this._axis.Dimension * this._ticks.Count);
                }

                if (tickNumber <= 0)
                {
                    tickNumber = 1;
                }

                if (tickNumber > this._ticks.Count)
                {
                    tickNumber = this._ticks.Count;
                }

                if (coerceToAxisRange)
                {
                    return this.CoerceToAxisRange(this._ticks[this._ticks.Count - tickNumber].Value);
                }

                return this._ticks[this._ticks.Count - tickNumber].Value;
            }
        }

        /// <summary>
        /// Called when it is time to build the ticks.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <param name="maxLabelSize">The maximum label size.</param>
        /// <returns>
        /// A list of ticks.
        /// </returns>
        protected override IList<Tick> BuildTicks(double size, double maxLabelSize)
        {
            return this.BuildTicks();
        }

        IList<Tick> BuildTicks()
        {
            // Without a graph control the previous ticks are kept as they are.
            if (this._axis.GraphControl == null)
            {
                return this._ticks;
            }

            this._ticks.Clear();
            foreach (DataSerie dataSerie in this._axis.GraphControl.DataSeries)
            {
                LineDataSerie serie = dataSerie as LineDataSerie;
                if (serie != null && serie.DataPoints != null)
                {
                    // This comparer hashes by reference, so Distinct removes only the same
                    // instance twice; duplicate values are dropped by the Exists check below.
                    IEnumerable<DataPoint> dataPoints = serie.DataPoints.Distinct(DataPointsEqualityComparer);

                    foreach (DataPoint point in dataPoints)
                    {
                        Tick tick;
                        if (this._axis.Orientation == Orientation.Horizontal)
                        {
                            tick = new Tick(point.XInternal, TickType.Major) { Label = point.LabelX };
                        }
                        else
                        {
                            tick = new Tick(point.YInternal, TickType.Major) { Label = point.LabelY };
                        }

                        // The first point with a value gives its label; later points with the same
                        // value are ignored.
                        if (!this._ticks.Exists(t => t.Value == tick.Value))
                        {
                            this._ticks.Add(tick);
                        }
                    }
                }
            }

            // Sorted with Tick's own comparison, which decides the slot order along the axis.
            this._ticks.Sort();
            return this._ticks;
        }

        static readonly DistinctDataPointsComparer DataPointsEqualityComparer = new DistinctDataPointsComparer();

        class DistinctDataPointsComparer : IEqualityComparer<DataPoint>
        {
            #region IEqualityComparer<DataPoint> Members

            public bool Equals(DataPoint a, DataPoint b)
            {
                // Null is treated as equal to anything.
                if (a == null || b == null)
                {
                    return true;
                }

                return a.LabelX == b.LabelX && a.XInternal == b.XInternal;
            }

            public int GetHashCode(DataPoint dataPoint)
            {
                return dataPoint.GetHashCode();
            }

            #endregion
        }
    }
}
