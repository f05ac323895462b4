namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A class that encapsulates most of the scaling logic and calculations.
    /// </summary>
    public abstract class ScaleBase
    {
        protected readonly Axis _axis;

        /// <summary>
        /// Gets a value indicating whether auto label will be
        /// performed as part of the zooming involved.
        /// </summary>
        /// <value><c>true</c> if [supports auto label]; otherwise, <c>false</c>.</value>
        internal bool CanAutoLabel { get; set; }

        /// <summary>
        /// Gets the axis.
        /// </summary>
        internal Axis Axis
        {
            get { return this._axis; }
        }

        /// <summary>
        /// Gets a value indicating whether this ScaleBase is data dependant.
        /// </summary>
        public bool IsDataDependant { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the ScaleBase class.
        /// </summary>
        /// <param name="axis">The <seealso cref="Axis"/> to be scaled.</param>
        protected ScaleBase(Axis axis)
        {
            this._axis = axis;
            this.CanAutoLabel = true;
        }

        /// <summary>
        /// Calculate Math.Log for the log base of the axis providing a protection against
        /// Negative values and NaN.
        /// </summary>
        /// <param name="x">Value to calculate Math.Log(x)</param>
        /// <returns>Returns Math.Log(x) and a protection against negative
        /// values and NaN</returns>
        public double SafeLog(double x)
        {
            // Protect against log(n) for n <= 0 and NaN
            if (!(x > 1E-20))
            {
                return 0;
            }

            return Math.Log(x, this._axis.LogBase);
        }

        /// <summary>
        /// Calculate the exp for the log base of the axis providing a protection against
        /// Negative values and NaN.
        /// </summary>
        /// <param name="x">Value to calculate Math.Pow(logBase, x).</param>
        /// <returns>Returns Math.Pow(logBase, x) and protects against negative 
        /// values and NaN</returns>
        public double SafeExp(double x)
        {
            // A NaN exponent returns 0.
            if (double.IsNaN(x))
            {
                return 0;
            }

            return Math.Pow(this._axis.LogBase, x);
        }

        /// <summary>
        /// Returns a number assuming the axis min and max, as a maximum and 
        /// a minimum (clamp function).
        /// </summary>
        /// <param name="value">The value to be clamped to the axis minimum and maximum</param>
        /// <returns>Returns a number assuming axis min and max</returns>
        protected double CoerceToAxisRange(double value)
        {
            double minimum = Math.Min(this._axis.Min, this._axis.Max);
            if (value < minimum)
            {
                return minimum;
            }

            double maximum = Math.Max(this._axis.Min, this._axis.Max);
            if (value > maximum)
            {
                return maximum;
            }

            return value;
        }

        /// <summary> Get the interval between ticks </summary>
        /// <remarks>
        /// <para>This method will give the major interval based on a
        /// given size in pixels. The interval is given on internal representation.
        /// </para>
        /// <para>Major ticks will not be displayed above each other by keeping this 
        /// interval in mind.</para>
        /// </remarks>
        /// <param name="size"> the size on the target axis in pixel </param>
        /// <param name="labelSize"> the size on the target axis taken up by a label in pixel </param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        protected static double GetMajorInterval(double size, double labelSize, double min, double max)
        {
            double interval = 1;
            bool reversed = false;
            double tmp;

            // The range is swapped so the loops work on a positive span; the sign is put back on
            // the result.
            if (min > max)
            {
                tmp = min;
                min = max;
                max = tmp;
                reversed = true;
            }

            // A label size under 1 is raised to 1 so the target tick spacing of three labels is
            // never zero.
            if (labelSize < 1)
            {
                labelSize = 1;
            }

            // Starts at 1 and first grows until ticks are at least three label sizes apart, then
            // shrinks while they are further apart than that.
            double ticks = (max - min) / interval;
            // A zero span gives infinite ticks and zero spacing, so the first loop runs until the
            // interval becomes infinite.
            double ticksSize = size / ticks;

            while (ticksSize < labelSize*3)
            {
                interval = ScaleUp(interval);
                ticks = (max - min) / interval;
                ticksSize = size / ticks;
            }

            while (ticksSize > labelSize*3)
            {
                interval = ScaleDown(interval);
                ticks = (max - min) / interval;
                ticksSize = size / ticks;
            }

            if (reversed)
            {
                interval *= -1;
            }


            return interval;
        }

        /// <summary>
        /// Scales down the specified scale.
        /// </summary>
        /// <param name="scale">The scale.</param>
        /// <returns>A scaled double value.</returns>
        protected static double ScaleDown(double scale)
        {
            // Zero and infinity would never leave the normalising loops below, so they return 0
            // directly.
            if (scale == 0.0 || double.IsInfinity(scale))
            {
                return 0.0;
            }

            double absoluteValue = Math.Abs(scale);

            // The value is brought into the range 1 to 5 to select the next step in the 1-2-5
            // series.
            while (absoluteValue > 5)
            {
                absoluteValue /= 10;
            }

            while (absoluteValue < 1)
            {
                absoluteValue *= 10;
            }

            // For example 2 goes to 1, 1 goes to 0.5, and 5 goes to 2.
            if (absoluteValue <= 2)
            {
                return scale/2;
            }
            
            return (scale*2)/5;
        }

        /// <summary>
        /// Scales up the specified scale
        /// </summary>
        /// <param name="scale"></param>
        /// <returns></returns>
        protected static double ScaleUp(double scale)
        {
            // A zero scale would loop forever in the multiplying loop below.
            if (scale == double.PositiveInfinity)
            {
                return scale;
            }
            
            double absoluteValue = Math.Abs(scale);

            while (absoluteValue > 5)
            {
                absoluteValue /= 10;
            }

            while (absoluteValue < 1)
            {
                absoluteValue *= 10;
            }

            // For example 1 goes to 2, 2 goes to 5, and 5 goes to 10, so the steps follow the
            // 1-2-5 series.
            if (absoluteValue <= 1)
            {
                return scale * 2;
            }

            if (absoluteValue == 2)
            {
                return (scale/2)*5;
            }

            return scale*2;
        }

        /// <summary>
        /// Rounds the max value ot be a multiple of the given interval..
        /// </summary>
        /// <param name="value"> the value to round </param>
        /// <param name="interval"> the interval </param>
        /// <returns></returns>
        protected double RoundMax(double value, double interval)
        {
            interval = Math.Abs(interval);

            // For example value 37 with interval 10 floors to 30 and then steps up to 40 when the
            // axis is not inverted.
            value = Math.Floor(value / interval) * interval;

            if (this._axis.Max > this._axis.Min)
            {
                value = value + interval;
            }
            return value;
        }

        /// <summary>
        /// Rounds the min value to be a multiple of the given interval.
        /// </summary>
        /// <param name="value"> the value to round </param>
        /// <param name="interval"> the interval </param>
        /// <returns></returns>
        protected double RoundMin(double value, double interval)
        {
            interval = Math.Abs(interval);

            value = Math.Floor(value / interval) * interval;

            // For an inverted axis the minimum is the larger end, so it rounds up.
            if (this._axis.Min > this._axis.Max)
            {
                value = value + interval;
            }
            return value;
        }


        /// <summary>
        /// Calculates the value that this axis has at a specific position.
        /// </summary>
        /// <param name="position">The input position for the scaling
        /// calculations.
        /// </param>
        /// <param name="coerceToAxisRange">The value used to determine if 
        /// auto coercing is enabled - the return value will be
        /// coerced to the axis range if <c>true</c>.
        /// </param>
        /// <returns>
        /// The calculated value that this ScaleBase will indicate a specific 
        /// chart value has at the position parameter specified.
        /// </returns>
        public abstract double GetValueByPosition(double position, bool coerceToAxisRange);

        /// <summary>
        /// Calculates the position that this ScaleBase indicates a specific pixelcolumn has.
        /// </summary>
        /// <param name="dataValue">The value to get the position for.</param>
        /// <param name="coerceToAxisRange">The value used to determine if 
        /// auto coercing is enabled - the return value will be
        /// coerced to the axis range if <c>true</c>.
        /// </param>
        /// <returns>
        /// The coordinate position in pixels, relative to the total
        /// plot area range.
        /// </returns>
        public abstract double GetPositionByValue(double dataValue, bool coerceToAxisRange);

        /// <summary>
        /// Builds the axis ticks.
        /// </summary>
        /// <param name="size">The size of the Axis in pixels when labels are rendered.</param>
        public virtual void BuildTicks(double size)
        {
            if (!this.CanAutoLabel)
            {
                // Without auto labels the ticks are built once, with no label measuring.
                this._axis.ReplaceAutoTicks(this.BuildTicks(size, 0.0));
                return;
            }
            // An infinite size, for example during unconstrained measuring, keeps the current
            // ticks.
            if (Double.IsInfinity(size))
            {
                return;
            }

            double maxLabelSize = size;
            bool firstLoop = true;
            int oldNumTicks;
            // Ticks with the same type and value are reused, so their earlier labels and
            // measurements carry over.
            var oldTicks = new List<Tick>(this._axis.AutoTicks);
            var newTicks = new List<Tick>();
            Orientation orientation = this._axis.Orientation;
            // Repeats with the measured label size until two passes give the same tick count; the
            // label size only ever shrinks after the first pass.
            do
            {
                oldNumTicks = newTicks.Count;
                newTicks.Clear();
                double newMaxLabelSize = 0.0; //  A new computation for MaxLabelSize.
                IList<Tick> newTicksList = this.BuildTicks(size, maxLabelSize);
                foreach (Tick newTick in newTicksList)
                {
                    Tick cachedTick = GetCachedTickWithSameValue(newTick, oldTicks);
                    newTicks.Add(cachedTick);
                    if (orientation == Orientation.Horizontal)
                    {
                        // Horizontal labels reserve twice their width, vertical ones 1.2 times
                        // their height.
                        newMaxLabelSize = Math.Max(newMaxLabelSize, cachedTick.Measure(this._axis).Width * 2);
                    }
                    else
                    {
                        newMaxLabelSize = Math.Max(newMaxLabelSize, cachedTick.Measure(this._axis).Height * 1.2);
                    }
                }

                
                if (firstLoop)
                {
                    maxLabelSize = newMaxLabelSize;
                    firstLoop = false;
                }
                else
                {
                    maxLabelSize = Math.Min(maxLabelSize, newMaxLabelSize);
                }
            }
            while (oldNumTicks != newTicks.Count);
            this._axis.ReplaceAutoTicks(newTicks);
        }
       
        /// <summary>
        /// Builds the axis ticks.
        /// </summary>
        /// <param name="size">The size of the Axis in pixels when labels are rendered.</param>
        /// <param name="maxLabelSize">The maximum label size in the dimension of the Axis. 
        /// This should be zero for the first call.</param>
        /// <returns></returns>
        protected abstract IList<Tick> BuildTicks(double size, double maxLabelSize);
        
        
        private static Tick GetCachedTickWithSameValue(Tick tick, List<Tick> oldTicks)
        {
            foreach (Tick oldTick in oldTicks)
            {
                if (oldTick.Type == tick.Type && oldTick.Value == tick.Value)
                {
                    return oldTick;
                }
            }

            // New ticks join the cache so later passes of the same build reuse them.
            oldTicks.Add(tick);
            return tick;
        }

    }
}
