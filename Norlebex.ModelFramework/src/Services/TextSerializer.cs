/*
 * Converts a tree of model nodes to an XML document and back. Serialization walks the tree
 * recursively. Each model node becomes a Node element, or a NullNode element for null, carrying
 * type, key and custom selector attributes and one Property child per property. The root Node also
 * carries the header attributes: serializer version, app family, app version, and optionally the
 * earliest compatible version and a password hash. Values are written as invariant-culture
 * strings, joined with '|' for arrays, '=' for enum names and ints, ':' after a quantizer type and
 * '@' after a hint type; strings go into CDATA. Deserialization loads the XML, checks the header,
 * parses the tree into ParsedNodeData and then applies it to the model through SetPropertiesRecur,
 * while IsPlausibleData only sniffs the first bytes.
 */
namespace Norlebex.ModelFramework.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;

    using Norlebex.ModelFramework.Helpers;
    using Norlebex.ModelFramework.Infrastructure;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services.Conflicts;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.ModelFramework.Services.Exceptions;

    /// <summary>
    /// Token separated encoding. Supports versioning, compactness by default and nicely readable debug-output support.
    /// </summary>
    public class TextSerializer : SerializerCommon, IXmlSerializationService
    {
        #region Constants and Fields

        /// <summary>
        /// Element name of every property entry under a Node element; DeserializeRecur treats every
        /// child of a Node as such an entry and reads its attributes.
        /// </summary>
        public const string PropName = "Property";

        /// <summary>
        /// Element name for a non-null model node. DeserializeHeader finds the root by this name
        /// ignoring case, while DeserializeNodes compares it exactly for nested nodes.
        /// </summary>
        private const string NodeName = "Node";

        /// <summary>
        /// Element written in place of a null model node, for example a null entry in a node array;
        /// it has no attributes or children and reads back as ParsedNodeData with IsNull set, so
        /// array positions are kept.
        /// </summary>
        private const string NullNodeName = "NullNode";

        /// <summary>
        /// Attribute with the numeric property id, formatted and parsed with the invariant culture;
        /// it is written only when IncludePropertyId is set.
        /// </summary>
        private const string IdAttrName = "id";

        /// <summary>
        /// Attribute with the property name; a reader needs either this or the id attribute,
        /// otherwise ReadPropertyAttributes throws.
        /// </summary>
        private const string NameAttrName = "name";

        /// <summary>
        /// On Node elements this holds the CLR short type name of the model node; on Property
        /// elements it holds the PropertyType name, which is parsed back case-insensitively.
        /// </summary>
        private const string TypeAttrName = "type";

        /// <summary>
        /// Attribute holding the encoded scalar, array or enum value; it is absent when the value
        /// lives in CDATA or in child Node elements.
        /// </summary>
        private const string ValueAttrName = "value";

        /// <summary>
        /// Attribute of the form "PropertyType@value" describing the node key; for an Int key with
        /// value 5 it reads "Int@5".
        /// </summary>
        private const string KeyAttrName = "key";

        /// <summary>
        /// Attribute of the form "PropertyType@value@text", written only when the node's custom
        /// selector changed; only the first two parts are read back.
        /// </summary>
        private const string CustomSelectorAttrName = "customSelector";

        /// <summary>
        /// Written as the first attribute of the root Node, which is the position WatermarkRegex
        /// looks for when sniffing data.
        /// </summary>
        private const string SerializerVersionAttrName = "serializerVersion";

        /// <summary>
        /// App family name of the writing application; CheckDeserializedHeader receives it on read
        /// together with assertFittingAppConstraints.
        /// </summary>
        private const string FittingAppAttrName = "fittingApp";

        /// <summary>
        /// Version of the writing application, formatted through ToStringNoRevision and parsed back
        /// with the Version constructor.
        /// </summary>
        private const string AppVersionAttrName = "appVersion";

        /// <summary>
        /// Optional header attribute, written only when the serialization parameters supply an
        /// earliest compatible version.
        /// </summary>
        private const string AppEarliestCompatibleVersionAttrName = "appEarliestCompatibleVersion";

        /// <summary>
        /// Optional header attribute holding the password hash as a '|' separated list of decimal
        /// bytes, such as "12|7|255".
        /// </summary>
        private const string PasswordHashAttrName = "passwordHash";

        /// <summary>
        /// Marker written in place of null for values, ids, names, enum names and string array
        /// items; readers compare against it to restore null.
        /// </summary>
        private const string Null = "•NULL•";

        /// <summary>
        /// The cdata end tag.
        /// </summary>
        private const string CDataEndTagStr = "]]>";

        /// <summary>
        /// Used to detect cdata end tags in strings and avoid
        /// parser confusion. It is designed to be a legal
        /// and expanded version of a potential cdata end tag ( = "]]>").
        /// N.B.: Inbetween strings are inserted if necessary.
        /// </summary>
        private const string CDataEndTagEncodedStr = "]]!>";

        /// <summary>
        /// A CData end tag is encoded to this string.
        /// </summary>
        private const string CDataEndTagEncodedExpandedStr = "]]!>!>";

        /// <summary>
        /// Inbetween string needed in case a string ends with encoded
        /// CData end tag. In that case we append inbetween string.
        /// </summary>
        private const string CDataEndTagEncodedInbetweenStr = "]]>!>";

        /// <summary>
        ///    The string that separates a key or selected property's hint and its hint type.
        /// </summary>
        private const char ModelHintTypeSeparator = '@';

        /// <summary>
        ///    The character that separates values in an array
        /// </summary>
        private const char ArrayValueSeparator = '|';

        /// <summary>
        /// Separates the quantizer type from the encoded value or value list of a quantized
        /// property, as in "type:1|2|3".
        /// </summary>
        private const char QuantizedValueSeparator = ':';

        /// <summary>
        ///    The string that separates an enum's name and a value.
        /// </summary>
        private const char EnumValueSeparator = '=';

        /// <summary>
        ///   A string-encoded version the char ArrayValueSeparator.
        ///   Used in connection with encoding string[] typed properties where the individual strings 
        ///   may contain the ArrayValueSeparator character that needs to be masked.
        /// </summary>
        private const string ArrayValueSeparatorStr = "|";

        /// <summary>
        ///    A string-encoded version the char ArrayValueSeparator.
        ///    Used in connection with encoding string[] typed properties where the individual strings 
        ///    may contain the ArrayValueSeparator character that needs to be masked.
        /// </summary>
        private const string ArrayValueSeparatorEncodedStr = "#*-*#";

        /// <summary>
        /// Version written into every header by SerializeHeader and passed to the header checks and
        /// to the default header data used in exceptions.
        /// </summary>
        protected const byte ActiveTextSerializerVersion = 32;

        /// <summary>
        /// Highest text serializer version this class declares; it equals the active version here.
        /// </summary>
        protected const byte LatestKnownTextSerializerVersion = 32;

        /// <summary>
        /// Separator arrays are built once because the String.Split overloads used by the readers
        /// take a char array.
        /// </summary>
        private static readonly char[] ArrayValueSeparators = new[] { ArrayValueSeparator };

        private static readonly char[] QuantizedValueSeparators = new[] { QuantizedValueSeparator };

        private static readonly char[] ModelHintTypeSeparators = new[] { ModelHintTypeSeparator };

        private static readonly char[] EnumValueSeparators = new[] { EnumValueSeparator };

        /// <summary>
        /// Supplies the app family name and version written into headers and used when checking
        /// headers and building exception data.
        /// </summary>
        private readonly IAppIdentification _appIdentification;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSerializer"/> class.
        /// </summary>
        /// <param name="appIdentification">The application identification.</param>
        public TextSerializer(IAppIdentification appIdentification)
        {
            // Stored as given and read during header writing, header checks and exception
            // construction.
            this._appIdentification = appIdentification;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the XML of the whole tree into the caller's stream at its current position; the
        /// stream is left open because the writer settings disable CloseOutput.
        /// </summary>
        public void Serialize(IModelNode modelNode, Stream stream, XmlSerializationParams serializationParams)
        {
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(stream, "stream");
            ModelFrameworkGuard.ArgumentNotNull(serializationParams, "serializationParams");
            ModelFrameworkGuard.ArgumentNotNull(serializationParams.Selector, "serializationParams.Selector");

            // The selector was checked above because the source context built in DoSerialize is
            // created from these parameters.
            this.DoSerialize(modelNode, stream, serializationParams);
        }

        /// <summary>
        /// Produces the same XML as the stream overload but returns it as text, built in a memory
        /// stream that is disposed afterwards.
        /// </summary>
        public string Serialize(IModelNode modelNode, XmlSerializationParams serializationParams)
        {
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(serializationParams, "serializationParams");
            ModelFrameworkGuard.ArgumentNotNull(serializationParams.Selector, "serializationParams.Selector");

            using (var stream = new MemoryStream())
            {
                this.DoSerialize(modelNode, stream, serializationParams);
                // The bytes are decoded with UTF-8, the same encoding GetWriterSettings gives the
                // XML writer.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Turns the text into a UTF-8 byte stream so string and stream input share one
        /// deserialization path; the returned list holds the conflicts collected during the run.
        /// </summary>
        public IConflictList Deserialize(IModelNode modelNode, string data, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(data, "data");
            ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");

            // XmlDocument.Load detects the encoding from the bytes, so the UTF-8 conversion must
            // agree with any encoding named in the XML declaration.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
            {
                return this.DoDeserialize(modelNode, stream, interpretCustomSelector, assertFittingAppConstraints, out serializationHeader);
            }
        }

        /// <summary>
        /// Reads from the stream's current position; the header read from the data is returned
        /// through serializationHeader even when no conflicts occur.
        /// </summary>
        public IConflictList Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(stream, "stream");
            ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");

            return this.DoDeserialize(modelNode, stream, interpretCustomSelector, assertFittingAppConstraints, out serializationHeader);
        }

        /// <summary>
        /// Quick check whether the stream looks like data from this serializer, done without a full
        /// XML parse and without moving the stream.
        /// </summary>
        public bool IsPlausibleData(Stream stream)
        {
            ModelFrameworkGuard.ArgumentNotNull(stream, "stream");

            // Saved so the finally block can put the stream back exactly where the caller left it.
            var positionAtMethodStart = stream.Position;
            // A position at or past the end leaves no bytes to inspect, so the data cannot be
            // recognised.
            if (positionAtMethodStart < 0 || positionAtMethodStart >= stream.Length)
            {
                return false;
            }

            // some reserve space here...
            var bytesToRead = Math.Min((int)(stream.Length - stream.Position), 180);
            // At most 180 bytes are read: a 1000-byte stream at position 0 gives 180, while one
            // with 15 bytes left gives 15, which is below the minimum of 20 and is rejected.
            if (bytesToRead < 20)
            {
                return false;
            }

            // the header  starts at the stream start position (hopefully)
            var mayBeXml = new byte[bytesToRead];
            try
            {
                // Reads the candidate header bytes; the position change this causes is undone in
                // the finally block.
                stream.Read(mayBeXml, 0, bytesToRead);

                // determine the encoding, many have gone
                var actualEncoding = DetermineEncoding(mayBeXml);
                // Only data that starts with a UTF-8, UTF-32 or UTF-16 byte order mark is
                // accepted, so text without a preamble fails here even if it is otherwise valid.
                if (actualEncoding == null)
                {
                    return false;
                }

                var encodedString = actualEncoding.GetString(mayBeXml);
                // The pattern may match anywhere in the decoded prefix, so an XML declaration
                // before the root element does not prevent a match.
                return WatermarkRegex.IsMatch(encodedString);
            }
            catch (Exception)
            {
                // Any read or decoding failure is reported as "not plausible" instead of being
                // thrown to the caller.
                return false;
            }
            finally
            {
                // always! reset the stream to the status as given
                stream.Position = positionAtMethodStart;
            }
        }

        #endregion

        #region Methods

        // accesses the stream
        private void DoSerialize(IModelNode modelNode, Stream stream, XmlSerializationParams serializationParams)
        {
            // Holds the per-call serialization state, including the nesting scopes and the current
            // and changed custom selector.
            var sourceContext = new Internal.SourceContext(serializationParams);

            // The whole tree is built in memory first and written to the stream in one go
            // afterwards.
            var doc = new XmlDocument();
            // Passing the document itself, not an element, is what makes SerializeModelNodeHeader
            // add the header attributes to the root Node.
            this.SerializeRecur(modelNode, doc, sourceContext, serializationParams);

            // Disposing the writer flushes the output; CloseOutput is false, so the caller's
            // stream stays open.
            using (var writer = XmlWriter.Create(stream, GetWriterSettings()))
            {
                doc.Save(writer);
            }
        }

        /// <summary>
        /// Serializes the model node recursively.
        /// </summary>
        /// <param name="modelNode">The model node.</param>
        /// <param name="data">The result node into which the model node gets serialized.</param>
        /// <param name="sourceContext">The serialization state.</param>
        /// <param name="serializationParams">The serialization parameters.</param>
        private void SerializeRecur(IModelNode modelNode, XmlNode data, Internal.SourceContext sourceContext, XmlSerializationParams serializationParams)
        {
            // Guards against a null parent element, which SerializeParamNodeContents returns when
            // it is given a null property.
            if (data == null)
            {
                return;
            }

            // Each model node runs in its own nested scope of the source context, and the using
            // block ends that scope even when serialization throws.
            using (sourceContext.NestedScope(modelNode))
            {
                // Will set the current selector
                PreSerialization(modelNode, sourceContext);
                try
                {
                    // A null model node, for example a null entry of a node array, yields no
                    // properties and is written as a bare NullNode.
                    var namedParams = (modelNode != null) ? modelNode.GetProperties(sourceContext.SourceCustomSelector) : null;

                    // The element is created after PreSerialization has run, because it reads the
                    // SourceCustomSelectorChanged flag to decide whether to write the
                    // customSelector attribute.
                    var node = this.SerializeModelNodeHeader(modelNode, data, sourceContext);

                    // The property infos come from the same selector as the properties, so the
                    // lookup below matches them by property name.
                    var selectedProps = modelNode != null ? modelNode.GetPropertyInfos(sourceContext.SourceCustomSelector) : null;

                    if (namedParams != null)
                    {
                        foreach (var namedParam in namedParams)
                        {
                            SelectedPropertyInfo selectedProp = null;
                            if (selectedProps != null)
                            {
                                var propertyName = namedParam.Name;
                                // Matches on the CLR property name and skips null entries; when
                                // nothing matches, the value is encoded without property info, so
                                // enum names and ids are not looked up.
                                selectedProp = selectedProps.FirstOrDefault(propInfo => propInfo != null && propInfo.PropertyInfo != null && propInfo.PropertyInfo.Name == propertyName);
                            }

                            // Each property gets its own Property element; for node properties
                            // that element becomes the parent passed to the recursive calls below.
                            var paramNode = SerializeParamNodeContents(namedParam, selectedProp == null ? null : selectedProp.PropertyInfo, node ?? data, serializationParams);

                            // A child node is nested inside its Property element, and a null child
                            // is left as the null marker that SerializeParamNodeContents writes.
                            if (namedParam.PropertyType == PropertyType.Node)
                            {
                                var value = (IModelNode)namedParam.Value;
                                if (value != null)
                                {
                                    this.SerializeRecur((IModelNode)namedParam.Value, paramNode, sourceContext, serializationParams);
                                }
                            }
                            else if (namedParam.PropertyType == PropertyType.NodeArray)
                            {
                                var value = namedParam.Value as Array;
                                if (value != null)
                                {
                                    // Every array slot is recursed into, including null ones,
                                    // which become NullNode elements so the array length and order
                                    // survive a round trip.
                                    for (var i = 0; i < value.Length; i++)
                                    {
                                        this.SerializeRecur(value.GetValue(i) as IModelNode, paramNode, sourceContext, serializationParams);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs in finally so the selector state is restored even when a property fails
                    // to serialize.
                    PostSerialization(modelNode, sourceContext); // resets current selector
                }
            }
        }

        /// <summary>
        /// Creates the Node or NullNode element for one model node, appends it to the given parent
        /// and returns it so properties can be added under it.
        /// </summary>
        private XmlNode SerializeModelNodeHeader(IModelNode modelNode, XmlNode xmlStream, Internal.SourceContext sourceContext)
        {
            // get an owner document reference
            // either from the initial xml stream
            // or from the stream, that is the starting node
            // => we need a document object?
            var doc = xmlStream as XmlDocument;
            // Only the top-level call passes the XmlDocument itself; nested calls pass Property
            // elements, so only the root Node receives header attributes.
            var headerIsNeeded = doc != null;
            if (!headerIsNeeded)
            {
                // For nested calls, new elements and attributes must be created from the document
                // that owns the parent.
                doc = xmlStream.OwnerDocument;
            }

            XmlNode node;
            if (modelNode == null)
            {
                // A null node is written as a bare NullNode with no header, type, key or selector.
                node = doc.CreateElement(NullNodeName);
            }
            else
            {
                node = doc.CreateElement(NodeName);
                if (headerIsNeeded)
                {
                    this.SerializeHeader(doc, node, sourceContext);
                }

                // The selector is written only where it changed for this node, which keeps
                // unchanged subtrees compact.
                var customSelector = sourceContext.SourceCustomSelectorChanged ? sourceContext.SourceCustomSelector : null;

                // type:
                var type = doc.CreateAttribute(TypeAttrName);

                // serialize key
                var attrKey = modelNode.Key != null ? doc.CreateAttribute(KeyAttrName) : null;

                // custom selector:
                var attrCustomSelector = customSelector != null ? doc.CreateAttribute(CustomSelectorAttrName) : null;

                // The short CLR type name is written for readability; DeserializeModelNodeHeader
                // in this class reads only the key and custom selector attributes.
                type.InnerText = modelNode.GetType().Name;
                node.Attributes.Append(type);

                if (attrKey != null)
                {
                    // The hint type and the invariant value are joined by '@'; an Int key of 5
                    // becomes "Int@5", which DeserializeModelNodeHeader splits back into its type
                    // and value.
                    attrKey.InnerText = modelNode.Key.PropertyType + string.Empty + ModelHintTypeSeparator + ToInvariantString(modelNode.Key.PropertyType, modelNode.Key.Value, null);
                    node.Attributes.Append(attrKey);
                }

                if (attrCustomSelector != null)
                {
                    // A third '@' part carries the selector's own text; DeserializeModelNodeHeader
                    // reads only the first two parts, the type and the value.
                    attrCustomSelector.InnerText = customSelector.PropertyType + string.Empty + ModelHintTypeSeparator + ToInvariantString(customSelector.PropertyType, customSelector.Value, null) + string.Empty + ModelHintTypeSeparator + customSelector;
                    node.Attributes.Append(attrCustomSelector);
                }
            }

            // append the node to the parent
            xmlStream.AppendChild(node);

            return node;
        }

        /// <summary>
        /// Writes the version and application attributes onto the root Node; the optional
        /// attributes are created only when their parameter is non-null.
        /// </summary>
        private void SerializeHeader(XmlDocument doc, XmlNode rootNode, Internal.SourceContext sourceContext)
        {
            var attrSerializerVersion = doc.CreateAttribute(SerializerVersionAttrName);
            var attrFittingApp = doc.CreateAttribute(FittingAppAttrName);
            var attrAppVersion = doc.CreateAttribute(AppVersionAttrName);
            var attrAppEarliestCompatibleVersion = sourceContext.SerializationParams.AppEarliestCompatibleVersion == null ? null : doc.CreateAttribute(AppEarliestCompatibleVersionAttrName);
            var attrPasswordHash = sourceContext.SerializationParams.PasswordHash == null ? null : doc.CreateAttribute(PasswordHashAttrName);

            // serializer version
            attrSerializerVersion.InnerText = SerializationHeader.ToSerializerVersion(ActiveTextSerializerVersion).ToString();
            rootNode.Attributes.Append(attrSerializerVersion);

            // fittingapp
            attrFittingApp.InnerText = this._appIdentification.AppFamilyName;
            rootNode.Attributes.Append(attrFittingApp);

            // appversion
            attrAppVersion.InnerText = ToStringNoRevision(this._appIdentification.AppVersion);
            rootNode.Attributes.Append(attrAppVersion);

            if (attrAppEarliestCompatibleVersion != null)
            {
                // Formatted through the same helper as the app version so both parse back with the
                // Version constructor in DeserializeHeader.
                attrAppEarliestCompatibleVersion.InnerText = ToStringNoRevision(sourceContext.SerializationParams.AppEarliestCompatibleVersion);
                rootNode.Attributes.Append(attrAppEarliestCompatibleVersion);
            }

            if (attrPasswordHash != null)
            {
                // The hash uses the byte-array text form, such as [1, 2, 255] becoming "1|2|255";
                // DeserializeHeader reads it with DeserializeArrayPropertyValue<byte>.
                attrPasswordHash.InnerText = ArrayToInvariantString(PropertyType.ByteArray, sourceContext.SerializationParams.PasswordHash, null);
                rootNode.Attributes.Append(attrPasswordHash);
            }
        }

        /// <summary>
        ///   Serializes a property name-value-type triple into a string.
        /// </summary>
        /// <param name="serializationParams"></param>
        /// <param name = "namedParam"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        private static XmlNode SerializeParamNodeContents(INamedProperty namedParam, IPropertyInfo propertyInfo, XmlNode rootNode, XmlSerializationParams serializationParams)
        {
            // Returns null for a missing property or parent, which makes the SerializeRecur call
            // for that property return at once.
            if (namedParam == null || rootNode == null)
            {
                return null;
            }

            // The element is created in the parent's owner document, because nodes from another
            // document cannot be appended.
            var param = rootNode.OwnerDocument.CreateElement(PropName);

            var idProp = namedParam.Id;

            // id is optional
            if (idProp != null && serializationParams.IncludePropertyId)
            {
                var attrId = rootNode.OwnerDocument.CreateAttribute(IdAttrName);
                // Uses the invariant culture so int.Parse in ReadPropertyAttributes reads it the
                // same way on any machine.
                attrId.InnerText = namedParam.Id.Value.ToString(CultureInfo.InvariantCulture);
                param.Attributes.Append(attrId);
            }

            // name is optional
            if (namedParam.Name != null)
            {
                var attrName = rootNode.OwnerDocument.CreateAttribute(NameAttrName);
                attrName.InnerText = namedParam.Name;
                param.Attributes.Append(attrName);
            }

            // type
            var attrType = rootNode.OwnerDocument.CreateAttribute(TypeAttrName);
            // The enum member name of PropertyType, read back case-insensitively with Enum.Parse.
            attrType.InnerText = namedParam.PropertyType.ToString();
            param.Attributes.Append(attrType);

            // encode strings as CData, 
            if ((namedParam.PropertyType == PropertyType.String || namedParam.PropertyType == PropertyType.StringArray) && namedParam.Value != null)
            {
                param.AppendChild(rootNode.OwnerDocument.CreateCDataSection(ToInvariantString(namedParam.PropertyType, namedParam.Value, propertyInfo)));
            }
            else if (namedParam.PropertyType == PropertyType.ByteArray && serializationParams.UseCdataForBinaryDataEncoding && namedParam.Value != null)
            {
                // Base64 with line breaks keeps long binary values readable;
                // Convert.FromBase64String on read ignores those line breaks.
                param.AppendChild(rootNode.OwnerDocument.CreateCDataSection(Convert.ToBase64String((byte[])namedParam.Value, Base64FormattingOptions.InsertLineBreaks)));
            }

                // In case of enums provide a human readable "enumValueName=intValue"
            else if (namedParam.Value != null && namedParam is INamedEnumProperty)
            {
                if (namedParam.PropertyType == PropertyType.Enum)
                {
                    var attrValue = rootNode.OwnerDocument.CreateAttribute(ValueAttrName);
                    // For example, value 2 with the stored name "Red" and no property info gives
                    // "Red=2"; with property info the name and id are looked up instead.
                    attrValue.InnerText = ScalarToEnumString(namedParam.Value, ((INamedEnumProperty)namedParam).EnumValueName, propertyInfo);
                    param.Attributes.Append(attrValue);
                }
                else
                {
                    var attrValue = rootNode.OwnerDocument.CreateAttribute(ValueAttrName);
                    // A CLR enum value uses its own member name, so Monday of DayOfWeek gives
                    // "Monday=1"; other values fall back to the stored name.
                    attrValue.InnerText = ScalarToClrEnumString(namedParam.Value, ((INamedEnumProperty)namedParam).EnumValueName, propertyInfo);
                    param.Attributes.Append(attrValue);
                }
            }

                // In case of enum arrays provide a human readable "enumValueName=intValue, ..."
            else if (namedParam.Value != null && namedParam is INamedEnumArrayProperty)
            {
                if (namedParam.PropertyType == PropertyType.EnumArray)
                {
                    var attrValue = rootNode.OwnerDocument.CreateAttribute(ValueAttrName);
                    // Enum arrays join one "name=int" pair per item with '|', such as
                    // "Red=2|Blue=5".
                    attrValue.InnerText = EnumArrayToInvariantString(namedParam, propertyInfo);
                    param.Attributes.Append(attrValue);
                }
                else
                {
                    var attrValue = rootNode.OwnerDocument.CreateAttribute(ValueAttrName);
                    attrValue.InnerText = ClrEnumArrayToInvariantString(namedParam, propertyInfo);
                    param.Attributes.Append(attrValue);
                }
            }

                // Force UTC time
            else if (namedParam.Value != null && namedParam.PropertyType == PropertyType.DateTime && serializationParams.ConvertTimesToUtc)
            {
                var utcDateTimeValue = (DateTime)namedParam.Value;

                var attrValue = rootNode.OwnerDocument.CreateAttribute(ValueAttrName);
                // After ToUniversalTime the "O" format ends in 'Z', which the RoundtripKind parse
                // turns back into a UTC DateTime.
                attrValue.InnerText = ToInvariantString(namedParam.PropertyType, utcDateTimeValue.ToUniversalTime(), propertyInfo);
                param.Attributes.Append(attrValue);
            }

                // otherwise use an attribute
            else if (namedParam.PropertyType.IsValueProperty() || namedParam.PropertyType.IsValueArrayProperty())
            {
                var attrValue = rootNode.OwnerDocument.CreateAttribute(ValueAttrName);
                attrValue.InnerText = ToInvariantString(namedParam.PropertyType, namedParam.Value, propertyInfo);
                param.Attributes.Append(attrValue);
            }
                // here only a "null" is painted
            else if (namedParam.PropertyType == PropertyType.Node || namedParam.PropertyType == PropertyType.NodeArray)
            {
                if (namedParam.Value == null)
                {
                    var attrValue = rootNode.OwnerDocument.CreateAttribute(ValueAttrName);
                    attrValue.InnerText = Null; // otherwise we'd lose the type
                    param.Attributes.Append(attrValue);
                }
            }

            // add the property
            rootNode.AppendChild(param);

            return param;
        }

        /// <summary>
        /// Dispatches to the quantized, array or scalar encoder; null becomes the null marker, and
        /// quantized types are checked first so they always get the quantizer prefix.
        /// </summary>
        internal static string ToInvariantString(PropertyType propertyType, object val, IPropertyInfo propertyInfo = null)
        {
            if (val == null)
            {
                return Null;
            }

            if (propertyType.IsQuantized())
            {
                return QuantizedToInvariantString(propertyType, val, propertyInfo);
            }

            if (propertyType.IsValueArrayProperty())
            {
                return ArrayToInvariantString(propertyType, val, propertyInfo);
            }

            return ScalarToInvariantString(propertyType, val, propertyInfo);
        }

        /// <summary>
        /// Writes the quantizer type, ':' and the encoded value, such as "&lt;type&gt;:1.5" for a
        /// double or "&lt;type&gt;:1|2|3" for an int array; DeserializeQuantizedPropertyValue
        /// splits this again.
        /// </summary>
        private static string QuantizedToInvariantString(PropertyType propertyType, object val, IPropertyInfo propertyInfo)
        {
            switch (propertyType)
            {
                case PropertyType.QuantizedDouble:

                    var quantizedDouble = (QuantizedValue<double>)val;
                    return quantizedDouble.QuantizerType + string.Empty + QuantizedValueSeparator + ScalarToInvariantString(PropertyType.Double, quantizedDouble.Value, propertyInfo);

                case PropertyType.QuantizedDoubleArray:

                    var quantizedDoubleArray = (QuantizedArray<double>)val;
                    return quantizedDoubleArray.QuantizerType + string.Empty + QuantizedValueSeparator + ArrayToInvariantString(PropertyType.DoubleArray, quantizedDoubleArray.GetValues(), propertyInfo);

                case PropertyType.QuantizedIntArray:

                    var quantizedIntArray = (QuantizedArray<int>)val;
                    return quantizedIntArray.QuantizerType + string.Empty + QuantizedValueSeparator + ArrayToInvariantString(PropertyType.IntArray, quantizedIntArray.GetValues(), propertyInfo);

                default:

                    // Any other property type reaching this method is reported instead of being
                    // written in an unreadable form.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Dont' know how to serialize value '{0}' of property type '{1}' - it is not a known quantized type.", val, propertyType));
            }
        }

        /// <summary>
        /// Pulls the name of the enum's value as string
        /// </summary>
        /// <param name="namedProperty"></param>
        /// <returns></returns>
        private static string EnumArrayToInvariantString(INamedProperty namedProperty, IPropertyInfo propertyInfo)
        {
            // With property info the names and ids come from it item by item, so the names stored
            // on the property are not used.
            if (propertyInfo != null)
            {
                return ArrayToInvariantString(PropertyType.EnumArray, namedProperty.Value, propertyInfo);
            }

            var strBuilder = new StringBuilder();

            var arrayWithEnumValues = namedProperty.Value as IEnumerable;
            var valIndex = 0;

            var namedParamEnumArr = namedProperty as NamedEnumArrayProperty;
            // The stored names are matched to values by index, so EnumValueNames needs an entry
            // for every value.
            var enumValueNames = namedParamEnumArr == null ? null : namedParamEnumArr.EnumValueNames;
            foreach (var val in arrayWithEnumValues)
            {
                strBuilder.Append(ScalarToEnumString(val, enumValueNames == null ? null : enumValueNames[valIndex], propertyInfo));
                strBuilder.Append(ArrayValueSeparator);
                valIndex++;
            }

            // Each item is followed by a separator, so the last one is cut off; an empty array
            // gives "".
            return strBuilder.Length > 0 ? strBuilder.ToString(0, strBuilder.Length - 1) : string.Empty;
        }

        /// <summary>
        /// Pulls the name of the enum's value as string
        /// </summary>
        /// <param name="namedProperty"></param>
        /// <returns></returns>
        private static string ClrEnumArrayToInvariantString(INamedProperty namedProperty, IPropertyInfo propertyInfo)
        {
            if (propertyInfo != null)
            {
                // Like the plain enum array path, property info takes precedence over stored
                // names.
                return ArrayToInvariantString(PropertyType.ClrEnumArray, namedProperty.Value, propertyInfo);
            }

            var strBuilder = new StringBuilder();

            var arrayWithEnumValues = namedProperty.Value as IEnumerable;
            var valIndex = 0;

            var namedParamEnumArr = namedProperty as NamedEnumArrayProperty;
            // Names are paired with values by position, one name per array item.
            var enumValueNames = namedParamEnumArr == null ? null : namedParamEnumArr.EnumValueNames;
            foreach (var val in arrayWithEnumValues)
            {
                strBuilder.Append(ScalarToClrEnumString(val, enumValueNames == null ? null : enumValueNames[valIndex], propertyInfo));
                strBuilder.Append(ArrayValueSeparator);
                valIndex++;
            }

            // Drops the separator after the last item; no items gives an empty string.
            return strBuilder.Length > 0 ? strBuilder.ToString(0, strBuilder.Length - 1) : string.Empty;
        }

        /// <summary>
        /// Encodes every item on its own and joins them with '|'; [1, 2, 3] becomes "1|2|3" and an
        /// empty array becomes "".
        /// </summary>
        private static string ArrayToInvariantString(PropertyType propertyType, object val, IPropertyInfo propertyInfo)
        {
            var strBuilder = new StringBuilder();
            var arr = val as IEnumerable;
            foreach (var item in arr)
            {
                if (propertyType == PropertyType.StringArray)
                {
                    // '|' inside an item is masked first so the join separator stays unambiguous;
                    // ["a|b", "c"] becomes "a#*-*#b|c", and a null item becomes the null marker.
                    strBuilder.Append(ScalarToInvariantString(propertyType, EncodeStringInStringArray((string)item), propertyInfo));
                }
                else
                {
                    strBuilder.Append(ScalarToInvariantString(propertyType, item, propertyInfo));
                }

                strBuilder.Append(ArrayValueSeparator);
            }

            return strBuilder.Length > 0 ? strBuilder.ToString(0, strBuilder.Length - 1) : string.Empty;
        }

        /// <summary>
        /// Array types share a case with their scalar type because this method is called once per
        /// item by ArrayToInvariantString.
        /// </summary>
        private static string ScalarToInvariantString(PropertyType propertyType, object val, IPropertyInfo propertyInfo)
        {
            switch (propertyType)
            {
                case PropertyType.Bool:
                case PropertyType.BoolArray:

                    // Always lower case; bool.Parse in DeserializeScalarPropertyValue accepts this
                    // case-insensitively.
                    return (bool)val ? "true" : "false";

                case PropertyType.Byte:
                case PropertyType.Int:
                case PropertyType.Ushort:
                case PropertyType.Uint:
                case PropertyType.Short:
                case PropertyType.Sbyte:

                case PropertyType.ByteArray:
                case PropertyType.IntArray:
                case PropertyType.UshortArray:
                case PropertyType.UintArray:
                case PropertyType.ShortArray:
                case PropertyType.SbyteArray:

                    // Integer types use the invariant culture, so -5 is written as "-5" with no
                    // grouping separators.
                    return Convert.ToString(val, NumberFormatInfo.InvariantInfo);

                case PropertyType.ClrEnum:
                case PropertyType.ClrEnumArray:

                    // CLR enum values become "name=int"; the name comes from the enum itself or
                    // from the property info.
                    return ScalarToClrEnumString(val, propertyInfo);

                case PropertyType.DateTime:
                    // Keeps the DateTimeKind, written as a trailing 'Z' for UTC or an offset for
                    // local time, which the RoundtripKind parse restores.
                    const string format = "O"; // round trip format, cf. http://books.google.de/books?id=dF3iZuyavnoC&pg=PT679&lpg=PT679&dq=datetime+InvariantInfo+%22round-trip+format%22&source=bl&ots=Cu7a7yohNk&sig=93aTEjjydRzdEJ5NA16orT_tg_8&hl=de&ei=6gsLSrXKM4bEsAag3JSXBg&sa=X&oi=book_result&ct=result&resnum=2&ved=0CA0Q6AEwAQ#v=onepage&q=datetime%20InvariantInfo%20%22round-trip%20format%22&f=false
                    var dateValue = (DateTime)val;
                    return dateValue.ToString(format, NumberFormatInfo.InvariantInfo);

                case PropertyType.Double:
                case PropertyType.DoubleArray:

                    // Chosen so double.Parse in DeserializeScalarPropertyValue gets back the same
                    // value; 0.1 is written as "0.1".
                    const string rtFormat = "R"; // round trip format, cf. http://books.google.de/books?id=dF3iZuyavnoC&pg=PT679&lpg=PT679&dq=datetime+InvariantInfo+%22round-trip+format%22&source=bl&ots=Cu7a7yohNk&sig=93aTEjjydRzdEJ5NA16orT_tg_8&hl=de&ei=6gsLSrXKM4bEsAag3JSXBg&sa=X&oi=book_result&ct=result&resnum=2&ved=0CA0Q6AEwAQ#v=onepage&q=datetime%20InvariantInfo%20%22round-trip%20format%22&f=false
                    var doubleValue = (double)val;
                    return doubleValue.ToString(rtFormat, NumberFormatInfo.InvariantInfo);

                case PropertyType.Enum:
                case PropertyType.EnumArray:

                    // Custom enums become "name=int", with name and id taken from the property
                    // info when it is available.
                    return ScalarToEnumString(val, propertyInfo);

                case PropertyType.Float:
                case PropertyType.FloatArray:

                    // Same round-trip reasoning as for double, applied to float.Parse on the way
                    // back.
                    const string floatFormat = "R"; // round trip format
                    var floatValue = (float)val;
                    return floatValue.ToString(floatFormat, NumberFormatInfo.InvariantInfo);

                case PropertyType.String:
                case PropertyType.StringArray:
                    // Only the CDATA end sequence is escaped here; '|' in string array items was
                    // already masked by EncodeStringInStringArray.
                    return EncodeString((string)val);

                default:

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Dont' know how to serialize value '{0}' of property type '{1}' - not yet implemented.", val, propertyType));
            }
        }

        /// <summary>
        /// Builds "name=int" and uses enumValueName only when neither the value nor the property
        /// info supplied a name.
        /// </summary>
        private static string ScalarToEnumString(object val, string enumValueName, IPropertyInfo propertyInfo)
        {
            int? intEncoding;
            string stringEncoding;

            // Fills whichever of the name and the id the value or the property info can supply.
            GetIntAndStringEncoding(val, propertyInfo, out intEncoding, out stringEncoding);

            // A missing id is written as the null marker, so a name-only value without property
            // info gives "Red=•NULL•".
            var intVal = intEncoding.HasValue ? ScalarToInvariantString(PropertyType.Int, intEncoding, propertyInfo) : Null;

            if (stringEncoding == null)
            {
                stringEncoding = enumValueName;
            }

            // Joins the parts; a missing name becomes the null marker, as in "•NULL•=2".
            return (stringEncoding ?? Null) + string.Empty + EnumValueSeparator + intVal;
        }

        /// <summary>
        /// Same encoding as the overload above, but with no fallback name beyond what the value and
        /// property info give.
        /// </summary>
        private static string ScalarToEnumString(object val, IPropertyInfo propertyInfo)
        {
            int? intEncoding;
            string stringEncoding;

            GetIntAndStringEncoding(val, propertyInfo, out intEncoding, out stringEncoding);

            var intVal = intEncoding.HasValue ? ScalarToInvariantString(PropertyType.Int, intEncoding, propertyInfo) : Null;

            return (stringEncoding ?? Null) + string.Empty + EnumValueSeparator + intVal;
        }

        /// <summary>
        /// Accepts either a name (string) or an id (boxed int) and fills in the other one from the
        /// property info when that info is present.
        /// </summary>
        private static void GetIntAndStringEncoding(object val, IPropertyInfo propertyInfo, out int? intEncoding, out string stringEncoding)
        {
            intEncoding = null;
            // A string value is taken as the name; its id is known only if property info can map
            // it.
            stringEncoding = val as string;

            if (stringEncoding != null)
            {
                // infer the id, if this is a string and we have property info
                // => prefer to use id instead to propertyname
                if (propertyInfo != null)
                {
                    intEncoding = GetMatchingPropertyId(stringEncoding, propertyInfo);
                }
            }
            else
            {
                // the val is an int
                intEncoding = (int)val;

                // infer the propertyname, if we have property info
                if (propertyInfo != null)
                {
                    // Looks up the name for the id; without property info only the id is known.
                    stringEncoding = GetMatchingPropertyName(intEncoding.Value, propertyInfo);
                }
            }
        }

        private static string ScalarToClrEnumString(object val, string enumValueName, IPropertyInfo propertyInfo)
        {
            // A CLR enum is written as its member name and its int value, such as DayOfWeek.Friday
            // becoming "Friday=5".
            if (val.GetType().IsEnum)
            {
                // ChangeType converts the enum through its underlying value to int so the number
                // can be formatted like an Int property.
                var intVal = Convert.ChangeType(val, typeof(int), NumberFormatInfo.InvariantInfo);
                var stringVal = val.ToString();
                var intString = ScalarToInvariantString(PropertyType.Int, intVal, propertyInfo);
                return stringVal + EnumValueSeparator + intString;
            }

            // Non-enum values, such as plain ints from deserialized data, use the custom enum
            // encoding with the stored name as fallback.
            return ScalarToEnumString(val, enumValueName, propertyInfo);
        }

        /// <summary>
        /// Same as the overload above but without a stored fallback name.
        /// </summary>
        private static string ScalarToClrEnumString(object val, IPropertyInfo propertyInfo)
        {
            if (val.GetType().IsEnum)
            {
                var intVal = Convert.ChangeType(val, typeof(int), NumberFormatInfo.InvariantInfo);
                var stringVal = val.ToString();
                var intString = ScalarToInvariantString(PropertyType.Int, intVal, propertyInfo);
                return stringVal + EnumValueSeparator + intString;
            }

            return ScalarToEnumString(val, propertyInfo);
        }

        /// <summary>
        /// Makes a string safe inside CDATA by replacing "]]&gt;" with "]]!&gt;"; "a]]&gt;b"
        /// becomes "a]]!&gt;b", and DecodeString turns it back.
        /// </summary>
        private static string EncodeString(string plainValue)
        {
            // Existing "]]!>" sequences are expanded first so they stay distinct from encoded end
            // tags; "x]]!>y" becomes "x]]!>!>y", which DecodeString turns back into "x]]!>y".
            var encodedValue = plainValue.Replace(CDataEndTagEncodedStr, CDataEndTagEncodedExpandedStr);
            
            // replace cdata end tags with a character sequence, 
            // which will still be human readable
            return encodedValue.Replace(CDataEndTagStr, CDataEndTagEncodedStr);
        }

        /// <summary>
        /// Indented with single spaces for readable output, UTF-8 encoded, with an XML declaration,
        /// and leaving the target stream open.
        /// </summary>
        private static XmlWriterSettings GetWriterSettings()
        {
            return new XmlWriterSettings
                {
                    CloseOutput = false,
                    Encoding = Encoding.UTF8,
                    Indent = true,
                    IndentChars = " ",
                    OmitXmlDeclaration = false,
                };
        }

        /// <summary>
        /// Applies one parsed node's properties to the model node, using the property infos when
        /// the node supplies them and the plain property path otherwise.
        /// </summary>
        protected override void SetPropertiesRecur(Stream stream, IModelNode modelNode, ParsedNodeData parsedNodeData, Internal.SerializerTargetContext targetContext)
        {
            // A null model node has nothing to receive properties, so its parsed data is ignored.
            if (modelNode == null)
            {
                return;
            }

            using (targetContext.NestedScope())
            {
                // Will set the current selector
                PreDeserialization(modelNode, parsedNodeData, targetContext);
                try
                {
                    var propInfos = modelNode.GetPropertyInfos(targetContext.TargetCustomSelector);
                    // Without property infos the properties can only be applied by name or id as
                    // they were read.
                    if (propInfos == null)
                    {
                        this.SetPropertiesNoInfo(stream, modelNode, parsedNodeData.DeserializedProps, targetContext);
                    }
                    else
                    {
                        this.SetProperties(stream, modelNode, parsedNodeData.DeserializedProps, propInfos, targetContext);
                    }

                    // Runs only after all properties were applied without an exception.
                    PostDeserialization(modelNode, targetContext);
                }
                catch (Exception e)
                {
                    // The handler can absorb the error; otherwise the original exception is
                    // rethrown with its stack.
                    if (!ExceptionalPostDeserialization(modelNode, targetContext, e))
                    {
                        throw;
                    }
                }
            }
        }

        #endregion

        #region Deserialization Methods

        // the deserialization requires byte access to the stream
        private IConflictList DoDeserialize(
            IModelNode modelNode,
            Stream stream,
            InterpretCustomSelector interpretCustomSelector,
            bool assertFittingAppConstraints,
            out SerializationHeader serializationHeader)
        {
            // Loads the XML, checks the header, parses the whole tree and only then changes the
            // model, so unreadable or incompatible data fails before any property is set.
            try
            {
                var doc = this.LoadXmlDoc(stream);
                // The header is checked before any property is parsed, and the returned root Node
                // is where parsing starts.
                var rootNode = this.DeserializeHeader(doc, assertFittingAppConstraints, out serializationHeader);

                // The context carries the selector callback, the version read from the header, and
                // the conflict list filled while properties are set.
                var targetContext = new Internal.SerializerTargetContext(interpretCustomSelector, serializationHeader.SerializerVersion);

                var parsedNodeData = this.DeserializeRecur(rootNode, targetContext);
                // The whole XML is already parsed into ParsedNodeData, and null is passed for the
                // stream argument.
                this.SetPropertiesRecur(null, modelNode, parsedNodeData, targetContext);

                // Conflicts collected while setting properties are returned instead of thrown.
                return targetContext.Conflicts;
            }
            catch (ModelFrameworkDeserializationException)
            {
                // pass on, this is a user/usage error
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as a parse error or a bad enum name, is wrapped together
                // with this serializer's default header data.
                throw new ModelFrameworkUnexpectedDataException(GetDefaultComparableHeaderData(this._appIdentification, ActiveTextSerializerVersion), e);
            }
        }

        /// <summary>
        /// Parses the stream into a DOM with XmlResolver set to null, so external entities and DTD
        /// references are not fetched.
        /// </summary>
        private XmlDocument LoadXmlDoc(Stream stream)
        {
            XmlDocument doc;
            try
            {
                doc = new XmlDocument { XmlResolver = null };
                doc.Load(stream);
            }
            catch (Exception)
            {
                // Any load failure is reported as "not model framework data" with an empty header,
                // since nothing could be read.
                throw new ModelFrameworkNoModelFrameworkDataException(new SerializationHeader(0, null, null, null, null, null, null, null), GetDefaultComparableHeaderData(this._appIdentification, ActiveTextSerializerVersion));
            }

            return doc;
        }

        /// <summary>
        /// Deserialize a whole model node
        /// 
        /// there probably will be another method here that determines which node-type to desirialize
        /// but in the first version we'll just assume that data is the serialized description for _modelNode
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        private ParsedNodeData DeserializeRecur(XmlNode rootNode, Internal.SerializerTargetContext targetContext)
        {
            // Parses one Node element into ParsedNodeData: first its key and selector attributes,
            // then each child as a property.
            var parsedNodeData = new ParsedNodeData();

            // Reads the key and custom selector attributes before the properties.
            DeserializeModelNodeHeader(rootNode, parsedNodeData);

            var parsedParams = new List<INamedProperty>();
            // Every child is handled as a Property element, in document order.
            foreach (XmlNode xmlNode in rootNode.ChildNodes)
            {
                // Read the whole property. 
                // If name or id or contents are masked as null,
                // they will be null in the results

                int? idProp;
                string nameProp;
                string valueProp;
                bool valueIsExplicitlySetToNull;

                // Reads id, name, type and raw value, and throws when the type is missing or both
                // id and name are missing.
                var typeProp = ReadPropertyAttributes(xmlNode, out idProp, out nameProp, out valueProp, out valueIsExplicitlySetToNull);

                // Retrieve any NodeType children
                // These can be either NodeTypes or a nested
                // list of NodeTypes for NodeTypeLists
                var parsedParam = this.DeserializePropertyContent(xmlNode, typeProp, idProp, nameProp, valueProp, valueIsExplicitlySetToNull, targetContext);

                // The list keeps document order, which is the order SerializeParamNodeContents
                // wrote.
                parsedParams.Add(parsedParam);
            }

            parsedNodeData.DeserializedProps = parsedParams;

            return parsedNodeData;
        }

        /// <summary>
        /// Checks that the given version is handled by this serializer.
        /// It also checks that the given file was written by this application
        /// (i.e. with the same AppFamilyName)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="assertFittingAppConstraints"></param>
        /// <param name="deserializedHeader"></param>
        private XmlNode DeserializeHeader(XmlNode doc, bool assertFittingAppConstraints, out SerializationHeader deserializedHeader)
        {
            // Uses the first top-level element named Node, compared without regard to case; the
            // XML declaration and other top-level nodes are skipped.
            foreach (XmlNode rootNode in doc.ChildNodes)
            {
                if (string.Compare(rootNode.Name, NodeName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // legacy: this was prior just a node and a header
                    var serializingElement = rootNode;

                    // get the serializer version
                    Version serializerVersion = null;
                    // Data without a serializerVersion attribute is not treated as data from this
                    // serializer.
                    var serializerVersionNode = rootNode.Attributes[SerializerVersionAttrName];
                    if (serializerVersionNode != null)
                    {
                        // The Version constructor throws on a malformed string, and DoDeserialize
                        // then wraps that failure.
                        serializerVersion = new Version(serializerVersionNode.Value);
                    }

                    if (serializerVersion == null)
                    {
                        throw new ModelFrameworkNoModelFrameworkDataException(new SerializationHeader(0, null, null, null, null, null, null, null), GetDefaultComparableHeaderData(this._appIdentification, ActiveTextSerializerVersion));
                    }

                    // A missing fittingApp stays null and is passed on to the header check as
                    // null.
                    string fittingApp = null;
                    var fittingAppNode = rootNode.Attributes[FittingAppAttrName];
                    if (fittingAppNode != null)
                    {
                        fittingApp = fittingAppNode.Value;
                    }

                    Version appVersion = null;
                    var appVersionNode = rootNode.Attributes[AppVersionAttrName];
                    if (appVersionNode != null)
                    {
                        // The optional version attributes use the same Version parsing as the
                        // serializer version.
                        appVersion = new Version(appVersionNode.Value);
                    }

                    Version compatAppVersion = null;
                    var compatAppVersionNode = rootNode.Attributes[AppEarliestCompatibleVersionAttrName];
                    if (compatAppVersionNode != null)
                    {
                        compatAppVersion = new Version(compatAppVersionNode.Value);
                    }

                    byte[] passwordHash = null;
                    var passwordHashNode = rootNode.Attributes[PasswordHashAttrName];
                    if (passwordHashNode != null)
                    {
                        // Parses the '|' separated decimal list back into bytes; "1|2|255" gives
                        // three bytes.
                        passwordHash = DeserializeArrayPropertyValue<byte>(passwordHashNode.Value, PropertyType.ByteArray);
                    }

                    // Only the fields this format writes are filled; the others are passed as
                    // null.
                    deserializedHeader = new SerializationHeader(
                        SerializationHeader.ToSerializerVersion(serializerVersion), null, fittingApp, appVersion, compatAppVersion, null, passwordHash, null);

                    // The shared header check may throw, depending on the versions found and on
                    // assertFittingAppConstraints.
                    CheckDeserializedHeader(deserializedHeader, this._appIdentification, ActiveTextSerializerVersion, assertFittingAppConstraints);

                    return serializingElement;
                }
            }

            // there was no root node / model node with a header
            throw new ModelFrameworkNoModelFrameworkDataException(new SerializationHeader(0, null, null, null, null, null, null, null), GetDefaultComparableHeaderData(this._appIdentification, ActiveTextSerializerVersion));
        }

        /// <summary>
        /// Reads the four property attributes; an empty attribute or one holding the null marker
        /// counts as absent for id, name and type.
        /// </summary>
        private static PropertyType ReadPropertyAttributes(XmlNode xmlNode, out int? id, out string name, out string value, out bool valueIsExplicitlySetToNull)
        {
            id = null;
            name = value = null;
            var type = (PropertyType?)null;
            valueIsExplicitlySetToNull = false;

            var attrId = xmlNode.Attributes[IdAttrName];
            var attrTitle = xmlNode.Attributes[NameAttrName];
            var attrType = xmlNode.Attributes[TypeAttrName];
            var attrValue = xmlNode.Attributes[ValueAttrName];

            if (attrId != null && !string.IsNullOrEmpty(attrId.Value) && attrId.Value != Null)
            {
                // int.Parse throws on a non-numeric id, and DoDeserialize wraps that exception.
                id = int.Parse(attrId.Value, CultureInfo.InvariantCulture);
            }

            if (attrTitle != null && !string.IsNullOrEmpty(attrTitle.Value) && attrTitle.Value != Null)
            {
                name = attrTitle.Value;
            }

            if (attrType != null && !string.IsNullOrEmpty(attrType.Value) && attrType.Value != Null)
            {
                // PropertyType names are matched case-insensitively, and an unknown name throws.
                type = (PropertyType)Enum.Parse(typeof(PropertyType), attrType.Value, true);
            }

            if (attrValue != null)
            {
                // Only the exact null marker sets the flag; an empty value string stays as an
                // empty value.
                valueIsExplicitlySetToNull = attrValue.Value == Null;

                if (!valueIsExplicitlySetToNull)
                {
                    value = attrValue.Value;
                }
            }

            // Without id or name the property cannot be matched to anything on the model node.
            if (id == null && name == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Failed to deserialize property. Both 'name' or 'id' are missing. Type '{0}', value '{1}'.",
                        MaskNull(type),
                        MaskNull(value)));
            }

            // The type decides how the value is parsed, so it is required.
            if (type == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Failed to deserialize property. The property type is missing.  Name '{0}', id '{1}' value '{2}'.",
                        MaskNull(name), MaskNull(id), MaskNull(value)));
            }

            return (PropertyType)type;
        }

        /// <summary>
        /// Builds the parsed property from the raw attributes and the element content, chosen by
        /// property type.
        /// </summary>
        private INamedProperty DeserializePropertyContent(XmlNode xmlNode, PropertyType propertyType, int? id, string name, string value, bool valueIsExplicitlySetToNull, Internal.SerializerTargetContext targetContext)
        {
            INamedProperty parsedParam;

            var deserializedName = name;
            var deserializedId = id;
            // An explicit null keeps the enum property classes for enum types, so the result has
            // the same shape as a non-null enum property.
            if (valueIsExplicitlySetToNull)
            {
                // XmlNodeType.Attribute
                // Deserialize null
                switch (propertyType)
                {
                    case PropertyType.Enum:
                    case PropertyType.ClrEnum:
                        parsedParam = new NamedEnumProperty(propertyType, deserializedName, deserializedId, null, null, null);
                        break;
                    case PropertyType.EnumArray:
                    case PropertyType.ClrEnumArray:
                        parsedParam = new NamedEnumArrayProperty(propertyType, deserializedName, deserializedId, null, null, null);
                        break;
                    default:
                        parsedParam = new Internal.NamedProperty(propertyType, deserializedName, deserializedId, null);
                        break;
                }
            }
            else
            {
                // XmlNodeType.Element
                switch (propertyType)
                {
                        // NodeTypes
                    case PropertyType.Node:
                    case PropertyType.NodeArray:
                        object nodeTypeValues = null;

                        // Deserialize a node
                        var deserializedNodes = this.DeserializeNodes(xmlNode.ChildNodes, targetContext);

                        // A node array keeps the whole list, even an empty one; a single node
                        // takes its only child, and no child leaves it null.
                        if (propertyType == PropertyType.NodeArray)
                        {
                            nodeTypeValues = deserializedNodes;
                        }
                        else if (deserializedNodes != null && deserializedNodes.Length > 0)
                        {
                            nodeTypeValues = deserializedNodes[0];

                            // Two or more children for a single node property cannot be mapped to
                            // one value.
                            if (deserializedNodes.Length > 1)
                            {
                                // We don't know which to pick 
                                // so the template is invalid
                                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Failed to deserialize property. Found a property of type Node that has more than one child. Name '{0}', id '{1}' value '{2}'.", MaskNull(name), MaskNull(id), MaskNull(value)));
                            }
                        }

                        parsedParam = new Internal.NamedProperty(propertyType, deserializedName, deserializedId, nodeTypeValues);
                        break;

                        // Strings encapsulated in CData
                    case PropertyType.String:
                    case PropertyType.StringArray:

                        // Strings are read from a leading CDATA section; without one, the value
                        // attribute is used.
                        var cdataNode = xmlNode.FirstChild as XmlCDataSection;

                        var deserializedValue = cdataNode != null ? DeserializePropertyValue(cdataNode.Value, propertyType) : DeserializePropertyValue(value, propertyType);

                        parsedParam = new Internal.NamedProperty(propertyType, deserializedName, deserializedId, deserializedValue);
                        break;

                        // Enums have a value and an enum value name set
                    case PropertyType.Enum:
                    case PropertyType.ClrEnum:

                        string enumValueName;
                        // Needs the "name=int" form, such as "Red=2", and keeps the name alongside
                        // the value.
                        var enumValue = DeserializeEnumPropertyValue(value, out enumValueName);
                        parsedParam = new NamedEnumProperty(propertyType, deserializedName, deserializedId, enumValue, null, enumValueName);
                        break;

                        // Enum arrays have an int[] value and an enumvalue array
                    case PropertyType.EnumArray:
                    case PropertyType.ClrEnumArray:

                        string[] enumValueNames;
                        // "Red=2|Blue=5" gives the values [2, 5] and the names ["Red", "Blue"].
                        var enumVals = DeserializeEnumArrayPropertyValue(value, out enumValueNames);
                        parsedParam = new NamedEnumArrayProperty(propertyType, deserializedName, deserializedId, enumVals, null, enumValueNames);
                        break;

                        // Byte arrays may be in CDATA base64 encoding
                    case PropertyType.ByteArray:

                        // A CDATA section means base64 data; otherwise the bytes come from the '|'
                        // separated list in the value attribute.
                        var cdata = xmlNode.FirstChild as XmlCDataSection;

                        var byteValue = cdata != null ? Convert.FromBase64String(cdata.Value) : DeserializePropertyValue(value, propertyType);

                        parsedParam = new Internal.NamedProperty(propertyType, deserializedName, deserializedId, byteValue);
                        break;

                        // Anything else is deserialized from the string value 
                    default:
                        // All other types parse from the value attribute; a missing attribute
                        // gives null.
                        var defaultValue = DeserializePropertyValue(value, propertyType);
                        parsedParam = new Internal.NamedProperty(propertyType, deserializedName, deserializedId, defaultValue);
                        break;
                }
            }

            return parsedParam;
        }

        /// <summary>
        /// Reverses ToInvariantString: quantized types first, then value arrays, then scalars; a
        /// null string gives null.
        /// </summary>
        private static object DeserializePropertyValue(string value, PropertyType propertyType)
        {
            if (value == null)
            {
                return null;
            }

            if (propertyType.IsQuantized())
            {
                return DeserializeQuantizedPropertyValue(value, propertyType);
            }

            if (propertyType.IsValueArrayProperty())
            {
                return DeserializeArrayPropertyValue(value, propertyType);
            }

            return DeserializeScalarPropertyValue(value, propertyType);
        }

        /// <summary>
        /// Splits on ':' and drops empty parts; "&lt;type&gt;:1|2|3" gives the quantizer type and
        /// the values, any further parts are ignored, and fewer than two parts throws.
        /// </summary>
        private static object DeserializeQuantizedPropertyValue(string value, PropertyType propertyType)
        {
            var elements = value.Split(QuantizedValueSeparators, StringSplitOptions.RemoveEmptyEntries);
            if (elements.Length < 2)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid quantized value encoding '{0}'.", value));
            }

            // The quantizer type name is trimmed before conversion, so spaces around ':' are
            // tolerated.
            var quantizerType = ModelFrameworkEnumConversion<QuantizerType>.StringToEnum(elements[0].Trim());

            switch (propertyType)
            {
                case PropertyType.QuantizedDouble:

                    // The trimmed value part is parsed with the plain Double rules.
                    return new QuantizedValue<double>(quantizerType.GetQuantizer<double>(), (double)DeserializeScalarPropertyValue(elements[1].Trim(), PropertyType.Double));

                case PropertyType.QuantizedDoubleArray:

                    return new QuantizedArray<double>(quantizerType.GetQuantizer<double>(), DeserializeArrayPropertyValue<double>(elements[1].Trim(), PropertyType.DoubleArray));

                case PropertyType.QuantizedIntArray:

                    return new QuantizedArray<int>(quantizerType.GetQuantizer<int>(), DeserializeArrayPropertyValue<int>(elements[1].Trim(), PropertyType.IntArray));

                default:

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Dont' know how to de-serialize value '{0}' of property type '{1}' - it is not a known quantized type.", value, propertyType));
            }
        }

        private static TItem[] DeserializeArrayPropertyValue<TItem>(string value, PropertyType propertyType)
        {
            // "" gives a zero-length array. String arrays keep empty items between separators;
            // for other arrays consecutive separators do not produce empty items.
            var elements = value.Length == 0 ? new string[0] : value.Split(ArrayValueSeparators, propertyType == PropertyType.StringArray ? StringSplitOptions.None : StringSplitOptions.RemoveEmptyEntries);
            // Non-string arrays drop empty entries, so "1||2" gives two items, while the string
            // array "a||b" keeps three with an empty middle item.
            var retValue = new TItem[elements.Length];
            for (var i = 0; i < elements.Length; i++)
            {
                // The boxed result must match TItem exactly, because this cast unboxes rather than
                // converts.
                retValue[i] = (TItem)DeserializeScalarPropertyValue(elements[i], propertyType);
            }

            return retValue;
        }

        /// <summary>
        /// Splits "name=int" pairs on '|', dropping empty entries, and returns the ints with their
        /// names aligned by index; "" gives two empty arrays.
        /// </summary>
        private static int[] DeserializeEnumArrayPropertyValue(string value, out string[] enumValueNames)
        {
            var elements = value.Split(ArrayValueSeparators, StringSplitOptions.RemoveEmptyEntries);
            var retValue = new int[elements.Length];
            enumValueNames = new string[elements.Length];
            for (var i = 0; i < elements.Length; i++)
            {
                string enumValueName;
                retValue[i] = (int)DeserializeEnumPropertyValue(elements[i], out enumValueName);
                enumValueNames[i] = enumValueName;
            }

            return retValue;
        }

        /// <summary>
        /// Chooses the element type for the array; both enum array kinds become int arrays because
        /// their items parse to ints.
        /// </summary>
        private static object DeserializeArrayPropertyValue(string value, PropertyType propertyType)
        {
            switch (propertyType)
            {
                case PropertyType.BoolArray:
                    return DeserializeArrayPropertyValue<bool>(value, propertyType);

                case PropertyType.ByteArray:
                    return DeserializeArrayPropertyValue<byte>(value, propertyType);

                case PropertyType.SbyteArray:
                    return DeserializeArrayPropertyValue<sbyte>(value, propertyType);

                case PropertyType.IntArray:
                    return DeserializeArrayPropertyValue<int>(value, propertyType);

                case PropertyType.ShortArray:
                    return DeserializeArrayPropertyValue<short>(value, propertyType);

                case PropertyType.UintArray:
                    return DeserializeArrayPropertyValue<uint>(value, propertyType);

                case PropertyType.UshortArray:
                    return DeserializeArrayPropertyValue<ushort>(value, propertyType);

                case PropertyType.ClrEnumArray:
                    return DeserializeArrayPropertyValue<int>(value, propertyType);

                case PropertyType.DoubleArray:
                    return DeserializeArrayPropertyValue<double>(value, propertyType);

                case PropertyType.EnumArray:
                    return DeserializeArrayPropertyValue<int>(value, propertyType);

                case PropertyType.FloatArray:
                    return DeserializeArrayPropertyValue<float>(value, propertyType);

                case PropertyType.StringArray:
                    // Each item was CDATA-decoded by the scalar parser, and DecodeStringArray then
                    // restores '|' and null items.
                    return DecodeStringArray(DeserializeArrayPropertyValue<string>(value, propertyType));

                default:
                    throw new ArgumentException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Dont' know how to de-serialize value '{0}' of property type '{1}' - not yet implemented.",
                            value,
                            propertyType));
            }
        }

        /// <summary>
        /// Masks '|' in one string array item; a null item becomes the null marker, which
        /// DecodeStringArray turns back into null.
        /// </summary>
        private static string EncodeStringInStringArray(string plainValue)
        {
            if (plainValue == null)
            {
                return Null;
            }

            // An item already containing the mask could not be told apart from a masked '|' when
            // decoding, so it is refused.
            if (plainValue.IndexOf(ArrayValueSeparatorEncodedStr) >= 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Strings in a string[] may not contain the character sequence {0}.", ArrayValueSeparatorEncodedStr));
            }

            // A literal null-marker item would be read back as null, so it is refused.
            if (plainValue == Null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Value {0} is not allowed in a string[].", Null));
            }

            // "a|b" becomes "a#*-*#b"; DecodeStringArray restores the '|'.
            return plainValue.Replace(ArrayValueSeparatorStr, ArrayValueSeparatorEncodedStr);
        }

        /// <summary>
        /// Reverses EncodeStringInStringArray item by item and returns a new array of the same
        /// length.
        /// </summary>
        private static string[] DecodeStringArray(string[] encodedValues)
        {
            if (encodedValues == null)
            {
                return null;
            }

            var retValue = new String[encodedValues.Length];
            for (var i = 0; i < encodedValues.Length; i++)
            {
                var encodedString = encodedValues[i];
                // Null-marker items stay null in the new array; all others get '|' restored.
                if (encodedString != null && encodedString != Null)
                {
                    retValue[i] = encodedString.Replace(ArrayValueSeparatorEncodedStr, ArrayValueSeparatorStr);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Only elements named Node or NullNode count, with exact case; other child nodes such as
        /// comments are skipped.
        /// </summary>
        private ParsedNodeData[] DeserializeNodes(XmlNodeList xmlNodes, Internal.SerializerTargetContext targetContext)
        {
            if (xmlNodes == null)
            {
                return null;
            }

            var parsedNodeDataList = new List<ParsedNodeData>();
            foreach (XmlNode xmlNode in xmlNodes)
            {
                if (xmlNode.Name == NodeName)
                {
                    var parseNodeData = this.DeserializeRecur(xmlNode, targetContext);
                    parsedNodeDataList.Add(parseNodeData);
                }
                else if (xmlNode.Name == NullNodeName)
                {
                    // A NullNode stays as a placeholder so a null array slot keeps its position.
                    var parsedNodeData = new ParsedNodeData { IsNull = true };
                    parsedNodeDataList.Add(parsedNodeData);
                }
            }

            return parsedNodeDataList.ToArray();
        }

        /// <summary>
        /// Reads the key and custom selector hints from a Node element's attributes into the parsed
        /// data.
        /// </summary>
        private static void DeserializeModelNodeHeader(XmlNode rootNode, ParsedNodeData parsedNodeData)
        {
            // key
            var attrKey = rootNode.Attributes[KeyAttrName];
            PropertyType? keyType = null;
            object keyValue = null;
            if (attrKey != null && !string.IsNullOrEmpty(attrKey.Value))
            {
                // Splits on '@' and drops empty parts; "Int@5" gives ["Int", "5"], and fewer than
                // two parts throws.
                var hintStrings = attrKey.Value.Split(ModelHintTypeSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (hintStrings.Length < 2)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Failed to deserialize key. Invalid key encoding: {0}.", MaskNull(attrKey.Value)));
                }

                keyType = ModelFrameworkEnumConversion<PropertyType>.StringToEnum(hintStrings[0]);
                // The value part is parsed with the same rules as a property of that type.
                keyValue = DeserializePropertyValue(hintStrings[1], keyType.Value);
            }

            // No key attribute leaves KeyProperty null.
            parsedNodeData.KeyProperty = keyType == null ? null : new Key(keyValue, keyType.Value);

            // custom selector
            var attrCustomSelector = rootNode.Attributes[CustomSelectorAttrName];
            PropertyType? customSelectorType = null;
            object customSelectorValue = null;
            if (attrCustomSelector != null && !string.IsNullOrEmpty(attrCustomSelector.Value))
            {
                // Only the type and value parts are used; a third part with the selector's text is
                // ignored.
                var hintStrings = attrCustomSelector.Value.Split(ModelHintTypeSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (hintStrings.Length < 2)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Failed to deserialize custom selector. Invalid encoding: {0}.", MaskNull(attrCustomSelector.Value)));
                }

                customSelectorType = ModelFrameworkEnumConversion<PropertyType>.StringToEnum(hintStrings[0]);
                customSelectorValue = DeserializePropertyValue(hintStrings[1], customSelectorType.Value);
            }

            // No selector attribute leaves SourceCustomSelector null.
            parsedNodeData.SourceCustomSelector = customSelectorType == null ? null : new Internal.ModelHint(customSelectorType.Value, customSelectorValue);
        }

        /// <summary>
        /// This is required to deserialize all scalar and value array types.
        /// NodeType types need to be handled elseware.
        /// </summary>
        private static object DeserializeScalarPropertyValue(string value, PropertyType propertyType)
        {
            // Receives the name from the enum cases, which this method then discards.
            string enumValueName;
            switch (propertyType)
            {
                case PropertyType.Bool:
                case PropertyType.BoolArray:

                    // bool.Parse accepts "true" or "false" in any case and throws otherwise.
                    return bool.Parse(value);

                case PropertyType.Byte:
                case PropertyType.ByteArray:

                    // Number types parse with the invariant culture and throw on values out of
                    // range, such as "256" for a byte.
                    return byte.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.Sbyte:
                case PropertyType.SbyteArray:

                    return sbyte.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.Int:
                case PropertyType.IntArray:

                    return int.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.Short:
                case PropertyType.ShortArray:

                    return short.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.Uint:
                case PropertyType.UintArray:

                    return uint.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.Ushort:
                case PropertyType.UshortArray:

                    return ushort.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.ClrEnum:
                case PropertyType.ClrEnumArray:

                    // Both enum kinds parse "name=int" and return only the boxed int.
                    return DeserializeEnumPropertyValue(value, out enumValueName);

                case PropertyType.DateTime:

                    // RoundtripKind restores the kind from the 'Z' or offset written by the "O"
                    // format, and surrounding or inner whitespace is allowed.
                    return DateTime.Parse(value, NumberFormatInfo.InvariantInfo, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.RoundtripKind);

                case PropertyType.Double:
                case PropertyType.DoubleArray:

                    return double.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.Enum:
                case PropertyType.EnumArray:

                    return DeserializeEnumPropertyValue(value, out enumValueName);

                case PropertyType.Float:
                case PropertyType.FloatArray:

                    return float.Parse(value, NumberFormatInfo.InvariantInfo);

                case PropertyType.String:
                case PropertyType.StringArray:

                    return DecodeString(value);

                // A None property carries no value, so it reads as null.
                case PropertyType.None:
                    return null;

                default:

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Dont' know how to de-serialize value '{0}' of property type '{1}' - not yet implemented.", value, propertyType));
            }
        }

        /// <summary>
        /// Parses "name=int"; "Red=2" gives the name "Red" and 2, "•NULL•=2" gives a null name and
        /// 2, and "=2" throws because the empty name part is dropped by the split.
        /// </summary>
        private static object DeserializeEnumPropertyValue(string value, out string enumValueName)
        {
            var intString = value.Split(EnumValueSeparators, StringSplitOptions.RemoveEmptyEntries);

            if (intString.Length < 2)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid enum encoding '{0}'. Expected 'name=val'.", value));
            }

            enumValueName = intString[0].Trim();
            if (string.IsNullOrEmpty(enumValueName) || enumValueName == Null)
            {
                enumValueName = null;
            }

            // The int part is required; a missing number or the null marker throws.
            var intVal = intString[1].Trim();
            if (string.IsNullOrEmpty(intVal) || intVal == Null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid enum encoding '{0}': The enum int value is missing.", value));
            }

            // Parsed as an Int, so it returns a boxed int.
            return (int)DeserializeScalarPropertyValue(intVal, PropertyType.Int);
        }

        /// <summary>
        /// Reverses EncodeString in the opposite order: "a]]!&gt;b" becomes "a]]&gt;b", and
        /// "x]]!&gt;!&gt;y" first becomes "x]]&gt;!&gt;y" and then "x]]!&gt;y".
        /// </summary>
        private static string DecodeString(string encodedValue)
        {
            // last encoded cdata end token
            var retDecoded = encodedValue.Replace(CDataEndTagEncodedStr, CDataEndTagStr);

            // encoded inbetween string
            return retDecoded.Replace(CDataEndTagEncodedInbetweenStr, CDataEndTagEncodedStr);
        }

        /// <summary>
        /// Inspects the first 4 bytes of the given data, in order to
        /// check for a special byte order mark, that would indicate text encodings.
        /// Normally that byte order mark is intended to be outside the Xml-Root node.
        /// Returns the encoding if found, otherwise null.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static Encoding DetermineEncoding(byte[] data)
        {
            // in Utf8, Utf16/Unicode, Utf32, the encoding is indicated by a special
            // byte order mark.
            // N.B.: It may be possible that there is no dataToMatch, if the stream only supports write…
            if (IsEncoding(Encoding.UTF8, data))
            {
                return Encoding.UTF8;
            }

            if (IsEncoding(Encoding.UTF32, data))
            {
                return Encoding.UTF32;
            }

            if (IsEncoding(Encoding.Unicode, data))
            {
                return Encoding.Unicode;
            }

            return null;
        }

        /// <summary>
        /// Copies the first preamble-length bytes of the data and compares them with the encoding's
        /// byte order mark; the data needs at least that many bytes, which IsPlausibleData's
        /// 20-byte minimum provides.
        /// </summary>
        private static bool IsEncoding(Encoding encoding, byte[] data)
        {
            var preambleHeader = encoding.GetPreamble();

            // get the byte that must at least be present
            var preambleHeaderInData = new byte[preambleHeader.Length];
            for (var i = 0; i < preambleHeader.Length; i++)
            {
                preambleHeaderInData[i] = data[i];
            }

            if (!ByteArraysEqual(preambleHeader, preambleHeaderInData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares two byte arrays element by element; the same reference counts as equal, and a
        /// single null or a length difference counts as unequal.
        /// </summary>
        private static bool ByteArraysEqual(byte[] array1, byte[] array2)
        {
            if (ReferenceEquals(array1, array2))
            {
                return true;
            }

            if (array1 == null || array2 == null)
            {
                return false;
            }

            var length = array1.Length;
            var length2 = array2.Length;
            if (length != length2)
            {
                return false;
            }

            for (var i = 0; i < length; i++)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region WatermarkDetection
        
        /// <summary>
        /// Looks for "&lt;Node", at least one whitespace character and then serializerVersion=, the
        /// way SerializeHeader writes the root; the match is case-sensitive.
        /// </summary>
        private static readonly Regex WatermarkRegex = new Regex("<Node\\s+serializerVersion=", RegexOptions.CultureInvariant);

        #endregion
    }
}
