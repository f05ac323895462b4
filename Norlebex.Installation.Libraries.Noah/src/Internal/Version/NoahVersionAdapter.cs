/*
 * Determines the installed version of either generation. The newer generation is read as a string
 * from a registry value, while the older one comes from a COM version object that must be created
 * on an STA thread. When asked for both, TryGetNoahVersion tries the registry first and then the
 * COM object; the default, NoahGenerations.Telvara, consults only the COM object. A missing value,
 * an unparsable string or a COMException gives false rather than an exception.
 */
using System;
using System.Runtime.InteropServices;
using Interop.Telvara.Version;
using Microsoft.Win32;
using Norlebex.Installation.Libraries.Common.Internal;
using Norlebex.Installation.Libraries.Common.Threading;

namespace Norlebex.Installation.Libraries.Noah.Internal.Version
{
	public class NoahVersionAdapter : INoahVersionAdapter
	{
		private readonly INoahVersionClassFactory _noahVersionClassFactory;
		private readonly IRegistryModifier _registryModifier;

		public NoahVersionAdapter(INoahVersionClassFactory noahVersionClassFactory, IRegistryModifier registryModifier)
		{
			_noahVersionClassFactory = noahVersionClassFactory;
			_registryModifier = registryModifier;
		}

		public bool TryGetNoahVersion(out System.Version version, NoahGenerations noahGenerations = NoahGenerations.Telvara)
		{
			if (noahGenerations == NoahGenerations.Noah4 || noahGenerations == NoahGenerations.All)
			{
				if (TryGetNoah4Version(out version))
				{
					return true;
				}
			}

			if (noahGenerations == NoahGenerations.Telvara || noahGenerations == NoahGenerations.All)
			{
				if (TryGetNoah3Version(out version))
				{
					return true;
				}
			}

			version = null;
			return false;
		}

		public bool IsSTAThread()
		{
			return ThreadingHelper.IsSTAThread();
		}

		public bool TryGetNoah4Version(out System.Version version)
		{
			version = null;

			// On a 64-bit system the value is read from the WOW6432Node view of
			// HKEY_LOCAL_MACHINE.
			var keyPath = Environment.Is64BitOperatingSystem
				? @"SOFTWARE\WOW6432Node\HIMSA\Installationinfo\Noah\v4\"
				: @"SOFTWARE\HIMSA\Installationinfo\Noah\v4";
			var noahVersion = _registryModifier.ReadFromRegistry(keyPath, Registry.LocalMachine, "Version");
			if (noahVersion == null)
			{
				return false;
			}
			try
			{
				version = new System.Version(noahVersion);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public bool TryGetNoah3Version(out System.Version version)
		{
			if (IsSTAThread())
			{
				return CreateVersion(out version);
			}

			System.Version tempVersion = null;
			// An out parameter cannot be used inside a lambda, so the result goes through a local
			// and is copied out after the STA call returns.
			bool result = CrossThreadRunner.RunInSTA(() => CreateVersion(out tempVersion));
			version = tempVersion;
			return result;
		}

		private bool CreateVersion(out System.Version version)
		{
			ThreadingHelper.EnsureRunningOnSTAThread();
			try
			{
				var noahVersion = _noahVersionClassFactory.CreateVersion();
				version = ExtractVersion(noahVersion);
				return true;
			}
			catch (COMException)
			{
				version = null;
				return false;
			}
		}

		private static System.Version ExtractVersion(IVersion noahVersion)
		{
			var msVersion = 0;
			noahVersion.GetNoahServerVersionMS(ref msVersion);
			var lsVersion = 0;
			noahVersion.GetNoahServerVersionLS(ref lsVersion);
			int major, minor, revision, build;

			// Each 32-bit word is split into 16-bit halves, with bytes 0–1 as the low half on a
			// little-endian machine. The MS word's low half is the minor number and its high half
			// the major, so 0x00040002 gives major 4, minor 2. The LS word's high half becomes the
			// third component and its low half the fourth.
			SplitVersion(msVersion, out minor, out major);
			SplitVersion(lsVersion, out build, out revision);

			return new System.Version(major, minor, revision, build);
		}

		private static void SplitVersion(int version, out int firstHalf, out int secondHalf)
		{
			var versionBytes = BitConverter.GetBytes(version);
			firstHalf = BitConverter.ToInt16(versionBytes, 0);
			secondHalf = BitConverter.ToInt16(versionBytes, 2);
		}
	}
}
