/*
 * Extension methods that reset model nodes' properties to their defaults under a custom selector.
 * Both public overloads check their arguments and end in the three-argument SetToDefault. That
 * method opens a nested scope on a Defaulter target context and lets an ICustomSelectorAware node
 * translate the selector. It wraps the writes in BeginWrite and EndWrite when the node is an
 * IConfigurationTarget, and sets each selected property to the default from ConfigurationHelper.
 * Exceptions are rethrown unless the node handles them in ExceptionalEndWrite.
 */
using System;
using System.Collections.Generic;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.Services.Internal;

namespace Norlebex.ModelFramework.Services
{
	public static class Defaulter
	{
		public static void SetToDefault(this IModelNode node, ICustomSelector customSelector)
		{
			ModelFrameworkGuard.ArgumentNotNull(node, "node");
			ModelFrameworkGuard.ArgumentNotNull(customSelector, "customSelector");

			SetToDefault(node, customSelector, null);
		}

		public static void SetToDefault(this IEnumerable<IModelNode> nodes, ICustomSelector customSelector)
		{
			ModelFrameworkGuard.ArgumentNotNull(nodes, "nodes");
			ModelFrameworkGuard.ArgumentNotNull(customSelector, "customSelector");

			foreach (IModelNode node in nodes)
			{
				// Each node gets its own call and context, so if one node throws, the nodes before
				// it keep their new defaults.
				node.SetToDefault(customSelector);
			}
		}

		/// <summary>
		/// if property information is not defined, the properties exposed by the node are used.
		/// </summary>
		public static void SetToDefault(IModelNode node, ICustomSelector customSelector, Func<IEnumerable<SelectedPropertyInfo>> propInfoSelector)
		{
			// This overload does no null checks of its own; a null node or selector reaches the
			// context and the node calls directly.
			TargetContext context = new TargetContext(customSelector, ModelFrameworkTool.Defaulter);
			using (context.NestedScope())
			{
				ICustomSelectorAware nullableCustomSelectorAware = node as ICustomSelectorAware;
				if (nullableCustomSelectorAware != null)
				{
					// The translation happens before BeginWrite, so the write session and the
					// property lookup both see the translated selector.
					context.SetTargetCustomSelectorIfChanged(nullableCustomSelectorAware.TranslateCustomSelector(context.TargetCustomSelector));
				}

				IConfigurationTarget nullableTarget = node as IConfigurationTarget;
				if (nullableTarget != null)
				{
					nullableTarget.BeginWrite(context);
				}

				try
				{
					// A supplied selector function replaces the node's own GetPropertyInfos
					// entirely; otherwise the lookup uses the translated selector.
					IEnumerable<SelectedPropertyInfo> propInfo = propInfoSelector == null
					                                             	? node.GetPropertyInfos(context.TargetCustomSelector)
					                                             	: propInfoSelector();
					foreach (var selectedPropertyInfo in propInfo)
					{
						if (selectedPropertyInfo.IsSelected)
						{
							node.SetProperty(ConfigurationHelper.GetNamedPropertyDefault(selectedPropertyInfo.PropertyInfo, node, context));
						}
					}

					// Clean up
					if (nullableTarget != null)
					{
						// EndWrite runs only after every property is set, and it sits inside the
						// try, so an exception from EndWrite also reaches the handler below.
						nullableTarget.EndWrite(context);
					}
				}
				catch (Exception e)
				{
					IExceptionAwareConfigurationTarget nullableExceptionAwareTarget = nullableTarget as IExceptionAwareConfigurationTarget;
					// When an exception-aware target returns true, the exception is swallowed and
					// EndWrite is never called. The bare throw keeps the original stack trace.
					if (nullableExceptionAwareTarget == null || !nullableExceptionAwareTarget.ExceptionalEndWrite(context, e))
					{
						throw;
					}
				}
			}
		}
	}
}
