// Stands in for Microsoft.Deployment.WindowsInstaller.CustomActionData (WiX DTF): the key/value data
// the installer passes on to a deferred custom action.
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller
{
    public sealed class CustomActionData : Dictionary<string, string>
    {
        public CustomActionData()
        {
        }

        public CustomActionData(IDictionary<string, string> data)
            : base(data)
        {
        }
    }
}
