/*
 * Describes a named plot marker whose geometry comes from a path-markup string. Setting Data
 * parses and freezes the Geometry in OnDataChanged, and Bounds reads that geometry on first access
 * and caches it. SymbolConverter turns a name string into the matching instance from Symbols.All,
 * falling back to Symbols.Empty, and turns a symbol back into its name.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    [System.ComponentModel.TypeConverter(typeof (SymbolConverter))]
    public class Symbol : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof (string), typeof (Symbol),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnDataChanged));

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof (Pen), typeof (Symbol),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof (Brush), typeof (Symbol),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Set only by the internal constructors; the public one leaves it null, so ToString then
        /// returns null.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// Stays empty until Data is set, so a symbol without data draws nothing and has empty
        /// bounds.
        /// </summary>
        private Geometry _geometry = Geometry.Empty;
        private Rect _bounds = Rect.Empty;

        public Symbol()
        {
        }

        internal Symbol(string name)
        {
            _name = name;
        }

        internal Symbol(string name, string data, Brush fill) : this(name)
        {
            Data = data;
            Fill = fill;

            // Without an explicit pen, the outline is a 1.5-wide pen in the fill brush, frozen so
            // it cannot be changed later.
            var stroke = new Pen(fill, 1.5);
            stroke.Freeze();

            Stroke = stroke;
        }

        internal Symbol(string name, string data, Brush fill, Pen stroke) : this(name)
        {
            Data = data;
            Fill = fill;
            Stroke = stroke;
        }

        [System.ComponentModel.Description("Gets or sets the data of the symbol that specifies the geometry")]
        public string Data
        {
            get { return (string) GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        [System.ComponentModel.Description("Gets or sets the stroke")]
        public Pen Stroke
        {
            get { return (Pen) GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        [System.ComponentModel.Description("Gets or sets the fill brush")]
        public Brush Fill
        {
            get { return (Brush) GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        [System.ComponentModel.Browsable(false)]
        public Geometry Geometry { get { return _geometry; } }

        public Rect Bounds
        {
            get
            {
                // Rect.Empty marks "not computed yet", so the geometry's bounds are read on the
                // first access only.
                if (_bounds == Rect.Empty)
                {
                    _bounds = _geometry.Bounds;
                }

                return _bounds;
            }
        }

        internal string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Freezable needs this factory to create instances when it clones or freezes copies.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new Symbol();
        }

        private static void OnDataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var symbol = sender as Symbol;
            var data = e.NewValue as string;

            if (symbol != null && data != null)
            {
                // Geometry.Parse reads WPF path markup; freezing makes the parsed geometry
                // unchangeable.
                symbol._geometry = Geometry.Parse(data);
                symbol._geometry.Freeze();
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class SymbolConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof (string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture,
                                           object value)
        {
            var name = value as string;

            if (name != null)
            {
                foreach (Symbol symbol in Symbols.All)
                {
                    // The match is case-sensitive and the first symbol with that name wins.
                    if (symbol.Name.Equals(name, StringComparison.InvariantCulture))
                    {
                        return symbol;
                    }
                }

                // Unknown names resolve to the empty symbol, not to an error.
                return Symbols.Empty;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture,
                                         object value, Type destinationType)
        {
            if (destinationType == typeof (string))
            {
                // Writes the symbol back as its name, so ConvertFrom can resolve the same instance
                // again.
                return ((Symbol) value).ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
