using System.Collections.Generic;
using System.IO;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Exceptions;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Writes a model node tree in binary form. Deserialization returns the transfer conflicts,
    /// such as missing properties or values out of range, instead of failing on them.
    /// </summary>
    public interface IBinarySerializationService
    {
        /// <summary>
        /// Serializes the specified <paramref name="modelNode"/> to the specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="modelNode">Object to be serialized</param>
        /// <param name="stream">Encoded serialized data</param>
        /// <param name="serializationParams">Parameters that influence the serialization process, e.g. size constraints</param>
        void Serialize(IModelNode modelNode, Stream stream, BinarySerializationParams serializationParams);

        /// <summary>
        /// Serializes the specified <paramref name="modelNode"/> to the specified <paramref name="stream"/> and 
        /// returns the serialized data.
        /// </summary>
        /// <param name="modelNode">Object to be serialized</param>
        /// <param name="serializationParams">Parameters that influence the serialization process, e.g. size constraints</param>
        /// <returns>Encoded serialized data</returns>
        byte[] Serialize(IModelNode modelNode, BinarySerializationParams serializationParams);

        /// <summary>
        ///  Serializes the specified <paramref name="modelNode"/> to a byte array.
        /// </summary>
        /// <param name="modelNode">Object to be serialized</param>
        /// <param name="serializationParams">Parameters that influence the serialization process, e.g. size constraints</param>
        /// <param name="traceOutput">Contains a string representation of the serialization process. Useful when diagnostics are enabled.</param>
        /// <param name="missingModelRelevantDeclaration">Parameters that are missing in the model, but that are known to be model relevant.</param>
        byte[] Serialize(IModelNode modelNode, BinarySerializationParams serializationParams, out string traceOutput, out IEnumerable<string> missingModelRelevantDeclaration);

        /// <summary>
        /// Deserializes the specified <paramref name="data"/> to the object <paramref name="modelNode"/>.
        /// </summary>
        /// <param name="modelNode">Object to be de-serialized</param>
        /// <param name="data">Encoded serialized data</param>
        /// <param name="interpretCustomSelector">Delegate <see cref="InterpretCustomSelector"/> for selector callbacks</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <param name="serializationHeader">Deserialization header containing information about serialization parameters</param>
        IConflictList Deserialize(IModelNode modelNode, byte[] data, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader);

        /// <summary>
        /// Deserializes the specified <paramref name="data"/> to the object <paramref name="modelNode"/>.
        /// </summary>
        /// <param name="modelNode">Object to be de-serialized</param>
        /// <param name="stream">Encoded serialized data</param>
        /// <param name="interpretCustomSelector">Delegate <see cref="InterpretCustomSelector"/> for selector callbacks</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <param name="serializationHeader">Deserialization header containing information about serialization parameters</param>
        IConflictList Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader);

        /// <summary>
        /// Deserializes the <see cref="SerializationHeader"/> from the passed data array
        /// </summary>
        /// <param name="data">Encoded serialized data</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <returns>SerializationHeader instance containing information about the serialized data</returns>
        SerializationHeader DeserializeHeader(byte[] data, bool assertFittingAppConstraints);

        /// <summary>
        /// Deserializes the <see cref="SerializationHeader"/> from the passed stream
        /// </summary>
        /// <param name="stream">Stream containing the serialized model</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <returns>Instance of <see cref="SerializationHeader"/></returns>
        SerializationHeader DeserializeHeader(Stream stream, bool assertFittingAppConstraints);

        /// <summary>
        /// Tries to deserialize the <see cref="SerializationHeader"/> header from serialized data array.
        /// </summary>
        /// <param name="data">Encoded serialized data</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <returns>True if operation was successful, False otherwise</returns>
        bool TryDeserializeHeader(byte[] data, bool assertFittingAppConstraints, out SerializationHeader deserializedHeader, out ModelFrameworkDeserializationException exception);

        /// <summary>
        /// Tries to deserialize the <see cref="SerializationHeader"/> header from serialized data stream.
        /// Stream position is set to index 0 
        /// </summary>
        /// <param name="stream">Stream containing the serialized model</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <param name="deserializedHeader">Deserialization header containing information about serialization parameters</param>
        /// <returns>True if operation was successful, False otherwise</returns>
        bool TryDeserializeHeader(Stream stream, bool assertFittingAppConstraints, out SerializationHeader deserializedHeader, out ModelFrameworkDeserializationException exception);

        /// <summary>
        /// Checks if provided stream contains plausible ModelFramework encoded data. Works preferably on small byte lists (30+ bytes)
        /// </summary>
        /// <param name="stream">Stream containing serialized data</param>
        /// <returns>True if plausible, false otherwise</returns>
        bool IsPlausibleData(Stream stream);
    }

    /// <summary>
    /// Same contract as IBinarySerializationService, but the payload is written in line-oriented
    /// chunks.
    /// </summary>
    public interface ILineOrientedBinarySerializationService
    {
        /// <summary>
        /// Serializes the specified <paramref name="modelNode"/> to the specified <paramref name="stream"/> with
        /// support for line-oriented chunking of binary payload.
        /// </summary>
        /// <param name="modelNode">Object to be serialized</param>
        /// <param name="stream">Encoded serialized data</param>
        /// <param name="serializationParams">Parameters that influence the serialization process, e.g. size constraints</param>
        void Serialize(IModelNode modelNode, Stream stream, BinarySerializationParams serializationParams);
        /// <summary>
        /// Serializes the node and returns the encoded bytes.
        /// </summary>
        byte[] Serialize(IModelNode modelNode, BinarySerializationParams serializationParams);
        /// <summary>
        /// Reads data into the given node and returns the conflicts found during the transfer,
        /// together with the header.
        /// </summary>
        IConflictList Deserialize(IModelNode modelNode, byte[] data, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader);
        /// <summary>
        /// Stream variant of the byte-array deserialization.
        /// </summary>
        IConflictList Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader);
        /// <summary>
        /// Reads only the header; it throws when app constraints are asserted and do not match.
        /// </summary>
        SerializationHeader DeserializeHeader(byte[] data, bool assertFittingAppConstraints);
        /// <summary>
        /// Stream variant of header reading.
        /// </summary>
        SerializationHeader DeserializeHeader(Stream stream, bool assertFittingAppConstraints);
        /// <summary>
        /// Like DeserializeHeader, but reports failure through the return value and the out
        /// exception instead of throwing.
        /// </summary>
        bool TryDeserializeHeader(byte[] data, bool assertFittingAppConstraints, out SerializationHeader deserializedHeader, out ModelFrameworkDeserializationException exception);
        /// <summary>
        /// Stream variant of TryDeserializeHeader.
        /// </summary>
        bool TryDeserializeHeader(Stream stream, bool assertFittingAppConstraints, out SerializationHeader deserializedHeader, out ModelFrameworkDeserializationException exception);
        /// <summary>
        /// Cheap check whether the stream looks like data of this format.
        /// </summary>
        bool IsPlausibleData(Stream stream);
    }

    /// <summary>
    /// Enum array property whose items are given by their value names rather than by numbers.
    /// </summary>
    public interface INamedEnumArrayProperty : INamedProperty
    {
        /// <summary>
        /// Name of the I ValueKey enum type.
        /// </summary>
        string[] EnumValueNames { get; }

        /// <summary>
        /// Name of the I ValueKey enum type.
        /// </summary>
        string EnumTypeName { get; }
    }

    /// <summary>
    /// Enum property whose value is given by name together with its enum type name.
    /// </summary>
    public interface INamedEnumProperty : INamedProperty
    {
        /// <summary>
        /// Name of the I ValueKey value to set.
        /// </summary>
        string EnumValueName { get; }

        /// <summary>
        /// Name of the I ValueKey enum type.
        /// </summary>
        string EnumTypeName { get; }
    }

    /// <summary>
    /// Mutable property value whose runtime type must match PropertyType.
    /// </summary>
    public interface IProperty
    {
        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        PropertyType PropertyType { get; }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        object Value { get; set; }
    }

    /// <summary>
    /// Snapshot form: the values are written back to back with no Ids, so data can only be read
    /// back against the same property layout and order.
    /// </summary>
    public interface ISnapshotSerializationService
    {
        /// <summary>
        /// Translates all <see cref="ValuePropertyInfo"/>s (Properties) of the given model node into stream.
        /// This is done by concatenating all values in a row. The Ids of the parameters are ignored.
        /// </summary>
        /// <param name="modelNode">The model node instance that contains all currently available properties defined in the model.</param>
        /// <param name="stream">The stream which is completed with values.</param>
        /// <param name="selector">Provides entity specific translation of property names.</param>
        void Serialize(IModelNode modelNode, Stream stream, ICustomSelector selector);

        /// <summary>
        /// Converts all <see cref="ValuePropertyInfo"/>s (Properties) of the given model node into a byte array.
        /// This is done by concatenating all values in a row. The Ids of the parameters are ignored.
        /// </summary>
        /// <param name="modelNode">The model node instance that contains all currently available properties defined in the model.</param>
        /// <param name="selector">Provides entity specific translation of property names.</param>
        byte[] Serialize(IModelNode modelNode, ICustomSelector selector);

        /// <summary>
        /// Deserializes the specified <paramref name="data"/> to the object <paramref name="modelNode"/>.
        /// </summary>
        /// <param name="modelNode">Object to be de-serialized</param>
        /// <param name="data">Encoded serialized data</param>
        /// <param name="interpretCustomSelector">Delegate <see cref="InterpretCustomSelector"/> for selector callbacks</param>
        void Deserialize(IModelNode modelNode, byte[] data, InterpretCustomSelector interpretCustomSelector);

        /// <summary>
        /// Deserializes the specified <paramref name="data"/> to the object <paramref name="modelNode"/>.
        /// </summary>
        /// <param name="modelNode">Object to be de-serialized</param>
        /// <param name="stream">Encoded serialized data</param>
        /// <param name="interpretCustomSelector">Delegate <see cref="InterpretCustomSelector"/> for selector callbacks</param>
        void Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector);
    }

    /// <summary>
    /// Writes a model node tree as XML; like the binary form, reading returns conflicts.
    /// </summary>
    public interface IXmlSerializationService
    {
        /// <summary>
        /// Serializes the specified <paramref name="modelNode"/> to the specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="modelNode">Object to be serialized</param>
        /// <param name="stream">Encoded serialized data</param>
        /// <param name="serializationParams">Parameters that influence the serialization process, e.g. size constraints</param>
        void Serialize(IModelNode modelNode, Stream stream, XmlSerializationParams serializationParams);

        /// <summary>
        /// Serializes the specified <paramref name="modelNode"/> to a string.
        /// </summary>
        /// <param name="modelNode">Object to be serialized</param>
        /// <param name="serializationParams">Parameters that influence the serialization process, e.g. size constraints</param>
        string Serialize(IModelNode modelNode, XmlSerializationParams serializationParams);

        /// <summary>
        /// Deserializes the specified <paramref name="data"/> to the object <paramref name="modelNode"/>.
        /// </summary>
        /// <param name="modelNode">Object to be de-serialized</param>
        /// <param name="data">Encoded serialized data</param>
        /// <param name="interpretCustomSelector">Delegate <see cref="InterpretCustomSelector"/> for selector callbacks</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <param name="serializationHeader">Deserialization header containing information about serialization parameters</param>
        IConflictList Deserialize(IModelNode modelNode, string data, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader);

        /// <summary>
        /// Deserializes the specified <paramref name="data"/> to the object <paramref name="modelNode"/>.
        /// </summary>
        /// <param name="modelNode">Object to be de-serialized</param>
        /// <param name="stream">Encoded serialized data</param>
        /// <param name="interpretCustomSelector">Delegate <see cref="InterpretCustomSelector"/> for selector callbacks</param>
        /// <param name="assertFittingAppConstraints">If <c>true</c> will throw exceptions if app does not match the one used to generate the data.</param>
        /// <param name="serializationHeader">Deserialization header containing information about serialization parameters</param>
        IConflictList Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector, bool assertFittingAppConstraints, out SerializationHeader serializationHeader);

        /// <summary>
        /// Checks if provided stream contains plausible ModelFramework encoded data. Works preferably on small byte lists (30+ bytes)
        /// </summary>
        /// <param name="stream">Stream containing serialized data</param>
        /// <returns>True if plausible, false otherwise</returns>
        bool IsPlausibleData(Stream stream);
    }
}
