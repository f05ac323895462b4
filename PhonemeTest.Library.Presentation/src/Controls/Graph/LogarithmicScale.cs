/*
 * Maps data values to axis positions on a logarithmic scale: each value goes through SafeLog and
 * is then interpolated linearly between the cached logs of the axis Min and Max.
 * GetValueByPosition reverses this with SafeExp. The cache is filled in the constructor and
 * refreshed on every Changed event of the axis, so both mappings follow range changes. Ticks are
 * major only, spaced by repeated multiplication with the axis LogBase.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public class LogarithmicScale : ScaleBase
    {
        /// <summary>
        /// SafeLog of the axis Max and Min, cached by PrecalculateLog so that mapping calls do not
        /// recompute both logs each time.
        /// </summary>
        private double _saveMax;
        private double _saveMin;

        public LogarithmicScale(Axis axis)
            : base(axis)
        {
            this.PrecalculateLog();

            axis.Changed += (s, e) => this.PrecalculateLog();
        }

        public override double GetPositionByValue(double dataValue, bool coerceToAxisRange)
        {
            var orientation = _axis.Orientation;
            var dim = _axis.Dimension;
            
            var x = coerceToAxisRange ? SafeLog(CoerceToAxisRange(dataValue)) : SafeLog(dataValue);

            // Same direction rule as the linear scale: the position grows from 0 when IsInverse
            // XOR horizontal is true, and otherwise it is measured back from dim.
            if (_axis.IsInverse ^ orientation == Orientation.Horizontal)
            {
                return dim * ((x - _saveMin) / (_saveMax - _saveMin));
            }

            return dim - (dim * ((x - _saveMin) / (_saveMax - _saveMin)));
        }

        public override double GetValueByPosition(double position, bool coerceToAxisRange)
        {
            double value;

            if (_axis.IsInverse ^ _axis.Orientation == Orientation.Horizontal)
            {
                value = SafeExp((position / _axis.Dimension * (_saveMax - _saveMin)) + _saveMin);
            }
            else
            {
                value = SafeExp(((_axis.Dimension - position) / _axis.Dimension * (_saveMax - _saveMin)) + _saveMin);
            }
            
            return coerceToAxisRange ? CoerceToAxisRange(value) : value;
        }

        /// <summary>
        /// Starts at Min, raised to 1 when below it, and multiplies by LogBase times a factor that
        /// doubles after each pass. Passes repeat while at least two ticks were made and count *
        /// maxLabelSize exceeds size. Example with Min 1, Max 1000 and LogBase 10: the first pass
        /// gives 1, 10, 100, 1000; if four labels do not fit, the next pass uses step 20 and gives
        /// 1, 20, 400.
        /// </summary>
        protected override IList<Tick> BuildTicks(double size, double maxLabelSize)
        {
            var minTickIntervalSelectorFactor = 1.0;
            var ticks = new List<Tick>(20);

            var max = _axis.Max;
            var logBase = _axis.LogBase;

            int count;

            do
            {
                var pos = _axis.Min;
                if (pos < 1)
                {
                    pos = 1;
                }

                ticks.Clear();
                count = 0;
                while (pos <= max)
                {
                    ticks.Add(new Tick(pos, TickType.Major));
                    pos *= logBase * minTickIntervalSelectorFactor;
                    count++;
                }

                minTickIntervalSelectorFactor *= 2;
            }
            while (ticks.Count >= 2 && maxLabelSize * count > size);

            return ticks;
        }

        private void PrecalculateLog()
        {
            _saveMax = SafeLog(_axis.Max);
            _saveMin = SafeLog(_axis.Min);
        }
    }
}
