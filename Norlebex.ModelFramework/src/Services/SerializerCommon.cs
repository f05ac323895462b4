/*
 * Checks a deserialized header against the running application and maps parsed property data onto
 * target model nodes, calling configuration hooks around reading and writing. A derived serializer
 * parses a stream into ParsedNodeData and then calls SetProperties, which uses type info, or
 * SetPropertiesNoInfo, which does not. SetProperties pairs each target info with a source property
 * through FindProperty and writes it through SetParamNodeContents. Child nodes are created through
 * CreateChild and filled by the abstract SetPropertiesRecur, so the work recurses down the tree.
 * Missing, unsupported, mistyped and key-incompatible properties are mostly added to
 * targetContext.Conflicts, and a default value is put in their place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Exceptions;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Internal;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Holds only static helpers plus instance methods that need the derived class's
    /// SetPropertiesRecur, so child recursion always goes back into the concrete serializer.
    /// </summary>
    public abstract class SerializerCommon
    {
        #region Nested

        /// <summary>
        /// Intermediate result of parsing one node from the stream; it sits in a NamedProperty's
        /// Value (or as an array of these) until CreateDeserializedChild or
        /// CreateDeserializedChildArray turns it into a real node.
        /// </summary>
        protected class ParsedNodeData
        {
            /// <summary>
            /// Passed to targetNode.CreateChild, which decides from it whether and how compatibly a
            /// child can be created.
            /// </summary>
            internal Key KeyProperty
            {
                get;
                set;
            }


            /// <summary>
            /// When true the child builders return null for this entry and do not call CreateChild.
            /// </summary>
            internal bool IsNull
            {
                get;
                set;
            }


            /// <summary>
            /// Source properties of this node, in stream order, still unmatched against any target
            /// info.
            /// </summary>
            internal IList<INamedProperty> DeserializedProps
            {
                get;
                set;
            }


            /// <summary>
            /// Read by PreDeserialization; when non-null it drives how the target context's custom
            /// selector is set.
            /// </summary>
            internal IModelHint SourceCustomSelector
            {
                get;
                set;
            }
        }

        #endregion

        #region Data Check

        /// <summary>
        /// Called after a child node was created with a compatible key; implementations fill
        /// newChild from the parsed data, normally by calling SetProperties or SetPropertiesNoInfo
        /// again.
        /// </summary>
        protected abstract void SetPropertiesRecur(System.IO.Stream stream, IModelNode modelNode, ParsedNodeData deserializedNodeData, SerializerTargetContext targetContext);


        protected static string ToStringNoRevision(Version version)
        {
            if (null == version)
            {
                return null;
            }


            if (version.Revision >= 0)
            {
                return version.ToString(3);
            }
            else
            {
                return version.ToString();
            }
        }


        protected static Version TrimRevision(Version version)
        {
            if (null == version)
            {
                return null;
            }
            else
            {
                return new Version(ToStringNoRevision(version));
            }
        }


        /// <summary>
        /// Describes the running application only for error reporting: the serializer version,
        /// family code, family name and trimmed app version, with the remaining four header fields
        /// left null.
        /// </summary>
        protected static SerializationHeader GetDefaultComparableHeaderData(IAppIdentification appIdentification, byte serializerVersion)
        {
            return new SerializationHeader(serializerVersion, appIdentification.AppFamilyCode, appIdentification.AppFamilyName, TrimRevision(appIdentification.AppVersion), null, null, null, null);
        }


        /// <summary>
        /// Throwing form of TryCheckDeserializedHeader; it throws the exact exception that method
        /// produced.
        /// </summary>
        protected static void CheckDeserializedHeader(SerializationHeader deserializedHeader, IAppIdentification appIdentification, byte latestKnownSerializerVersion, bool assertFittingAppConstraints)
        {
            ModelFrameworkDeserializationException exception;
            if (!TryCheckDeserializedHeader(deserializedHeader, appIdentification, latestKnownSerializerVersion, assertFittingAppConstraints, out exception))
            {
                throw exception;
            }
        }


        /// <summary>
        /// Checks run in a fixed order and the first failure decides the exception type; a null
        /// field in the header means that constraint is not set and passes. Only the major
        /// serializer version is compared, so data with a newer minor version under the same major
        /// is accepted. Any exception thrown during the checks, a null header included, is wrapped
        /// as unexpected data instead of escaping.
        /// </summary>
        protected static bool TryCheckDeserializedHeader(SerializationHeader deserializedHeader, IAppIdentification appIdentification, byte latestKnownSerializerVersion, bool assertFittingAppConstraints, out ModelFrameworkDeserializationException exception)
        {
            try
            {
                byte latestKnownMajorSerializerVersion;
                byte latestKnownMinorSerializerVersion;
                SerializationHeader.SplitSerializerVersion(latestKnownSerializerVersion, out latestKnownMajorSerializerVersion, out latestKnownMinorSerializerVersion);

                // Fitting-app checks are optional; when the flag is false only the schema version
                // is checked.
                if (assertFittingAppConstraints)
                {
                    if (deserializedHeader.FittingAppCode != null && deserializedHeader.FittingAppCode != appIdentification.AppFamilyCode)
                    {
                        exception = new ModelFrameworkWrongFittingAppException(deserializedHeader, GetDefaultComparableHeaderData(appIdentification, latestKnownSerializerVersion));
                        return false;
                    }


                    if (deserializedHeader.FittingAppName != null && deserializedHeader.FittingAppName != appIdentification.AppFamilyName)
                    {
                        exception = new ModelFrameworkWrongFittingAppException(deserializedHeader, GetDefaultComparableHeaderData(appIdentification, latestKnownSerializerVersion));
                        return false;
                    }


                    if (deserializedHeader.AppEarliestCompatibleVersion != null && (TrimRevision(deserializedHeader.AppEarliestCompatibleVersion) > TrimRevision(appIdentification.AppVersion)))
                    {
                        exception = new ModelFrameworkFittingAppTooOldException(deserializedHeader, GetDefaultComparableHeaderData(appIdentification, latestKnownSerializerVersion));
                        return false;
                    }
                }


                // A header written by a newer major serializer version is rejected, because its
                // layout may not be readable by this code.
                if (deserializedHeader.MajorSerializerVersion > latestKnownMajorSerializerVersion)
                {
                    exception = new ModelFrameworkUnknownSchemaVersionException(deserializedHeader, GetDefaultComparableHeaderData(appIdentification, latestKnownSerializerVersion));
                    return false;
                }
            }
            catch (Exception ex)
            {
                exception = new ModelFrameworkUnexpectedDataException(GetDefaultComparableHeaderData(appIdentification, latestKnownSerializerVersion), ex);
                return false;
            }


            exception = null;
            return true;
        }

        #endregion

        #region Pre/Post Processing

        /// <summary>
        /// BeginRead comes first so the node is prepared before its selector is asked to translate
        /// the source context's current selector.
        /// </summary>
        protected static void PreSerialization(IModelNode modelNode, SourceContext sourceContext)
        {
            // Allow hook prior reading a configuration source.
            IConfigurationSource configurationSource = modelNode as IConfigurationSource;
            if (configurationSource != null)
            {
                configurationSource.BeginRead(sourceContext);
            }

            // Allow p2p custom selector to be changed.
            ICustomSelectorAware customSelectorAware = modelNode as ICustomSelectorAware;
            if (customSelectorAware != null)
            {
                // The translated selector replaces the context's selector through
                // SetSourceCustomSelectorIfChanged, which is given the value whether or not it
                // differs.
                sourceContext.SetSourceCustomSelectorIfChanged(customSelectorAware.TranslateCustomSelector(sourceContext.SourceCustomSelector));
            }
        }


        /// <summary>
        /// Counterpart of PreSerialization; callers pair the two around reading one node so
        /// BeginRead and EndRead match.
        /// </summary>
        protected static void PostSerialization(IModelNode modelNode, ISourceContext sourceContext)
        {
            // Allow hook after reading a configuration source.
            IConfigurationSource configurationSource = modelNode as IConfigurationSource;
            if (configurationSource != null)
            {
                configurationSource.EndRead(sourceContext);
            }
        }


        /// <summary>
        /// Sets the target selector before BeginWrite runs, so the hook sees the final selector.
        /// With no source selector the target selector is left as it is.
        /// </summary>
        protected static void PreDeserialization(IModelNode modelNode, ParsedNodeData parsedNodeData, SerializerTargetContext targetContext)
        {
            // Try to get a custom selector from target and if not available copy it from source.
            if (parsedNodeData.SourceCustomSelector != null)
            {
                // With no target selector yet the context interprets the source one; otherwise the
                // node itself must refine it, and the cast throws InvalidCastException if the node
                // is not ICustomSelectorAware.
                if (targetContext.TargetCustomSelector == null)
                {
                    targetContext.TargetCustomSelector = targetContext.InterpretSourceCustomSelector(parsedNodeData.SourceCustomSelector);
                }
                else
                {
                    targetContext.TargetCustomSelector = ((ICustomSelectorAware)modelNode).InterpretCustomSelector(parsedNodeData.SourceCustomSelector, targetContext.Conflicts);
                }
            }


            IConfigurationTarget configurationTarget = modelNode as IConfigurationTarget;
            if (configurationTarget != null)
            {
                // Allow hook prior writing a configuration target.
                configurationTarget.BeginWrite(targetContext);
            }
        }


        /// <summary>
        /// Counterpart of PreDeserialization for the normal path; on failure
        /// ExceptionalPostDeserialization is the alternative end hook.
        /// </summary>
        protected static void PostDeserialization(IModelNode modelNode, ITargetContext targetContext)
        {
            // Allow hook after writing a configuration target.
            IConfigurationTarget configurationTarget = modelNode as IConfigurationTarget;
            if (configurationTarget != null)
            {
                configurationTarget.EndWrite(targetContext);
            }
        }


        /// <summary>
        /// Returns true only when the node implements the exception-aware interface and its handler
        /// returns true; nodes without it always give false.
        /// </summary>
        protected static bool ExceptionalPostDeserialization(IModelNode modelNode, ITargetContext targetContext, Exception ex)
        {
            // Allow hook after writing a configuration target - called in case an exception was thrown while writing:
            IExceptionAwareConfigurationTarget exceptionAwareConfigurationTarget = modelNode as IExceptionAwareConfigurationTarget;
            return (exceptionAwareConfigurationTarget != null) && exceptionAwareConfigurationTarget.ExceptionalEndWrite(targetContext, ex);
        }

        #endregion

        #region SetProperties

        /// <summary>
        /// A copy of the source list tracks which properties no target info consumed; each info
        /// pulls its match out of that copy in FindProperty. Example: source A, B, C with target
        /// infos A and B leaves C, which is reported as not supported in the target.
        /// </summary>
        protected void SetProperties(System.IO.Stream stream, IModelNode targetNode, IList<INamedProperty> deserializedProps, IList<SelectedPropertyInfo> targetParamInfos, SerializerTargetContext targetContext)
        {
            // With a null source list nothing is matched and no leftover conflicts are raised;
            // every info then gets its default from FindProperty.
            var notProcessedDeserializedProps = deserializedProps != null ? new List<INamedProperty>(deserializedProps) : null;
            for (int i = 0; i < targetParamInfos.Count; i++)
            {
                INamedProperty deserializedProp = FindProperty(deserializedProps, notProcessedDeserializedProps, targetParamInfos[i], targetNode, targetContext);
                this.SetParamNodeContents(deserializedProp, targetParamInfos[i], targetNode, targetContext, stream);
            }


            // Check remaining stuff from data stream which is not supported by the target node info.
            if (notProcessedDeserializedProps != null)
            {
                foreach (var notProcessedDeserializedProp in notProcessedDeserializedProps)
                {
                    targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewNotSupportedInTargetConflict(notProcessedDeserializedProp, targetNode));
                }
            }
        }


        /// <summary>
        /// Without target info every source property is taken as-is, in source order, and only its
        /// stored type decides how it is written; deserializedProps must not be null because
        /// foreach would throw.
        /// </summary>
        protected void SetPropertiesNoInfo(System.IO.Stream stream, IModelNode targetNode, IList<INamedProperty> deserializedProps, SerializerTargetContext targetContext)
        {
            foreach (INamedProperty deserializedProp in deserializedProps)
            {
                var propType = deserializedProp.PropertyType;
                if (propType.IsValueProperty() || propType.IsValueArrayProperty())
                {
                    targetNode.SetProperty(deserializedProp);
                }
                else if (propType == PropertyType.Node)
                {
                    // A Value that is already a node is used directly; otherwise it is treated as
                    // parsed data and a child is built from it, which can give null.
                    var child = deserializedProp.Value as IModelNode;
                    if (child == null)
                    {
                        child = this.CreateDeserializedChild(stream, null, targetNode, deserializedProp, targetContext);
                    }
                    targetNode.SetProperty(new NamedProperty(propType, deserializedProp.Name, deserializedProp.Id, child));
                }
                else if (propType == PropertyType.NodeArray)
                {
                    var chldArr = deserializedProp.Value as IModelNode[];
                    if (chldArr == null)
                    {
                        chldArr = this.CreateDeserializedChildArray(stream, null, targetNode, deserializedProp, targetContext);
                    }
                    targetNode.SetProperty(new NamedProperty(propType, deserializedProp.Name, deserializedProp.Id, chldArr));
                }
                else
                {
                    // Any type that is neither value, value array, node nor node array stops the
                    // whole transfer instead of becoming a conflict.
                    throw new NotSupportedException("Unknown parameter type");
                }
            }
        }


        /// <summary>
        /// Works on a copy of the source property, so the source list is never changed. Missing
        /// name or id is taken from the target info, so the property written always uses the
        /// target's identity where the source lacked one.
        /// </summary>
        protected void SetParamNodeContents(INamedProperty deserializedProp, SelectedPropertyInfo propertyInfo, IModelNode modelNode, SerializerTargetContext targetContext, System.IO.Stream stream)
        {
            ModelFrameworkGuard.ArgumentNotNull(propertyInfo, "propertyInfo");
            // A null source property leaves the node untouched.
            if (deserializedProp == null)
            {
                return;
            }


            NamedProperty namedProperty = new NamedProperty(deserializedProp);
            if (namedProperty.Name == null && propertyInfo.PropertyInfo.Name != null)
            {
                namedProperty.Name = propertyInfo.PropertyInfo.Name;
            }


            if (namedProperty.Id == null && propertyInfo.PropertyInfo.Id != null)
            {
                namedProperty.Id = propertyInfo.PropertyInfo.Id;
            }


            // On a type match, value properties get enum conversion and then go through
            // ConfigurationHelper, which can adjust the value, and node properties get built
            // children. On a mismatch a conflict is recorded and the target default is written
            // instead.
            if (ConfigurationHelper.IsParamOfMatchingType(namedProperty.PropertyType, propertyInfo.PropertyInfo))
            {
                var propType = namedProperty.PropertyType;
                if (propType.IsValueProperty())
                {
                    // Enum conversion must come before GetConfiguredValue so the value is already
                    // of the target's CLR enum type when it is checked.
                    namedProperty.Value = ObjectToClrEnum(namedProperty.Value, propType, propertyInfo.PropertyInfo);
                    namedProperty = ConfigurationHelper.GetConfiguredValue(namedProperty, (IScalarValuePropertyInfo)propertyInfo.PropertyInfo, modelNode, targetContext);
                }
                else if (propType.IsValueArrayProperty())
                {
                    namedProperty.Value = ObjectToClrEnum(namedProperty.Value, propType, propertyInfo.PropertyInfo);
                    // The same order applies to arrays: element conversion first, then
                    // configured-array handling.
                    namedProperty = ConfigurationHelper.GetConfiguredValueArray(namedProperty, (IArrayValuePropertyInfo)propertyInfo.PropertyInfo, modelNode, targetContext, true);
                }
                else if (propType == PropertyType.Node)
                {
                    var child = namedProperty.Value as IModelNode;
                    if (child == null)
                    {
                        child = this.CreateDeserializedChild(stream, propertyInfo.PropertyInfo, modelNode, namedProperty, targetContext);
                    }
                    namedProperty.Value = child;
                }
                else if (propType == PropertyType.NodeArray)
                {
                    var chldArr = namedProperty.Value as IModelNode[];
                    if (chldArr == null)
                    {
                        chldArr = this.CreateDeserializedChildArray(stream, propertyInfo.PropertyInfo, modelNode, namedProperty, targetContext);
                    }
                    namedProperty.Value = chldArr;
                }
                else
                {
                    throw new NotSupportedException("Unknown parameter type");
                }
            }
            else
            {
                targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewTypeMismatchConflict(namedProperty, modelNode, propertyInfo.PropertyInfo));
                // The replacement property takes type, name and id from the target info, not from
                // the mismatched source.
                namedProperty = new NamedProperty(propertyInfo.PropertyInfo.PropertyType, propertyInfo.PropertyInfo.Name, propertyInfo.PropertyInfo.Id, ConfigurationHelper.GetPropertyDefault(propertyInfo.PropertyInfo, modelNode, targetContext).Value);
            }


            modelNode.SetProperty(namedProperty);
        }


        /// <summary>
        /// Returns null for a missing property, a value that is not ParsedNodeData, or a
        /// null-marked node. Name and id come from the target info when present, so the child is
        /// created under the target's identity. With KeyCompatibility.None and info present the
        /// node must not have made a child; a conflict is recorded and the target default is
        /// returned. Any other compatibility with a child recurses into SetPropertiesRecur.
        /// </summary>
        private IModelNode CreateDeserializedChild(System.IO.Stream stream, IPropertyInfo targetPropertyInfo, IModelNode targetNode, INamedProperty deserializedNamedProperty, SerializerTargetContext targetContext)
        {
            if (deserializedNamedProperty == null)
            {
                return null;
            }


            ParsedNodeData parsedNodeData = deserializedNamedProperty.Value as ParsedNodeData;
            if (parsedNodeData == null || parsedNodeData.IsNull)
            {
                return null;
            }


            string propertyName = targetPropertyInfo != null ? targetPropertyInfo.Name : deserializedNamedProperty.Name;
            int? propertyId = targetPropertyInfo != null ? targetPropertyInfo.Id : deserializedNamedProperty.Id;
            Key deserializedNodeKey = parsedNodeData.KeyProperty;
            KeyCompatibility keyCompatibility;
            IModelNode newChild = targetNode.CreateChild(propertyName, propertyId, deserializedNodeKey, out keyCompatibility);
            if (keyCompatibility == KeyCompatibility.None)
            {
                if (targetPropertyInfo == null)
                {
                    // Without type info there is no default to fall back on, so an incompatible
                    // key cannot be handled as a conflict.
                    throw new System.InvalidOperationException("ModelNodes without info need to be fully key compatible.");
                }
                else if (newChild != null)
                {
                    throw new System.ArgumentException("An incompatible key shall not create a child.");
                }
                else
                {
                    targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewNodeKeyIncompatibleConflict(deserializedNodeKey, targetNode, targetPropertyInfo));
                    return (IModelNode)ConfigurationHelper.GetPropertyDefault(targetPropertyInfo, targetNode, targetContext).Value;
                }
            }
            else if (newChild != null)
            {
                this.SetPropertiesRecur(stream, newChild, parsedNodeData, targetContext);
            }


            return newChild;
        }


        /// <summary>
        /// Same rules as CreateDeserializedChild applied per element, but the result keeps one slot
        /// per parsed entry. Example: three entries where the second is null-marked give [node,
        /// null, node]. An incompatible key leaves its slot null instead of a default.
        /// </summary>
        private IModelNode[] CreateDeserializedChildArray(System.IO.Stream stream, IPropertyInfo targetPropertyInfo, IModelNode targetNode, INamedProperty deserializedNamedProperty, SerializerTargetContext targetContext)
        {
            if (deserializedNamedProperty == null)
            {
                return null;
            }


            ParsedNodeData[] parsedNodeArr = deserializedNamedProperty.Value as ParsedNodeData[];
            if (parsedNodeArr == null)
            {
                return null;
            }


            string propertyName = targetPropertyInfo != null ? targetPropertyInfo.Name : deserializedNamedProperty.Name;
            int? propertyId = targetPropertyInfo != null ? targetPropertyInfo.Id : deserializedNamedProperty.Id;
            var newChildren = new List<IModelNode>(parsedNodeArr.Length);
            for (int i = 0; i < parsedNodeArr.Length; i++)
            {
                IModelNode newChild;


                // Elements of the parsed array may themselves be null; such slots stay null in the
                // output.
                ParsedNodeData parsedNodeData = parsedNodeArr.GetValue(i) as ParsedNodeData;
                if (parsedNodeData == null || parsedNodeData.IsNull)
                {
                    newChild = null;
                }
                else
                {
                    Key deserializedNodeKey = parsedNodeData.KeyProperty;
                    KeyCompatibility keyCompatibility;
                    newChild = targetNode.CreateChild(propertyName, propertyId, deserializedNodeKey, out keyCompatibility);
                    if (keyCompatibility == KeyCompatibility.None)
                    {
                        if (targetPropertyInfo == null)
                        {
                            throw new System.InvalidOperationException("ModelNodes without info need to be fully key compatible.");
                        }
                        else if (newChild != null)
                        {
                            throw new System.ArgumentException("An incompatible key shall not create a child.");
                        }
                        else
                        {
                            // No default is put in here; the conflict is recorded and the slot
                            // stays null, since CreateChild returned none.
                            targetContext.Conflicts.Add(ModelFrameworkTransformationConflict.NewNodeKeyIncompatibleConflict(deserializedNodeKey, targetNode, targetPropertyInfo));
                        }
                    }
                    else if (newChild != null)
                    {
                        this.SetPropertiesRecur(stream, newChild, parsedNodeData, targetContext);
                    }
                }


                newChildren.Add(newChild);
            }

            return newChildren.ToArray();
        }


        /// <summary>
        /// Only ClrEnum and ClrEnumArray values with type info are converted; every other value,
        /// and any value without info, is returned unchanged. Enum.ToObject turns an integral value
        /// such as 2 into the enum member with that underlying value.
        /// </summary>
        protected static object ObjectToClrEnum(object value, PropertyType propertyType, IPropertyInfo propertyInfo)
        {
            if (value == null)
            {
                return null;
            }


            if (propertyInfo != null)
            {
                if (propertyType == PropertyType.ClrEnum)
                {
                    IScalarValuePropertyInfo info = (IScalarValuePropertyInfo)propertyInfo;
                    System.Type type = ResolveEnumTypeVal(info);

                    value = Enum.ToObject(type, value);
                }
                else if (propertyType == PropertyType.ClrEnumArray)
                {
                    IArrayValuePropertyInfo info = (IArrayValuePropertyInfo)propertyInfo;

                    // The collection is read in enumeration order after a Reset, and each item is
                    // converted into the matching slot of a new array of the enum type.
                    System.Collections.ICollection col = (System.Collections.ICollection)value;
                    System.Collections.IEnumerator enumerator = col.GetEnumerator();
                    enumerator.Reset();

                    System.Type type = ResolveEnumTypeArr(info);

                    // The array is created with the enum element type and the source count, so the
                    // result is a real typed enum array and not object[].
                    Array arr = Array.CreateInstance(type, col.Count);

                    for (int i = 0; i < arr.Length; i++)
                    {
                        enumerator.MoveNext();
                        arr.SetValue(Enum.ToObject(type, enumerator.Current), i);
                    }

                    value = arr;
                }
            }

            return value;
        }


        /// <summary>
        /// Takes the enum type from the runtime type of the default value, else from the first
        /// generic argument of the value range's concrete type; null if neither exists.
        /// </summary>
        private static System.Type ResolveEnumTypeVal(IScalarValueInfo targetParamInfo)
        {
            if (targetParamInfo != null)
            {
                if (targetParamInfo.DefaultValue != null)
                {
                    return targetParamInfo.DefaultValue.GetType();
                }
                else if (targetParamInfo.ValueRange != null)
                {
                    return targetParamInfo.ValueRange.GetType().GetGenericArguments()[0];
                }
            }

            return null;
        }


        /// <summary>
        /// Array counterpart of ResolveEnumTypeVal, using the default item value or the array
        /// range's first generic argument.
        /// </summary>
        private static System.Type ResolveEnumTypeArr(IArrayValueInfo targetParamInfo)
        {
            if (targetParamInfo != null)
            {
                if (targetParamInfo.DefaultItemValue != null)
                {
                    return targetParamInfo.DefaultItemValue.GetType();
                }
                else if (targetParamInfo.ValueArrayRange != null)
                {
                    return targetParamInfo.ValueArrayRange.GetType().GetGenericArguments()[0];
                }
            }

            return null;
        }
        #endregion

        #region Enums, keys

        /// <summary>
        /// Maps an enum member name to its numeric id through the property's enum value range;
        /// GetMatchingPropertyName does the reverse.
        /// </summary>
        protected static int GetMatchingPropertyId(string name, IPropertyInfo propertyInfo)
        {
            var range = GetEnumValueRange(propertyInfo);
            int result = range.GetValue(name);

            return result;
        }


        protected static string GetMatchingPropertyName(int id, IPropertyInfo propertyInfo)
        {
            var range = GetEnumValueRange(propertyInfo);
            string result = range.GetName(id);

            return result;
        }


        /// <summary>
        /// Scalar infos supply their value range directly, and any other info is cast to an array
        /// info and its item range is used; both casts throw if the range is not an enum range.
        /// </summary>
        private static Norlebex.ModelFramework.ValueRanges.IEnumValueRange GetEnumValueRange(IPropertyInfo propertyInfo)
        {
            Norlebex.ModelFramework.ValueRanges.IEnumValueRange result;
            var scalarValueInfo = propertyInfo as IScalarValuePropertyInfo;
            if (scalarValueInfo != null)
            {
                result = (Norlebex.ModelFramework.ValueRanges.IEnumValueRange)scalarValueInfo.ValueRange;
            }
            else
            {
                result = (Norlebex.ModelFramework.ValueRanges.IEnumValueRange)((IArrayValuePropertyInfo)propertyInfo).ValueArrayRange.ItemValueRange;
            }


            return result;
        }

        #endregion

        #region private filters

        /// <summary>
        /// Matches by id first and falls back to name, so a source property renamed but keeping its
        /// id still matches. Example: info Id 5 Name "Speed" matches a source {Id 5, Name
        /// "Velocity"}; without any id-5 entry the first one named "Speed" is taken. Comparison is
        /// exact and case-sensitive.
        /// </summary>
        private static INamedProperty FindProperty(IEnumerable<INamedProperty> deserializedProps, ICollection<INamedProperty> notSupportedProps, SelectedPropertyInfo propertyInfo, IModelNode modelNode, SerializerTargetContext targetContext)
        {
            if (propertyInfo == null || propertyInfo.PropertyInfo == null)
            {
                return null;
            }


            INamedProperty deserializedProp = null;
            if (deserializedProps != null)
            {
                // find element by id
                if (propertyInfo.PropertyInfo.Id != null)
                {
                    deserializedProp = deserializedProps.FirstOrDefault(item => (item.Id != null) && (item.Id.Value == propertyInfo.PropertyInfo.Id.Value));
                }

                // Not found by id, try by name
                if (deserializedProp == null)
                {
                    deserializedProp = deserializedProps.FirstOrDefault(item => (item.Name == propertyInfo.PropertyInfo.Name));
                }
            }


            // The match is removed from the leftover list even when the info is not selected, so
            // unselected properties are not also reported as unsupported in the target.
            if (deserializedProp != null && notSupportedProps != null)
            {
                notSupportedProps.Remove(deserializedProp);
            }


            // A missing source property, or an info not selected, gets its default from
            // ConfigurationHelper instead of the source value.
            if ((deserializedProp == null) || (!propertyInfo.IsSelected))
            {
                deserializedProp = ConfigurationHelper.GetNamedPropertyDefaultAndReportMissingInSourceConflict(propertyInfo, modelNode, targetContext);
            }


            return deserializedProp;
        }


        /// <summary>
        /// Gives a printable placeholder string for null, so values can be shown in messages
        /// without null checks.
        /// </summary>
        protected static object MaskNull(object orig)
        {
            if (orig == null)
            {
                return "<null>";
            }
            else
            {
                return orig;
            }
        }

        #endregion

    }
}
