/*
 * Writes model objects as XML in the layout that the reader extensions parse. Each property
 * becomes an element named by the caller, and null is written as an empty element carrying
 * xsi:nil="true" instead of being omitted. Objects and collection items write their own content
 * through IXmlSerializable.WriteXml inside a wrapper element. Value-info and range properties nest
 * MinValue, MaxValue and Default elements in a fixed order that the readers depend on.
 */
using System.Xml;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.ModelFramework.ValueRanges;
using System;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
	public static class XmlWriterExtensions
	{
		/// <summary>
		/// Each item is wrapped in its own xmlElementName element so the reader can loop on that
		/// name; an empty collection leaves an empty wrapper, which reads back as an empty
		/// collection, not null.
		/// </summary>
		public static void WriteCollectionProperty<TElement>(this XmlWriter writer, string xmlCollectionElementName, IEnumerable<TElement> collection, string xmlElementName) where TElement : IXmlSerializable
		{
			writer.WriteStartElement(xmlCollectionElementName);

			if (collection != null)
			{
				foreach (TElement e in collection)
				{
					writer.WriteStartElement(xmlElementName);

					e.WriteXml(writer);

					writer.WriteEndElement();
				}
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		public static void WriteObjectProperty(this XmlWriter writer, string xmlElementName, IXmlSerializable o)
		{
			writer.WriteStartElement(xmlElementName);

			if (o != null)
			{
				o.WriteXml(writer);
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		public static void WritePrimitiveValueProperty<TValue>(this XmlWriter writer, string xmlElementName, TValue value) where TValue : struct
		{
			// Converting to Nullable sends non-null values through the same writer as nullable
			// ones.
			writer.WritePrimitiveValueProperty<TValue>(xmlElementName, (Nullable<TValue>)value);
		}

		public static void WritePrimitiveValueProperty<TValue>(this XmlWriter writer, string xmlElementName, Nullable<TValue> value) where TValue : struct
		{
			writer.WriteStartElement(xmlElementName);

			if (value != null)
			{
				// WriteValue formats typed values by XML Schema rules, writing true as "true" and
				// numbers in invariant form, which ReadContentAs on the reader side expects.
				writer.WriteValue(value.Value);
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		public static void WriteStringProperty(this XmlWriter writer, string xmlElementName, string value)
		{
			writer.WriteStartElement(xmlElementName);

			if (value != null)
			{
				writer.WriteValue(value);
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		public static void WritePrimitiveValueProperty(this XmlWriter writer, string xmlElementName, Version value)
		{
			writer.WriteStartElement(xmlElementName);

			if (value != null)
			{
				// ToString(2) keeps only major and minor, so 1.4.2 is written as "1.4" and build
				// and revision are lost.
				writer.WriteString(value.ToString(2));
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		public static void WriteEnumProperty(this XmlWriter writer, string xmlElementName, Enum value)
		{
			writer.WriteStartElement(xmlElementName);

			if (value != null)
			{
				// The member name is written rather than its number, e.g. "Red", so the reader's
				// Enum.Parse maps it back by name.
				writer.WriteString(Enum.GetName(value.GetType(), value));
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		public static void WriteValueInfoProperty<TValue>(this XmlWriter writer, string xmlElementName, IScalarContinuousValueInfo<TValue> value) where TValue : struct, IComparable<TValue>
		{
			writer.WriteStartElement(xmlElementName);

			if (value != null)
			{
				writer.WriteStartElement("ValueInfo");

				// The range must come before Default, because ReadValueInfoProperty reads the
				// ValueRange child first.
				WriteValueRange<TValue>(writer, value.Range);

				writer.WritePrimitiveValueProperty<TValue>("Default", value.Default);

				writer.WriteEndElement();
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		public static void WriteValueRangeProperty<TValue>(this XmlWriter writer, string xmlElementName, IScalarContinuousValueRange<TValue> value) where TValue : struct, IComparable<TValue>
		{
			writer.WriteStartElement(xmlElementName);

			if (value != null)
			{
				WriteValueRange<TValue>(writer, value);
			}
			else
			{
				writer.WriteNullValue();
			}

			writer.WriteEndElement();
		}

		private static void WriteValueRange<TValue>(XmlWriter writer, IScalarContinuousValueRange<TValue> value) where TValue : struct, IComparable<TValue>
		{
			writer.WriteStartElement("ValueRange");

			// MinValue is written before MaxValue, the order in which the private range reader
			// consumes them.
			writer.WritePrimitiveValueProperty("MinValue", value.MinValue);
			writer.WritePrimitiveValueProperty("MaxValue", value.MaxValue);

			writer.WriteEndElement();
		}

		private static void WriteNullValue(this XmlWriter writer)
		{
			// This must follow WriteStartElement directly, before any content, because attributes
			// cannot come after content; the xsi prefix binds the schema-instance namespace that
			// the readers look up.
			writer.WriteAttributeString("xsi", "nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
		}
	}
}
