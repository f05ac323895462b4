/*
 * Writes a model node tree to a binary snapshot and reads one back into an existing node.
 * Serialization writes a stream header, then one node record per node, depth first, where each
 * node header is reserved before its properties and filled in after them. Each property record
 * holds its type code, its name or id, and its value, with child nodes recursing into the same
 * routine. Deserialization reads the stream header and the root node header, then walks the same
 * structure in the same order, creating child nodes through their parent and setting each property
 * on the target node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Internal;

namespace Norlebex.ModelFramework.Services
{
	public class SnapshotSerializer : BinarySerializerCommon, ISnapshotSerializationService
	{
		public SnapshotSerializer(IAppIdentification appIdentification)
			: base(appIdentification)
		{
		}

		#region Serialization

		public void Serialize(IModelNode modelNode, Stream stream, ICustomSelector selector)
		{
			ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
			ModelFrameworkGuard.ArgumentNotNull(stream, "stream");
			ModelFrameworkGuard.ArgumentNotNull(selector, "selector");

			DoSerialize(modelNode, stream, selector);
		}

		public byte[] Serialize(IModelNode modelNode, ICustomSelector selector)
		{
			ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
			ModelFrameworkGuard.ArgumentNotNull(selector, "selector");

			// The node is written into a temporary memory stream, and the whole buffer is copied
			// out once the snapshot is complete, header fields included.
			using (var memoryStream = new MemoryStream())
			{
				DoSerialize(modelNode, memoryStream, selector);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Deserializes data created with Serialize.
		/// </summary>
		/// <param name="modelNode">The node to use when deserializing the data.</param>
		/// <param name="data">The data to deserialize.</param>
		/// <param name="interpretCustomSelector">A selector that determines which attributes to use.</param>
		public void Deserialize(IModelNode modelNode, byte[] data, InterpretCustomSelector interpretCustomSelector)
		{
			ModelFrameworkGuard.ArgumentNotNull(data, "data");
			ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
			ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");

			using (var stream = new MemoryStream(data))
			{
				DoDeserialize(modelNode, stream, interpretCustomSelector);
			}
		}

		/// <summary>
		/// Deserializes data created with Serialize.
		/// </summary>
		/// <param name="modelNode">The node to use when deserializing the data.</param>
		/// <param name="stream">The stream from which to read the data.</param>
		/// <param name="interpretCustomSelector">A selector that determines which attributes to use.</param>
		public void Deserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector)
		{
			ModelFrameworkGuard.ArgumentNotNull(modelNode, "modelNode");
			ModelFrameworkGuard.ArgumentNotNull(stream, "stream");
			ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");

			ModelFrameworkGuard.ArgumentNotNull(stream, "stream");

			DoDeserialize(modelNode, stream, interpretCustomSelector);
		}

		private void DoSerialize(IModelNode modelNode, Stream stream, ICustomSelector selector)
		{
			// One source context is shared by the whole recursion, so the selector and the nesting
			// state carry from each node to its children.
			var sourceContext = new SourceContext(new BinarySerializationParams(selector));

			long SnapshotLength;

			// The order is required: the stream header is written first, then the node tree, and
			// then FinalizeBinarySerializeHeader writes back into the header at nodeHeaderPosition
			// using the length recorded here.
			long nodeHeaderPosition = BinarySerializeHeader(stream, sourceContext, out SnapshotLength);

			SerializeRecur(modelNode, stream, sourceContext);

			FinalizeBinarySerializeHeader(stream, nodeHeaderPosition, SnapshotLength);
		}

		private void SerializeRecur(IModelNode modelNode, Stream stream, SourceContext sourceContext)
		{
			// PostSerialization runs in the finally block, so it runs even when writing a property
			// throws, and always before the nested scope is closed.
			using (sourceContext.NestedScope(modelNode))
			{
				SerializerCommon.PreSerialization(modelNode, sourceContext);
				try
				{
					// A null node has no properties and no key. It still gets a node header, and
					// the header marks it as null through the first argument of
					// SerializeModelNodeHeader.
					IEnumerable<INamedProperty> nodeProps = modelNode == null ? null : modelNode.GetProperties(sourceContext.SourceCustomSelector);

					// This is the start of the node record. The header placeholder is reserved
					// from here, and the real header is written back to this position after the
					// properties.
					long startPos = stream.Position;

					IKey key = (modelNode == null) ? null : modelNode.Key;
					// A selector is written into the node header only when the context reports
					// that it changed for this node; otherwise null is passed, and no selector is
					// stored.
					ICustomSelector customSelector = sourceContext.SourceCustomSelectorChanged ? sourceContext.SourceCustomSelector : null;

					byte[] header;
					int nrParams;
					bool saveKey = ReservePlaceForModelNodeHeader(
						nodeProps, //params
						false, //weakPatchNode
						false, //AVOID writing TypeInfo in snapshot serialization
						key,
						customSelector,
						out header, out nrParams, stream, sourceContext);

					if (nodeProps != null)
					{
						foreach (INamedProperty prop in nodeProps)
						{
							SerializeParamNodeContents(prop, stream, sourceContext);
						}
					}

					//IMPORTANT: we use the ACTUAL "nrParams" in the serialization header here, not the RESERVED one!
					SerializeModelNodeHeader(modelNode == null, false, false, key, customSelector, nrParams, startPos, saveKey, header, stream);
				}
				finally
				{
					SerializerCommon.PostSerialization(modelNode, sourceContext);
				}
			}
		}

		/// <summary>
		/// Writes one property record: its type code as a variable-length int, then its name or id.
		/// A value follows only when the property is not null. For nulled properties nothing more
		/// is written, because the reader gets nullness from the per-parameter indication in the
		/// node header.
		/// </summary>
		private void SerializeParamNodeContents(INamedProperty namedParam, Stream stream, SourceContext sourceContext)
		{
			var paramType = namedParam.PropertyType;
			BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)paramType, stream);
			BinaryValueTypeSerializer.StringOrIdValueToStream(namedParam.Name, namedParam.Id, stream);

			bool isNulled = (namedParam.Value == null);
			if (!isNulled)
			{
				if (paramType.IsValueProperty())
				{
					// For quantized values, the quantizer type is written ahead of the value so
					// that the reader knows how to decode the value that follows.
					if (paramType.IsQuantizedValue())
					{
						BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)GetQuantizerType(namedParam.Value), stream);
					}

					//ConvertTimesToUtc - special treatment for DateTimes
					if ((paramType == PropertyType.DateTime) && sourceContext.SerializationParams.ConvertTimesToUtc)
						SerializeValueParam(((DateTime) namedParam.Value).ToUniversalTime(), paramType, false, stream);
					else
						SerializeValueParam(namedParam.Value, paramType, false, stream);
				}
				else if (paramType.IsValueArrayProperty())
				{
					// Arrays follow the same rule as single values: the quantizer type comes
					// first, and the array contents come after it.
					if (paramType.IsQuantizedArray())
					{
						BinaryValueTypeSerializer.VariableLengthEncodedIntToStream((int)GetQuantizerType(namedParam.Value), stream);
					}

					SerializeValueArrayParam(paramType, namedParam.Value, stream);
				}
				else if (paramType == PropertyType.Node)
				{
					SerializeRecur((IModelNode) namedParam.Value, stream, sourceContext);
				}
				else if (paramType == PropertyType.NodeArray)
				{
					// A value that is not an Array makes the as-cast produce null, which is
					// rejected below, even though the property itself was not nulled.
					var nodeArray = namedParam.Value as Array;

					if (nodeArray == null) throw new ArgumentException("Binary serialization: Attempt to serialize a null NodeArray.");

					// The element count is written before the elements. Each element is a full
					// node record, so a null element becomes a record with a null header and no
					// properties.
					BinaryValueTypeSerializer.VariableLengthEncodedIntToStream(nodeArray.Length, stream);
					for (int i = 0; i < nodeArray.Length; ++i)
					{
						var node = nodeArray.GetValue(i) as IModelNode;
						SerializeRecur(node, stream, sourceContext);
					}
				}
				else
				{
					throw new NotSupportedException("Unknown parameter type");
				}
			}
		}
		#endregion

		#region Deserialization

		/// <summary>
		/// For this serializer, applying parsed data means setting every property collected in
		/// deserializedNodeData on the node, one SetProperty call each, in order.
		/// </summary>
		protected override void SetPropertiesRecur(Stream stream, IModelNode modelNode, SerializerCommon.ParsedNodeData deserializedNodeData, SerializerTargetContext targetContext)
		{
			// Set all deserialized properties in the corresponding IModelNode
			foreach (INamedProperty deserializedProp in deserializedNodeData.DeserializedProps)
			{
				modelNode.SetProperty(deserializedProp);
			}
		}

		private void DoDeserialize(IModelNode modelNode, Stream stream, InterpretCustomSelector interpretCustomSelector)
		{
			// Deserialize the header of the serialized data.
			SerializationHeader header = DeserializeHeader(stream, assertFittingAppConstraints: true);

			var targetContext = new SerializerTargetContext(interpretCustomSelector, header.SerializerVersion);

			// Read the size of the data after the snapshot length.
			long snapshotLength = 0;

			// Get information about the size and content of the node.
			var parsedNodeData = new BinaryParsedNodeData();

			// The root node header says whether the serialized root was null. If it was, the given
			// node is left unchanged.
			DeserializeModelNodeHeader(false, ref parsedNodeData, ref snapshotLength, stream, targetContext);

			if (!parsedNodeData.IsNull)
			{
				DeserializeRecur(stream, modelNode, parsedNodeData, targetContext);
			}
		}

		private void DeserializeRecur(Stream stream, IModelNode modelNode, BinaryParsedNodeData parsedNodeData, SerializerTargetContext targetContext)
		{
			if (stream == null)
				return;

			// Properties are read in the order SerializeParamNodeContents wrote them. Their count
			// comes from the node header, and entry i of that header tells whether the i-th
			// property was written as null.
			using (targetContext.NestedScope())
			{
				SerializerCommon.PreDeserialization(modelNode, parsedNodeData, targetContext);

				try
				{
					// Recursively deserialize the parameters in the model node.
					for (int i = 0; i < parsedNodeData.ParamCount; i++)
					{
						DeserializeParamNodeContents(modelNode, modelNode.GetPropertyInfos(targetContext.TargetCustomSelector), stream, GetParamIsNullIndicationFromHeader(parsedNodeData.ParamHeader, i), targetContext);
					}
					SerializerCommon.PostDeserialization(modelNode, targetContext);
				}
				catch (Exception e)
				{
					// When ExceptionalPostDeserialization returns true, the exception is
					// swallowed, and PostDeserialization is not called for this node.
					if (!SerializerCommon.ExceptionalPostDeserialization(modelNode, targetContext, e))
						throw;
				}
			}
		}

		/// <summary>
		/// Mirrors SerializeParamNodeContents. The type code and the name or id are always read,
		/// and value data is read only when the header did not mark the property as null.
		/// </summary>
		private void DeserializeParamNodeContents(IModelNode modelNode, IEnumerable<SelectedPropertyInfo> propertyInfos, Stream stream, bool isNulled, SerializerTargetContext targetContext)
		{
			var propType = (PropertyType)BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
			string paramName;
			int? paramId = BinaryValueTypeSerializer.StringOrIdValueFromStream(stream, out paramName);

			// The property info may be null when no info matches the stored id or name. In that
			// case the enum conversion and the name or id completion below have nothing to draw
			// on.
			var propertyInfo = GetPropertyInfo(propertyInfos, paramName, paramId);

			IProperty param;
			if (isNulled)
			{
				param = new Property {PropertyType = propType, Value = null};
			}
			else if (propType.IsValueProperty())
			{
				QuantizerType qtype = QuantizerType.None;

				if (propType.IsQuantizedValue())
				{
					// The quantizer type precedes the value in the stream and has to be consumed
					// before DeserializeValueParam reads the value.
					qtype = ValueExtractor.GetValue<QuantizerType>(BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream));
				}

				param = DeserializeValueParam(stream, propType, qtype, false);

				//convert int value to enum value if it is enum-based quantized value (otherwise this won't match to an enum range assertion!)
				if (propertyInfo != null)
				{
					param.Value = SerializerCommon.ObjectToClrEnum(param.Value, propType, propertyInfo.PropertyInfo);
				}
			}
			else if (propType.IsValueArrayProperty())
			{
				QuantizerType qtype = QuantizerType.None;

				if (propType.IsQuantizedArray())
				{
					qtype = ValueExtractor.GetValue<QuantizerType>(BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream));
				}

				param = DeserializeValueArrayParam(stream, propType, qtype);

				//convert int value to enum value if it is enum-based quantized value (otherwise this won't match to an enum range assertion!)
				if (propertyInfo != null)
				{
					param.Value = SerializerCommon.ObjectToClrEnum(param.Value, propType, propertyInfo.PropertyInfo);
				}
			}
			else if (propType == PropertyType.Node)
			{
				param = DeserializeChildParam(stream, paramName, paramId, modelNode, targetContext);
			}
			else if (propType == PropertyType.NodeArray)
			{
				// The count written before the elements is read back here. Each element is then
				// read as a child node record, and null records come back as null entries in the
				// array.
				int length = BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
				if (length < 0)
					throw new InvalidDataException("Binary deserialization: Invalid NodeArray length.");
				var childNodes = new List<IModelNode>();
				for (int i = 0; i < length; ++i)
				{
					IProperty nodeParam = DeserializeChildParam(stream, paramName, paramId, modelNode, targetContext);
					childNodes.Add((IModelNode) nodeParam.Value);
				}

				param = new Property
				{
					PropertyType = propType,
					Value = childNodes.ToArray()
				};
			}
			else
			{
				throw new NotSupportedException("Unknown parameter type");
			}

			// Only one of the name and the id may have been stored. The missing one is taken from
			// the matching property info and stays null if no info matched.
			if ((paramName == null) || (paramId == null))
			{
				CompleteParamNameAndIdFromInfo(propertyInfo, ref paramName, ref paramId);
			}

			modelNode.SetProperty(new NamedProperty
			{
				Name = paramName,
				Id = paramId,
				Value = param.Value,
				PropertyType = param.PropertyType
			});
		}

		/// <summary>
		/// A stored id takes precedence: when paramId is set, matching is by id only, and the name
		/// is used only when no id was stored.
		/// </summary>
		private static SelectedPropertyInfo GetPropertyInfo(IEnumerable<SelectedPropertyInfo> propertyInfos, string paramName, int? paramId)
		{
			return paramId != null
					? propertyInfos.FirstOrDefault(info => info.PropertyInfo.Id == paramId)
					: propertyInfos.FirstOrDefault(info => info.PropertyInfo.Name == paramName);
		}

		//Check whether to request FromInfo by name or by index
		private static void CompleteParamNameAndIdFromInfo(SelectedPropertyInfo propertyInfo, ref string paramName, ref int? paramId)
		{
			// At least one identifier is required here. A record with neither name nor id fails,
			// rather than being set on the node under no name.
			if (paramName == null && paramId == null)
				throw new ArgumentException("Please provide either the param name or the id"); //as of yet we don't know any case where we strip both name and id

			if (paramName == null)
			{
				paramName = propertyInfo == null ? null : propertyInfo.PropertyInfo.Name;
			}

			if (paramId == null)
			{
				paramId = propertyInfo == null ? null : propertyInfo.PropertyInfo.Id;
			}
		}

		/// <summary>
		/// Reads one child node header. If the header is not null, the child is created on
		/// targetNode under the property's name, id and the key from the header, and its properties
		/// are filled recursively. If the header is null, the returned Node property holds null.
		/// </summary>
		private IProperty DeserializeChildParam(Stream stream, string paramName, int? paramId, IModelNode targetNode, SerializerTargetContext targetContext)
		{
			IModelNode childNode = null;

			long nextNodePosition = 0;

			var parsedNodeData = new BinaryParsedNodeData();

			DeserializeModelNodeHeader(false, ref parsedNodeData, ref nextNodePosition, stream, targetContext);

			if (!parsedNodeData.IsNull)
			{
				// Get the property key to be used when creating the child node
				IKey propertyKey = parsedNodeData.KeyProperty;

				KeyCompatibility keyCompatibility;
				// The child node is created by the target node itself, so it is attached to its
				// parent before its own properties are deserialized into it.
				childNode = targetNode.CreateChild(paramName, paramId, propertyKey, out keyCompatibility);

				DeserializeRecur(stream, childNode, parsedNodeData, targetContext);
			}

			return new Property
			{
				PropertyType = PropertyType.Node,
				Value = childNode
			};
		}

		#endregion
	}
}
