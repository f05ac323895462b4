/*
 * Turns registration parameters into COM module objects that the installation server can install,
 * with one builder for a normal module and one for a super module. Both copy identity, name,
 * CLSID, category and logo, and turn CanMake and CanShow entries into DataTypes collections of
 * code and format pairs. The normal module also gets an uninstall command and help path, while the
 * super module gets one submodule entry per listed id, each under the super module's own
 * manufacturer. The category is looked up by name on the installation server passed in, so that
 * server must be initialised before either builder is called.
 */
using System.Collections.Generic;
using System.Globalization;
using Interop.Telvara.Installation;
using Norlebex.Installation.Libraries.Common.DataTypes;

namespace Norlebex.Installation.Libraries.Noah.Internal.Registration.ModuleFactory
{
    public class ComModuleFactory : IComModuleFactory
    {
        private const string UninstallCommand = "msiexec.exe /x ";

        public Module CreateNormalComModule(ModuleInstServer installationServer, INormalModuleRegistrationParameters parameters)
        {
            var comModule = new ModuleClass();

            comModule.CanMake = GetCanMakeCollection(parameters.CanMakes);
            comModule.CanShow = GetCanShowCollection(parameters.CanShows);
            comModule.Show = true;
            comModule.IMCServer = string.Empty;
            comModule.Path = string.Empty;

            comModule.ManufacturerID = GetManufacturerID(parameters);
            comModule.LocalID = GetModuleLocalID(parameters);
            comModule.Name = parameters.ModuleName;
            comModule.CLSID = GetClsid(parameters);
            comModule.Category = GetModuleCategory(installationServer, parameters.ModuleCategory);
            comModule.LogoDLLPath = parameters.LogoPath;
            comModule.UninstallCmd = GetUninstallCommand(parameters);
            comModule.HelpPath = parameters.HelpFile;
            return comModule;
        }

        public Module CreateSuperComModule(ModuleInstServer installationServer, ISuperModuleRegistrationParameters parameters)
        {
            var comModule = new ModuleClass();

            comModule.IMCServer = string.Empty;
            comModule.Path = string.Empty;
            comModule.Show = true;

            comModule.ManufacturerID = GetManufacturerID(parameters);
            comModule.LocalID = GetModuleLocalID(parameters);
            comModule.Name = parameters.SuperModuleName;
            comModule.CLSID = GetClsid(parameters);
            comModule.Category = GetModuleCategory(installationServer, parameters.ModuleCategory);
            comModule.LogoDLLPath = parameters.LogoPath;
            
            comModule.CanMake = GetCanMakeCollection(parameters.CanMakes);
            comModule.CanShow = GetCanShowCollection(parameters.CanShows);

            // Submodules are attached when the configuration lists any; otherwise the super module
            // is registered without any.
            if (parameters.SubmoduleIds.Count > 0)
            {
                AddSubModules(comModule, parameters.ManufacturerId, parameters.SubmoduleIds);
            }

            return comModule;
        }
        
        private static short GetManufacturerID(IBasicModuleRegistrationParameters parameters)
        {
            // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767, so an
            // id such as 40000 fails here rather than wrapping.
            return System.Convert.ToInt16(parameters.ManufacturerId);
        }

        private static short GetModuleLocalID(IBasicModuleRegistrationParameters parameters)
        {
            return System.Convert.ToInt16(parameters.ModuleId);
        }

        private ModuleCategory GetModuleCategory(ModuleInstServer installationServer, string moduleCategoryName)
        {
            var moduleCategories = installationServer.ModuleCategories;
            // The categories are indexed from 1 through Count inclusive, and names are compared
            // with ==, which is ordinal and case-sensitive.
            for (int i = 1; i <= moduleCategories.Count; i++)
            {
                var category = moduleCategories[i];
                if (category.Name == moduleCategoryName)
                {
                    return category;
                }
            }
            // When no category has that name, the module's Category is left null and no exception
            // is raised here.
            return null;
        }

        private DataTypes GetCanMakeCollection(IEnumerable<CanMake> canMakes)
        {
            var canMakesCollection = new DataTypesClass();

            // An empty sequence produces an empty collection; each entry becomes a new
            // DataTypeClass with the same code and format.
            foreach (var canMake in canMakes)
            {
                var dataType = new DataTypeClass();
                dataType.Code = canMake.DataType;
                dataType.Format = canMake.Format;

                canMakesCollection.Add(dataType);
            }

            return canMakesCollection;
        }

        private DataTypes GetCanShowCollection(IEnumerable<CanShow> canShows)
        {
            var canShowCollection = new DataTypesClass();

            foreach (var canShow in canShows)
            {
                var dataType = new DataTypeClass();
                dataType.Code = canShow.DataType;
                dataType.Format = canShow.Format;

                canShowCollection.Add(dataType);
            }

            return canShowCollection;
        }

        private void AddSubModules(IModule noahComModule, int manufacturerId, IEnumerable<int> subModules)
        {
            foreach (int subModuleId in subModules)
            {
                // The id is converted to Int16 here and again in CreateSubModule, so an
                // out-of-range id throws OverflowException before anything is added.
                var subModule = CreateSubModule(manufacturerId, System.Convert.ToInt16(subModuleId, CultureInfo.InvariantCulture));
                noahComModule.SubModules.Add(subModule);
            }
        }

        private SubModule CreateSubModule(int manufacturerId, int moduleId)
        {
            var subModule = new SubModuleClass();
            // Submodules are registered under the parent's manufacturer id, not under a
            // manufacturer of their own.
            subModule.ManufacturerID = System.Convert.ToInt16(manufacturerId, CultureInfo.InvariantCulture);
            subModule.LocalID = System.Convert.ToInt16(moduleId);
            return subModule;
        }

        private static string GetClsid(IBasicModuleRegistrationParameters parameters)
        {
            var clsid = parameters.ModuleGuid;
            // Only a missing brace is added, so "abc", "{abc" and "abc}" all become "{abc}", and
            // an already braced value comes back unchanged. Guid.ToString output has no braces, so
            // both are added for values built by the parameter classes.
            if (!clsid.StartsWith("{"))
            {
                clsid = '{' + clsid;
            }
            if (!clsid.EndsWith("}"))
            {
                clsid += '}';
            }
            return clsid;
        }

        private static string GetUninstallCommand(INormalModuleRegistrationParameters parameters)
        {
            // The doubled braces in the format string are escapes that emit literal braces, so the
            // GUID appears wrapped as {guid} after the uninstall command.
            return string.Format(CultureInfo.InvariantCulture, "{0} {{{1}}}", UninstallCommand, parameters.UnInstallGuid);
        }
    }
}
