/*
 * Read-only INoahDataType over a COM DataType. Code casts the server's short to NoahDataTypeCode,
 * so a code that matches no member still comes through as its number.
 */
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3DataType : INoahDataType
    {
        private readonly DataType _dataType;

        public Noah3DataType(DataType dataType)
        {
            _dataType = dataType;
        }

        /// <summary>
        /// Raw COM object, for callers that need the interop type itself.
        /// </summary>
        public DataType DataType
        {
            get { return _dataType; }
        }

        public NoahDataTypeCode Code
        {
            get { return (NoahDataTypeCode)_dataType.Code; }
        }

        public short Format
        {
            get { return _dataType.Format; }
        }

        public short FormatExt
        {
            get { return _dataType.FormatExt; }
        }
    }
}
