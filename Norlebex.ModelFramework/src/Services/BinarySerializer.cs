/*
 * Writes a tree of model nodes to a binary stream and reads such a stream back onto an existing
 * node tree, optionally through a compression provider. Writing emits a header and then recurses
 * node by node. Each node gets a reserved header, its properties and then its completed header.
 * Nodes of fixed structure are written densely, without per-property type, name and quantizer
 * bytes. Reading happens in two phases: DeserializeRecur first parses the stream into
 * BinaryParsedNodeData and skips dense content, then SetPropertiesRecur applies that data to the
 * target nodes, seeking back to decode dense content with the target's own property infos. A
 * SourceContext or SerializerTargetContext is passed through every call, carrying trace output,
 * custom selectors and the conflicts that are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Exceptions;
using Norlebex.ModelFramework.Services.Internal;

namespace Norlebex.ModelFramework.Services
{
    public class BinarySerializer : BinarySerializerCommon, IBinarySerializationService
    {
        /// <summary>
        /// Used only when the requested or stored compression is not CompressionType.None; the
        /// uncompressed paths never touch it.
        /// </summary>
        private readonly ICompressionProvider _compressionProvider;
        /// <summary>
        /// Consulted once per written property; its failure text either ends serialization with an
        /// ArgumentException or, while tracing, is collected for the caller.
        /// </summary>
        private readonly ISerializationDebugSanityAssertion _sanityAssertion;

        /// <summary>
        /// Both dependencies are checked for null and stored; appIdentification goes to the base,
        /// and AppIdentification later feeds the error data built in DoDeserialize.
        /// </summary>
        public BinarySerializer(ICompressionProvider compressionProvider, IAppIdentification appIdentification, ISerializationDebugSanityAssertion sanityAssertion) : base(appIdentification)
        {
            _compressionProvider = ModelFrameworkGuard.ArgumentNotNull(compressionProvider, "compressionProvider");
            _sanityAssertion = ModelFrameworkGuard.ArgumentNotNull(sanityAssertion, "sanityAssertion");
        }

        /// <summary>
        /// Writes straight into the caller's stream with no trace stream; in the uncompressed case
        /// the node writer reads stream.Position, so the stream must report its position.
        /// </summary>
        public void Serialize(IModelNode modelNode, Stream stream, BinarySerializationParams serializationParams)
        {
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(stream, "stream");
            ModelFrameworkGuard.ArgumentNotNull(serializationParams, "serializationParams");

            DoSerialize(modelNode, serializationParams, null, stream);
        }

        /// <summary>
        /// Buffers the whole output in a MemoryStream and returns a copy of its bytes.
        /// </summary>
        public byte[] Serialize(IModelNode modelNode, BinarySerializationParams serializationParams)
        {
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(serializationParams, "serializationParams");

            using (var stream = new MemoryStream())
            {
                DoSerialize(modelNode, serializationParams, null, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Diagnostic variant: a second MemoryStream receives trace output, which is decoded as
        /// UTF-8 once writing is done.
        /// </summary>
        public byte[] Serialize(IModelNode modelNode, BinarySerializationParams serializationParams, out string traceOutput, out IEnumerable<string> missingModelRelevantDeclaration)
        {
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(serializationParams, "serializationParams");

            byte[] retStream;
            using (var stream = new MemoryStream())
            using (var traceOut = new MemoryStream())
            {
                var sourceContext = DoSerialize(modelNode, serializationParams, traceOut, stream);
                // Appends the total byte count, header included, after the whole tree is written;
                // the trace line and FlushTrace come before traceOut.ToArray() so the decoded text
                // is taken after the flush.
                sourceContext.Trace("Overall length: {0}".FormatInvariant(stream.Length));
                sourceContext.FlushTrace();

                traceOutput = System.Text.Encoding.UTF8.GetString(traceOut.ToArray());
                // Filled by AssertEnumIsMarkedModelRelevant while tracing is on, where failures
                // are collected instead of thrown.
                missingModelRelevantDeclaration = sourceContext.MissingModelRelevantDeclarations;
                retStream = stream.ToArray();
            }
            return retStream;
        }

        /// <summary>
        /// Positions recorded while parsing are offsets into this MemoryStream over data, which
        /// lets dense content be revisited by seeking.
        /// </summary>
        public IConflictList Deserialize(IModelNode modelNode, byte[] data, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            ModelFrameworkGuard.ArgumentNotNull(data, "data");
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");

            using (var stream = new MemoryStream(data))
            {
                return DoDeserialize(modelNode, stream, interpretCustomSelector, assertFittingAppConstraints, out serializationHeader);
            }
        }

        /// <summary>
        /// For uncompressed data, parsing reads Length and sets Position on the given stream, so it
        /// must be seekable; compressed data is decompressed into a MemoryStream first.
        /// </summary>
        public IConflictList Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            ModelFrameworkGuard.ArgumentNotNull(stream, "stream");
            ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
            ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");

            return DoDeserialize(modelNode, stream, interpretCustomSelector, assertFittingAppConstraints, out serializationHeader);
        }

        /// <summary>
        /// Returns the SourceContext so the tracing overload can read its trace and missing
        /// declarations afterwards.
        /// </summary>
        private SourceContext DoSerialize(IModelNode modelNode, BinarySerializationParams serializationParams, Stream traceStream, Stream stream)
        {
            var sourceContext = new SourceContext(serializationParams, traceStream);

            long compressionPos;
            // The header is written first; the two positions it returns are handed to
            // FinalizeBinarySerializeHeader once the body has been written.
            long originalPos = BinarySerializeHeader(stream, sourceContext, out compressionPos);

            // Uncompressed bodies are written in place; otherwise the body is built in memory and
            // compressed into the output as a whole.
            if (serializationParams.Compression == CompressionType.None)
            {
                SerializeRecur(null, modelNode, stream, sourceContext);
            }
            else
            {
                using (MemoryStream tmpStream = new MemoryStream())
                {
                    SerializeRecur(null, modelNode, tmpStream, sourceContext);
                    // Rewinds the buffer so Compress reads it from the start; left at the end, a
                    // MemoryStream read yields no bytes.
                    tmpStream.Position = 0;

                    _compressionProvider.Compress(serializationParams.Compression, tmpStream, stream);
                }
            }
            FinalizeBinarySerializeHeader(stream, originalPos, compressionPos);

            return sourceContext;
        }

        /// <summary>
        /// Writes one node: a reserved header, then each property in the order GetProperties
        /// returns them, then the completed header. A null modelNode still gets a header with no
        /// properties, which is how null elements of NodeArray values are recorded.
        /// </summary>
        private void SerializeRecur(IModelNode parentNode, IModelNode modelNode, Stream stream, SourceContext sourceContext)
        {
            // A null stream writes nothing and skips the pre and post hooks.
            if (stream == null) { return; }

            using (var scope = sourceContext.NestedScope(modelNode))
            {
                // Called outside the try, so if it throws PostSerialization does not run; once
                // inside, PostSerialization runs even when writing fails.
                SerializerCommon.PreSerialization(modelNode, sourceContext);
                try
                {
                    var @params = modelNode == null ? null : modelNode.GetProperties(sourceContext.SourceCustomSelector);
                    // Dense writing applies to the node's own properties;
                    // isDenseSerializationParent records whether the node sits inside a
                    // fixed-structure parent, which the reader mirrors with
                    // isParentDenseSerialization.
                    var isDenseSerialization = modelNode is IFixedStructureModelNode;
                    var isDenseSerializationParent = parentNode != null && parentNode is IFixedStructureModelNode;
                    // Recorded before the reservation so SerializeModelNodeHeader, called after
                    // the content, receives where this node's header begins.
                    var posBeforeNodeHeader = stream.Position;
                    var key = modelNode == null ? null : modelNode.Key;

                    // The selector goes into the header only when the source context reports it
                    // changed; otherwise null is passed.
                    var customSelector = sourceContext.SourceCustomSelectorChanged ? sourceContext.SourceCustomSelector : null;

                    if (sourceContext.IsTracing) { sourceContext.Trace("{0}: {1} - Node header start.".FormatInvariant(stream.Position, modelNode == null ? null : modelNode.GetType().Name)); }
                    byte[] paramFormat;
                    int paramCount;
                    // paramFormat and paramCount are produced here, before any content is written,
                    // and are passed unchanged to SerializeModelNodeHeader.
                    var haveKeyContent = ReservePlaceForModelNodeHeader(@params, isDenseSerialization, isDenseSerializationParent, key, customSelector, out paramFormat, out paramCount, stream, sourceContext);
                    
                    if (sourceContext.IsTracing) { sourceContext.Trace("{0}: {1} - Node content start.".FormatInvariant(stream.Position, modelNode == null ? null : modelNode.GetType().Name)); }
                    if (@params != null)
                    {
                        foreach (var namedParam in @params)
                        {
                            // Checked per property before its bytes are written, so a failing
                            // property outside tracing aborts before any of its content reaches
                            // the stream.
                            AssertEnumIsMarkedModelRelevant(namedParam, sourceContext);
                            SerializeParamNodeContents(modelNode, namedParam, isDenseSerialization, stream, sourceContext);
                        }
                    }

                    // Runs after all child content, nested nodes included, has been written; the
                    // null flag is true only for a null modelNode.
                    SerializeModelNodeHeader(modelNode == null, isDenseSerialization, isDenseSerializationParent, key, customSelector, paramCount, posBeforeNodeHeader, haveKeyContent, paramFormat, stream);
                }
                finally
                {
                    SerializerCommon.PostSerialization(modelNode, sourceContext);
                }
            }
        }

        /// <summary>
        /// Non-dense layout per property: type, name or id, then for non-null values an optional
        /// quantizer type and the value. Dense layout keeps only the value bytes, and the reader
        /// takes everything else from its target property infos. A null value writes no value
        /// bytes; the reader relies on the null indication it takes from the node header.
        /// </summary>
        private void SerializeParamNodeContents(IModelNode parentNode, INamedProperty namedParam, bool isDenseSerialization, Stream stream, SourceContext sourceContext)
        {
            if (!isDenseSerialization)
            {
                if (sourceContext.IsTracing) { sourceContext.Trace("  {0}: {1} PropertyType: {2} {3}.".FormatInvariant(stream.Position, SerializerCommon.MaskNull(namedParam.Name), namedParam.PropertyType, namedParam.Id.HasValue ? "(1 byte for PropertyType and typically 1 byte for INamedProperty.Id)" : "(1 byte for Property type, INamedProperty.Name is serialized as string)")); }
                BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)namedParam.PropertyType, stream);
                BinaryValueTypeSerializer.StringOrIdValueToStream(namedParam.Name, namedParam.Id, stream);
            }

            var isNull = namedParam.Value == null;
            if (!isNull)
            {
                if (namedParam.PropertyType.IsValueProperty())
                {
                    if (sourceContext.IsTracing) { sourceContext.Trace("  {0}: {1} - Property value ({2}): {3}".FormatInvariant(stream.Position, SerializerCommon.MaskNull(namedParam.Name), namedParam.PropertyType, SerializerCommon.MaskNull(TextSerializer.ToInvariantString(namedParam.PropertyType, namedParam.Value))));  }
                    if (!isDenseSerialization && namedParam.PropertyType.IsQuantizedValue())
                    {
                        BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)GetQuantizerType(namedParam.Value), stream);
                    }

                    // With ConvertTimesToUtc set, the value is normalized first, e.g. a local
                    // 10:00 on a machine at UTC+2 is written as 08:00 UTC; values already of UTC
                    // kind stay unchanged.
                    if (namedParam.PropertyType == PropertyType.DateTime && sourceContext.SerializationParams.ConvertTimesToUtc)
                    {
                        var asDateTime = (DateTime)namedParam.Value;
                        SerializeValueParam(asDateTime.ToUniversalTime(), namedParam.PropertyType, false, stream);
                    }
                    else
                    {
                        SerializeValueParam(namedParam.Value, namedParam.PropertyType, false, stream);
                    }
                }
                else if (namedParam.PropertyType.IsValueArrayProperty())
                {
                    if (sourceContext.IsTracing) { sourceContext.Trace("  {0}: {1} - Property value ({2}): {3}".FormatInvariant(stream.Position, SerializerCommon.MaskNull(namedParam.Name), namedParam.PropertyType, SerializerCommon.MaskNull(TextSerializer.ToInvariantString(namedParam.PropertyType, namedParam.Value)))); }
                    if (!isDenseSerialization && namedParam.PropertyType.IsQuantizedArray())
                    {
                        BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)GetQuantizerType(namedParam.Value), stream);
                    }
                    SerializeValueArrayParam(namedParam.PropertyType, namedParam.Value, stream);
                }
                else if (namedParam.PropertyType == PropertyType.Node)
                {
                    // Child nodes are written recursively with this node as parent, so the child
                    // knows whether its container is fixed-structure.
                    SerializeRecur(parentNode, (IModelNode)namedParam.Value, stream, sourceContext);
                }
                else if (namedParam.PropertyType == PropertyType.NodeArray)
                {
                    // Thrown when the non-null value is not an Array; the element count is written
                    // first so the reader can size its list.
                    var valueParam = namedParam.Value as Array;
                    if (valueParam == null)
                    {
                        throw new ArgumentException("Binary serialization: Attempt to serialize a null NodeArray.");
                    }
                    BinaryValueTypeSerializer.VariableLengthEncodedIntToStream(valueParam.Length, stream);
                    for (int i = 0; i < valueParam.Length; i++)
                    {
                        var valueParamValue = valueParam.GetValue(i) as IModelNode;
                        // Elements that are not IModelNode, null ones included, are written as
                        // null nodes.
                        SerializeRecur(parentNode, valueParamValue, stream, sourceContext);
                    }
                }
                else
                {
                    throw new NotSupportedException("Unknown parameter type");
                }

            }
        }

        /// <summary>
        /// Asks the sanity assertion about each property. While tracing, failures are gathered into
        /// the context so the whole tree can still be written; otherwise the first failure throws.
        /// </summary>
        private void AssertEnumIsMarkedModelRelevant(INamedProperty namedParam, SourceContext sourceContext)
        {
            string failure;
            if (!_sanityAssertion.IsPropertySane(namedParam, out failure))
            {
                if (sourceContext.IsTracing) { sourceContext.AddMissingModelRelevantDeclaration(failure); }
                else { throw new ArgumentException(failure); }
            }
        }

        /// <summary>
        /// Applies one parsed node onto its target node. Dense nodes are decoded here by seeking
        /// back to ThisNodePosition, since their content carries no types and can only be read
        /// against the target's property infos; non-dense nodes use the properties already parsed.
        /// </summary>
        protected override void SetPropertiesRecur(Stream stream, IModelNode modelNode, SerializerCommon.ParsedNodeData deserializedNodeData, SerializerTargetContext targetContext)
        {
            if (modelNode == null)
            {
                // Nothing to do.
                return;
            }
            // The cast expects data produced by DeserializeRecur or DeserializeDenseRecur; any
            // other ParsedNodeData type raises InvalidCastException.
            var deserializedData = (BinaryParsedNodeData)deserializedNodeData;

            using (targetContext.NestedScope())
            {
                SerializerCommon.PreDeserialization(modelNode, deserializedData, targetContext);
                try
                {
                    var targetPropertyInfos = modelNode.GetPropertyInfos(targetContext.TargetCustomSelector);
                    if (targetPropertyInfos == null)
                    {
                        // Empty class, not modellable.
                        SetPropertiesNoInfo(stream, modelNode, deserializedData.DeserializedProps, targetContext);
                    }
                    else
                    {
                        if (deserializedData.IsParsedNodeDenseSerialization)
                        {
                            // Moves the stream back to just after this node's header, where its
                            // dense values start; afterwards the stream is left wherever those
                            // values end.
                            stream.Position = deserializedData.ThisNodePosition;
                            SetPropertiesDense(stream, modelNode, deserializedData.ParamHeader, targetPropertyInfos, targetContext);
                        }
                        else
                        {
                            SetProperties(stream, modelNode, deserializedData.DeserializedProps, targetPropertyInfos, targetContext);
                        }
                    }
                    SerializerCommon.PostDeserialization(modelNode, targetContext);
                }
                catch (Exception ex)
                {
                    // ExceptionalPostDeserialization decides whether the failure is absorbed; if
                    // it returns true the exception is swallowed and PostDeserialization is not
                    // called for this node.
                    if (!SerializerCommon.ExceptionalPostDeserialization(modelNode, targetContext, ex))
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the header, then parses and applies the body; the header's SerializerVersion goes
        /// into the target context, and the returned conflicts are whatever that context collected.
        /// </summary>
        private IConflictList DoDeserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            try
            {
                serializationHeader = DeserializeHeader(stream, assertFittingAppConstraints);
                var targetContext = new SerializerTargetContext(interpretCustomSelector, serializationHeader.SerializerVersion);
                if (serializationHeader.Compression == CompressionType.None)
                {
                    var root = DeserializeRecur(stream, false, targetContext);
                    SetPropertiesRecur(stream, modelNode, root, targetContext);
                }
                else
                {
                    using (MemoryStream tmpStream = new MemoryStream())
                    {
                        // Decompression fills a separate MemoryStream, and both phases use it,
                        // because the positions kept in the parsed data refer to decompressed
                        // offsets.
                        _compressionProvider.Decompress(stream, tmpStream);
                        tmpStream.Position = 0;
                        var root = DeserializeRecur(tmpStream, false, targetContext);
                        SetPropertiesRecur(tmpStream, modelNode, root, targetContext);
                    }
                }

                return targetContext.Conflicts;
            }
            catch (ModelFrameworkDeserializationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ModelFrameworkUnexpectedDataException(GetDefaultComparableHeaderData(base.AppIdentification, 48), ex);
            }
        }

        /// <summary>
        /// First phase: reads a node header and, for non-dense nodes, all its properties, turning
        /// child nodes into nested BinaryParsedNodeData instead of model objects. The result is
        /// later handed to SetPropertiesRecur.
        /// </summary>
        private BinaryParsedNodeData DeserializeRecur(Stream stream, bool isParentDenseSerialization, SerializerTargetContext targetContext)
        {
            long posOfFirstChildNode = 0;
            var deserializedNodeData = new BinaryParsedNodeData();
            DeserializeModelNodeHeader(isParentDenseSerialization, ref deserializedNodeData, ref posOfFirstChildNode, stream, targetContext);
            deserializedNodeData.ThisNodePosition = stream.Position;
            // Dense content cannot be parsed without target property infos, so parsing resumes at
            // posOfFirstChildNode as reported by the header, and the content is decoded later from
            // ThisNodePosition.
            if (deserializedNodeData.IsParsedNodeDenseSerialization)
            {
                stream.Position = posOfFirstChildNode;
                return deserializedNodeData;
            }

            var paramCount = CheckCountAgainstStream(deserializedNodeData.ParamCount, stream);
            var deserializedProps = new List<INamedProperty>(paramCount);
            for (var i = 0; i < paramCount; i++)
            {
                // propertyType is passed as null so each property's type and name or id are read
                // from the stream; property i's null state comes from the header at index i.
                deserializedProps.Add(DeserializeParamNodeContents(stream, null, GetParamIsNullIndicationFromHeader(deserializedNodeData.ParamHeader, i), false, targetContext));
            }

            deserializedNodeData.DeserializedProps = deserializedProps;
            return deserializedNodeData;
        }

        /// <summary>
        /// Mirrors the non-dense write order: when propertyType is null it reads the type and the
        /// name or id, then the quantizer type if the type is quantized, then the value. When
        /// isNulled is true no value or quantizer bytes are read, which matches the writer, which
        /// writes none for null values.
        /// </summary>
        private INamedProperty DeserializeParamNodeContents(Stream stream, PropertyType? propertyType, bool isNulled, bool isParentDenseSerialization, SerializerTargetContext targetContext)
        {
            string namedPropertyName = null;

            int? namedPropertyId = null;
            if (!propertyType.HasValue)
            {
                propertyType = (PropertyType)BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
                namedPropertyId = BinaryValueTypeSerializer.StringOrIdValueFromStream(stream, out namedPropertyName);
            }

            IProperty deserializedProp;
            if (isNulled)
            {
                deserializedProp = new Norlebex.ModelFramework.Services.Internal.Property { PropertyType = propertyType.Value, Value = null };
            }
            else if (propertyType.Value.IsValueProperty())
            {
                QuantizerType type = QuantizerType.None;
                if (propertyType.Value.IsQuantizedValue())
                {
                    // The stored integer is turned back into a QuantizerType;
                    // SerializeParamNodeContents writes it from GetQuantizerType only in non-dense
                    // mode.
                    type = ValueExtractor.GetValue<QuantizerType>((object)BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream));
                }
                deserializedProp = DeserializeValueParam(stream, propertyType.Value, type, false);
            }
            else if (propertyType.Value.IsValueArrayProperty())
            {
                QuantizerType type = QuantizerType.None;
                if (propertyType.Value.IsQuantizedArray())
                {
                    type = ValueExtractor.GetValue<QuantizerType>((object)BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream));
                }
                deserializedProp = DeserializeValueArrayParam(stream, propertyType.Value, type);
            }
            else if (propertyType == PropertyType.Node)
            {
                // Child nodes stay as parsed data here and become model objects only when the
                // second phase applies them.
                deserializedProp = new Norlebex.ModelFramework.Services.Internal.Property { PropertyType = propertyType.Value, Value = DeserializeChildParam(isParentDenseSerialization, stream, targetContext) };
            }
            else if (propertyType == PropertyType.NodeArray)
            {
                // The count is validated before allocating, e.g. a count of 1,000,000 with 20
                // bytes left throws instead of allocating a huge list.
                var paramCount = CheckCountAgainstStream(BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream), stream);
                var deserializedValueParam = new List<SerializerCommon.ParsedNodeData>(paramCount);
                for (var i = 0; i < paramCount; i++)
                {
                    deserializedValueParam.Add(DeserializeChildParam(isParentDenseSerialization, stream, targetContext));
                }
                deserializedProp = new Norlebex.ModelFramework.Services.Internal.Property { PropertyType = propertyType.Value, Value = deserializedValueParam.ToArray() };
            }
            else
            {
                throw new NotSupportedException("Unknown parameter type");
            }

            // Name and Id stay null when the caller supplies propertyType, since nothing was read
            // from the stream for them.
            return new Norlebex.ModelFramework.Services.Internal.NamedProperty { Name = namedPropertyName, Id = namedPropertyId, Value = deserializedProp.Value, PropertyType = deserializedProp.PropertyType };
        }

        /// <summary>
        /// Rejects negative counts and counts larger than the bytes left, e.g. a count of 5 at
        /// Position 98 of a 100-byte stream throws, while a count of 2 passes. The stream must
        /// support Length.
        /// </summary>
        private static int CheckCountAgainstStream(int count, Stream stream)
        {
            // Every serialized element occupies at least one byte of the remaining stream.
            if (count < 0 || count > stream.Length - stream.Position)
            {
                throw new InvalidDataException("Binary serialization: Element count exceeds the remaining stream data.");
            }
            return count;
        }

        private SerializerCommon.ParsedNodeData DeserializeChildParam(bool isParentDenseSerialization, Stream stream, SerializerTargetContext targetContext)
        {
            // Node and node array elements share DeserializeRecur, so every child gets the same
            // header parsing.
            return DeserializeRecur(stream, isParentDenseSerialization, targetContext);
        }

        /// <summary>
        /// Walks the target's property infos in order, and index i selects the null indication, so
        /// dense header indices follow the target's property order, unselected properties included.
        /// Unselected properties read no bytes and are reset to their configured default.
        /// </summary>
        private void SetPropertiesDense(Stream stream, IModelNode modelNode, byte[] paramHeader, IList<SelectedPropertyInfo> propertyInfos, SerializerTargetContext targetContext)
        {
            var propertyInfosList = propertyInfos;
            for (var i = 0; i < propertyInfosList.Count; ++i)
            {
                SelectedPropertyInfo selectedPropertyInfo = propertyInfosList[i];
                if (selectedPropertyInfo.IsSelected)
                {
                    var namedProperty = DeserializePropertyDense(stream, modelNode, selectedPropertyInfo.PropertyInfo, GetParamIsNullIndicationFromHeader(paramHeader, i), targetContext);
                    modelNode.SetProperty(namedProperty);
                }
                else
                {
                    var retractToDefaultProp = ConfigurationHelper.GetNamedPropertyDefault(selectedPropertyInfo.PropertyInfo, modelNode, targetContext);
                    SetParamNodeContents(retractToDefaultProp, selectedPropertyInfo, modelNode, targetContext, stream);
                }
            }
        }

        /// <summary>
        /// Reads a dense property using only the target's declaration: type, quantizer, name and id
        /// all come from targetPropertyInfo, since the writer stored none of them in dense mode.
        /// </summary>
        private INamedProperty DeserializePropertyDense(Stream stream, IModelNode parentNode, IPropertyInfo targetPropertyInfo, bool isNulled, SerializerTargetContext targetContext)
        {

            IProperty deserializedProp;
            PropertyType propertyType = targetPropertyInfo.PropertyType;
            if (isNulled)
            {
                deserializedProp = new Norlebex.ModelFramework.Services.Internal.Property { PropertyType = propertyType, Value = null };
            }
            else if (propertyType.IsValueProperty())
            {
                // Value property infos are expected to implement IScalarValuePropertyInfo;
                // otherwise the cast throws, and DoDeserialize wraps the exception.
                var quantizer = ((IScalarValuePropertyInfo)targetPropertyInfo).Quantizer;
                deserializedProp = DeserializeValueParam(stream, propertyType, quantizer, false);
            }
            else if (propertyType.IsValueArrayProperty())
            {
                var quantizer = ((IArrayValuePropertyInfo)targetPropertyInfo).Quantizer;
                deserializedProp = DeserializeValueArrayParam(stream, propertyType, quantizer);
            }
            else if (propertyType == PropertyType.Node)
            {
                // Unlike the non-dense path, nested nodes are created and filled at once, because
                // dense content is read in a single pass at the current position.
                deserializedProp = new Norlebex.ModelFramework.Services.Internal.Property { PropertyType = propertyType, Value = DeserializeDenseRecur(stream, parentNode, targetPropertyInfo, targetContext) };
            }
            else if (propertyType == PropertyType.NodeArray)
            {
                var paramCount = CheckCountAgainstStream(BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream), stream);
                var deserializedValueParam = new List<IModelNode>(paramCount);
                for (var i = 0; i < paramCount; i++)
                {
                    // Every element is a full node read in place and created through the same
                    // target property info.
                    deserializedValueParam.Add(DeserializeDenseRecur(stream, parentNode, targetPropertyInfo, targetContext));
                }
                deserializedProp = new Norlebex.ModelFramework.Services.Internal.Property { PropertyType = propertyType, Value = deserializedValueParam.ToArray() };
            }
            else
            {
                throw new NotSupportedException("Unknown property type '{0}'.".FormatInvariant(propertyType));
            }

            return new Norlebex.ModelFramework.Services.Internal.NamedProperty { Name = targetPropertyInfo.Name, Id = targetPropertyInfo.Id, Value = deserializedProp.Value, PropertyType = deserializedProp.PropertyType };
        }

        /// <summary>
        /// Reads a child node in place under a dense parent: its header, then either its own dense
        /// values or its parsed properties, which are applied through SetPropertiesRecur. A null
        /// header yields null and creates no child.
        /// </summary>
        private IModelNode DeserializeDenseRecur(Stream stream, IModelNode parentNode, IPropertyInfo targetPropertyInfo, SerializerTargetContext targetContext)
        {
            long posOfFirstChildNode = 0;
            var deserializedNodeData = new BinaryParsedNodeData();
            DeserializeModelNodeHeader(true, ref deserializedNodeData, ref posOfFirstChildNode, stream, targetContext);

            IModelNode modelNode = null;
            if (!deserializedNodeData.IsNull)
            {
                // The parent creates the child from the target declaration's name and id plus the
                // stored key.
                modelNode = CreateChildDense(parentNode, deserializedNodeData.KeyProperty, targetPropertyInfo);
                using (targetContext.NestedScope())
                {
                    SerializerCommon.PreDeserialization(modelNode, deserializedNodeData, targetContext);
                    try
                    {
                        if (deserializedNodeData.IsParsedNodeDenseSerialization)
                        {
                            var targetPropertyInfos = modelNode.GetPropertyInfos(targetContext.TargetCustomSelector);
                            // A child without property infos has no dense values read.
                            if (targetPropertyInfos != null)
                            {
                                SetPropertiesDense(stream, modelNode, deserializedNodeData.ParamHeader, targetPropertyInfos, targetContext);
                            }
                        }
                        else
                        {
                            var paramCount = CheckCountAgainstStream(deserializedNodeData.ParamCount, stream);
                            var deserializedProps = new List<INamedProperty>(paramCount);
                            for (var i = 0; i < paramCount; i++)
                            {
                                deserializedProps.Add(DeserializeParamNodeContents(stream, null, GetParamIsNullIndicationFromHeader(deserializedNodeData.ParamHeader, i), false, targetContext));
                            }

                            deserializedNodeData.DeserializedProps = deserializedProps;
                            // SetPropertiesRecur opens its own scope and runs the pre and post
                            // hooks again for this same node, inside the ones opened here.
                            SetPropertiesRecur(stream, modelNode, deserializedNodeData, targetContext);
                        }
                        SerializerCommon.PostDeserialization(modelNode, targetContext);
                    }
                    catch (Exception ex)
                    {
                        if (!SerializerCommon.ExceptionalPostDeserialization(modelNode, targetContext, ex))
                        {
                            throw;
                        }
                    }
                }
            }

            return modelNode;
        }

        /// <summary>
        /// Creates a child through parentNode.CreateChild and requires KeyCompatibility.Full;
        /// anything less throws ArgumentException.
        /// </summary>
        private static IModelNode CreateChildDense(IModelNode parentNode, Key keyProperty, IPropertyInfo targetPropertyInfo)
        {
            ModelFrameworkGuard.ArgumentNotNull(targetPropertyInfo, "targetPropertyInfo");
            IKey key = keyProperty;
            KeyCompatibility keyCompatibility;
            var child = parentNode.CreateChild(targetPropertyInfo.Name, targetPropertyInfo.Id, key, out keyCompatibility);
            if (keyCompatibility != KeyCompatibility.Full)
            {
                // In dense streams the names may differ, but the ordinal indexes are assumed to match up, hence the keys are compatible.
                throw new ArgumentException("While deserilalizing dense streams, we assume full key compatibility.");
            }
            return child;
        }
    }
}
