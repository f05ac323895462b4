/*
 * Reads model objects back from XML in the layout the matching writer extensions produce. Each
 * property is an element named by the caller, and a null value is marked with an xsi:nil="true"
 * attribute instead of being left out. Each reader checks the nil attribute and notes whether the
 * element is empty before consuming the start tag. It then creates or parses the value and reads
 * an end tag only when the element has one. Collections read each item through ReadObjectProperty,
 * which hands the content to the object's own ReadXml. Callers must read properties in the order
 * the writer emitted them, since each call consumes exactly one element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
	public static partial class XmlReaderExtensions
	{
		/// <summary>
		/// Reads into a plain List: any element not marked nil gets a newly created list, which
		/// replaces the caller's previous list instead of being added to it.
		/// </summary>
		public static void ReadCollectionProperty<TIElement>(this XmlReader reader, string xmlCollectionElementName, ref List<TIElement> collection, string xmlElementName, Func<string, TIElement> elementCreator) where TIElement : class, IXmlSerializable
		{
			reader.ReadCollectionProperty(xmlCollectionElementName, ref collection, (type => new List<TIElement>()), xmlElementName, elementCreator);
		}

		/// <summary>
		/// Fills collection from xmlCollectionElementName, whose children named xmlElementName are
		/// read one by one; collectionCreator builds the container and elementCreator builds each
		/// item. No type attribute is read here, so collectionCreator always receives null.
		/// </summary>
		public static void ReadCollectionProperty<TCollection, TIElement>(this XmlReader reader, string xmlCollectionElementName, ref TCollection collection, Func<string, TCollection> collectionCreator, string xmlElementName, Func<string, TIElement> elementCreator) where TCollection : class, ICollection<TIElement> where TIElement : class, IXmlSerializable
		{
			// Captured before ReadStartElement moves past the tag: an empty element such as
			// <Items/> has no end tag, so ReadEndElement below must be skipped for it.
			bool isEmptyElement = reader.IsEmptyElement;
			bool isNullValue = false;
			string type = null;
			if (reader.HasAttributes)
			{
				// GetAttribute yields null when the attribute is absent, and TryParse then fails,
				// so a missing or unparsable nil attribute counts as not nil; only text parsing as
				// true, such as "true" or "True", marks null.
				if (!bool.TryParse(reader.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			reader.ReadStartElement(xmlCollectionElementName);
			// A nil collection becomes default(TCollection), which is null because of the class
			// constraint.
			collection = !isNullValue ? collectionCreator(type) : default(TCollection);

			if (!isEmptyElement)
			{
				if (collection != null)
				{
					// IsStartElement skips whitespace and stops at the first node that is not an
					// xmlElementName start tag, normally the collection's end tag; for
					// <Items><Item/><Item/></Items> the loop adds two items.
					while (reader.IsStartElement(xmlElementName))
					{
						var element = default(TIElement);
						reader.ReadObjectProperty(xmlElementName, ref element, elementCreator);
						// An item marked nil is added as null, because ReadObjectProperty then
						// leaves element at its default.
						collection.Add(element);
					}
				}

				// The children of a nil collection are not read, so this expects a nil element
				// with no children, as the writer produces.
				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// Builds a new ObservableCollection instead of a List; the reading itself works like
		/// ReadCollectionProperty.
		/// </summary>
		public static void ReadCollectionProperty<TIElement>(this XmlReader reader, string xmlCollectionElementName, ref ObservableCollection<TIElement> collection, string xmlElementName, Func<string, TIElement> elementCreator) where TIElement : class, IXmlSerializable
		{
			reader.ReadObservableCollectionProperty(xmlCollectionElementName, ref collection, (type => new ObservableCollection<TIElement>()), xmlElementName, elementCreator);
		}

		/// <summary>
		/// A nil element yields null, a non-nil empty element yields an empty collection, and each
		/// xmlElementName child is read through ReadObjectProperty.
		/// </summary>
		public static void ReadObservableCollectionProperty<TCollection, TIElement>(this XmlReader reader, string xmlCollectionElementName, ref TCollection collection, Func<string, TCollection> collectionCreator, string xmlElementName, Func<string, TIElement> elementCreator) where TCollection : class, ICollection<TIElement> where TIElement : class, IXmlSerializable
		{
			bool isEmptyElement = reader.IsEmptyElement;
			bool isNullValue = false;
			string type = null;
			if (reader.HasAttributes)
			{
				if (!bool.TryParse(reader.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			reader.ReadStartElement(xmlCollectionElementName);
			collection = !isNullValue ? collectionCreator(type) : default(TCollection);

			if (!isEmptyElement)
			{
				if (collection != null)
				{
					while (reader.IsStartElement(xmlElementName))
					{
						var element = default(TIElement);
						reader.ReadObjectProperty(xmlElementName, ref element, elementCreator);
						collection.Add(element);
					}
				}

				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// The creator receives the element's unqualified type attribute, or null when there is
		/// none, so it can choose the concrete class; the created object then reads its own content
		/// through ReadXml.
		/// </summary>
		public static void ReadObjectProperty<TObject>(this XmlReader reader, string xmlElementName, ref TObject value, Func<string, TObject> creator) where TObject : class, IXmlSerializable
		{
			bool isEmptyElement = reader.IsEmptyElement;
			bool isNullValue = false;
			string type = null;
			if (reader.HasAttributes)
			{
				if (!bool.TryParse(reader.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}

				// Only this reader consults a type attribute, and unlike nil it has no namespace.
				type = reader.GetAttribute("type");
			}

			reader.ReadStartElement(xmlElementName);
			value = !isNullValue ? creator(type) : default(TObject);

			if (!isEmptyElement)
			{
				if (value != null)
				{
					// ReadXml must stop on this element's end tag, since ReadEndElement follows
					// directly; an empty, non-nil element gets a created object whose ReadXml is
					// never called.
					value.ReadXml(reader);
				}

				reader.ReadEndElement();
			}
		}

		// Make sure, that the reader just consumes the values written by WritePrimitiveValueProperty().
		public static void ReadPrimitiveValueProperty<TValue>(this XmlReader reader, string xmlElementName, ref TValue value) where TValue : struct
		{
			// The call below overwrites this start value; on a nil element the nullable comes back
			// empty and .Value throws InvalidOperationException.
			var nullableValue = new Nullable<TValue>(default(TValue));
			reader.ReadPrimitiveValueProperty(xmlElementName, ref nullableValue);
			value = nullableValue.Value;
		}

		// Make sure, that the reader just consumes the values written by WritePrimitiveValueProperty().
		public static void ReadPrimitiveValueProperty<TValue>(this XmlReader reader, string xmlElementName, ref TValue? value) where TValue : struct
		{
			bool isEmptyElement = reader.IsEmptyElement;
			bool isNullValue = false;
			if (reader.HasAttributes)
			{
				if (!bool.TryParse(reader.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			reader.ReadStartElement(xmlElementName);
			// ReadContentAs converts the text by XML Schema rules, matching XmlWriter.WriteValue
			// on the writer side; an int written as "42" is read back as 42.
			value = !isNullValue ? (TValue)reader.ReadContentAs(typeof(TValue), null) : default(TValue?);

			if (!isEmptyElement)
			{
				reader.ReadEndElement();
			}
		}

		// Make sure, that the reader just consumes the values written by WritePrimitiveValueProperty().
		public static void ReadPrimitiveValueProperty(this XmlReader reader, string xmlElementName, ref Version value)
		{
			bool isEmptyElement = reader.IsEmptyElement;
			bool isNullValue = false;
			if (reader.HasAttributes)
			{
				if (!bool.TryParse(reader.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			reader.ReadStartElement(xmlElementName);
			value = !isNullValue ? new Version(reader.ReadContentAsString()) : default(Version);

			if (!isEmptyElement)
			{
				reader.ReadEndElement();
			}
		}


		public static void ReadStringProperty(this XmlReader reader, string xmlElementName, ref string value)
		{
			bool isEmptyElement = reader.IsEmptyElement;
			bool isNullValue = false;
			if (reader.HasAttributes)
			{
				if (!bool.TryParse(reader.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			reader.ReadStartElement(xmlElementName);
			// An empty element <Name/> gives string.Empty, while <Name xsi:nil="true"/> gives
			// null, so the two stay distinct.
			value = !isNullValue ? (isEmptyElement ? string.Empty : reader.ReadContentAsString()) : default(string);

			if (!isEmptyElement)
			{
				reader.ReadEndElement();
			}
		}

		public static void ReadEnumProperty<TEnum>(this XmlReader reader, string xmlElementName, ref TEnum value) where TEnum : struct
		{
			// Starts empty, so a nil element makes .Value below throw InvalidOperationException.
			var nullableEnum = default(TEnum?);
			reader.ReadEnumProperty(xmlElementName, ref nullableEnum);
			value = nullableEnum.Value;
		}

		public static void ReadEnumProperty<TEnum>(this XmlReader reader, string xmlElementName, ref TEnum? value) where TEnum : struct
		{
			// IsEmptyElement is not needed here: ReadElementString consumes the start tag, the
			// text and the end tag in one step.
			bool isNullValue = false;
			if (reader.HasAttributes)
			{
				if (!bool.TryParse(reader.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			if (isNullValue)
			{
				// The nil element written by WriteEnumProperty has no content, so reading its
				// start tag consumes all of it.
				reader.ReadStartElement(xmlElementName);
				value = default(TEnum?);
				return;
			}

			var s = reader.ReadElementString(xmlElementName);
			// The parse is case-sensitive and maps the member name written by WriteEnumProperty,
			// e.g. "Red", back to that member; an unknown name throws ArgumentException.
			value = (TEnum)Enum.Parse(typeof(TEnum), s, false);
		}


		/// <summary>
		/// A nil-marked element sets the value to null; otherwise a nested ValueInfo element is
		/// expected.
		/// </summary>
		public static void ReadValueInfoProperty<TValue>(this XmlReader r, string xmlElementName, ref IScalarContinuousValueInfo<TValue> value) where TValue : struct, IComparable<TValue>
		{
			bool isEmptyElement = r.IsEmptyElement;
			bool isNullValue = false;
			if (r.HasAttributes)
			{
				if (!bool.TryParse(r.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			r.ReadStartElement(xmlElementName);
			// A nil element may still have an end tag, which is consumed here before returning.
			if (isNullValue)
			{
				if (!isEmptyElement)
				{
					r.ReadEndElement();
				}

				value = null;
				return;
			}

			// Expects <ValueInfo><ValueRange>…</ValueRange><Default>…</Default></ValueInfo>, in
			// the order WriteValueInfoProperty writes them.
			r.ReadStartElement("ValueInfo");

			Nullable<TValue> minValue, maxValue;
			r.ReadValueRangeProperty(out minValue, out maxValue);

			var Default = new Nullable<TValue>(default(TValue));
			// Default stays nullable, so a nil Default reaches the constructor as null, whereas
			// min and max must be present because .Value throws on null.
			r.ReadPrimitiveValueProperty("Default", ref Default);

			// The two end tags close ValueInfo and then the outer property element.
			r.ReadEndElement();
			r.ReadEndElement();
			value = new ScalarContinuousValueInfo<TValue>(new ScalarContinuousValueRange<TValue>(minValue.Value, maxValue.Value), Default);
		}

		/// <summary>
		/// Unlike the value-info reader, this reads the ValueRange directly inside the property
		/// element and closes the element only when it has an end tag.
		/// </summary>
		public static void ReadValueRangeProperty<TValue>(this XmlReader r, string xmlElementName, ref ModelFramework.ValueRanges.IScalarContinuousValueRange<TValue> value) where TValue : struct, IComparable<TValue>
		{
			bool isEmptyElement = r.IsEmptyElement;
			bool isNullValue = false;
			if (r.HasAttributes)
			{
				if (!bool.TryParse(r.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance"), out isNullValue))
				{
					isNullValue = false;
				}
			}

			r.ReadStartElement(xmlElementName);
			if (!isNullValue)
			{
				Nullable<TValue> minValue, maxValue;
				r.ReadValueRangeProperty(out minValue, out maxValue);

				value = new ScalarContinuousValueRange<TValue>(minValue.Value, maxValue.Value);
			}
			else
			{
				value = null;
			}

			if (!isEmptyElement)
			{
				r.ReadEndElement();
			}
		}

		/// <summary>
		/// Reads &lt;ValueRange&gt;&lt;MinValue/&gt;&lt;MaxValue/&gt;&lt;/ValueRange&gt;, with
		/// MinValue first, as WriteValueRange writes them; each read overwrites the starting
		/// default, and a nil bound comes back as null.
		/// </summary>
		private static void ReadValueRangeProperty<TValue>(this XmlReader r, out Nullable<TValue> minValue, out Nullable<TValue> maxValue) where TValue : struct, IComparable<TValue>
		{
			r.ReadStartElement("ValueRange");

			minValue = new Nullable<TValue>(default(TValue));
			maxValue = new Nullable<TValue>(default(TValue));

			r.ReadPrimitiveValueProperty("MinValue", ref minValue);
			r.ReadPrimitiveValueProperty("MaxValue", ref maxValue);

			r.ReadEndElement();
		}
	}
}
