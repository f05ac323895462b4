// Stand-in for CefSharp.CefSettings of CefSharp (the embedded Chromium browser engine; not
// served): the settings object handed to Cef.Initialize.
namespace CefSharp
{
    public class CefSettings
    {
    }
}
