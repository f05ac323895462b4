/*
 * Creates, initialises and releases office server COM objects; if Initialize throws a
 * COMException, the new object is released before the exception is rethrown, so the caller never
 * receives an uninitialised server.
 */
using System.Runtime.InteropServices;
using Interop.Telvara.Office;
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Libraries.Noah.Internal.Registration.ServerFactory
{
	public sealed class ComServerFactory : IComServerFactory
	{
		public OfficeServerCtrl CreateAndInitializeOfficeServer()
		{
			var officeServer = new OfficeServerCtrlClass();
			try
			{
				officeServer.Initialize();
				return officeServer;
			}
			catch (COMException)
			{
				Marshal.ReleaseComObject(officeServer);
				throw;
			}
		}

		public void ReleaseComObject(OfficeServerCtrl officeServer)
		{
			officeServer.ArgumentNotNull("officeServer");
			Marshal.ReleaseComObject(officeServer);
		}
	}
}
