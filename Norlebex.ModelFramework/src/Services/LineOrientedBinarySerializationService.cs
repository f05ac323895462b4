using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Exceptions;
using Norlebex.ModelFramework.Services.Internal;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Line Oriented Binary Serialization Service
    /// </summary>
    public class LineOrientedBinarySerializationService : BinarySerializerCommon, ILineOrientedBinarySerializationService
    {
        /// <summary>
        /// CR and LF separate lines in the output, so they must never appear raw inside the data;
        /// the three stuffing bytes below hide them. A raw CR becomes 0xAB 0xAC, a raw LF becomes
        /// 0xAB 0xAD, and a raw 0xAB is doubled to 0xAB 0xAB.
        /// </summary>
        private const byte CR = 13;
        private const byte LF = 10;
        /// <summary>
        /// Raw 0xAC and 0xAD bytes pass through without escaping: every raw escape byte is doubled,
        /// so the decoder meets 0xAC or 0xAD as a code only directly after a single 0xAB.
        /// </summary>
        private const byte StuffingEscape = 0xAB;
        private const byte StuffedCR = 0xAC;
        private const byte StuffedLF = 0xAD;
        /// <summary>
        /// These characters build the enum text forms. ':' ends the type name, '=' separates a
        /// value name from its integer id, and ',' separates the elements of an enum array, as in
        /// "Color:Red=1,Blue=3".
        /// </summary>
        private const char EnumArraySeparator = ',';
        private const char EnumTypeSeparator = ':';
        private const char EnumValueSeparator = '=';

        /// <summary>
        /// Active line oriented binary serializer version
        /// </summary>
        protected const byte ActiveLineOrientedBinarySerializerVersion = 32;

        /// <summary>
        /// Latest active line oriented binary serializer version
        /// </summary>
        protected const byte LatestActiveLineOrientedBinarySerializerVersion = 32;

        /// <summary>
        /// Split needs char arrays. EnumSeparators splits one element on ':' and '=' at once, so
        /// "Color:Red=1" yields three parts and "Red=1" yields two.
        /// </summary>
        private static readonly char[] EnumArraySeparators = new[] { EnumArraySeparator };
        private static readonly char[] EnumTypeSeparators = new[] { EnumTypeSeparator };
        private static readonly char[] EnumSeparators = new[] { EnumTypeSeparator, EnumValueSeparator };
        /// <summary>
        /// Compression provider
        /// </summary>
        private readonly ICompressionProvider _compressionProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="compressionProvider"></param>
        /// <param name="appIdentification"></param>
        public LineOrientedBinarySerializationService(ICompressionProvider compressionProvider, IAppIdentification appIdentification)
            : base(appIdentification)
        {
            // The provider is used only when the parameters or the read header ask for a
            // compression type other than None.
            _compressionProvider = compressionProvider.ArgumentNotNull("compressionProvider");
        }
        
        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="modelNode"></param>
        /// <param name="stream"></param>
        /// <param name="serializationParams"></param>
        public void Serialize(IModelNode modelNode, Stream stream, BinarySerializationParams serializationParams)
        {
            modelNode.ArgumentNotNull("modelNode");
            stream.ArgumentNotNull("stream");
            serializationParams.ArgumentNotNull("serializationParams");
            serializationParams.Selector.ArgumentNotNull("serializationParams.Selector");
            // The caller's stream receives the output directly. With compression off, each
            // fragment is stuffed in place by seeking back, reading and overwriting, so the stream
            // must support Position, Length and Read as well as Write.
            DoSerialize(modelNode, serializationParams, stream);
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="modelNode"></param>
        /// <param name="serializationParams"></param>
        /// <returns>byte-array</returns>
        public byte[] Serialize(IModelNode modelNode, BinarySerializationParams serializationParams)
        {
            modelNode.ArgumentNotNull("modelNode");
            serializationParams.ArgumentNotNull("serializationParams");
            serializationParams.Selector.ArgumentNotNull("serializationParams.Selector");
            // A MemoryStream is growable, readable and seekable, which in-place stuffing needs.
            // ToArray copies the whole content regardless of the current position.
            using (var stream = new MemoryStream())
            {
                DoSerialize(modelNode, serializationParams, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="modelNode"></param>
        /// <param name="data"></param>
        /// <param name="interpretCustomSelector"></param>
        /// <param name="assertFittingAppConstraints"></param>
        /// <param name="serializationHeader"> </param>
        /// <returns>The conflict-list.</returns>
        public IConflictList Deserialize(IModelNode modelNode, byte[] data, InterpretCustomSelector interpretCustomSelector,
            bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            data.ArgumentNotNull("data");
            modelNode.ArgumentNotNull("modelNode");
            interpretCustomSelector.ArgumentNotNull("interpretCustomSelector");
            // The array is wrapped in a MemoryStream so that DoDeserialize can move Position past
            // the CRLF that follows the header.
            using (var stream = new MemoryStream(data))
            {
                return DoDeserialize(modelNode, stream, interpretCustomSelector, assertFittingAppConstraints, out serializationHeader);
            }
        }

        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="modelNode"></param>
        /// <param name="stream"></param>
        /// <param name="interpretCustomSelector"></param>
        /// <param name="assertFittingAppConstraints"></param>
        /// <param name="serializationHeader"> </param>
        /// <returns>The conflict-list.</returns>
        public IConflictList Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, 
            bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            stream.ArgumentNotNull("stream");
            modelNode.ArgumentNotNull("modelNode");
            interpretCustomSelector.ArgumentNotNull("interpretCustomSelector");
            // Reading starts at the stream's current position. DoDeserialize adjusts Position to
            // skip the CRLF after the header, so the stream must be seekable.
            return DoDeserialize(modelNode, stream, interpretCustomSelector, assertFittingAppConstraints, out serializationHeader);
        }

        /// <summary>
        /// NewNodeHeaderMap
        /// </summary>
        /// <returns>int[,]</returns>
        protected override int[,] NewNodeHeaderMap()
        {
            // Each row holds a value, a shift and a mask: the value is masked, shifted left and
            // ORed into one integer. Flags take 6 bits, with 0x01 never set and 0x02 to 0x20 used
            // by the five flags. The parameter count takes 18 bits, at most 262143, and the top
            // byte stays empty.
            return new[,] 
            {
                // value, bitshift, mask
                { 0,      0,        0x3F },    // bits 0 to 5: flags (isNull, hasSelector, hasKey, hasNoKey, hasNullabilityBitField)
                { 0,      6,        0x3FFFF }, // bits 6 to 23: parameter count
                { 0,      24,       0xFF },    // bits 24 to 31: unused
            };
        }

        /// <summary>
        /// CalcNodeHeaderByteCount
        /// </summary>
        /// <param name="isDenseSerialization"></param>
        /// <param name="isParentDenseSerialization"></param>
        /// <param name="paramHeaderDiffersFromZero"></param>
        /// <returns></returns>
        protected override int CalcNodeHeaderByteCount(bool isDenseSerialization, bool isParentDenseSerialization, bool paramHeaderDiffersFromZero)
        {
            // The size is always three bytes, which holds the 6 flag bits and the 18 count bits.
            // The unused top byte of the map is never written, and none of the arguments changes
            // the size.
            return 3;
        }

        /// <summary>
        /// SetPropertiesRecur
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="modelNode"></param>
        /// <param name="deserializedNodeData"></param>
        /// <param name="targetContext"></param>
        protected override void SetPropertiesRecur(Stream stream, IModelNode modelNode, ParsedNodeData deserializedNodeData, SerializerTargetContext targetContext)
        {
            // A null target leaves the parsed data unused; nothing is set and no hooks run.
            if (modelNode == null)
            {
                return;
            }
            // The cast expects data built by DeserializeRecur in this class, which always creates
            // BinaryParsedNodeData. Any other ParsedNodeData type fails here with
            // InvalidCastException.
            var deserializedLineNodeData = (BinaryParsedNodeData)deserializedNodeData;
            // The scope is disposed after the hooks and the exception handling below, even when
            // the exception is rethrown.
            using (targetContext.NestedScope())
            {
                PreDeserialization(modelNode, deserializedLineNodeData, targetContext);
                try
                {
                    // Property infos are requested with the target custom selector. When none come
                    // back, the parsed properties go through SetPropertiesNoInfo instead of
                    // SetProperties.
                    var paramInfos = modelNode.GetPropertyInfos(targetContext.TargetCustomSelector);
                    if (paramInfos == null)
                    {
                        SetPropertiesNoInfo(stream, modelNode, deserializedLineNodeData.DeserializedProps, targetContext);
                    }
                    else
                    {
                        SetProperties(stream, modelNode, deserializedLineNodeData.DeserializedProps, paramInfos, targetContext);
                    }
                    // PostDeserialization runs only when setting the properties succeeded; on
                    // failure ExceptionalPostDeserialization runs instead.
                    PostDeserialization(modelNode, targetContext);
                }
                catch (Exception ex)
                {
                    // When the hook returns true, the exception is swallowed and deserialization
                    // carries on with the next node. Otherwise the bare throw rethrows it with its
                    // original stack trace.
                    if (!ExceptionalPostDeserialization(modelNode, targetContext, ex))
                    {
                        throw;
                    }
                }
            }
        }
        
        /// <summary>
        /// DoSerialize 
        /// </summary>
        /// <param name="modelNode"></param>
        /// <param name="serializationParams"></param>
        /// <param name="stream"></param>
        private void DoSerialize(IModelNode modelNode, BinarySerializationParams serializationParams, Stream stream)
        {
            // The source context carries the parameters and the custom-selector state through the
            // recursive walk.
            var sourceContext = new SourceContext(serializationParams);
            long dataLengthPos;
            // The base writes the file header and reports where the payload starts and where a
            // length slot lies. Both positions are handed back to FinalizeBinarySerializeHeader
            // once the payload is complete.
            long dataStartPos = BinarySerializeHeader(stream, sourceContext, out dataLengthPos);
            // This CRLF ends the header line. DoDeserialize steps over exactly these two bytes
            // after reading the header.
            stream.WriteByte(CR);
            stream.WriteByte(LF);
            if (serializationParams.Compression == CompressionType.None)
            {
                // Without compression, the stuffed node lines go straight into the target stream
                // after the header.
                SerializeRecur(modelNode, stream, sourceContext);
            }
            else
            {
                // With compression, the whole stuffed tree is built in memory, rewound and
                // compressed into the target stream. Line breaks and escapes therefore exist only
                // in the uncompressed form, and the compressed bytes may contain raw CR or LF.
                using (var uncompressedData = new MemoryStream())
                {
                    SerializeRecur(modelNode, uncompressedData, sourceContext);
                    uncompressedData.Position = 0;
                    _compressionProvider.Compress(serializationParams.Compression, uncompressedData, stream);
                }
            }
            // This runs after the payload in both branches, so at this point the stream position
            // is the end of the raw or compressed data.
            FinalizeBinarySerializeHeader(stream, dataStartPos, dataLengthPos);
        }

        /// <summary>
        /// SerializeRecur
        /// </summary>
        /// <param name="modelNode"></param>
        /// <param name="stream"></param>
        /// <param name="sourceContext"></param>
        private void SerializeRecur(IModelNode modelNode, Stream stream, SourceContext sourceContext)
        {
            if (stream == null)
            {
                return;
            }
            // A scope is opened for every node, a null one included. PostSerialization in the
            // finally block runs even when writing fails.
            using (sourceContext.NestedScope(modelNode))
            {
                PreSerialization(modelNode, sourceContext);
                try
                {
                    // A null node still produces a header line. It carries the isNull and hasNoKey
                    // flags and zero parameters.
                    var namedParams = modelNode == null
                        ? null 
                        : modelNode.GetProperties(sourceContext.SourceCustomSelector);
                    var modelNodeKey = modelNode == null 
                        ? null 
                        : modelNode.Key;
                    var selectorToDump = sourceContext.SourceCustomSelectorChanged ? sourceContext.SourceCustomSelector : null; // in case of not-changed serialization we always dump the initial-hint only
                    // Remembering the start lets the header bytes be stuffed and closed as one
                    // line right after they are written.
                    var modelNodeHeaderPos = stream.Position;
                    WriteModelNodeHeader(modelNode == null, namedParams, modelNodeKey, selectorToDump, stream);
                    CharacterStuffingEncodeLine(stream, modelNodeHeaderPos);
                    if (namedParams != null)
                    {
                        // Infos are fetched once per node, and each property is matched to its
                        // info by name below.
                        var paramInfos = modelNode.GetPropertyInfos(sourceContext.SourceCustomSelector);
                        foreach (var namedParam in namedParams)
                        {
                            SelectedPropertyInfo propertyInfo = null;
                            if (paramInfos != null)
                            {
                                var propertyName = namedParam.Name;
                                // This is a linear search by property name in which the first
                                // match wins. A property without a match is serialized with a null
                                // info.
                                propertyInfo = paramInfos.FirstOrDefault(propInfo => propInfo != null
                                                                          && propInfo.PropertyInfo != null
                                                                          && propInfo.PropertyInfo.Name == propertyName);
                            }
                            // Parameters are written in the order GetProperties yields them. That
                            // order must match the one used for the null bits in the header,
                            // because the reader pairs bit i with the i-th parameter.
                            SerializeParamNodeContents(namedParam, propertyInfo == null ? null : propertyInfo.PropertyInfo, stream, sourceContext);
                        }
                    }
                }
                finally
                {
                    PostSerialization(modelNode, sourceContext);
                }
            }
        }

        /// <summary>
        /// WriteModelNodeHeader
        /// </summary>
        /// <param name="modelNodeIsNull"></param>
        /// <param name="paramNodes"></param>
        /// <param name="key"></param>
        /// <param name="customSelector"></param>
        /// <param name="stream"></param>
        private void WriteModelNodeHeader(bool modelNodeIsNull, IEnumerable<INamedProperty> paramNodes, IKey key, ICustomSelector customSelector, Stream stream)
        {
            // The sequence is enumerated here once for the count and once for the null bits, and
            // the caller enumerates it again when writing the parameters.
            var paramCount = paramNodes == null ? 0 : paramNodes.Count();
            // One bit per parameter, rounded up to whole bytes: 1 to 8 parameters need one byte, 9
            // parameters need two, and zero parameters need no bitmap.
            var paramIsNulleds = paramCount > 0 ? new byte[(paramCount - 1) / 8 + 1] : null;
            var paramIndex = 0;
            var hasParamNulled = false;
            if (paramNodes != null)
            {
                foreach (var namedParam in paramNodes)
                {
                    // Bit positions follow enumeration order, so bit i describes the i-th
                    // parameter written after the header.
                    SetParamIsNulledIndicationInHeader(paramIsNulleds, paramIndex++, namedParam.Value == null);
                    hasParamNulled = hasParamNulled || namedParam.Value == null;
                }
            }

            // A fresh map is needed on each call because its value column is overwritten and then
            // shifted in place below.
            var headerMap = NewNodeHeaderMap();
            headerMap[0, 0] = 0;
            // The five flags use bits 1 to 5. For example, a non-null node with a non-empty key,
            // no selector and one null parameter gets 0x08 | 0x20 = 0x28.
            if (modelNodeIsNull) { headerMap[0, 0] |= 0x02; }       // isNull
            if (customSelector != null) { headerMap[0, 0] |= 0x04; } // hasSelector
            // A null key sets only hasNoKey. A non-null key that IsNullOrEmpty reports as empty
            // sets neither flag. Any other key sets only hasKey.
            if (!IsNullOrEmpty(key)) { headerMap[0, 0] |= 0x08; }    // hasKey
            if (key == null) { headerMap[0, 0] |= 0x10; }            // hasNoKey
            if (hasParamNulled) { headerMap[0, 0] |= 0x20; }         // hasNullabilityBitField

            
            // The count is stored unmasked here. The loop below masks it to 18 bits, which is why
            // oversized counts are rejected further down.
            headerMap[1, 0] = (paramCount);

            var byteValue = 0;
            // Example: flags 0x28 and two parameters give 0x28 | (2 << 6) = 0xA8, so the three
            // header bytes are A8 00 00. A null-key node with five parameters gives 0x10 | 0x140 =
            // 0x150, written as 50 01 00.
            for (var i = 0; i < headerMap.GetLength(0); i++)
            {
                headerMap[i, 0] &= headerMap[i, 2];
                headerMap[i, 0] <<= headerMap[i, 1];
                byteValue |= headerMap[i, 0];
            }
            
            var headerByteCount = CalcNodeHeaderByteCount(false, false, hasParamNulled);
            
            
            // The first byte carries the flags and the low two bits of the count. The remaining
            // bytes follow low byte first.
            BinaryValueTypeSerializer.ByteValueToStream((byte)(byteValue & 0xFF), stream);
            // The check uses the raw count, because above 262143 the mask has already dropped high
            // bits. The first header byte is already in the stream when this throws.
            if (headerByteCount > 1 && paramCount > headerMap[1, 2])
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "An IModelNode cannot have more than {0} properties.", headerMap[1, 2]));
            }
            for (var i = 1; i < headerByteCount; i++)
            {
                byteValue >>= 8;
                BinaryValueTypeSerializer.ByteValueToStream((byte)(byteValue & 0xFF), stream);
            }
            // Optional parts follow the fixed bytes in a fixed order: key, then selector, then
            // null bitmap. Each is present only when its flag is set, which tells the reader what
            // to expect.
            if (!IsNullOrEmpty(key))
            {
                SerializeKey(key, stream);
            }

            if (customSelector != null)
            {
                SerializeModelHint(customSelector, stream);
            }

            // The bitmap is written only when some parameter is null; otherwise no bitmap bytes
            // follow the header.
            if (hasParamNulled && paramIsNulleds != null)
            {
                for (var i = 0; i < paramIsNulleds.Length; i++)
                {
                    BinaryValueTypeSerializer.ByteValueToStream(paramIsNulleds[i], stream);
                }
            }
        }

        /// <summary>
        /// SerializeKey
        /// </summary>
        /// <param name="key"></param>
        /// <param name="stream"></param>
        protected override void SerializeKey(IKey key, Stream stream)
        {
            // After the base encoding, a key whose type is not None also carries its ToString
            // text. DeserializeKey reads that extra string under the same condition, so the two
            // checks must stay in step.
            base.SerializeKey(key, stream);
            if (key.PropertyType != PropertyType.None)
            {
                BinaryValueTypeSerializer.StringValueToStream(key.ToString(), stream);
            }
        }

        /// <summary>
        /// SerializeParamNodeContents
        /// </summary>
        /// <param name="namedParam"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="stream"></param>
        /// <param name="sourceContext"></param>
        private void SerializeParamNodeContents(INamedProperty namedParam, IPropertyInfo propertyInfo, Stream stream, SourceContext sourceContext)
        {
            // ReSharper disable RedundantNameQualifier
            SerializeParamTypeIdAndName(namedParam, stream);
            // Type, id and name come first for every parameter. A null value writes nothing more,
            // because the reader learns from the header bitmap that no value follows.
            if (namedParam.Value != null)
            {
                if (namedParam.PropertyType.IsValueProperty())
                {
                    // The value bytes from the returned start position are stuffed and closed with
                    // CRLF. Each value thus ends the line that began with its stuffed type, id and
                    // name prefix.
                    long lengthIndicatorsStartPos = SerializeValueParam(namedParam, propertyInfo, stream, sourceContext);
                    CharacterStuffingEncodeLine(stream, lengthIndicatorsStartPos);
                }
                else if (namedParam.PropertyType.IsValueArrayProperty())
                {
                    long lengthIndicatorsStartPos = SerializeValueArrayParam(namedParam, propertyInfo, stream);
                    CharacterStuffingEncodeLine(stream, lengthIndicatorsStartPos);
                }
                else if (namedParam.PropertyType == PropertyType.Node)
                {
                    // A nested node follows directly, with its header starting right after the
                    // unterminated type, id and name bytes.
                    SerializeRecur((IModelNode)namedParam.Value, stream, sourceContext);
                }
                else if (namedParam.PropertyType == PropertyType.NodeArray)
                {
                    // Null values never reach this point, so this check fails only when the value
                    // is not an array.
                    var paramValueNodeArray = namedParam.Value as System.Array;
                    if (paramValueNodeArray == null)
                    {
                        throw new ArgumentException("Binary serialization: Attempt to serialize a null NodeArray.");
                    }
                    // The element count is stuffed but not line-terminated; each element then
                    // writes its own header line.
                    var lengthIndicatorsStartPos = stream.Position; 
                    BinaryValueTypeSerializer.VariableLengthEncodedIntToStream(paramValueNodeArray.Length, stream);
                    CharacterStuffingEncode(stream, lengthIndicatorsStartPos);
                    // ReSharper disable ForCanBeConvertedToForeach:
                    var arrayLength = paramValueNodeArray.Length;
                    for (var i = 0; i < arrayLength; i++)
                    // ReSharper restore ForCanBeConvertedToForeach:
                    {
                        // An element that is null, or is not an IModelNode, is written as a null
                        // node header. The reader therefore still finds one header for each
                        // counted element.
                        var paramValueInArray = paramValueNodeArray.GetValue(i) as IModelNode;
                        SerializeRecur(paramValueInArray, stream, sourceContext);
                    }
                }
                else
                {
                    throw new NotSupportedException("Unknown parameter type");
                }
            }
            // ReSharper restore RedundantNameQualifier
        }

        /// <summary>
        /// SerializeValueArrayParam
        /// </summary>
        /// <param name="namedParam"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="stream"></param>
        /// <returns>long</returns>
        private static long SerializeValueArrayParam(INamedProperty namedParam, IPropertyInfo propertyInfo, Stream stream)
        {
            // The returned position also covers the quantizer prefix, so the caller stuffs the
            // prefix and the values together.
            var lengthIndicatorsStartPos = stream.Position;
            // Quantized arrays are prefixed with the quantizer type as a variable-length int.
            // DeserializeValueArrayProperty reads it back before the values under the same test.
            if (namedParam.PropertyType.IsQuantizedArray())
            {
                BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)GetQuantizerType(namedParam.Value), stream);
            }

            switch (namedParam.PropertyType)
            {
                // Enum arrays are written as one invariant string instead of going through the
                // base array encoder.
                case PropertyType.EnumArray:
                case PropertyType.ClrEnumArray:
                    SerializeEnumArrayValueParam(namedParam, propertyInfo, stream);
                    break;
                default:
                    SerializeValueArrayParam(namedParam.PropertyType, namedParam.Value, stream);
                    break;
            }
            return lengthIndicatorsStartPos;
        }

        /// <summary>
        /// SerializeValueParam
        /// </summary>
        /// <param name="namedParam"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="stream"></param>
        /// <param name="sourceContext"></param>
        /// <returns>long</returns>
        private static long SerializeValueParam(INamedProperty namedParam, IPropertyInfo propertyInfo, Stream stream,
                                                 SourceContext sourceContext)
        {
            // The layout matches the array case: an optional quantizer prefix, then the value, all
            // stuffed by the caller from this position.
            var lengthIndicatorsStartPos = stream.Position;
            if (namedParam.PropertyType.IsQuantizedValue())
            {
                BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)GetQuantizerType(namedParam.Value), stream);
            }

            switch (namedParam.PropertyType)
            {
                case PropertyType.Enum:
                case PropertyType.ClrEnum:
                    SerializeEnumValueParam(namedParam, propertyInfo, stream);
                    break;
                case PropertyType.DateTime:
                    var dateTime = namedParam.Value;
                    // With ConvertTimesToUtc set, the value is converted with ToUniversalTime
                    // before writing, which treats a value of Unspecified kind as local time.
                    // Otherwise the value is written as held.
                    if (dateTime != null && sourceContext.SerializationParams.ConvertTimesToUtc)
                    {
                        var dateTimeValue = (DateTime)dateTime;
                        SerializeValueParam(dateTimeValue.ToUniversalTime(), namedParam.PropertyType, false, stream);
                    }
                    else
                    {
                        SerializeValueParam(namedParam.Value, namedParam.PropertyType, false, stream);
                    }
                    break;
                default:
                    SerializeValueParam(namedParam.Value, namedParam.PropertyType, false, stream);
                    break;
            }
            return lengthIndicatorsStartPos;
        }

        /// <summary>
        /// SerializeParamTypeIdAndName
        /// </summary>
        /// <param name="namedParam"></param>
        /// <param name="stream"></param>
        private static void SerializeParamTypeIdAndName(INamedProperty namedParam, Stream stream)
        {

            // Example: id 4 is stored as 5, and a missing id is stored as 0, so stored ids are
            // shifted up by one to keep 0 free for null.
            var lengthIndicatorsStartPos = stream.Position;
            BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)namedParam.PropertyType, stream);
            
            // ReSharper disable RedundantNameQualifier
            var id = namedParam.Id;
            // ReSharper restore RedundantNameQualifier

            if (id.HasValue)
            {
                BinaryValueTypeSerializer.VariableLengthEncodedIntToStream(id.Value + 1, stream);
            }
            else
            {
                // id == 0 indicates null
                BinaryValueTypeSerializer.VariableLengthEncodedIntToStream(0, stream);
            }
            
            BinaryValueTypeSerializer.StringValueToStream(namedParam.Name, stream);

            // The prefix is stuffed but gets no CRLF of its own. It shares a line with the value
            // that follows, or it precedes nested node output.
            CharacterStuffingEncode(stream, lengthIndicatorsStartPos);
        }

        /// <summary>
        /// SerializeEnumArrayValueParam
        /// </summary>
        /// <param name="namedProperty"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="stream"></param>
        private static void SerializeEnumArrayValueParam(INamedProperty namedProperty, IPropertyInfo propertyInfo, Stream stream)
        {
            // Builds "[Type:]name=id,name=id,...", with the type name at most once at the front;
            // the elements never repeat it.
            var res = new StringBuilder();
            string enumTypeName = null;
            // Type name priority: the CLR enum type from the property info first, then the name
            // stored on the property, then the runtime type of the first element if that type is
            // an enum.
            var clrEnumArrayValueInfo = propertyInfo as IClrEnumArrayValueInfo;
            if (clrEnumArrayValueInfo != null)
            {
                enumTypeName = clrEnumArrayValueInfo.EnumType.Name;
            }
            var value = namedProperty.Value;
            var enumArrayValue = namedProperty as INamedEnumArrayProperty;
            enumTypeName = enumTypeName ?? (enumArrayValue == null ? null : enumArrayValue.EnumTypeName);
            // Names stored on the property are matched by position, so this array must have at
            // least as many entries as the value has elements.
            var enumValueNames = enumArrayValue == null ? null : enumArrayValue.EnumValueNames;
            var valueCount = 0;
            // ReSharper disable UseMethodIsInstanceOfType
            foreach (var eachValue in value as System.Collections.IEnumerable)
            // ReSharper restore UseMethodIsInstanceOfType
            {
                // The type prefix is decided once, on the first element. An empty sequence writes
                // neither a prefix nor a separator.
                if (valueCount == 0)
                {
                    if (enumTypeName == null)
                    {
                        var eachValueType = eachValue.GetType();
                        if (eachValueType.IsEnum)
                        {
                            enumTypeName = eachValueType.Name;
                        }
                    }
                    if (enumTypeName != null)
                    {
                        res.Append(enumTypeName);
                        res.Append(EnumTypeSeparator);
                    }
                }
                // Elements get a null type name. Enum-array elements therefore come out as
                // "name=id", and for ClrEnum arrays ClrEnumToInvariantString is told to omit the
                // type.
                res.Append(EnumOrClrEnumToInvariantString(eachValue, namedProperty.PropertyType, propertyInfo, null, enumValueNames == null ? null : enumValueNames[valueCount]));
                res.Append(EnumArraySeparators);
                valueCount++;
            }
            // Drops the trailing comma. Example: a ClrEnum array of Color.Red (1) and Color.Blue
            // (3) gives "Color:Red=1,Blue=3". Plain ints 1 and 3 with no names and no type give
            // "=1,=3", and an empty sequence gives "".
            var javaEnumArrayStr = valueCount > 0 ? res.ToString(0, res.Length - 1) : res.ToString();
            BinaryValueTypeSerializer.StringValueToStream(javaEnumArrayStr, stream);
        }

        /// <summary>
        /// SerializeEnumValueParam
        /// </summary>
        /// <param name="namedProperty"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="stream"></param>
        private static void SerializeEnumValueParam(INamedProperty namedProperty, IPropertyInfo propertyInfo, Stream stream)
        {
            // The type-name priority matches the array case except for the runtime-type fallback,
            // which ClrEnumToInvariantString applies itself to real CLR enum values.
            string enumTypeName = null;
            var clrEnumValueInfo = propertyInfo as IClrEnumValueInfo;
            if (clrEnumValueInfo != null)
            {
                enumTypeName = clrEnumValueInfo.EnumType.Name;
            }
            var namedEnumProperty = namedProperty as INamedEnumProperty;
            var enumValueName = namedEnumProperty == null ? null : namedEnumProperty.EnumValueName;
            enumTypeName = enumTypeName ?? (namedEnumProperty == null ? null : namedEnumProperty.EnumTypeName);
            // Example: an Enum value 2 with stored name "Medium", type name "Level" and no
            // property info gives "Level:Medium=2".
            var javaEnumStr = EnumOrClrEnumToInvariantString(namedProperty.Value, namedProperty.PropertyType, propertyInfo, enumTypeName, enumValueName);
            BinaryValueTypeSerializer.StringValueToStream(javaEnumStr, stream);
        }

        /// <summary>
        /// EnumOrClrEnumToInvariantString
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyType"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="enumTypeName"></param>
        /// <param name="enumValueName"></param>
        /// <returns>string</returns>
        private static string EnumOrClrEnumToInvariantString(object value, PropertyType propertyType, 
            IPropertyInfo propertyInfo, string enumTypeName, string enumValueName)
        {
            // Enum and EnumArray share one formatter. The ClrEnum variants differ only in whether
            // the type name is included, because the array writer already puts it in front.
            switch (propertyType)
            {
                case PropertyType.Enum:
                case PropertyType.EnumArray:
                    return EnumToInvariantString(value, propertyInfo, enumTypeName, enumValueName);
                case PropertyType.ClrEnum:
                    return ClrEnumToInvariantString(value, propertyInfo, enumTypeName, enumValueName, true);
                case PropertyType.ClrEnumArray:
                    return ClrEnumToInvariantString(value, propertyInfo, enumTypeName, enumValueName, false);
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "Property type {0} is not supported.", propertyType));
            }
        }

        /// <summary>
        /// EnumToInvariantString
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="enumTypeName"></param>
        /// <param name="enumValueName"></param>
        /// <returns>string</returns>
        private static string EnumToInvariantString(object value, IPropertyInfo propertyInfo, string enumTypeName, 
            string enumValueName)
        {
            // There are two inputs. A string value is the name, and its id comes from the property
            // info. Any other value is unboxed as an int, and its name comes from the property
            // info or, without info, from the stored value name.
            int? enumValId = null;
            var javaEnumValName = value as string;
            if (javaEnumValName != null)
            {
                if (propertyInfo != null)
                {
                    // Without property info, a string value has no id, so the part after '=' stays
                    // empty.
                    enumValId = SerializerCommon.GetMatchingPropertyId(javaEnumValName, propertyInfo);
                }
            }
            else
            {
                // Unboxing requires a boxed int or an enum whose underlying type is int; any other
                // type throws InvalidCastException.
                enumValId = (int)value;
                if (propertyInfo == null)
                {
                    if (enumValueName != null)
                    {
                        javaEnumValName = enumValueName;
                    }
                }
                else
                {
                    // With property info, the looked-up name replaces any stored value name.
                    javaEnumValName = SerializerCommon.GetMatchingPropertyName(enumValId.Value, propertyInfo);
                }
            }
            // Example: id 2 with name "Medium" and no type gives "Medium=2", and a null name gives
            // "=2".
            var enumValIdStr = enumValId == null ? string.Empty : Convert.ToString(enumValId, NumberFormatInfo.InvariantInfo);
            var enumAsJavaString = (javaEnumValName ?? string.Empty) + EnumValueSeparator + enumValIdStr;
            return enumTypeName == null ? enumAsJavaString : enumTypeName + EnumTypeSeparator + enumAsJavaString;
        }

        /// <summary>
        /// ClrEnumToInvariantString
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="enumTypeName"> </param>
        /// <param name="enumValueName"></param>
        /// <param name="includeType"></param>
        /// <returns>string</returns>
        private static string ClrEnumToInvariantString(object value, IPropertyInfo propertyInfo, string enumTypeName, string enumValueName, bool includeType)
        {
            // A real CLR enum value is formatted from its own runtime type, ignoring the type name
            // and value name passed in. For example, Color.Blue with underlying value 3 gives
            // "Color:Blue=3", or "Blue=3" when includeType is false.
            var enumType = value.GetType();
            if (enumType.IsEnum)
            {
                var enumValInt = Convert.ChangeType(value, typeof(int), NumberFormatInfo.InvariantInfo);
                var enumValName = value.ToString();
                var enumValIdStr = Convert.ToString(enumValInt, NumberFormatInfo.InvariantInfo);
                return includeType
                    ? enumType.Name + EnumTypeSeparator + enumValName + EnumValueSeparator + enumValIdStr
                    : enumValName + EnumValueSeparator + enumValIdStr;
            }
            // Any other value, such as a plain int or a name string, goes through the Enum
            // formatter. The passed type name is kept only when includeType is true.
            return includeType 
                ? EnumToInvariantString(value, propertyInfo, enumTypeName, enumValueName)
                : EnumToInvariantString(value, propertyInfo, null, enumValueName);
        }

        #region Deserialization

        /// <summary>
        /// DoDeserialize
        /// </summary>
        /// <param name="modelNode"></param>
        /// <param name="stream"></param>
        /// <param name="interpretCustomSelector"></param>
        /// <param name="assertFittingAppConstraints"></param>
        /// <param name="serializationHeader"> </param>
        /// <returns>IConflictList</returns>
        private IConflictList DoDeserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, 
            bool assertFittingAppConstraints, out SerializationHeader serializationHeader)
        {
            try
            {
                // The header supplies the serializer version and the compression type used below.
                serializationHeader = DeserializeHeader(stream, assertFittingAppConstraints);
                // Skips the CRLF that DoSerialize writes right after the header; the two bytes are
                // stepped over, not checked.
                stream.Position += 2; // CRLF
                // The context carries the serializer version from the header and gathers the
                // conflicts returned at the end.
                var targetContext = new SerializerTargetContext(interpretCustomSelector, serializationHeader.SerializerVersion);
                if (serializationHeader.Compression == CompressionType.None)
                {
                    using (var uncompressedData = new MemoryStream())
                    {
                        // Everything from here to the end of the stream is unstuffed into memory
                        // before parsing starts, so the parsers work on plain bytes without line
                        // breaks.
                        CharacterStuffingDecode(stream, uncompressedData);
                        uncompressedData.Position = 0;
                        // The whole tree of parsed data is built first, and the target model is
                        // touched only afterwards. A payload that fails to parse therefore fails
                        // before any property is set.
                        var deserializedRootNode = DeserializeRecur(uncompressedData, targetContext);
                        SetPropertiesRecur(uncompressedData, modelNode, deserializedRootNode, targetContext);
                    }
                }
                else
                {
                    using (var uncompressedData = new MemoryStream())
                    {
                        // The order mirrors serialization: decompress first, then remove line
                        // breaks and escapes.
                        _compressionProvider.Decompress(stream, uncompressedData);
                        uncompressedData.Position = 0;
                        using (var decodedData = new MemoryStream())
                        {
                            CharacterStuffingDecode(uncompressedData, decodedData);
                            decodedData.Position = 0;
                            var deserializedRootNode = DeserializeRecur(decodedData, targetContext);
                            SetPropertiesRecur(decodedData, modelNode, deserializedRootNode, targetContext);
                        }
                    }
                }
                // The result is the conflict list collected in the target context.
                return targetContext.Conflicts;
            }
            catch (ModelFrameworkDeserializationException)
            {
                // Exceptions that are already the framework's deserialization type pass through
                // unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with the default comparable header data, with the
                // original kept as the inner exception. This covers, for example, a
                // FormatException from an enum id or an InvalidDataException from a node array
                // length.
                throw new ModelFrameworkUnexpectedDataException(GetDefaultComparableHeaderData(AppIdentification,
                    48), ex);
            }
        }

        /// <summary>
        /// DeserializeRecur 
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="targetContext"></param>
        private BinaryParsedNodeData DeserializeRecur(Stream stream, SerializerTargetContext targetContext)
        {
            var paramListLength = 0L;
            var deserializedLineNodeData = new BinaryParsedNodeData();
            // The base header reader fills in ParamCount and ParamHeader, which the loop below
            // depends on.
            DeserializeModelNodeHeader(false, ref deserializedLineNodeData, ref paramListLength, stream, targetContext);
            // Records the position just after the header, where the first parameter begins.
            deserializedLineNodeData.ThisNodePosition = stream.Position;
            var paramList = new List<INamedProperty>(deserializedLineNodeData.ParamCount);
            // Parameters are read in stored order, and bit i of the null bitmap tells whether
            // parameter i carries a value. Nested nodes recurse, so the recursion depth follows
            // the tree's nesting.
            for (var paramIndex = 0; paramIndex < deserializedLineNodeData.ParamCount; paramIndex++)
            {
                paramList.Add(DeserializeParamNodeContents(stream, 
                            GetParamIsNullIndicationFromHeader(deserializedLineNodeData.ParamHeader, paramIndex), 
                            targetContext));
            }
            deserializedLineNodeData.DeserializedProps = paramList;
            return deserializedLineNodeData;
        }

        /// <summary>
        /// DeserializeParamNodeContents
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="isNulled"></param>
        /// <param name="targetContext"> </param>
        /// <returns>INamedProperty</returns>
        private INamedProperty DeserializeParamNodeContents(Stream stream, bool isNulled, SerializerTargetContext targetContext)
        {
            string namedParamName;
            int? namedParamId;
            var namedParamPropertyType = 
                DeserializeParamTypeIdAndName(out namedParamId, out namedParamName, stream);
            INamedProperty namedProperty;
            // A nulled parameter has no value bytes. Enum kinds still get their enum-specific
            // property classes, with null value, type name and names, so consumers see the same
            // classes as for non-null values.
            if (isNulled)
            {
                switch (namedParamPropertyType)
                {
                    case PropertyType.Enum:
                    case PropertyType.ClrEnum:
                        namedProperty =
                            new NamedEnumProperty(namedParamPropertyType, namedParamName, namedParamId, null, null, null);
                        break;
                    case PropertyType.EnumArray:
                    case PropertyType.ClrEnumArray:
                        namedProperty =
                            new NamedEnumArrayProperty(namedParamPropertyType, namedParamName, namedParamId, null, null, null);
                        break;
                    default:
                        namedProperty = 
                            new NamedProperty(namedParamPropertyType, namedParamName, namedParamId, null);
                    break;
                }
            }
            else if (namedParamPropertyType.IsValueProperty())
            {
                namedProperty = DeserializeValueProperty(namedParamPropertyType, namedParamName, namedParamId, stream);
            }
            else if (namedParamPropertyType.IsValueArrayProperty())
            {
                namedProperty = DeserializeValueArrayProperty(namedParamPropertyType, namedParamName, namedParamId, stream);
            }
            else if (namedParamPropertyType == PropertyType.Node)
            {
                // A nested node is kept as parsed data rather than a model node;
                // SetPropertiesRecur applies it later.
                var deserializedSubClassNodeValue = DeserializeRecur(stream, targetContext);
                namedProperty = new NamedProperty(namedParamPropertyType, namedParamName, namedParamId, deserializedSubClassNodeValue);
            }
            else if (namedParamPropertyType == PropertyType.NodeArray)
            {
                var lengthOfResultArray =
                    BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
                // Each node takes at least three header bytes, so a count above the bytes left
                // cannot be valid. The check also keeps a corrupt count from sizing the list; for
                // example, with 10 bytes left, a count of 50 is rejected.
                if (lengthOfResultArray < 0 || lengthOfResultArray > stream.Length - stream.Position)
                {
                    throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture,
                        "Invalid node array length {0}.", lengthOfResultArray));
                }
                var deserializedArrayNodes = new List<ParsedNodeData>(lengthOfResultArray);
                for (var i = 0; i < lengthOfResultArray; i++)
                {
                    deserializedArrayNodes.Add(DeserializeRecur(stream, targetContext));
                }
                // The value is an array of parsed node data in stored order.
                namedProperty = new NamedProperty(namedParamPropertyType, namedParamName, namedParamId, deserializedArrayNodes.ToArray());
            }
            else
            {
                throw new NotSupportedException("Unknown parameter type");
            }
            return namedProperty;
        }
        
        /// <summary>
        /// DeserializeValueArrayProperty
        /// </summary>
        /// <param name="propertyType"></param>
        /// <param name="paramName"></param>
        /// <param name="paramId"> </param>
        /// <param name="stream"></param>
        /// <returns>INamedProperty</returns>
        private static INamedProperty DeserializeValueArrayProperty(PropertyType propertyType, string paramName, int? paramId, Stream stream)
        {
            INamedProperty namedProperty;
            var quantizerType = QuantizerType.None;
            // The read order mirrors SerializeValueArrayParam: the quantizer prefix under the same
            // test, then the values.
            if (propertyType.IsQuantizedArray())
            {
                quantizerType = ValueExtractor.GetValue<QuantizerType>(BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream));
            }
            switch (propertyType)
            {
                case PropertyType.EnumArray:
                case PropertyType.ClrEnumArray:
                    string enumTypeName;
                    string[] enumValueNames;
                    // Enum arrays come back as int[] together with the type name and the
                    // per-element names, for both enum kinds.
                    var deserializedParamValue = DeserializeEnumArrayValueParam(propertyType, out enumTypeName, out enumValueNames, stream);
                    namedProperty = new NamedEnumArrayProperty(propertyType, paramName, paramId, deserializedParamValue, enumTypeName, enumValueNames);
                    break;
                default:
                    // Other arrays go through the base decoder with the quantizer read above, and
                    // only its Value is kept.
                    var propValue = DeserializeValueArrayParam(stream, propertyType, quantizerType).Value;
                    namedProperty = new NamedProperty(propertyType, paramName, paramId, propValue);
                    break;
            }
            return namedProperty;
        }

        /// <summary>
        /// DeserializeValueProperty
        /// </summary>
        /// <param name="propertyType"></param>
        /// <param name="paramName"></param>
        /// <param name="paramId"> </param>
        /// <param name="stream"></param>
        /// <returns>INamedProperty</returns>
        private static INamedProperty DeserializeValueProperty(PropertyType propertyType, string paramName, int? paramId, Stream stream)
        {
            INamedProperty namedProperty;
            var quantizerType = QuantizerType.None;
            // Single values mirror SerializeValueParam in the same way: an optional quantizer
            // prefix, then the value.
            if (propertyType.IsQuantizedValue())
            {
                quantizerType = ValueExtractor.GetValue<QuantizerType>(BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream));
            }
            switch (propertyType)
            {
                case PropertyType.Enum:
                case PropertyType.ClrEnum:
                    string enumTypeName;
                    string enumValueName;
                    // The enum value comes back as a boxed int. CLR enum types are not rebuilt
                    // here; only their type and value names are kept alongside.
                    var deserializedParamValue = DeserializeEnumValueParam(propertyType, out enumTypeName, out enumValueName, stream);
                    namedProperty = new NamedEnumProperty(propertyType, paramName, paramId, deserializedParamValue, enumTypeName, enumValueName);
                    break;
                default:
                    var propValue = DeserializeValueParam(stream, propertyType, quantizerType, false).Value;
                    namedProperty = new NamedProperty(propertyType, paramName, paramId, propValue);
                    break;
            }
            return namedProperty;
        }

        /// <summary>
        /// DeserializeKey
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>Key</returns>
        protected override Key DeserializeKey(Stream stream)
        {
            // Mirrors SerializeKey: when the base key type is not None, an extra string follows.
            // It is attached as the third constructor argument.
            var key = base.DeserializeKey(stream);
            if (key.PropertyType == PropertyType.None)
            {
                return key;
            }
            var modelHintAsStr = BinaryValueTypeSerializer.StringValueFromStream(stream);
            return new Key(key.Value, key.PropertyType, modelHintAsStr);
        }
        
        /// <summary>
        /// DeserializeParamTypeIdAndName 
        /// </summary>
        /// <param name="paramId"> </param>
        /// <param name="paramName"></param>
        /// <param name="stream"></param>
        /// <returns>PropertyType</returns>
        private static PropertyType DeserializeParamTypeIdAndName(out int? paramId, out string paramName, Stream stream)
        {
            // Example: a stored id of 5 gives id 4, and a stored 0 gives a null id.
            var propType = (PropertyType)BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
            var id = BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
            if (id == 0)
            {
                paramId = null;
            }
            else
            {
                paramId = id - 1;
            }
            paramName = BinaryValueTypeSerializer.StringValueFromStream(stream);
            return propType;
        }

        /// <summary>
        /// DeserializeEnumArrayValueParam
        /// </summary>
        /// <param name="propertyType"></param>
        /// <param name="enumTypeName"></param>
        /// <param name="enumValueNames"></param>
        /// <param name="stream"></param>
        /// <returns>object</returns>
        private static object DeserializeEnumArrayValueParam(PropertyType propertyType, out string enumTypeName, out string[] enumValueNames, Stream stream)
        {
            // Splits at ':' with empty parts removed. When the string contains ':', the first part
            // is the type name and the second is the element list; otherwise the whole string is
            // the list. Example: "Color:Red=1,Blue=3" gives type "Color", ints {1, 3} and names
            // {"Red", "Blue"}.
            var enumArrayAsString = BinaryValueTypeSerializer.StringValueFromStream(stream);
            var enumListParts = enumArrayAsString.Split(EnumTypeSeparators, StringSplitOptions.RemoveEmptyEntries);
            var startIndex = 0;
            enumTypeName = null;
            if (enumArrayAsString.IndexOf(EnumTypeSeparator) >= 0)
            {
                enumTypeName = enumListParts[0].Trim();
                if (string.IsNullOrEmpty(enumTypeName))
                {
                    enumTypeName = null;
                }
                startIndex = 1;
            }
            // An empty list, such as "" or "=", yields empty int and name arrays.
            if (enumListParts.Length > startIndex)
            {
                var enumList = enumListParts[startIndex].Trim();
                if (!string.IsNullOrEmpty(enumList))
                {
                    var enumParts = enumList.Split(EnumArraySeparators, StringSplitOptions.RemoveEmptyEntries);
                    enumValueNames = new string[enumParts.Length];
                    var resArray = new int[enumParts.Length];
                    for (var i = 0; i < enumParts.Length; i++)
                    {
                        string elementEnumTypeName, enumValueName;
                        // Per-element type names are parsed but discarded; only the array-level
                        // type name is returned.
                        resArray[i] = (int)EnumOrClrEnumFromInvariantString(enumParts[i], propertyType, out elementEnumTypeName, out enumValueName);
                        enumValueNames[i] = enumValueName;
                    }
                    return resArray;
                }
            }
            enumValueNames = new string[0];
            return new int[0];
        }

        /// <summary>
        /// DeserializeEnumValueParam
        /// </summary>
        /// <param name="propertyType"></param>
        /// <param name="enumTypeName"></param>
        /// <param name="enumValueName"></param>
        /// <param name="stream"></param>
        /// <returns>object</returns>
        private static object DeserializeEnumValueParam(PropertyType propertyType, out string enumTypeName, out string enumValueName, Stream stream)
        {
            var enumValueAsStr = BinaryValueTypeSerializer.StringValueFromStream(stream);
            // The single value uses the same string form as one array element, optionally with a
            // type prefix.
            return EnumOrClrEnumFromInvariantString(enumValueAsStr, propertyType, out enumTypeName, out enumValueName);
        }

        /// <summary>
        /// EnumOrClrEnumFromInvariantString
        /// </summary>
        /// <param name="enumEncodedAsString"></param>
        /// <param name="propertyType"></param>
        /// <param name="enumTypeName"></param>
        /// <param name="enumValueName"></param>
        /// <returns>object</returns>
        private static object EnumOrClrEnumFromInvariantString(string enumEncodedAsString, PropertyType propertyType, out string enumTypeName, out string enumValueName)
        {
            // Both kinds share one parser, and the integer is returned whether the encoding came
            // from a CLR enum or not.
            switch (propertyType)
            {
                case PropertyType.Enum:
                case PropertyType.EnumArray:
                    return EnumFromInvariantString(enumEncodedAsString, out enumTypeName, out enumValueName);
                case PropertyType.ClrEnum:
                case PropertyType.ClrEnumArray:
                    return EnumFromInvariantString(enumEncodedAsString, out enumTypeName, out enumValueName);
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "Property type {0} is not supported.", propertyType));
            }
        }
        
        /// <summary>
        /// EnumFromInvariantString
        /// </summary>
        /// <param name="enumEncodedAsString"></param>
        /// <param name="enumTypeName"></param>
        /// <param name="enumValueName"></param>
        /// <returns>object</returns>
        private static object EnumFromInvariantString(string enumEncodedAsString, out string enumTypeName, out string enumValueName)
        {
            // Splitting on ':' and '=' gives two parts for "name=id" and three for "type:name=id".
            // Example: "Color:Red=1" gives type "Color", name "Red" and 1, while "=5" gives a null
            // name and 5.
            var enumParts = enumEncodedAsString.Split(EnumSeparators);
            if (enumParts.Length < 2)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid enum encoding '{0}'. Expected '[typeName:]name=val'.", enumEncodedAsString));
            }
            enumTypeName = null;
            var valueIndex = 0;
            var valIdIndex = 1;
            // With four or more parts, the first two are read as name and id.
            if (enumParts.Length == 3)
            {
                enumTypeName = enumParts[0].Trim();
                if (string.IsNullOrEmpty(enumTypeName))
                {
                    enumTypeName = null;
                }
                valueIndex = 1;
                valIdIndex = 2;
            }
            enumValueName = enumParts[valueIndex].Trim();
            // An empty name is returned as null, matching the empty name the writer emits when it
            // has none.
            if (string.IsNullOrEmpty(enumValueName))
            {
                enumValueName = null;
            }
            var enumValIdStr = enumParts[valIdIndex].Trim();
            // The id is required. A non-numeric id makes int.Parse throw FormatException, and an
            // id outside the int range throws OverflowException.
            if (string.IsNullOrEmpty(enumValIdStr))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid enum encoding '{0}': The enum int value is missing.", enumEncodedAsString));
            }
            var enumValueId = int.Parse(enumValIdStr, NumberFormatInfo.InvariantInfo);
            return enumValueId;
        }
        #endregion

        #region Character stuffing

        /// <summary>
        /// Escapes CR, LF and the escape byte from startPos to the end of the stream and terminates the line with CRLF
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="startPos"></param>
        public static void CharacterStuffingEncodeLine(Stream stream, long startPos)
        {
            // Used for parts that end a line, namely node headers and value payloads. Prefixes
            // that continue on the same line use CharacterStuffingEncode alone.
            CharacterStuffingEncode(stream, startPos);
            stream.WriteByte(CR);
            stream.WriteByte(LF);
        }

        /// <summary>
        /// Escapes CR, LF and the escape byte from startPos to the end of the stream
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="startPos"></param>
        private static void CharacterStuffingEncode(Stream stream, long startPos)
        {
            // Stuffing rewrites in place: the bytes from startPos to the end are copied out, then
            // written back expanded from startPos. The output is never shorter than the input, so
            // no stale bytes remain and the stream needs no truncation.
            stream.Position = startPos;
            // Each call handles one freshly written fragment, so the buffer holds only that
            // fragment's tail.
            var rawData = new byte[stream.Length - startPos];
            stream.Read(rawData, 0, rawData.Length);
            stream.Position = startPos;
            // Example: 41 0D AB 0A becomes 41 AB AC AB AB AB AD.
            foreach (var eachByte in rawData)
            {
                if (eachByte == StuffingEscape)
                {
                    stream.WriteByte(eachByte);
                    stream.WriteByte(eachByte);
                }
                else if (eachByte == CR)
                {
                    stream.WriteByte(StuffingEscape);
                    stream.WriteByte(StuffedCR);
                }
                else if (eachByte == LF)
                {
                    stream.WriteByte(StuffingEscape);
                    stream.WriteByte(StuffedLF);
                }
                else
                {
                    stream.WriteByte(eachByte);
                }
            }
        }

        /// <summary>
        /// Drops line breaks and restores escaped bytes
        /// </summary>
        /// <param name="streamIn"></param>
        /// <param name="streamOut"></param>
        public static void CharacterStuffingDecode(Stream streamIn, Stream streamOut)
        {
            int readValue;
            // A single pass reads the whole remaining input byte by byte until ReadByte returns
            // -1.
            while ((readValue = streamIn.ReadByte()) >= 0)
            {
                var eachByte = (byte)readValue;
                // The encoder escapes every CR and LF in the data, so raw CR and LF can only be
                // line breaks and are dropped wherever they appear.
                if (eachByte == CR || eachByte == LF)
                {
                    continue;
                }
                if (eachByte != StuffingEscape)
                {
                    streamOut.WriteByte(eachByte);
                    continue;
                }
                // An escape byte is consumed together with the byte after it, and the pair becomes
                // at most one output byte. An escape followed by a byte other than 0xAB, 0xAC or
                // 0xAD matches no branch, so both bytes are dropped.
                var nextValue = streamIn.ReadByte();
                if (nextValue < 0)
                {
                    // An escape byte that is the very last input byte is copied through unchanged.
                    streamOut.WriteByte(eachByte);
                }
                else if (nextValue == StuffingEscape)
                {
                    streamOut.WriteByte(StuffingEscape);
                }
                else if (nextValue == StuffedCR)
                {
                    streamOut.WriteByte(CR);
                }
                else if (nextValue == StuffedLF)
                {
                    streamOut.WriteByte(LF);
                }
            }
        }
        #endregion
    }
}
