// Stands in for Microsoft.Deployment.WindowsInstaller.Record (WiX DTF): a Windows Installer record,
// whose fields 1..fieldCount follow the format field 0.
using System.Linq;

namespace Microsoft.Deployment.WindowsInstaller
{
    public sealed class Record
    {
        private readonly object[] _fields;

        public Record(int fieldCount)
        {
            _fields = new object[fieldCount + 1];
        }

        public object this[int field]
        {
            get { return _fields[field]; }
            set { _fields[field] = value; }
        }

        public override string ToString()
        {
            return string.Join(" | ", _fields.Skip(1));
        }
    }
}
