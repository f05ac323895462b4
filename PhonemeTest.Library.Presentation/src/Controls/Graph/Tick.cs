/*
 * Describes one axis tick and draws it: Measure reports the space the tick mark and its label
 * need, and Render draws the label and the tick line at the position the scale gives for Value.
 * Both use GetFormattedText, which builds the label text from Label, or from Value with the axis
 * format, an optional metric prefix and the unit, and caches it on the first call. Whether a label
 * appears and which tick length is used come from the same test: the tick is Major, or IsShowLabel
 * is true. Subclasses can change the number format and add text decorations through the two
 * virtual methods, and ticks sort by Value.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Represents a single tick in the axis
    /// </summary>
    public class Tick : IComparable<Tick>
	{
        /// <summary>
        /// Gap between the end of the tick line and its label, added in both Measure and Render.
        /// </summary>
        internal const double TickToLabelPadding = 3;
        /// <summary>
        /// Added to the downward shift of displaced labels, so the second row sits one unit closer
        /// than a full text height.
        /// </summary>
        internal const double DisplacedLabelMargin = -1;

        /// <summary>
        /// Built on the first GetFormattedText call and returned as is on every later call.
        /// </summary>
        private FormattedText _formattedText;

        [Description("Gets and sets the value")]
        public double Value { get; set; }

        [Description("Gets or sets the type of the tick (major or minor)")]
        public TickType Type { get; set; }

        [Description("Gets or sets if this tick is labeled")]
        public bool? IsShowLabel { get; set; }

        public string Label { get; set; }

        public Tick()
        {
            Type = TickType.Major;
        }

        public Tick(double value, TickType type)
        {
            Value = value;
            Type = type;
        }

        /// <summary>
        /// Builds the label once per tick with the current thread culture. A non-null Label is used
        /// verbatim. Otherwise Value is formatted with GetValueFormat, and the prefix and axis unit
        /// are appended; e.g. 12345 with scientific notation and unit "Hz" becomes 12.345
        /// formatted, then "k", then "Hz".
        /// </summary>
        protected FormattedText GetFormattedText(Axis axis)
        {
            if (_formattedText == null)
            {
                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

                string formattedValue;
                if (Label != null)
                {
                    formattedValue = Label;
                }
                else
                {
                    string magnifier = String.Empty;
                    double showValue = Value;
                    // ConvertToScientificNotation sets magnifier to null for zero, NaN and
                    // infinity, and concatenating null adds nothing to the string.
                    if (axis.IsScientificNotation)
                        showValue = ConvertToScientificNotation(Value, out magnifier);
                    string valueUnit = String.Empty;
                    if (axis.ShowUnitOnLabels)
                        valueUnit = axis.Unit;

                    formattedValue = showValue.ToString(GetValueFormat(axis), currentCulture) + magnifier + valueUnit;
                }

                Typeface typeface = new Typeface(axis.FontFamily, axis.FontStyle, axis.FontWeight, axis.FontStretch);
                _formattedText = new FormattedText(formattedValue, currentCulture, FlowDirection.LeftToRight, typeface, axis.FontSize, axis.Foreground);
                _formattedText.Trimming = axis.LabelsTextTrimming;

                // Size limits apply only when a label height is configured, and the width limit
                // also needs a measured axis.
                if (axis.LabelsTextHeight != 0)
                {
                    _formattedText.MaxTextHeight = axis.LabelsTextHeight;

                    // E.g. an axis 400 wide with 8 auto ticks limits each label to 50 wide.
                    if (axis.ActualWidth > 0)
                        // The max text width is evenly divided to all labels
                        _formattedText.MaxTextWidth = axis.ActualWidth / axis.AutoTicks.Count();
                }
            }
            return _formattedText;
        }

        /// <summary>
        /// Calculate the size of the tick
        /// </summary>
        private double GetTickSize(Axis axis)
        {
            // A tick labeled through IsShowLabel is drawn as long as a major tick, even if its
            // Type is Minor.
            if (Type == TickType.Major || (IsShowLabel == true && IsShowLabel.HasValue))
                return axis.MajorTickSize;
            return axis.MinorTickSize;
        }

        /// <summary>
        /// Measures the size of the tick
        /// </summary>
        public Size Measure(Axis axis)
        {
            // Placeholder used when the tick has no label; it still sets the width (horizontal) or
            // height (vertical) of the result.
            Size labelSize = new Size(2, 2);
            if (axis.ShowLabels && (Type == TickType.Major || (IsShowLabel == true && IsShowLabel.HasValue)))
            {
                FormattedText ft = GetFormattedText(axis);
                labelSize = new Size(ft.Width, ft.Height);
            }
            double tickSize = GetTickSize(axis);

            // Horizontal axes stack tick, padding and label vertically; vertical axes put them
            // side by side. E.g. a 30 by 12 label with a tick 5 long on a horizontal axis measures
            // 30 by 20.
            if (axis.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                if (axis.ShowLabels)
                    return new Size(labelSize.Width, labelSize.Height + tickSize + TickToLabelPadding);
                else
                    return new Size(labelSize.Width, tickSize);
            }
            else
            {
                if (axis.ShowLabels)
                    return new Size(labelSize.Width + tickSize + TickToLabelPadding, labelSize.Height);
                else
                    return new Size(tickSize, labelSize.Height);
            }
        }

        /// <summary>
        /// Renders the tick
        /// </summary>
        public void Render(Axis axis, ScaleBase scale, DrawingContext drawingContext)
        {
            // Optimization: shortcut logic - when nothing to render
            if (Type == TickType.Hidden)
                return;

            // Same label test as Measure. A null pen for the tick's type skips the line, and with
            // no label as well nothing is drawn.
            bool drawLabel = axis.ShowLabels && (Type == TickType.Major || (IsShowLabel == true && IsShowLabel.HasValue));
            // Every non-major type, including Minor, uses the minor pen.
            Pen tickPen = Type == TickType.Major ? axis.MajorTickPen : axis.MinorTickPen;
            if (!drawLabel && tickPen == null) return;

            double tickSize = GetTickSize(axis);
            Point axisPosition;

            // Horizontal ticks start at the top edge (y = 0) at the scale position; vertical ticks
            // start at the right edge of the axis.
            if (scale.Axis.Orientation == System.Windows.Controls.Orientation.Horizontal)
                axisPosition = new Point(scale.GetPositionByValue(Value, true), 0);
            else
                axisPosition = new Point(scale.Axis.ActualWidth, scale.GetPositionByValue(Value, true));

            // Draw label
            FormattedText ft = GetFormattedText(axis);
            // The text is built even when drawLabel is false, because RenderTextDecoration may
            // still ask for it to be drawn; the position is the text's top-left corner.
            Point labelPosition;

            if (scale.Axis.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                // Centred horizontally under the tick, below its end plus the padding.
                labelPosition = axisPosition + new Vector(-ft.Width / 2, tickSize + TickToLabelPadding);

                // Major labels alternate between two rows: the 2nd, 4th and later even-numbered
                // major ticks (odd index) move down by the text height plus DisplacedLabelMargin,
                // so neighbouring labels overlap less.
                if (axis.ShowLabelsDisplaced)
                {
                    List<Tick> majorTicks = new List<Tick>(axis.Ticks.Where(t => t.Type == TickType.Major));
                    if ((majorTicks.IndexOf(this) % 2) != 0)
                        labelPosition.Y += ft.Height + DisplacedLabelMargin;
                }
            }
            else
            {
                // Right-aligned against the tick's left end and centred vertically on it.
                labelPosition = axisPosition - new Vector(ft.Width + tickSize + TickToLabelPadding, ft.Height / 2);
            }

            // An override returning true forces the label text to be drawn even when drawLabel is
            // false.
            bool renderLabel = RenderTextDecoration(drawingContext, axis, labelPosition, ft);
            if (drawLabel || renderLabel)
                drawingContext.DrawText(ft, labelPosition);

            // Draw tick
            if (tickPen != null)
            {
                // A guideline at the pen's left or top edge lets WPF snap the line to whole device
                // pixels.
                GuidelineSet guidelines = new GuidelineSet();
                Point tickEndPosition;

                if (scale.Axis.Orientation == System.Windows.Controls.Orientation.Horizontal)
                {
                    // Horizontal ticks run downward from the axis edge by tickSize.
                    tickEndPosition = axisPosition + new Vector(0, tickSize);
                    guidelines.GuidelinesX.Add(axisPosition.X - tickPen.Thickness / 2);
                }
                else
                {
                    // Vertical ticks run leftward from the right edge.
                    tickEndPosition = axisPosition - new Vector(tickSize, 0);
                    guidelines.GuidelinesY.Add(axisPosition.Y - tickPen.Thickness / 2);
                }
                guidelines.Freeze();
                // Paired with the Pop below, so the guidelines apply to this line only.
                drawingContext.PushGuidelineSet(guidelines);

                drawingContext.DrawLine(tickPen, axisPosition, tickEndPosition);

                drawingContext.Pop();
            }
        }

        /// <summary>
        /// Convert to scientific notation
        /// </summary>
        protected static double ConvertToScientificNotation(double original, out string magnifier)
        {
            // Index 8 of MagnifierSymbols is the empty prefix, and each factor of 1000 moves i one
            // step. E.g. 12345 is divided once to 12.345, i becomes 9 and the prefix is "k"; 0.005
            // is multiplied once to 5 with "m".
            int i = 8;
            double magnifierValue = 1;
            double valueToBeMagnified = Math.Abs(original);

            // Zero, NaN and infinity cannot be scaled into range, so their absolute value is
            // returned with a null prefix.
            if (valueToBeMagnified == 0 ||
                Double.IsNaN(valueToBeMagnified) ||
                Double.IsInfinity(valueToBeMagnified))
            {
                magnifier = null;
                return valueToBeMagnified;
            }

            // Only values up to 0.01 are scaled up; anything between 0.01 and 1000 gets no prefix,
            // e.g. 0.05 stays 0.05.
            while (valueToBeMagnified <= 0.01)
            {
                if (valueToBeMagnified == 0) break;
                valueToBeMagnified *= 1000;
                magnifierValue *= 1000;
                i--;
            }

            // Values of 1000 or more are divided by 1000 per step until they fall below 1000.
            while (valueToBeMagnified >= 1000)
            {
                if (valueToBeMagnified == 0) break;
                valueToBeMagnified /= 1000;
                magnifierValue /= 1000;
                i++;
            }

            magnifier = MagnifierSymbols[i];
            // Scales original rather than the absolute value, so the sign is kept: -12345 gives
            // -12.345.
            return original * magnifierValue;
        }

        /// <summary>
        /// Metric prefixes in steps of 1000, smallest first; index 8, the middle entry, means no
        /// scaling.
        /// </summary>
        private static readonly string[] MagnifierSymbols = new string[]
        {
            "y", "z", "a", "f", "p", "n", "μ", "m", string.Empty, "k", "M", "G", "T", "P", "E", "Z", "Y"
        };

        /// <summary>
        /// Returns string representation of the object
        /// </summary>
        public override string ToString()
        {
            return Norlebex.Core.Format.Invariant("{0} {1}", new object[] { Value, Type });
        }

        /// <summary>
        /// Virtual method for rendering additional text based decorations.
        /// </summary>
        protected virtual bool RenderTextDecoration(DrawingContext drawingContext,
                                             Axis axis,
                                             Point textPosition,
                                             FormattedText formattedText)
        {
            // The base adds no decoration and does not force the label; an override draws at
            // textPosition and returns true to have the label drawn.
            return false;
        }

        /// <summary>
        /// Virtual method for rendering value format.
        /// </summary>
        protected virtual string GetValueFormat(Axis axis)
        {
            // Used as the numeric format string for Value; overrides can choose a format per tick.
            return axis.Format;
        }

        /// <summary>
        /// Implements IComparable interface
        /// </summary>
        public int CompareTo(Tick other)
        {
            // Orders ticks by Value only; Type does not affect the order.
            return Value.CompareTo(other.Value);
        }
    }

    /// <summary>
    /// Represents a collection of custom ticks
    /// </summary>
    public class TickList : System.Collections.ObjectModel.ObservableCollection<Tick>
    { }

}
