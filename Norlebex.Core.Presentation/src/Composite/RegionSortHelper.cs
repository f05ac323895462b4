/*
 * Attached properties that mark an items control as sorted and give each view a sort key, plus
 * factories that wrap a region's view list in a sorted ListCollectionView.
 * ItemsControlRegionAdapter reads IsSorted and SortPropertyName from the control. When a name is
 * set, it sorts by that item property; otherwise it sorts by each view's SortOrder value.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Norlebex.Core.Presentation.Collections;

namespace Norlebex.Core.Presentation.Composite
{
	public static class RegionSortHelper
	{
		public static readonly DependencyProperty IsSortedProperty = DependencyProperty.RegisterAttached("IsSorted", typeof (bool), typeof (RegionSortHelper), new FrameworkPropertyMetadata(false));
		public static readonly DependencyProperty SortPropertyNameProperty = DependencyProperty.RegisterAttached("SortPropertyName", typeof(string), typeof (RegionSortHelper), new FrameworkPropertyMetadata(null));
		/// <summary>
		/// Set on the views themselves, not on the control; views that never set it all compare
		/// equal at the default 0.
		/// </summary>
		public static readonly DependencyProperty SortOrderProperty = DependencyProperty.RegisterAttached("SortOrder", typeof(int), typeof(RegionSortHelper), new FrameworkPropertyMetadata(0));

		public static bool GetIsSorted(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsSortedProperty);
		}

		public static void SetIsSorted(DependencyObject dp, bool value)
		{
			dp.SetValue(IsSortedProperty, value);
		}


		public static string GetSortPropertyName(DependencyObject dp)
		{
			return (string) dp.GetValue(SortPropertyNameProperty);
		}

		public static void SetSortPropertyName(DependencyObject dp, string value)
		{
			dp.SetValue(SortPropertyNameProperty, value);
		}


		public static int GetSortOrder(DependencyObject dp)
		{
			return (int)dp.GetValue(SortOrderProperty);
		}

		public static void SetSortOrder(DependencyObject dp, int value)
		{
			dp.SetValue(SortOrderProperty, value);
		}


		/// <summary>
		/// ListCollectionView wraps the given list instead of copying it, so the result stays a
		/// view over the region's views.
		/// </summary>
		public static ListCollectionView GetSortedItemsSource(this IList itemsSource, ListSortDirection listSortDirection = ListSortDirection.Ascending)
		{
			var regionSortedItemsSource = new ListCollectionView(itemsSource);
			// Compares the SortOrder attached values of two views, so views set to 2, 0 and 1
			// compare as 0 before 1 before 2.
			var sorter = new Sorter<DependencyObject>((x, y) => GetSortOrder(x).CompareTo(GetSortOrder(y)),listSortDirection);
			regionSortedItemsSource.CustomSort = sorter;
			
			return regionSortedItemsSource;
		}

		/// <summary>
		/// Sorts by the named property of each view through a SortDescription instead of the
		/// SortOrder attached value; the direction defaults to ascending.
		/// </summary>
		public static ListCollectionView GetSortedItemsSource(this IList itemsSource, string sortPropertyName, ListSortDirection listSortDirection = ListSortDirection.Ascending)
		{
		var regionSortedItemsSource = new ListCollectionView(itemsSource);
		regionSortedItemsSource.SortDescriptions.Clear();
			regionSortedItemsSource.SortDescriptions.Add(new SortDescription(sortPropertyName, listSortDirection));

			return regionSortedItemsSource;
		}
	}


}
