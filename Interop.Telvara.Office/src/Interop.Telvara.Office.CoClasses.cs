using System.Runtime.InteropServices;

namespace Interop.Telvara.Office
{
    // Coclass interfaces: each carries the IID of its coclass's default interface, so a cast to it
    // reaches the same COM object, and CoClass lets "new" on the interface create the coclass.
    [ComImport, Guid("83077BF4-1AE5-11D1-A467-00C04FC2A4C0"), CoClass(typeof(ActionClass))]
    public interface Action : IAction
    {
    }

    [ComImport, Guid("1627096D-75EC-11D1-A4D8-00C04FC2A4C0"), CoClass(typeof(ActionCategoriesClass))]
    public interface ActionCategories : IActionCategories
    {
    }

    [ComImport, Guid("5E5CB596-6A6E-11D3-A741-0080C84DE8B9"), CoClass(typeof(ActionConvertersClass))]
    public interface ActionConverters : IActionConverters
    {
    }

    [ComImport, Guid("83077BF2-1AE5-11D1-A467-00C04FC2A4C0"), CoClass(typeof(ActionsClass))]
    public interface Actions : IActions
    {
    }

    [ComImport, Guid("A1FF2BC3-80A3-11D4-A8A1-0080C84DE8B9"), CoClass(typeof(CanReplaceModulesClass))]
    public interface CanReplaceModules : ICanReplaceModules
    {
    }

    [ComImport, Guid("83077BEA-1AE5-11D1-A467-00C04FC2A4C0"), CoClass(typeof(ClientClass))]
    public interface Client : IClient
    {
    }

    [ComImport, Guid("A5CCDA91-666A-11D1-A4D0-00C04FC2A4C0"), CoClass(typeof(DataTypeClass))]
    public interface DataType : IDataType
    {
    }

    [ComImport, Guid("A5CCDA93-666A-11D1-A4D0-00C04FC2A4C0"), CoClass(typeof(DataTypesClass))]
    public interface DataTypes : IDataTypes
    {
    }

    [ComImport, Guid("1DBD02D1-67C9-11D1-A4D1-00C04FC2A4C0"), CoClass(typeof(ManufacturersClass))]
    public interface Manufacturers : IManufacturers
    {
    }

    [ComImport, Guid("692607EC-2B78-11D1-A481-00C04FC2A4C0"), CoClass(typeof(ModuleClass))]
    public interface Module : IModule
    {
    }

    [ComImport, Guid("16270969-75EC-11D1-A4D8-00C04FC2A4C0"), CoClass(typeof(ModuleCategoriesClass))]
    public interface ModuleCategories : IModuleCategories
    {
    }

    [ComImport, Guid("5744C963-2DA3-11D1-A483-00C04FC2A4C0"), CoClass(typeof(ModuleFilterClass))]
    public interface ModuleFilter : IModuleFilter
    {
    }

    [ComImport, Guid("692607EE-2B78-11D1-A481-00C04FC2A4C0"), CoClass(typeof(ModulesClass))]
    public interface Modules : IModules
    {
    }

    [ComImport, Guid("45C74B54-FBBB-11D2-80AD-0080C84DD1B1"), CoClass(typeof(NoahDataTypesClass))]
    public interface NoahDataTypes : INoahDataTypes
    {
    }

    [ComImport, Guid("83077BF6-1AE5-11D1-A467-00C04FC2A4C0"), CoClass(typeof(OfficeServerCtrlClass))]
    public interface OfficeServerCtrl : IOfficeServer, DOfficeServerEvents_Event
    {
    }

    [ComImport, Guid("27FA8C23-5933-11D3-80FF-0080C84DD1B1"), CoClass(typeof(PrintManagerClass))]
    public interface PrintManager : IPrintManager
    {
    }

    [ComImport, Guid("E203390C-656E-11D1-A4CD-00C04FC2A4C0"), CoClass(typeof(ProductClass))]
    public interface Product : IProduct
    {
    }

    [ComImport, Guid("1627096B-75EC-11D1-A4D8-00C04FC2A4C0"), CoClass(typeof(ProductCategoriesClass))]
    public interface ProductCategories : IProductCategories
    {
    }

    [ComImport, Guid("E2033910-656E-11D1-A4CD-00C04FC2A4C0"), CoClass(typeof(ProductFilterClass))]
    public interface ProductFilter : IProductFilter
    {
    }

    [ComImport, Guid("E203390E-656E-11D1-A4CD-00C04FC2A4C0"), CoClass(typeof(ProductsClass))]
    public interface Products : IProducts
    {
    }

    [ComImport, Guid("FEA51BE5-33E3-11D1-A48B-00C04FC2A4C0"), CoClass(typeof(ProtocolClass))]
    public interface Protocol : IProtocol
    {
    }

    [ComImport, Guid("FEA51BE7-33E3-11D1-A48B-00C04FC2A4C0"), CoClass(typeof(ProtocolsClass))]
    public interface Protocols : IProtocols
    {
    }

    [ComImport, Guid("83077BF0-1AE5-11D1-A467-00C04FC2A4C0"), CoClass(typeof(SessionFilterClass))]
    public interface SessionFilter : ISessionFilter
    {
    }

    [ComImport, Guid("83077BEC-1AE5-11D1-A467-00C04FC2A4C0"), CoClass(typeof(SessionsClass))]
    public interface Sessions : ISessions
    {
    }

    [ComImport, Guid("0DC481CC-4E25-4937-BC2E-7E386E26A1CC"), CoClass(typeof(UnBoundActionClass))]
    public interface UnBoundAction : IUnBoundAction
    {
    }

    [ComImport, Guid("ED408234-F4B6-468B-8C7C-AE51367BCFD6"), CoClass(typeof(UnBoundActionsClass))]
    public interface UnBoundActions : IUnBoundActions
    {
    }

    [ComImport, Guid("83077BE8-1AE5-11D1-A467-00C04FC2A4C0"), CoClass(typeof(UserClass))]
    public interface User : IUser
    {
    }

    /// <summary>
    /// A converter of the ActionConverters collection; its interface is not in the decompiled
    /// type library, so it is reached only as this type.
    /// </summary>
    public interface ActionConverter
    {
    }

    /// <summary>
    /// The manufacturer of an installed module; its interface is not in the decompiled type
    /// library. Code is the manufacturer code that module ids carry in their high 16 bits.
    /// </summary>
    public interface Manufacturer
    {
        short Code { get; }
    }

    /// <summary>
    /// The server's event interface as OfficeServerCtrlClass lists it. Its events are not declared:
    /// C# can't give the coclass an event beside the IOfficeServerEvents method of the same name,
    /// and nothing here subscribes. DOfficeServerEvents_EventProvider's add_/remove_ methods
    /// connect handlers to the server's connection point.
    /// </summary>
    [ComEventInterface(typeof(DOfficeServerEvents), typeof(DOfficeServerEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface DOfficeServerEvents_Event
    {
    }
}
