// Stand-in for CefSharp.Cef of CefSharp (the embedded Chromium browser engine; not served): no
// browser process is started, it only keeps whether the engine is initialized.
namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
            {
                return false;
            }

            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }
}
