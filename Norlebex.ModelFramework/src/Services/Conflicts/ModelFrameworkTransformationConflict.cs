/*
 * Records one conflict found while transforming a source model into a target model: the kind of
 * conflict, the property it concerns, and whichever of source key, source property, target host
 * node and target property info apply to that kind. Instances can be built only through the static
 * factory methods, because the constructor is private. Each factory fixes the conflict type and
 * decides which fields stay null. The constructor also stamps every instance with a fresh Guid.
 * Factories given both a source property and a target property info take the name and id from the
 * source property first and fall back to the target info. ToString renders the fields in invariant
 * culture and shows nulls as "<null>".
 */
using System;
using System.Globalization;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services.Conflicts
{
	public class ModelFrameworkTransformationConflict : ITransformationConflict
	{
		/// <summary>
		/// Keeps no source key and no source property, and takes the name and id from the caller
		/// without any null check, so either may be null.
		/// </summary>
		public static ModelFrameworkTransformationConflict NewMissingInSourceConflict(string missingParamName, int? missingParamId, IModelNode targetHostNode, IPropertyInfo targetPropertyInfo)
		{
			return new ModelFrameworkTransformationConflict(missingParamName,
			                                                missingParamId,
			                                                null,
			                                                null,
			                                                targetHostNode,
			                                                targetPropertyInfo,
			                                                ModelFrameworkConflictType.MissingInSource);
		}

		public static ModelFrameworkTransformationConflict NewNodeKeyIncompatibleConflict(IKey sourceKey, IModelNode targetHostNode, IPropertyInfo targetNodeInfo)
		{
			// The name and id are read from the target node info, so it must be non-null. The
			// source key is the only source-side value kept; the source property stays null.
			ModelFrameworkGuard.ArgumentNotNull(targetNodeInfo, "targetNodeInfo");
			return new ModelFrameworkTransformationConflict(targetNodeInfo.Name,
			                                                targetNodeInfo.Id,
			                                                sourceKey,
			                                                null,
			                                                targetHostNode,
			                                                targetNodeInfo,
			                                                ModelFrameworkConflictType.NodeKeyIncompatible);
		}

		public static ModelFrameworkTransformationConflict NewNotSupportedInTargetConflict(INamedProperty sourceProperty, IModelNode targetHostNode)
		{
			// There is no target property info here, so the name and id come from the source
			// property alone and TargetPropertyInfo stays null.
			ModelFrameworkGuard.ArgumentNotNull(sourceProperty, "sourceProperty");
			return new ModelFrameworkTransformationConflict(sourceProperty.Name,
			                                                sourceProperty.Id,
			                                                null,
			                                                sourceProperty,
			                                                targetHostNode,
			                                                null,
			                                                ModelFrameworkConflictType.NotSupportedInTarget);
		}

		public static ModelFrameworkTransformationConflict NewTypeMismatchConflict(INamedProperty sourceProperty, IModelNode targetHostNode, IPropertyInfo targetPropertyInfo)
		{
			ModelFrameworkGuard.ArgumentNotNull(sourceProperty, "sourceProperty");
			// GetPropName and GetPropId prefer the source property's values. For example, a source
			// property with Name null and Id 7, paired with target info named "Width", yields name
			// "Width" and id 7.
			return new ModelFrameworkTransformationConflict(GetPropName(sourceProperty, targetPropertyInfo),
			                                                GetPropId(sourceProperty, targetPropertyInfo),
			                                                null,
			                                                sourceProperty,
			                                                targetHostNode,
			                                                targetPropertyInfo,
			                                                ModelFrameworkConflictType.TypeMismatch);
		}

		public static ModelFrameworkTransformationConflict NewValueOutOfRangeConflict(INamedProperty sourceProperty, IModelNode targetHostNode, IPropertyInfo targetPropertyInfo)
		{
			ModelFrameworkGuard.ArgumentNotNull(sourceProperty, "sourceProperty");
			return new ModelFrameworkTransformationConflict(GetPropName(sourceProperty, targetPropertyInfo),
			                                                GetPropId(sourceProperty, targetPropertyInfo),
			                                                null,
			                                                sourceProperty,
			                                                targetHostNode,
			                                                targetPropertyInfo,
			                                                ModelFrameworkConflictType.ValueOutOfRange);
		}

		/// <summary>
		/// Differs from NewValueOutOfRangeConflict only in the conflict type it records.
		/// </summary>
		public static ModelFrameworkTransformationConflict NewFatalValueOutOfRangeConflict(INamedProperty sourceProperty, IModelNode targetHostNode, IPropertyInfo targetPropertyInfo)
		{
			ModelFrameworkGuard.ArgumentNotNull(sourceProperty, "sourceProperty");
			return new ModelFrameworkTransformationConflict(GetPropName(sourceProperty, targetPropertyInfo),
			                                                GetPropId(sourceProperty, targetPropertyInfo),
			                                                null,
			                                                sourceProperty,
			                                                targetHostNode,
			                                                targetPropertyInfo,
			                                                ModelFrameworkConflictType.FatalValueOutOfRange);
		}

		public string PropertyName { get; private set; }

		public int? PropertyId { get; private set; }

		public IKey SourceKey { get; private set; }

		public INamedProperty SourceProperty { get; private set; }

		public IModelNode TargetHostNode { get; private set; }

		public IPropertyInfo TargetPropertyInfo { get; private set; }

		/// <summary>
		/// Distinct for every instance, so two conflicts with identical contents can still be told
		/// apart.
		/// </summary>
		public Guid InstanceId { get; private set; }

		public ModelFrameworkConflictType ConflictType { get; private set; }

		public override string ToString()
		{
			// The property appears as name-id, the source property by its Value rather than its
			// name, and the target host node only by its runtime type name. TargetPropertyInfo and
			// InstanceId are not printed.
			return string.Format(CultureInfo.InvariantCulture, "[ModelFrameworkTransformationConflict] {0} Property:{1}-{2}, SourceKey:{3}, SourceProperty:{4}, TargetHostNode:{5}",
			                     ConflictType,
			                     MaskNull(PropertyName),
			                     MaskNull(PropertyId),
			                     MaskNull(SourceKey),
			                     SourceProperty == null ? "<null>" : MaskNull(SourceProperty.Value),
			                     TargetHostNode == null ? "<null>" : TargetHostNode.GetType().Name);
		}

		private ModelFrameworkTransformationConflict(string propertyName, int? propertyId, IKey sourceKey, INamedProperty sourceProperty, IModelNode targetHostNode, IPropertyInfo targetPropertyInfo, ModelFrameworkConflictType conflictType)
		{
			PropertyName = propertyName;
			PropertyId = propertyId;
			SourceKey = sourceKey;
			SourceProperty = sourceProperty;
			TargetHostNode = targetHostNode;
			TargetPropertyInfo = targetPropertyInfo;
			InstanceId = Guid.NewGuid();
			ConflictType = conflictType;
		}

		/// <summary>
		/// A non-null argument is returned unchanged, so string.Format then uses that object's own
		/// ToString.
		/// </summary>
		private static object MaskNull(object orig)
		{
			if (orig == null)
			{
				return "<null>";
			}
			return orig;
		}

		private static string GetPropName(INamedProperty property, IPropertyInfo propertyInfo)
		{
			string propName = property == null ? null : property.Name;
			// The fallback applies only when the source name is null; an empty-string name is kept
			// as it is.
			if (propName == null && propertyInfo != null)
			{
				propName = propertyInfo.Name;
			}

			return propName;
		}

		private static int? GetPropId(INamedProperty property, IPropertyInfo propertyInfo)
		{
			// The cast gives both branches of the conditional the type int?. The target info's id
			// is used only when the source property has no id.
			int? propId = property == null ? (int?) null : property.Id;
			if (!propId.HasValue && propertyInfo != null)
			{
				propId = propertyInfo.Id;
			}
			return propId;
		}
	}
}
