/*
 * Lets XAML and other TypeDescriptor users turn text into an AnnotationLayer value and back:
 * strings are parsed through the core EnumConversion helper, while other sources and targets fall
 * through to the base TypeConverter.
 */
using Norlebex.Core;
using System;
using System.ComponentModel;
using System.Globalization;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class AnnotationLayerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            var text = value as string;
            if (text != null)
            {
                return EnumConversion<AnnotationLayer>.StringToEnum(text);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Enum.GetName returns the member name, or null when the value matches no defined
                // AnnotationLayer member.
                return Enum.GetName(typeof(AnnotationLayer), value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
