/*
 * Reads static facts about the machine and runtime: screen count, CLR and OS versions, physical
 * memory, OS bitness and logical processor count. It can also push them to a tracker as six
 * consecutive custom dimensions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;

namespace Norlebex.General.Analytics.GoogleAnalytics
{
	public class EnvironmentInfo {

		public static int NumberOfScreens
		{
			get
			{
				return Screen.AllScreens.Count();
			}
		}

		public static string FrameworkVersion
		{
			get
			{
				return Environment.Version.ToString();
			}
		}

		public static string OSVersion
		{
			get
			{
				return Environment.OSVersion.Version.ToString();
			}
		}

		public static ulong Memory
		{
			get
			{
				// Total physical memory in kilobytes: 8,589,934,592 bytes gives 8,388,608.
				return new ComputerInfo().TotalPhysicalMemory / 1024;
			}
		}

		public static string OSArchitecture
		{
			get
			{
				return (Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit");
			}
		}

		public static int ProcessorCount
		{
			get
			{
				return Environment.ProcessorCount;
			}
		}

		/// <summary>
		/// Fills dimensions indexOffset through indexOffset+5 in a fixed order; with the default 1
		/// these are 1 screens, 2 OS, 3 framework, 4 memory, 5 architecture, 6 processors.
		/// </summary>
		public static void AddAsCustomDimensions(IAnalyticsTracker tracker, int indexOffset = 1)
		{
			tracker.SetCustomDimension(indexOffset, NumberOfScreens.ToString());
			tracker.SetCustomDimension(indexOffset + 1, OSVersion);
			tracker.SetCustomDimension(indexOffset + 2, FrameworkVersion);
			tracker.SetCustomDimension(indexOffset + 3, Memory.ToString());
			tracker.SetCustomDimension(indexOffset + 4, OSArchitecture);
			tracker.SetCustomDimension(indexOffset + 5, ProcessorCount.ToString());
		}
	}
}
