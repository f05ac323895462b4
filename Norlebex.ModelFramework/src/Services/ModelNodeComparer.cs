/*
 * Decides whether two model trees are equal by walking them side by side. Each tree has its own
 * SourceContext, so selector changes in one tree do not reach the other. For every node pair it
 * enters a nested scope on both contexts and compares keys. PreCompare then lets each node begin
 * reading and translate its selector. The properties fetched under the current selectors are
 * compared by kind, recursing into node and node-array properties, and PostCompare ends the reads
 * in a finally block. Value comparisons are handed to PropertyComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Internal;

namespace Norlebex.ModelFramework.Services
{
    public static class ModelNodeComparer
    {
        /// <summary>
        /// Both contexts start from the same selector; they can drift apart as each tree's nodes
        /// translate it during the walk.
        /// </summary>
        public static bool Compare(this IModelNode node1, IModelNode node2, ICustomSelector customSelector)
        {
            SourceContext sourceContext1 = new SourceContext(customSelector);
            SourceContext sourceContext2 = new SourceContext(customSelector);
            return Compare(node1, node2, sourceContext1, sourceContext2);
        }


        public static bool Compare(this INamedProperty namedProperty1, INamedProperty namedProperty2)
        {
            // Two nulls count as equal through ReferenceEquals.
            if (ReferenceEquals(namedProperty1, namedProperty2)) return true;
            if (namedProperty1 == null || namedProperty2 == null) return false;

            // Type, Id and Name must match exactly before the values are compared; the tree walk
            // calls this only for value and value-array types, the kinds
            // PropertyComparer.AreValuesEqual handles.
            return namedProperty1.PropertyType == namedProperty2.PropertyType &&
                   namedProperty1.Id == namedProperty2.Id &&
                   namedProperty1.Name == namedProperty2.Name &&
                   PropertyComparer.AreValuesEqual(namedProperty1.PropertyType, namedProperty1.Value, namedProperty2.Value);
        }

        public static bool Compare(this IModelHint val1, IModelHint val2)
        {
            if (ReferenceEquals(val1, val2)) return true;
            if (val1 == null || val2 == null) return false;
            // Mismatched types return false before the checks below, so only hints of one shared
            // type can throw; the same instance returns true even with PropertyType.None.
            if (val1.PropertyType != val2.PropertyType) return false;
            if (val1.PropertyType == PropertyType.None) throw new ArgumentException("Invalid model hint.");
            if (!val1.PropertyType.IsValueProperty() && !val1.PropertyType.IsValueArrayProperty())
            {
                throw new ArgumentException("Cannot compare nodes or node arrays.");
            }
            if (val1.PropertyType.IsQuantized())
            {
                throw new ArgumentException("Cannot compare quantized values.");
            }
            return PropertyComparer.AreValuesEqual(val1.PropertyType, val1.Value, val2.Value);
        }


        static bool Compare(this IModelNode node1, IModelNode node2, SourceContext sourceContext1, SourceContext sourceContext2)
        {
            // Scopes are entered before the null checks, so even a null pair opens a scope on both
            // contexts.
            using (sourceContext1.NestedScope(node1))
            using (sourceContext2.NestedScope(node2))
            {
                if (ReferenceEquals(node1, node2)) return true;

                if (node1 == null || node2 == null) return false;

                // Additional checks for key equality
                if (!Compare(node1.Key, node2.Key))
                {
                    return false;
                }

                // Must run before GetProperties, because the selectors it sets decide which
                // properties each node returns.
                PreCompare(node1, node2, sourceContext1, sourceContext2);
                try
                {
                    // Each node is read with its own context's selector, which PreCompare may just
                    // have replaced.
                    var node1Properties = new List<INamedProperty>(node1.GetProperties(sourceContext1.SourceCustomSelector));
                    var node2Properties = new List<INamedProperty>(node2.GetProperties(sourceContext2.SourceCustomSelector));

                    int count1 = node1Properties.Count();
                    // Different property counts end the comparison before any value is read.
                    if (count1 != node2Properties.Count())
                    {
                        return false;
                    }

                    if (count1 > 0)
                    {
                        for (int i = 0; i < count1; i++)
                        {
                            INamedProperty node1Property = node1Properties[i];
                            // Properties are paired by Name, Id and PropertyType, not by position,
                            // so [a, b] and [b, a] match if their values agree.
                            INamedProperty node2Property = node2Properties.FirstOrDefault(property => property.Name == node1Property.Name && 
                                property.Id == node1Property.Id && property.PropertyType == node1Property.PropertyType);
                            if (node2Property == null) return false;

                            var propertyType = node1Property.PropertyType;     //for quicker access
                            if (propertyType.IsValueProperty() || propertyType.IsValueArrayProperty())
                            {
                                if (!Compare(node1Property, node2Property)) return false;
                            }
                            else if (propertyType == PropertyType.Node)
                            {
                                // Values that are not IModelNode become null through as; two nulls
                                // compare equal through the ReferenceEquals check in the recursive
                                // call.
                                if (!Compare(node1Property.Value as IModelNode, node2Property.Value as IModelNode, sourceContext1, sourceContext2)) return false;
                            }
                            else if (propertyType == PropertyType.NodeArray)
                            {
                                IList list1 = (IList)node1Property.Value;
                                IList list2 = (IList)node2Property.Value;

                                // The same list object, or two null lists, counts as equal without
                                // looking at the elements.
                                if (!ReferenceEquals(list1, list2))
                                {
                                    if (list1 == null || list2 == null) return false;
                                    int modelNodes1Count = list1.Count, modelNodes2Count = list2.Count;
                                    if (modelNodes1Count != modelNodes2Count) return false;

                                    // Unlike properties, node arrays are compared by position, so
                                    // [x, y] matches [y, x] only if each position compares equal.
                                    for (int j = 0; j < modelNodes1Count; j++)
                                    {
                                        if (!Compare(list1[j] as IModelNode, list2[j] as IModelNode, sourceContext1, sourceContext2))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any type that is not a value, value array, Node or NodeArray
                                // aborts the whole comparison with an exception instead of
                                // returning false.
                                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Unexpected property type {0}", propertyType));
                            }
                        }
                    }
                    return true;
                }
                finally
                {
                    // Runs on every exit once the try is entered, including early returns and
                    // exceptions, so each BeginRead gets its EndRead.
                    PostCompare(node1, node2, sourceContext1, sourceContext2);
                }
            }
        }

        static void PreCompare(IModelNode modelNode1, IModelNode modelNode2, SourceContext sourceContext1, SourceContext sourceContext2)
        {
            IConfigurationSource configurationSource;

            // Begin read
            configurationSource = modelNode1 as IConfigurationSource;
            if (configurationSource != null)
            {
                // Reading begins before the node translates the selector, and it uses the selector
                // already on sourceContext1.
                configurationSource.BeginRead(sourceContext1);
            }

            // Setup selector
            ICustomSelectorAware customSelectorAware = modelNode1 as ICustomSelectorAware;
            if (customSelectorAware != null)
            {
                // The translated selector is stored only if it differs, and the GetProperties call
                // that follows uses it.
                sourceContext1.SetSourceCustomSelectorIfChanged(customSelectorAware.TranslateCustomSelector(sourceContext1.SourceCustomSelector));
            }

            // Begin read
            configurationSource = modelNode2 as IConfigurationSource;
            if (configurationSource != null)
            {
                configurationSource.BeginRead(sourceContext2);
            }

            // Setup selector
            customSelectorAware = modelNode2 as ICustomSelectorAware;
            if (customSelectorAware != null)
            {
                sourceContext2.SetSourceCustomSelectorIfChanged(customSelectorAware.TranslateCustomSelector(sourceContext2.SourceCustomSelector));
            }
        }

        /// <summary>
        /// Each node ends its read with the same context it began with; node1 is ended first.
        /// </summary>
        static void PostCompare(IModelNode modelNode1, IModelNode modelNode2, ISourceContext sourceContext1, ISourceContext sourceContext2)
        {
            // Clean-up
            var configurationSource1 = modelNode1 as IConfigurationSource;
            if (configurationSource1 != null) configurationSource1.EndRead(sourceContext1);

            // Clean-up
            var configurationSource2 = modelNode2 as IConfigurationSource;
            if (configurationSource2 != null) configurationSource2.EndRead(sourceContext2);
        }
    }

}
