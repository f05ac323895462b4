namespace Norlebex.ModelFramework.Services
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;

    using Norlebex.ModelFramework.Helpers;
    using Norlebex.ModelFramework.Infrastructure;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.ModelFramework.Services.Exceptions;
    using Norlebex.ModelFramework.Services.Internal;

    /// <summary>
    /// The base class for the internal helpers of a specific binary serializer.
    /// </summary>
    public abstract class BinarySerializerCommon : SerializerCommon
    {
        /// <summary>
        /// Creates an instance of the <see cref="BinarySerializerCommon"/> class.
        /// </summary>
        /// <param name="appIdentification">Identifies a product application.</param>
        protected BinarySerializerCommon(IAppIdentification appIdentification)
        {
            AppIdentification = appIdentification;
        }

        /// <summary>
        /// Gets the product's identification.
        /// </summary>
        protected IAppIdentification AppIdentification { get; private set; }

        /// <summary>
        /// Parses the header and returns a deserialization header descriptor.
        /// </summary>
        /// <param name="data">Holds the serialized data.</param>
        /// <param name="assertFittingAppConstraints">
        /// Determines whether an exception should be thrown if the application constraints
        /// differ.
        /// </param>
        /// <returns>A deserialization header descriptor.</returns>
        /// <exception cref="ModelFrameworkDeserializationAppConstraintsMismatchException">
        /// Thrown if the serialized data stems from another product than this.
        /// </exception>
        /// <exception cref="ModelFrameworkNoModelFrameworkDataException">
        /// If the data is not framework data.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// Thrown if the serialized data has an unsupported framework version.
        /// </exception>
        /// <exception cref="ModelFrameworkUnexpectedDataException">
        /// If unexpected errors occur (e.g. while computing the file's content hash).
        /// </exception>
        public SerializationHeader DeserializeHeader(byte[] data, bool assertFittingAppConstraints)
        {
            ModelFrameworkGuard.ArgumentNotNull(data, "data");
            using (var stream = new MemoryStream(data))
            {
                return DeserializeHeader(stream, assertFittingAppConstraints);
            }
        }

        /// <summary>
        /// Parses the header and returns a deserialization header descriptor.
        /// </summary>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <param name="assertFittingAppConstraints">
        /// Determines whether an exception should be thrown if the application constraints
        /// differ.
        /// </param>
        /// <returns>A deserialization header descriptor.</returns>
        /// <exception cref="ModelFrameworkDeserializationAppConstraintsMismatchException">
        /// Thrown if the serialized data stems from another product than this.
        /// </exception>
        /// <exception cref="ModelFrameworkNoModelFrameworkDataException">
        /// If the data is not framework data.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// Thrown if the serialized data has an unsupported framework version.
        /// </exception>
        /// <exception cref="ModelFrameworkUnexpectedDataException">
        /// If unexpected errors occur (e.g. while computing the file's content hash).
        /// </exception>
        public SerializationHeader DeserializeHeader(Stream stream, bool assertFittingAppConstraints)
        {
            ModelFrameworkDeserializationException exception;
            SerializationHeader deserializedHeader;
            if (!TryDeserializeHeader(stream, assertFittingAppConstraints, out deserializedHeader, out exception))
            {
                throw exception;
            }

            return deserializedHeader;
        }

        /// <summary>
        /// Parses the header and tries to return a deserialization header descriptor (no
        /// exceptions will be thrown).
        /// </summary>
        /// <param name="data">Holds the serialized data.</param>
        /// <param name="assertFittingAppConstraints">
        /// Determines whether this method is allowed to return false if the application constraints
        /// differ.
        /// </param>
        /// <param name="deserializedHeader">The deserialized header descriptor.</param>
        /// <param name="exception">
        /// Returns a possible <see cref="ModelFrameworkDeserializationException"/> if this method
        /// returns false.
        /// </param>
        /// <returns>
        /// True if it is possible to deserialize the data, false if the  serialized data stems from
        /// another product than this or the deserialization tool is newer than the data itself.
        /// </returns>
        public bool TryDeserializeHeader(
            byte[] data,
            bool assertFittingAppConstraints,
            out SerializationHeader deserializedHeader,
            out ModelFrameworkDeserializationException exception)
        {
            ModelFrameworkGuard.ArgumentNotNull(data, "data");
            using (var stream = new MemoryStream(data))
            {
                return TryDeserializeHeader(stream, assertFittingAppConstraints, out deserializedHeader, out exception);
            }
        }

        /// <summary>
        /// Parses the header and tries to return a deserialization header descriptor (no
        /// exceptions will be thrown).
        /// </summary>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <param name="assertFittingAppConstraints">
        /// Determines whether this method is allowed to return false if the application
        /// constraints differ.
        /// </param>
        /// <param name="deserializedHeader">The deserialized header descriptor.</param>
        /// <param name="exception">
        /// Returns a possible <see cref="ModelFrameworkDeserializationException"/> if this method
        /// returns false.
        /// </param>
        /// <returns>
        /// True if it is possible to deserialize the data, false if the  serialized data stems from
        /// another product than this or the deserialization tool is newer than the data itself.
        /// </returns>
        public bool TryDeserializeHeader(
            Stream stream,
            bool assertFittingAppConstraints,
            out SerializationHeader deserializedHeader,
            out ModelFrameworkDeserializationException exception)
        {
            ModelFrameworkGuard.ArgumentNotNull(stream, "stream");

            deserializedHeader = null;

            try
            {
                // An empty stream, or one already positioned at its end, is reported as
                // non-framework data rather than as a read failure.
                if (stream.Length - stream.Position <= 0)
                {
                    // No header fields could be read, so a header with version 0 and only nulls is
                    // passed along for the exception's comparison data.
                    exception = new ModelFrameworkNoModelFrameworkDataException(
                        new SerializationHeader(0, null, null, null, null, null, null, null),
                        GetDefaultComparableHeaderData(AppIdentification, LatestKnownBinarySerializerVersion));
                    return false;
                }

                // The first byte must equal the framework tag; anything else, including a stream
                // that only happens to be long enough, is reported as non-framework data instead
                // of being parsed further.
                var tagValue = BinaryValueTypeSerializer.ByteValueFromStream(stream);
                if (tagValue != ModelFrameworkTag)
                {
                    exception = new ModelFrameworkNoModelFrameworkDataException(
                        new SerializationHeader(0, null, null, null, null, null, null, null),
                        GetDefaultComparableHeaderData(AppIdentification, LatestKnownBinarySerializerVersion));
                    return false;
                }

                // Fields are read in exactly the order BinarySerializeHeader writes them: tag,
                // serializer version, payload position, family code, app version, earliest
                // compatible version, content hash, password hash, compression. Changing either
                // side alone breaks every existing file.
                var serializerVersion = BinaryValueTypeSerializer.ByteValueFromStream(stream);
                // The payload position is stored as a ushort, so the header written before the
                // payload must stay below 65536 bytes for this value to point at the payload.
                var payloadPosition = BinaryValueTypeSerializer.UshortValueFromStream(stream);
                var appFamilyCode = BinaryValueTypeSerializer.ByteValueFromStream(stream);
                var appVersion = BinaryValueTypeSerializer.VersionValueFromStream(stream);
                var appEarliestCompatibleVersion = BinaryValueTypeSerializer.VersionValueFromStream(stream);
                // A zero-length array in the stream is read back as null, so a header written
                // without a content hash yields null here and skips the hash check below.
                var contentHash = ByteArrayOrNullFromStream(stream);
                var passwordHash = ByteArrayOrNullFromStream(stream);
                var compression = BinaryValueTypeSerializer.ByteValueFromStream(stream);

                deserializedHeader = new SerializationHeader(
                                        serializerVersion,
                                        appFamilyCode,
                                        null,
                                        appVersion == null ? null : appVersion.ToString(),
                                        appEarliestCompatibleVersion == null ? null : appEarliestCompatibleVersion.ToString(),
                                        contentHash,
                                        passwordHash,
                                        compression);

                // Version and product checks run before the content hash is computed, so foreign
                // or too-new data is rejected without reading the whole payload.
                if (!TryCheckDeserializedHeader(
                        deserializedHeader,
                        AppIdentification,
                        LatestKnownBinarySerializerVersion,
                        assertFittingAppConstraints,
                        out exception))
                {
                    return false;
                }

                // The hash covers every byte from the payload position to the end of the stream;
                // any trailing bytes appended after serialization make the check fail.
                if (deserializedHeader.ContentHash != null)
                {
                    // Prepare to compute hash. Take care for restoring stream position.
                    var backupPosition = stream.Position;
                    try
                    {
                        // Compute hash.
                        byte[] contentHashToCheck = ComputeContentHash(stream, (int)payloadPosition);

                        // Check hash.
                        if (!ByteArraysEqual(contentHashToCheck, deserializedHeader.ContentHash))
                        {
                            exception = new ModelFrameworkContentViolatesContentHashException(
                                deserializedHeader,
                                GetDefaultComparableHeaderData(AppIdentification, LatestKnownBinarySerializerVersion));

                            return false;
                        }
                    }
                    finally
                    {
                        // This restore is overwritten by the seek to the payload position below on
                        // success; it matters for the early return, which leaves the stream just
                        // after the header.
                        stream.Position = backupPosition;
                    }
                }

                // Move to payload position.
                stream.Position = payloadPosition;
            }
            catch (Exception parseException)
            {
                // Every exception from parsing, including reads past the end of a truncated
                // header, is turned into a returned exception, so this method reports failure only
                // through its return value.
                exception = new ModelFrameworkUnexpectedDataException(
                                GetDefaultComparableHeaderData(AppIdentification, LatestKnownBinarySerializerVersion),
                                parseException);
                return false;
            }

            exception = null;

            return true;
        }

        /// <summary>
        /// Checks whether the data might be plausible framework data.
        /// </summary>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <returns>True if header combination valid.</returns>
        public bool IsPlausibleData(Stream stream)
        {
            ModelFrameworkGuard.ArgumentNotNull(stream, "stream");

            var startingPosition = stream.Position;
            // A position outside the stream cannot hold a tag byte, so the check fails without
            // reading.
            if (startingPosition < 0 ||
                startingPosition >= stream.Length)
            {
                return false;
            }

            try
            {
                byte tagValue = BinaryValueTypeSerializer.ByteValueFromStream(stream);
                return tagValue == ModelFrameworkTag;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The position is restored in every case, so callers can test data and then hand
                // the same stream to a full deserialization.
                stream.Position = startingPosition;
            }
        }

        /// <summary>
        /// Serializes the data header part.
        /// </summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="sourceContext">A context providing source information.</param>
        /// <param name="payloadPosition">Receives the payload position.</param>
        /// <returns>The position of the 'contentHash' property.</returns>
        protected long BinarySerializeHeader(Stream stream, SourceContext sourceContext, out long payloadPosition)
        {
            var serializationParams = (BinarySerializationParams)sourceContext.SerializationParams;

            BinaryValueTypeSerializer.ByteValueToStream(ModelFrameworkTag, stream);
            BinaryValueTypeSerializer.ByteValueToStream(ActiveBinarySerializerVersion, stream);

            // The payload position is not known until the variable-length hash and password fields
            // are written, so two zero bytes are reserved here and patched below.
            var payloadPositionStreamPos = stream.Position;
            BinaryValueTypeSerializer.UshortValueToStream(0, stream);

            BinaryValueTypeSerializer.ByteValueToStream(AppIdentification.AppFamilyCode, stream);
            BinaryValueTypeSerializer.VersionValueToStream(TrimRevision(AppIdentification.AppVersion), stream);
            BinaryValueTypeSerializer.VersionValueToStream(TrimRevision(serializationParams.AppEarliestCompatibleVersion), stream);

            // -1 tells FinalizeBinarySerializeHeader that no hash slot was reserved and nothing
            // needs patching.
            var contentHashStreamPos = serializationParams.IncludeContentHash ? stream.Position : -1;
            // A 20-byte placeholder of zeros holds the place of the SHA-1 hash, so overwriting it
            // later with the real 20-byte hash does not shift the payload.
            ByteArrayOrNullToStream(
                serializationParams.IncludeContentHash ? EmptySha1Hash : null,
                stream);
            // A null password hash is written as a zero-length array and read back as null.
            ByteArrayOrNullToStream(serializationParams.PasswordHash, stream);
            BinaryValueTypeSerializer.ByteValueToStream((byte)serializationParams.Compression, stream);

            payloadPosition = stream.Position;

            // Patch the reserved ushort with the payload start, then return to the end of the
            // header so the payload is written after it.
            stream.Position = payloadPositionStreamPos;
            BinaryValueTypeSerializer.UshortValueToStream((ushort)payloadPosition, stream);
            stream.Position = payloadPosition;

            if (sourceContext.IsTracing)
            {
                sourceContext.Trace(string.Format(CultureInfo.InvariantCulture, "SerializerVersion: {0}, PayloadPosition: {1}, FittingApp: {2}, AppVersion: {3}, AppEarliestCompatibleVersion: {4}, Compression: {5}", ActiveBinarySerializerVersion, payloadPosition, MaskNull(AppIdentification.AppFamilyName), MaskNull(AppIdentification.AppVersion), MaskNull(serializationParams.AppEarliestCompatibleVersion), serializationParams.Compression));
            }

            // The caller must pass this value, together with the payload position, to
            // FinalizeBinarySerializeHeader after the whole payload has been written, or the
            // placeholder hash stays in the file.
            return contentHashStreamPos;
        }

        private static void ByteArrayOrNullToStream(byte[] bytes, Stream stream)
        {
            // Null and empty arrays are written identically as zero-length arrays, so the two
            // cannot be told apart after a round trip.
            BinaryValueTypeSerializer.ByteArrayValueToStream(bytes ?? new byte[0], stream);
        }

        private static byte[] ByteArrayOrNullFromStream(Stream stream)
        {
            byte[] bytes = BinaryValueTypeSerializer.ByteArrayValueFromStream(stream);
            // A zero-length array is reported as null, which is the inverse of
            // ByteArrayOrNullToStream.
            return bytes.Length == 0 ? null : bytes;
        }

        /// <summary>
        /// Completes the data header part serialized by <see cref="BinarySerializeHeader(Stream,SourceContext,out long)"/>.
        /// </summary>
        /// <param name="stream">The data stream.</param>
        /// <param name="contentHashPosition">
        /// The position of the 'contentHash' property as returned from
        /// <see cref="BinarySerializeHeader(Stream,SourceContext,out long)"/>.
        /// </param>
        /// <param name="payloadPosition">The payload position as returned from
        /// <see cref="BinarySerializeHeader"/>.</param>
        /// <remarks>
        /// This method overwrites the dummy content hash value of null bytes with the real hash
        /// value.
        /// </remarks>
        protected static void FinalizeBinarySerializeHeader(Stream stream, long contentHashPosition, long payloadPosition)
        {
            // Only runs when BinarySerializeHeader reserved a hash slot; the hash is taken over
            // the payload as it stands now, so this must be the last write to the payload.
            if (contentHashPosition >= 0)
            {
                var backupPosition = stream.Position;
                try
                {
                    // Overwrite the hash value.
                    var actualHash = ComputeContentHash(stream, payloadPosition);
                    stream.Position = contentHashPosition;
                    // The real hash has the same 20-byte length as the placeholder, so this
                    // overwrite fits exactly into the reserved slot.
                    ByteArrayOrNullToStream(actualHash, stream);
                }
                finally
                {
                    stream.Position = backupPosition;
                }
            }
        }

        /// <summary>
        /// Returns the SHA-1 hash of the bytes from payloadPosition to the end of the stream, or 20
        /// zero bytes when the payload is empty, which matches the placeholder written by
        /// BinarySerializeHeader. The stream is left at its end.
        /// </summary>
        private static byte[] ComputeContentHash(Stream stream, long payloadPosition)
        {
            byte[] ret = EmptySha1Hash;

            // The SHA-1 instance is created once and shared across all instances, using
            // double-checked locking so only one instance is ever assigned.
            if (_sha == null)
            {
                lock (Lock)
                {
                    if (_sha == null)
                    {
                        _sha = new SHA1CryptoServiceProvider();
                    }
                }
            }

            var end = stream.Length;
            // An empty payload keeps the all-zero result, so data with no payload checks against
            // its placeholder unchanged.
            if (end > payloadPosition)
            {
                // Prepare payload stream bytes.
                stream.Position = payloadPosition;
                var payloadBytes = new byte[end - payloadPosition];
                // A single Read call is expected to fill the buffer; for a MemoryStream it returns
                // all remaining bytes.
                stream.Read(payloadBytes, 0, payloadBytes.Length);

                // Compute hash.
                lock (Lock)
                {
                    ret = _sha.ComputeHash(payloadBytes);
                }
                // The hash must have exactly the placeholder's length, or the overwrite in
                // FinalizeBinarySerializeHeader would shift the payload.
                if (ret.Length != EmptySha1Hash.Length)
                {
                    // Check hash length (=20 bytes=160 bits).
                    throw new ArgumentException("The SHA1 algorithm returns an unexpected hash length.");
                }
            }

            return ret;
        }

        /// <summary>
        /// Two nulls, or the same instance, count as equal; a single null never equals anything.
        /// </summary>
        private static bool ByteArraysEqual(byte[] array1, byte[] array2)
        {
            if (ReferenceEquals(array1, array2))
            {
                return true;
            }

            if (array1 == null ||
                array2 == null)
            {
                return false;
            }

            int length1 = array1.Length;
            int length2 = array2.Length;

            if (length1 != length2)
            {
                return false;
            }

            for (int i = 0; i < length1; ++i)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a map for access to the bit ranges used to store model node header data in
        /// streams.
        /// </summary>
        /// <returns>
        /// Two-dimensional array holding in the first dimension the parser data flags (0), the
        /// param count (1) and the jump-to address (2); in the second dimension the bits (0), the
        /// shift count (1) and the mask (2).
        /// </returns>
        protected virtual int[,] NewNodeHeaderMap()
        {
            // The node header is one int split into three fields: flags in bits 0-5 (mask 63),
            // param count in bits 6-12 (mask 127), and jump-to address in bits 13-31 (mask
            // 524287). For example, flags 9, 3 params and position 1000 pack into 9 | (3 << 6) |
            // (1000 << 13) = 8192201, with a first byte of 201.
            return new[,]
                {
                    { 0, 0, 63 }, // parser data, 6 bits,
                    { 0, 6, 127 }, // param count, 7 bits,
                    { 0, 13, 524287 }, // jump-to address, 19 bits
                };
        }

        /// <summary>
        /// Reserves room for the node header in the data stream.
        /// </summary>
        /// <param name="paramNodes">Holds all model param nodes in a sequence.</param>
        /// <param name="isDenseSerialization">Dense or verbose.</param>
        /// <param name="isParentDenseSerialization">Dense or verbose.</param>
        /// <param name="key">Holds the element key.</param>
        /// <param name="customSelector">Holds the dynamic custom selector type.</param>
        /// <param name="paramHeader">Receives the inital version of the paramHeader byte array.</param>
        /// <param name="paramNodesCount">Receives the nof valid param nodes - including empty or
        /// null nodes.</param>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <param name="sourceContext">Holds serialization context infos.</param>
        /// <returns>True if the empty header contains node params bits.</returns>
        protected bool ReservePlaceForModelNodeHeader(
                            IEnumerable<INamedProperty> paramNodes,
                            bool isDenseSerialization,
                            bool isParentDenseSerialization,
                            IKey key,
                            ICustomSelector customSelector,
                            out byte[] paramHeader,
                            out int paramNodesCount,
                            Stream stream,
                            SourceContext sourceContext)
        {
            // Counting enumerates paramNodes once here and once more in the loop below, so the
            // sequence must yield the same items both times.
            paramNodesCount = paramNodes == null ? 0 : paramNodes.Count();
            // One bit per param, rounded up to whole bytes: 8 params need (7 / 8) + 1 = 1 byte, 9
            // params need 2 bytes.
            paramHeader = paramNodesCount > 0 ? new byte[((paramNodesCount - 1) / 8) + 1] : null;

            int paramCount = 0;
            bool someNodeIsNull = false;
            if (paramNodes != null)
            {
                foreach (INamedProperty modelParam in paramNodes)
                {
                    // The bit for each null param is set now; the bits are written only if at
                    // least one param is null.
                    SetParamIsNulledIndicationInHeader(paramHeader, paramCount++, modelParam.Value == null);

                    someNodeIsNull = someNodeIsNull || modelParam.Value == null;
                }
            }

            // The header size depends on whether any param is null, so the same size must be
            // recomputed when the header is filled in, from the returned flag.
            int nofHeaderBytes = CalcNodeHeaderByteCount(isDenseSerialization, isParentDenseSerialization, someNodeIsNull);

            // Zero bytes reserve the node header; SerializeModelNodeHeader later seeks back and
            // overwrites them with the flags, param count and jump-to position.
            for (int i = 0; i < nofHeaderBytes; ++i)
            {
                BinaryValueTypeSerializer.ByteValueToStream((byte)0, stream);
            }

            // An empty or null key writes nothing here; the reader learns which case applies from
            // the KeyNotEmpty and KeyIsNull flags.
            if (!IsNullOrEmpty(key))
            {
                SerializeKey(key, stream);
            }

            if (customSelector != null)
            {
                SerializeModelHint(customSelector, stream);
            }

            if (sourceContext.IsTracing)
            {
                sourceContext.Trace(string.Format(CultureInfo.InvariantCulture, "NodeHeader - {0} - {1} - header byte count (including param count): {2}, Key: {3}, CustomSelector: {4}, ParamCount: {5}, ParamHeader byte count: {6}", isDenseSerialization ? "dense" : "verbose", isParentDenseSerialization ? "parent dense" : "parent verbose", nofHeaderBytes, MaskNull(key), MaskNull(customSelector), paramNodesCount, someNodeIsNull && paramHeader != null ? paramHeader.Length : 0));
            }

            // If at least one param is null, the param header is written.
            if (someNodeIsNull && paramHeader != null)
            {
                for (int i = 0; i < paramHeader.Length; ++i)
                {
                    BinaryValueTypeSerializer.ByteValueToStream(paramHeader[i], stream);
                }
            }

            // The caller must pass this value as needsToSerializeParamHeader to
            // SerializeModelNodeHeader so both calls agree on the header byte count.
            return someNodeIsNull;
        }

        /// <summary>
        /// Finalizes the model node header after the associated model param nodes are serialized
        /// and correct the position after the serialized model node is closed.
        /// </summary>
        /// <param name="modelNodeIsNull">Determines if the model node is null.</param>
        /// <param name="isDenseSerialization">Dense or verbose.</param>
        /// <param name="isParentDenseSerialization">Dense or verbose parent node.</param>
        /// <param name="key">Holds the model node key.</param>
        /// <param name="customSelector">Holds the dynamic custom selector type.</param>
        /// <param name="paramCount">Holds the nof sub model param nodes.</param>
        /// <param name="headerStreamPos">Holds the position of the header in a data stream.</param>
        /// <param name="needsToSerializeParamHeader">If true we had to reserver room for the param header bytes.</param>
        /// <param name="paramHeader">Holds the param header array of bytes.</param>
        /// <param name="stream">Holds the writin-stream.</param>
        protected void SerializeModelNodeHeader(
                            bool modelNodeIsNull,
                            bool isDenseSerialization,
                            bool isParentDenseSerialization,
                            IKey key,
                            ICustomSelector customSelector,
                            int paramCount,
                            long headerStreamPos,
                            bool needsToSerializeParamHeader,
                            byte[] paramHeader,
                            Stream stream)
        {
            // Called after the node's content has been written; the current position, which is the
            // end of the node, becomes the jump-to address.
            var bitset = NewNodeHeaderMap();

            long backupPos = stream.Position;

            bitset[0, 0] = 0;

            // Flag a null model node.
            if (modelNodeIsNull)
            {
                bitset[0, 0] |= IsNull;
            }

            // Determinate dense serialization.
            if (isDenseSerialization)
            {
                bitset[0, 0] |= IsDenseSerialization;
            }

            // Determinate custom selector.
            if (customSelector != null)
            {
                bitset[0, 0] |= HasCustomSelector;
            }

            // An empty key sets neither key flag; a null key sets only KeyIsNull, because
            // IsNullOrEmpty is true for null.
            if (!IsNullOrEmpty(key))
            {
                bitset[0, 0] |= KeyNotEmpty;
            }

            if (key == null)
            {
                bitset[0, 0] |= KeyIsNull;
            }

            if (needsToSerializeParamHeader)
            {
                bitset[0, 0] |= HasParamHeader;
            }

            // The writer stores the absolute end position, matching serializer versions below
            // FirstBinarySerializerVersionThatUsesRelativeNodeStartPosition;
            // ActiveBinarySerializerVersion is below that version.
            int posC = (int)backupPos;

            // These bits indicate param count and jump to address - calculated at the end of serialization of the node.
            bitset[1, 0] = paramCount;
            bitset[2, 0] = posC;

            // Set the bits in the right order
            int data = 0;
            for (int i = 0; i < bitset.GetLength(0); i++)
            {
                // Each value is masked to its field width and then shifted into place, so an
                // oversized value would spill into the next field; the range checks below reject
                // those cases before the upper bytes are written.
                bitset[i, 0] &= bitset[i, 2];
                bitset[i, 0] <<= bitset[i, 1];
                data |= bitset[i, 0];
            }

            // Store
            // (1) the data holding the bit representation of the node flags,
            // (2) number of params,
            // (3) and the jump to position.

            stream.Position = headerStreamPos;

            // The size must match the one reserved in ReservePlaceForModelNodeHeader, or the
            // rewrite would overrun or leave the reserved bytes partly stale.
            var nofHeaderBytes = CalcNodeHeaderByteCount(isDenseSerialization, isParentDenseSerialization, needsToSerializeParamHeader);

            // Write the first byte.
            BinaryValueTypeSerializer.ByteValueToStream((byte)(data & 0x00FF), stream);

            // Moving to verbose format the header contains also count of params and position of next nodes.
            if (needsToSerializeParamHeader || !isDenseSerialization || !isParentDenseSerialization)
            {
                // The param count is only checked when at least two header bytes carry it; the
                // limit is 127.
                if (nofHeaderBytes > 1 &&
                    paramCount > bitset[1, 2])
                {
                    // The param count does not fit into the bits reserved by the header map.
                    throw new ArgumentException("An IModelNode cannot have more than " + bitset[1, 2] + " properties.");
                }

                // The jump-to address is only carried by the four-byte header, which is used for a
                // dense node under a verbose parent; there the absolute position may be at most
                // 524287.
                if (nofHeaderBytes > 2 &&
                    posC > bitset[2, 2])
                {
                    // The jump-to address does not fit into the bits reserved by the header map.
                    throw new ArgumentException("The 'jump-to address' of mixed 'not dense / dense' binary data cannot be longer than " + bitset[2, 2] + " bytes.");
                }

                // Two bytes hold bits 0-15 (flags and param count); four bytes hold all 32 bits
                // including the jump-to address.
                for (int i = 1; i < nofHeaderBytes; ++i)
                {
                    data >>= 8;
                    BinaryValueTypeSerializer.ByteValueToStream((byte)(data & 0x00FF), stream);
                }
            }

            // Returns to the node's end so the next node is written after this one.
            stream.Position = backupPos;
        }

        /// <summary>
        /// Writes a param the value to the target stream, inclusive the param's type.
        /// </summary>
        /// <param name="paramValue">The param value.</param>
        /// <param name="paramType">The param type hint.</param>
        /// <param name="storeType">Flags to decide, if the type information should be serialized.</param>
        /// <param name="stream">A stream holding the serialized data.</param>
        protected static void SerializeValueParam(object paramValue, PropertyType paramType, bool storeType, Stream stream)
        {
            // storeType writes the PropertyType first so the reader can recover the type, as
            // DeserializeValueParam does when it is given PropertyType.None.
            if (storeType)
            {
                BinaryPropertyTypeSerializer.ValueToStream(
                    PropertyType.ClrEnum,
                    paramType,
                    stream);
            }

            switch (paramType)
            {
                // PropertyType.None marks a null value and has no value bytes after it.
                case PropertyType.None:
                    return;
                default:
                    BinaryPropertyTypeSerializer.ValueToStream(
                        paramType,
                        paramValue,
                        stream);
                    return;
            }
        }

        /// <summary>
        /// Writes an array value to the target stream.
        /// </summary>
        /// <param name="arrayPropertyType">The type of the array.</param>
        /// <param name="paramValues">The param value.</param>
        /// <param name="stream">A stream holding the serialized data.</param>
        protected static void SerializeValueArrayParam(PropertyType arrayPropertyType, object paramValues, Stream stream)
        {
            BinaryPropertyTypeSerializer.ValueArrayToStream(arrayPropertyType, paramValues, stream);
        }

        /// <summary>
        /// Serializes a model hint to the stream.
        /// </summary>
        /// <param name="modelHint">The model hint to serialize.</param>
        /// <param name="stream">A stream holding the serialized data.</param>
        protected static void SerializeModelHint(IModelHint modelHint, Stream stream)
        {
            PropertyType propertyType = modelHint.PropertyType;

            // The type is written before the value, and the reader uses it to choose a single
            // value or an array.
            ModelHint.AssertValidPropertyType(propertyType);

            BinaryPropertyTypeSerializer.ValueToStream(
                PropertyType.ClrEnum,
                propertyType,
                stream);

            switch (propertyType)
            {
                case PropertyType.None:
                    // This is valid (a custom selector can return null)
                    return;
                default:
                    if (propertyType.IsValueProperty())
                    {
                        BinaryPropertyTypeSerializer.ValueToStream(
                            propertyType,
                            modelHint.Value,
                            stream);
                    }
                    else
                    {
                        BinaryPropertyTypeSerializer.ValueArrayToStream(
                            propertyType,
                            modelHint.Value,
                            stream);
                    }

                    return;
            }
        }

        /// <summary>
        /// Serializes a key to the stream.
        /// </summary>
        /// <param name="key">The key to serialize.</param>
        /// <param name="stream">A stream holding the serialized data.</param>
        protected virtual void SerializeKey(IKey key, Stream stream)
        {
            SerializeModelHint(key, stream);
        }

        /// <summary>
        /// Parses node header information as written by SerializeModelNodeHeader.
        /// </summary>
        /// <param name="isParentDenseSerialization">Determines if the parent node is a dense
        /// serialized node.</param>
        /// <param name="deserializedNode">Holds data already collected for the node being deserialized, updated on exit of this method.</param>
        /// <param name="nextNodePosition">Receives the next node position starting from overall
        /// stream position pos==0.</param>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <param name="targetContext">Holds information about the context specific target
        /// information like version tags etc.</param>
        protected void DeserializeModelNodeHeader(
                            bool isParentDenseSerialization,
                            ref BinaryParsedNodeData deserializedNode,
                            ref long nextNodePosition,
                            Stream stream,
                            SerializerTargetContext targetContext)
        {
            var bitset = NewNodeHeaderMap();

            long posStart = stream.Position;

            // Four bytes are allocated for the widest header; bytes that are not read stay zero,
            // so a one-byte header decodes as 0 params and jump address 0.
            var data = new byte[4];

            data[0] = BinaryValueTypeSerializer.ByteValueFromStream(stream);
            bool hasKey = (data[0] & KeyNotEmpty) != 0;
            bool hasANullKey = (data[0] & KeyIsNull) != 0;
            bool hasParamHeader = (data[0] & HasParamHeader) != 0;
            bool hasACustomSelector = (data[0] & HasCustomSelector) != 0;

            deserializedNode.IsNull = (data[0] & IsNull) != 0;
            deserializedNode.IsParsedNodeDenseSerialization = !((data[0] & IsDenseSerialization) == 0);

            // The byte count is derived from flags in the first byte plus the parent's mode,
            // mirroring the writer, so a dense node under a verbose parent always consumes four
            // bytes.
            int nofHeaderBytes = CalcNodeHeaderByteCount(deserializedNode.IsParsedNodeDenseSerialization, isParentDenseSerialization, hasParamHeader);

            // Consume the rest of the bytes.
            for (int i = 1; i < nofHeaderBytes; ++i)
            {
                data[i] = BinaryValueTypeSerializer.ByteValueFromStream(stream);
            }

            // Rebuilds the little-endian int from the four bytes, data[3] being the most
            // significant, to invert the byte order used by SerializeModelNodeHeader.
            int header = data[3];
            for (int i = 2; i >= 0; --i)
            {
                header <<= 8;
                header |= data[i];
            }

            for (int i = 0; i < bitset.GetLength(0); i++)
            {
                bitset[i, 0] = header;
                bitset[i, 0] >>= bitset[i, 1];
                bitset[i, 0] &= bitset[i, 2];
            }

            // A null node stores no key bytes, so its KeyProperty is left as it was.
            if (!deserializedNode.IsNull)
            {
                if (hasANullKey)
                {
                    // Null key.
                    deserializedNode.KeyProperty = null;
                }
                else if (hasKey)
                {
                    // Key and custom selector bytes follow the header bytes in the same order
                    // ReservePlaceForModelNodeHeader wrote them: key first, then selector, then
                    // param header.
                    deserializedNode.KeyProperty = DeserializeKey(stream);
                }
                else
                {
                    deserializedNode.KeyProperty = Key.Empty;
                }
            }

            if (hasACustomSelector)
            {
                // Custom selector must always be non-null.
                deserializedNode.SourceCustomSelector = new ModelHint(DeserializeModelHint(stream));
            }

            // For a one-byte header ParamCount keeps the value it already had on deserializedNode.
            if (nofHeaderBytes >= 2)
            {
                deserializedNode.ParamCount = bitset[1, 0];
            }

            if (deserializedNode.ParamCount > 0)
            {
                // (ParamCount - 1) / 8 + 1 is equivalent to ParamCount / 8 + 1, except in cases where ParamCount is a multiple of 8 (cases where result would be off by 1)
                int paramHeaderByteCount = ((deserializedNode.ParamCount - 1) / 8) + 1;
                // The param header array is always allocated when there are params; it stays all
                // zero, meaning no param is null, when the node has no param header bytes.
                deserializedNode.ParamHeader = new byte[paramHeaderByteCount];

                if (hasParamHeader)
                {
                    for (int i = 0; i < paramHeaderByteCount; ++i)
                    {
                        deserializedNode.ParamHeader[i] = BinaryValueTypeSerializer.ByteValueFromStream(stream);
                    }
                }
            }

            // Newer data stores the jump-to address relative to the node's first header byte;
            // older data stores the absolute stream position.
            if (targetContext.SourceSerializerVersion >= FirstBinarySerializerVersionThatUsesRelativeNodeStartPosition)
            {
                nextNodePosition = posStart + bitset[2, 0];
            }
            else
            {
                nextNodePosition = bitset[2, 0];
            }
        }

        /// <summary>
        /// Parses a param and returns it as new instance of type <see cref="IProperty"/>, which is never null.
        /// </summary>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <param name="propertyType">Attribute information passed from parent node.</param>
        /// <param name="quantizerType">Attribute information passed from parent node.</param>
        /// <param name="isNulled">Attribute information passed from parent node.</param>
        /// <returns>The deserialized value.</returns>
        protected static IProperty DeserializeValueParam(Stream stream, PropertyType propertyType, QuantizerType quantizerType, bool isNulled)
        {
            if (propertyType == PropertyType.None)
            {
                // Properties stored in ModelListNodes are deserialized with PropertyType set to "None",
                // so first of all the PropertyType needs to be parsed from serialized data.
                // This also ensures that the IProperty doesn't know that he has been serialized
                // in a ModelListNode.
                propertyType = BinaryPropertyTypeSerializer.ValueFromStream(
                    stream,
                    PropertyType.ClrEnum,
                    QuantizerType.None).GetValue<PropertyType>();
            }

            // PropertyType.None here means a null value was stored, and nothing follows it in the
            // stream.
            if (propertyType == PropertyType.None)
            {
                // "None" is the type for null values.
                return null;
            }

            // Create the parameter node
            object paramValue = BinaryPropertyTypeSerializer.ValueFromStream(
                stream,
                propertyType,
                quantizerType);
            // The value is always read to advance the stream, even when the param header marks the
            // param as null, and is then discarded.
            return new Property { PropertyType = propertyType, Value = isNulled ? null : paramValue };
        }

        /// <summary>
        /// Parses an array of value types and returns it as new instance of type <see cref="IProperty"/>, which is never null.
        /// </summary>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <param name="propertyType">Attribute information passed from parent node.</param>
        /// <param name="quantizerType">Attribute information passed from parent node.</param>
        /// <returns>The deserialized value.</returns>
        protected static IProperty DeserializeValueArrayParam(Stream stream, PropertyType propertyType, QuantizerType quantizerType)
        {
            object paramValue = BinaryPropertyTypeSerializer.ValueArrayFromStream(
                stream,
                propertyType,
                quantizerType);
            return new Property { PropertyType = propertyType, Value = paramValue };
        }

        /// <summary>
        /// Deserializes a model hint from the stream.
        /// </summary>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <returns>The deserialized method hint.</returns>
        protected static IProperty DeserializeModelHint(Stream stream)
        {
            PropertyType propertyType = BinaryPropertyTypeSerializer.ValueFromStream(
                stream,
                PropertyType.ClrEnum,
                QuantizerType.None).GetValue<PropertyType>();

            switch (propertyType)
            {
                // No value bytes follow PropertyType.None, which matches SerializeModelHint.
                case PropertyType.None:
                    // This is valid (a custom selector can return null)
                    return new Property { PropertyType = PropertyType.None, Value = null };
                default:
                    if (propertyType.IsValueProperty())
                    {
                        object value = BinaryPropertyTypeSerializer.ValueFromStream(
                            stream,
                            propertyType,
                            QuantizerType.None);

                        return new Property { PropertyType = propertyType, Value = value };
                    }
                    else
                    {
                        object value = BinaryPropertyTypeSerializer.ValueArrayFromStream(
                            stream,
                            propertyType,
                            QuantizerType.None);

                        return new Property { PropertyType = propertyType, Value = value };
                    }
            }
        }

        /// <summary>
        /// Deserializes a key from the stream.
        /// </summary>
        /// <param name="stream">A stream holding the serialized data.</param>
        /// <returns>The deserialized key.</returns>
        protected virtual Key DeserializeKey(Stream stream)
        {
            PropertyType propertyType = BinaryPropertyTypeSerializer.ValueFromStream(
                stream,
                PropertyType.ClrEnum,
                QuantizerType.None).GetValue<PropertyType>();

            switch (propertyType)
            {
                case PropertyType.None:
                    // Key never can be null but empty.
                    return new Key(null, PropertyType.None);
                default:
                    if (propertyType.IsValueProperty())
                    {
                        object value = BinaryPropertyTypeSerializer.ValueFromStream(
                            stream,
                            propertyType,
                            QuantizerType.None);

                        return new Key(value, propertyType);
                    }
                    else
                    {
                        object value = BinaryPropertyTypeSerializer.ValueArrayFromStream(
                            stream,
                            propertyType,
                            QuantizerType.None);

                        return new Key(value, propertyType);
                    }
            }
        }

        /// <summary>
        /// If value is a quantized object, the quantizer type is exported. Otherwise <value>QuantizerType.None</value> is returned.
        /// </summary>
        /// <param name="value">The value to test for being quantized.</param>
        /// <returns>The <see cref="QuantizerType"/> if value if of type <see cref="IQuantizedObject"/>, otherwise <value>QuantizerType.None</value>.</returns>
        protected static QuantizerType GetQuantizerType(object value)
        {
            // Null and non-quantized values both yield None; a quantized value that reports None
            // is rejected.
            if (value == null)
            {
                return QuantizerType.None;
            }
            else
            {
                var quantizedValue = value as IQuantizedObject;
                if (quantizedValue == null)
                {
                    return QuantizerType.None;
                }
                else if (quantizedValue.QuantizerType == QuantizerType.None)
                {
                    throw new ArgumentException("A quantized value used in the model framework must have a well-defined quantizer.");
                }
                else
                {
                    return quantizedValue.QuantizerType;
                }
            }
        }

        /// <summary>
        /// Sets the bit representing a null parameter in the param header for serialization.
        /// </summary>
        /// <param name="paramHeader">The paramHeader as computed by <see cref="ReservePlaceForModelNodeHeader"/> preceding this call.</param>
        /// <param name="paramIndex">The index of the param.</param>
        /// <param name="isSet">Determines the value of the param's flag in the paramHeader.</param>
        protected static void SetParamIsNulledIndicationInHeader(byte[] paramHeader, int paramIndex, bool isSet)
        {
            int byteIndex = 0;
            int paramMask = 0;

            // Out-of-range indexes and a null header are ignored, so nodes without params can call
            // this safely.
            if (GetParamHeaderIndexAndMask(paramHeader, paramIndex, ref byteIndex, ref paramMask))
            {
                if (isSet)
                {
                    paramHeader[byteIndex] |= (byte)paramMask;
                }
                else
                {
                    paramHeader[byteIndex] &= (byte)~paramMask;
                }
            }
        }

        /// <summary>
        /// Gets the bit representing a null parameter in the param header.
        /// </summary>
        /// <param name="paramHeader">The paramHeader as computed by
        /// <see cref="ReservePlaceForModelNodeHeader"/> preceding this call.</param>
        /// <param name="paramIndex">The index of the param.</param>
        /// <returns>The value of the param's flag in the paramHeader.</returns>
        protected static bool GetParamIsNullIndicationFromHeader(byte[] paramHeader, int paramIndex)
        {
            int byteIndex = 0;
            int paramMask = 0;

            // An index past the header, or a null header, reads as not null.
            return GetParamHeaderIndexAndMask(paramHeader, paramIndex, ref byteIndex, ref paramMask) &&
                   (paramHeader[byteIndex] & paramMask) != 0;
        }

        /// <summary>
        /// Checks whether the key is an empty key.
        /// </summary>
        /// <param name="key">Key to check.</param>
        /// <returns>True if key is null or an empty key.</returns>
        protected static bool IsNullOrEmpty(IKey key)
        {
            if (key == null)
            {
                return true;
            }

            IKey emptyKeyCandidate = Key.Empty;
            // Value is compared by reference, so a key counts as empty only if it holds the same
            // value instance, or null, as Key.Empty.
            return key.PropertyType == emptyKeyCandidate.PropertyType && key.Value == emptyKeyCandidate.Value;
        }

        /// <summary>
        /// Calculates the nof node header bytes.
        /// </summary>
        /// <param name="isDenseSerialization">If true node is serialized in dense mode.</param>
        /// <param name="isParentDenseSerialization">If true parent node is serialized in dense mode.</param>
        /// <param name="paramHeaderDiffersFromZero">If true there is a param being serialized with child or empty string value - true if modelNodeIsNull is true for at least one param.</param>
        /// <returns>The nof bytes to represent the header of this node.</returns>
        protected virtual int CalcNodeHeaderByteCount(bool isDenseSerialization, bool isParentDenseSerialization, bool paramHeaderDiffersFromZero)
        {
            // Special case: Preceding node is serialized in verbose mode, current node in dense mode; see also paramHeaderDiffersFromZero.
            return !isDenseSerialization ? 2 : isParentDenseSerialization ? paramHeaderDiffersFromZero ? 2 : 1 : 4;
        }

        private static bool GetParamHeaderIndexAndMask(byte[] paramHeader, int paramCount, ref int byteIndex, ref int mask)
        {
            if (paramHeader == null || paramCount < 0)
            {
                return false;
            }

            // Param i uses bit i % 8 of byte i / 8; for example, param 10 maps to byte 1 with mask
            // 4.
            byteIndex = paramCount / 8;
            mask = 1 << (paramCount % 8);
            return byteIndex < paramHeader.Length;
        }

        private static readonly object Lock = new object();
        /// <summary>
        /// The 20 zero bytes have the length of a SHA-1 hash; they serve as the placeholder and as
        /// the hash of an empty payload.
        /// </summary>
        private static readonly byte[] EmptySha1Hash = new byte[20];
        private static SHA1 _sha;

        /// <summary>
        /// Internally used data structure holding deserialized node meta data.
        /// </summary>
        protected class BinaryParsedNodeData : ParsedNodeData
        {
            /// <summary>
            /// Holds a value indicating whether a node is parsed in dense serialization format.
            /// </summary>
            internal bool IsParsedNodeDenseSerialization { get; set; }

            /// <summary>
            /// Holds the number of params of the parsed node.
            /// </summary>
            internal int ParamCount { get; set; }

            /// <summary>
            /// Holds the node's position in the stream.
            /// </summary>
            internal long ThisNodePosition { get; set; }

            /// <summary>
            /// Holds the parambitsets within a double word. Can be null if a node is level 0 node.
            /// </summary>
            internal byte[] ParamHeader { get; set; }
        }

        /// <summary>
        /// The binary serializer version written by this serializer.
        /// </summary>
        protected const byte ActiveBinarySerializerVersion = 32;

        /// <summary>
        /// The first binary serializer version storing jump-to addresses relative to the node start.
        /// </summary>
        protected const byte FirstBinarySerializerVersionThatUsesRelativeNodeStartPosition = 48;

        /// <summary>
        /// The latest binary serializer version known to this serializer.
        /// </summary>
        protected const byte LatestKnownBinarySerializerVersion = 48;

        /// <summary>
        /// The tag byte starting framework data.
        /// </summary>
        private const byte ModelFrameworkTag = 233;

        /// <summary>
        /// Flags dense serialization.
        /// </summary>
        protected const byte IsDenseSerialization = 1;

        /// <summary>
        /// Flags a null node.
        /// </summary>
        protected const byte IsNull = 2;

        /// <summary>
        /// Flags a node with custom selector information (not empty, not null).
        /// </summary>
        protected const byte HasCustomSelector = 4;

        /// <summary>
        /// Flags a node with non-empty key (not null, not empty).
        /// </summary>
        protected const byte KeyNotEmpty = 8;

        /// <summary>
        /// Flags a node with a null key.
        /// </summary>
        protected const byte KeyIsNull = 16;

        /// <summary>
        /// Flags a node whose header is followed by a param header.
        /// </summary>
        protected const byte HasParamHeader = 32;
    }
}
