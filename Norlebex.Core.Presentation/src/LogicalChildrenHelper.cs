using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable InconsistentNaming
namespace Norlebex.Core.Presentation
{
	/// <summary>
	/// Provides management of logical children of an ItemsControl.
	/// 
	/// How to use:
	/// - implement an event handler for the ItemsControl child (e.g. ContentControl) 
	/// - add code to attach/detach each control by yourself
	/// - register this event handler to the ItemControl.ItemContainerGenerator.Status.ItemsChanged event
	/// - call LogicalChildrenHelper.AddOrRemoveLogicalChildren with e.Action switch
	/// 
	/// to mark an ItemsControl use the attached property "AddItemsAsLogicalChildren" with the value "True"
	/// i.e. &lt;Grid LogicalChildrenHelper.AddItemsAsLogicalChildren = "True" /&gt;
	/// </summary>
	public static class LogicalChildrenHelper
	{
		#region AddItemsAsLogicalChildrenProperty
		/// <summary>
		/// Identifies the AddItemsAsLogicalChildren dependency property.
		/// </summary>
		/// <value>The AddItemsAsLogicalChildren dependency property.</value>
		public static readonly DependencyProperty AddItemsAsLogicalChildrenProperty =
			DependencyProperty.RegisterAttached ("AddItemsAsLogicalChildren", typeof(Boolean), typeof(LogicalChildrenHelper), new FrameworkPropertyMetadata (false));

		public static Boolean GetAddItemsAsLogicalChildren (DependencyObject element)
		{
			Guard.ArgumentNotNull (element, "element");

			return (Boolean)element.GetValue (AddItemsAsLogicalChildrenProperty);
		}

		public static void SetAddItemsAsLogicalChildren (DependencyObject element, Boolean value)
		{
			Guard.ArgumentNotNull (element, "element");

			element.SetValue (AddItemsAsLogicalChildrenProperty, value);
		} 
		#endregion

		public static void AddOrRemoveLogicalChildren (ItemsControl itemsControl, NotifyCollectionChangedEventArgs e, Action<object> addLogicalChildCallback, Action<object> removeLogicalChildCallback)
		{
			// Does nothing unless the control opted in through the attached property.
			if (!GetAddItemsAsLogicalChildren (itemsControl))
			{
				return;
			}

			switch (e.Action)
			{
				// Only Add and Remove are forwarded. Replace, Move and Reset reach no callback, so
				// the caller must handle those.
				case NotifyCollectionChangedAction.Add:
					if (e.NewItems != null)
					{
						foreach (var item in e.NewItems)
						{
							addLogicalChildCallback (item);
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					if (e.OldItems != null)
					{
						foreach (var item in e.OldItems)
						{
							removeLogicalChildCallback (item);
						}
					}
					break;
				default:
					break;
			}
		}

		public static IEnumerator GetLogicalChildren (ItemsControl itemsControl, IEnumerator originalLogicalChildren)
		{
			// The original logical children come first and the items follow. Items are appended
			// only when an ItemsSource is set, so directly added items are not listed twice.
			while (originalLogicalChildren.MoveNext ())
			{
				yield return originalLogicalChildren.Current;
			}

			if (!GetAddItemsAsLogicalChildren (itemsControl) || itemsControl.ItemsSource == null)
			{
				yield break;
			}

			foreach (var item in itemsControl.Items)
			{
				yield return item;
			}
		}
	}
}
