// Stand-in for the COM identity of the Noah 3 host's server objects (Interop.Telvara.*): the code
// releases them with Marshal.ReleaseComObject, which under Mono takes only COM objects. A stand-in
// server derives from this [ComImport] class and, in its static constructor, registers with
// ExtensibleClassFactory a creation callback that hands Mono an IUnknown; Marshal.IsComObject is
// then true and the release returns 0, while the server's managed members run as written. Mono
// prints a "cant resolve internal call to ComServerObject::.ctor" warning once per process.
using System.Runtime.InteropServices;

namespace Interop.Telvara.ModuleServer
{
    [ComImport, Guid("bedcb358-940d-469c-8afb-2143ddc5d555")]
    public class ComServerObject
    {
    }
}
