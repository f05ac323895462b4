// Stand-in for the Module, SubModule and DataType records of the Noah 3 host's installation COM
// server (Interop.Telvara.Installation): plain records that ModuleInstServerClass installs.
using System.Collections;
using System.Collections.Generic;

namespace Interop.Telvara.Installation
{
    /// <summary>
    /// Plain settable records: a new ModuleClass gets an empty SubModules collection but leaves
    /// CanMake and CanShow null, while SubModules and DataTypesClass only append items to a list in
    /// insertion order and enumerate them, with no removal, indexing or duplicate check.
    /// </summary>
    public interface IModule
    {
        DataTypes CanMake { get; set; }
        DataTypes CanShow { get; set; }
        bool Show { get; set; }
        string IMCServer { get; set; }
        string Path { get; set; }
        short ManufacturerID { get; set; }
        short LocalID { get; set; }
        string Name { get; set; }
        string CLSID { get; set; }
        ModuleCategory Category { get; set; }
        string LogoDLLPath { get; set; }
        string UninstallCmd { get; set; }
        string HelpPath { get; set; }
        SubModules SubModules { get; }
    }

    public interface Module : IModule
    {
    }

    public class ModuleClass : Module
    {
        public ModuleClass()
        {
            SubModules = new SubModules();
        }

        public DataTypes CanMake { get; set; }
        public DataTypes CanShow { get; set; }
        public bool Show { get; set; }
        public string IMCServer { get; set; }
        public string Path { get; set; }
        public short ManufacturerID { get; set; }
        public short LocalID { get; set; }
        public string Name { get; set; }
        public string CLSID { get; set; }
        public ModuleCategory Category { get; set; }
        public string LogoDLLPath { get; set; }
        public string UninstallCmd { get; set; }
        public string HelpPath { get; set; }
        public SubModules SubModules { get; private set; }
    }

    public interface SubModule
    {
        short ManufacturerID { get; set; }
        short LocalID { get; set; }
    }

    public class SubModuleClass : SubModule
    {
        public short ManufacturerID { get; set; }
        public short LocalID { get; set; }
    }

    public class SubModules : IEnumerable<SubModule>
    {
        private readonly List<SubModule> _subModules = new List<SubModule>();

        public void Add(SubModule subModule)
        {
            _subModules.Add(subModule);
        }

        public IEnumerator<SubModule> GetEnumerator()
        {
            return _subModules.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface DataType
    {
        short Code { get; set; }
        short Format { get; set; }
    }

    public class DataTypeClass : DataType
    {
        public short Code { get; set; }
        public short Format { get; set; }
    }

    public interface DataTypes : IEnumerable<DataType>
    {
        void Add(DataType dataType);
    }

    public class DataTypesClass : DataTypes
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
}
