using System.Runtime.InteropServices;

namespace Interop.Telvara.Office
{
    internal sealed partial class DOfficeServerEvents_EventProvider
    {
        ~DOfficeServerEvents_EventProvider()
        {
            ReleaseConnection();
        }

        /// <summary>
        /// Unadvises every sink still registered and releases the connection point, which returns
        /// the provider to its starting state.
        /// </summary>
        private void ReleaseConnection()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    return;

                foreach (DOfficeServerEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
