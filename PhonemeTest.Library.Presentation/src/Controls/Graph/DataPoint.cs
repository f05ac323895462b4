using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Represents the data in a GraphDataSerie.
    /// </summary>
    public class DataPoint : IDataPoint, INotifyPropertyChanged
    {
        #region Properties
        
        /// <summary>
        /// A constant that defines that no value has been set.
        /// </summary>
        public static readonly double Missing = Double.MaxValue;
        private double _x = Missing;
        private double _xInternal = Missing;
        private bool _isEditing;
        private string _labelX;
        private string _labelY;
        private double _y = Missing;
        private double _yInternal = Missing;
        private bool _isSelected;
        private bool _isHighlighted;
        private object _type;
        private Symbol _symbol;
        private bool _isConnected;
        private Brush _fill;
        private Brush _stroke;
        private string _toolTipText;
        private object _toolTip;
        private double _offsetY = Missing;
        private double _offsetYInternal = Missing;

        public double X
        {
            get { return _x; }
            set { PropertyChanged.ChangeAndNotify<double>(ref _x, value, this, "X"); }
        }

        /// <summary>
        /// Internal values can change while editing, but the public X, Y and OffsetY only follow
        /// once EndEdit runs. Bindings on X therefore do not see intermediate values.
        /// </summary>
        public double XInternal
        {
            get { return _xInternal; }
            set
            {
                PropertyChanged.ChangeAndNotify<double>(ref _xInternal, value, this, "XInternal");

                if (!_isEditing)
                {
                    X = value;
                }
            }
        }
        
        public string LabelX
        {
            get { return _labelX; }
            set { PropertyChanged.ChangeAndNotify<string>(ref _labelX, value, this, "LabelX"); }
        }

        public string LabelY
        {
            get { return _labelY; }
            set { PropertyChanged.ChangeAndNotify<string>(ref _labelY, value, this, "LabelY"); }
        }

        public double Y
        {
            get { return _y; }
            set { PropertyChanged.ChangeAndNotify<double>(ref _y, value, this, "Y"); }
        }

        public double YInternal
        {
            get { return _yInternal; }
            set
            {
                PropertyChanged.ChangeAndNotify<double>(ref _yInternal, value, this, "YInternal");

                if (!_isEditing)
                {
                    Y = value;
                }
            }
        }

        public double OffsetY
        {
            get { return _offsetY; }
            set { PropertyChanged.ChangeAndNotify<double>(ref _offsetY, value, this, "OffsetY"); }
        }

        public double OffsetYInternal
        {
            get { return _offsetYInternal; }
            set
            {
                PropertyChanged.ChangeAndNotify<double>(ref _offsetYInternal, value, this, "OffsetYInternal");

                if (!_isEditing)
                {
                    OffsetY = value;
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { PropertyChanged.ChangeAndNotify<bool>(ref _isSelected, value, this, "IsSelected"); }
        }

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set { PropertyChanged.ChangeAndNotify<bool>(ref _isHighlighted, value, this, "IsHighlighted"); }
        }

        public object Type
        {
            get { return _type; }
            set { PropertyChanged.ChangeAndNotify<object>(ref _type, value, this, "Type"); }
        }

        public Symbol Symbol
        {
            get { return _symbol; }
            set { PropertyChanged.ChangeAndNotify<Symbol>(ref _symbol, value, this, "Symbol"); }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set { PropertyChanged.ChangeAndNotify<bool>(ref _isConnected, value, this, "IsConnected"); }
        }

        public Brush Fill
        {
            get { return _fill; }
            set { PropertyChanged.ChangeAndNotify<Brush>(ref _fill, value, this, "Fill"); }
        }

        public Brush Stroke
        {
            get { return _stroke; }
            set { PropertyChanged.ChangeAndNotify<Brush>(ref _stroke, value, this, "Stroke"); }
        }
        
        public string ToolTipText
        {
            get { return _toolTipText; }
            set { PropertyChanged.ChangeAndNotify<string>(ref _toolTipText, value, this, "ToolTipText"); }
        }

        public object ToolTip
        {
            get { return _toolTip; }
            set
            {
                PropertyChanged.ChangeAndNotify<object>(ref _toolTip, value, this, "ToolTip");
            }
        }
        
        #endregion
        #region Events
        
        /// <summary>
        /// Occurs when a new value is assigned to a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Lets subclasses raise notifications for properties that do not go through
        /// ChangeAndNotify.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Notify(this, propertyName);
        }
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DataPoint() { }

        /// <summary>
        /// Constructor that accepts a Point object.
        /// </summary>
        /// <param name="point">The point position.</param>
        public DataPoint(Point point)
        {
            _x = point.X;
            _y = point.Y;
            _xInternal = _x;
            _yInternal = _y;
        }

        /// <summary>
        /// Constructor that accepts an x and y position.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        public DataPoint(double x, double y)
        {
            _x = x;
            _y = y;
            _xInternal = _x;
            _yInternal = _y;
        }

        /// <summary>
        /// Constructor that accepts an x and y position and a specified type.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        /// <param name="type">The data point type.</param>
        public DataPoint(double x, double y, object type)
        {
            _x = x;
            _y = y;
            _xInternal = _x;
            _yInternal = _y;
            _type = type;
        }

        /// <summary>
        /// Constructor that accepts an x and y position and a specified symbol type.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        /// <param name="symbol">The symbol to be used to visualize the data point.</param>
        public DataPoint(double x, double y, Symbol symbol)
            : this(x, y)
        {
            _symbol = symbol;
        }

        /// <summary>
        /// Copies the properties from this datapoint into a new instance.
        /// </summary>
        /// <param name="x">The x position.</param>
        /// <param name="y">The y position.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="isHighlighted">true if the point should be highlighted; otherwise, false.</param>
        /// <returns>A copy of the datapoint with the specified properties.</returns>
        public DataPoint Clone(double x, double y, Symbol symbol, bool isHighlighted)
        {
            DataPoint copy = Clone();
            copy._x = x;
            copy._xInternal = x;
            copy._y = y;
            copy._yInternal = y;
            copy._symbol = symbol;
            copy._isHighlighted = isHighlighted;
            return copy;
        }
        
        /// <summary>
        /// Copies this instance and returns a new instance with the same properties.
        /// </summary>
        /// <returns>A copy.</returns>
        public DataPoint Clone()
        {
            // OffsetY, OffsetYInternal and ToolTip are not copied, so a clone has them at their
            // defaults (Missing or null).
            return new DataPoint
            {
                _x = this._x,
                _xInternal = this._xInternal,
                _labelX = this._labelX,
                _y = this._y, 
                _yInternal = this._yInternal,
                _labelY = this._labelY,
                _isHighlighted = this._isHighlighted,
                _type = this._type,
                _symbol = this._symbol,
                _isConnected = this._isConnected,
                _fill = this._fill,
                _stroke = this._stroke,
                _toolTipText = this._toolTipText,
                _isSelected = this._isSelected
            };
        }

        /// <summary>
        /// Gets the distance of the specified point to this instance.
        /// </summary>
        /// <param name="target">The target point.</param>
        /// <returns>The distance.</returns>
        public double GetDistance(Point target)
        {
            // Uses the internal coordinates through the implicit conversion, so it measures
            // against values still being edited.
            return Math.Abs((((Point)this) - target).Length);
        }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <returns>The string representation of this instance.</returns>
        public override string ToString()
        {
            // The separator follows the current culture. Cultures with a decimal comma give
            // ambiguous output such as "1,5,2".
            return String.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0},{1}", _xInternal, _yInternal);
        }

        /// <summary>
        /// Enables an implicit conversion from DataPoint to Point.
        /// </summary>
        /// <param name="dp">The DataPoint.</param>
        /// <returns>The Point.</returns>
        public static implicit operator Point(DataPoint dp)
        {
            return new Point(dp._xInternal, dp._yInternal);
        }

        /// <summary>
        /// Enables an implicit conversion from DataPoint to Vector.
        /// </summary>
        /// <param name="dp">The DataPoint.</param>
        /// <returns>The Vector.</returns>
        public static implicit operator Vector(DataPoint dp)
        {
            return new Vector(dp._xInternal, dp._yInternal);
        }

        /// <summary>
        /// The vector from b to a, in internal coordinates.
        /// </summary>
        public static Vector operator -(DataPoint a, DataPoint b)
        {
            return (Point)a - (Point)b;
        }

        /// <summary>
        /// Marks the beginning of editing of the datapoint.
        /// </summary>
        internal void BeginEdit()
        {
            _isEditing = true;
        }

        /// <summary>
        /// Ends the editing of the datapoint.
        /// </summary>
        internal void EndEdit()
        {
            // Pushes any value changed during the edit out to the public properties. OffsetY is
            // not synchronised here.
            _isEditing = false;

            if (XInternal != X)
            {
                X = XInternal;
            }

            if (YInternal != Y)
            {
                Y = YInternal;
            }
        }

        /// <summary>
        /// Returns a boolean value whether obj and this instance are equal.
        /// </summary>
        /// <param name="obj">The object to check equality with this instance.</param>
        /// <returns>true if they are equal; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            DataPoint other = (obj as DataPoint);

            if (other == null)
            {
                return false;
            }

            // Equality uses only the public X and Y, not the internal values or other properties.
            // GetHashCode follows the same rule, so they stay consistent.
            return other.X == X && other.Y == Y;
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Summing means swapped coordinates, such as (1,2) and (2,1), share a hash code, which
            // is allowed for unequal objects.
            return X.GetHashCode() + Y.GetHashCode();
        }


        /// <summary>
        /// Returns a boolean value whether two DataPoint instances are equal.
        /// </summary>
        /// <param name="a">A DataPoint.</param>
        /// <param name="b">A DataPoint.</param>
        /// <returns>true if they are equal; otherwise, false.</returns>
        public static bool operator ==(DataPoint a, DataPoint b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            // Cast to object so the null check does not recurse into this operator.
            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            return a.Equals(b);
        }


        /// <summary>
        /// Returns a boolean value whether two DataPoint instances are not equal.
        /// </summary>
        /// <param name="a">A DataPoint.</param>
        /// <param name="b">A DataPoint.</param>
        /// <returns>true if they are not equal; otherwise, false.</returns>
        public static bool operator !=(DataPoint a, DataPoint b)
        {
            return !(a == b);
        }
    }
}
