// Stand-in for the DataType, DataTypes, Module and Manufacturer objects of the Noah 3 host's
// ModuleServer COM server.
using System.Collections;
using System.Collections.Generic;

namespace Interop.Telvara.ModuleServer
{
    public interface DataType
    {
        short Code { get; set; }
        short Format { get; set; }
        short FormatExt { get; set; }
    }

    public class DataTypeClass : DataType
    {
        public short Code { get; set; }
        public short Format { get; set; }
        public short FormatExt { get; set; }
    }

    public class DataTypes : IEnumerable<DataType>
    {
        private readonly List<DataType> _dataTypes = new List<DataType>();

        public void Add(DataType dataType)
        {
            _dataTypes.Add(dataType);
        }

        public IEnumerator<DataType> GetEnumerator()
        {
            return _dataTypes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A module installed in Noah; the id holds the manufacturer in the high 16 bits.
    /// </summary>
    public class Module
    {
        public Module(int moduleID, string name)
        {
            ModuleID = moduleID;
            Name = name;
        }

        public int ModuleID { get; private set; }
        public string Name { get; private set; }
    }

    public class Manufacturer
    {
        public Manufacturer(int code, string name)
        {
            Code = code;
            Name = name;
        }

        public int Code { get; private set; }
        public string Name { get; private set; }
    }
}
