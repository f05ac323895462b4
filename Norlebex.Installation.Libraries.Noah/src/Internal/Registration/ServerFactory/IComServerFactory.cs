/*
 * Creates an initialized Office server COM control and releases it once the caller is done.
 */
using Interop.Telvara.Office;

namespace Norlebex.Installation.Libraries.Noah.Internal.Registration.ServerFactory
{
    public interface IComServerFactory
    {
        OfficeServerCtrl CreateAndInitializeOfficeServer();
        void ReleaseComObject(OfficeServerCtrl officeServer);
    }
}
