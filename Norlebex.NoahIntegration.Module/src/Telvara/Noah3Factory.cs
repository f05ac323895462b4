/*
 * Creates fresh COM action and data type objects, fills in their code, format and format
 * extension, and wraps them. A new action also gets its ActionGroup, and it belongs to no session
 * until it is passed to Noah3Actions.AddAction.
 */
using System;
using Interop.Telvara.ModuleServer;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3Factory : INoahFactory
    {
        public INoahAction CreateAction(NoahDataTypeCode code, short format, short formatExt, DateTime noahGroup)
        {
            var actionObject = new ActionClass();
            // Fields are set on the DataType object that the new action exposes, rather than on a
            // separately built DataTypeClass.
            actionObject.DataType.Code = (short)code;
            actionObject.DataType.Format = format;
            actionObject.DataType.FormatExt = formatExt;
            actionObject.ActionGroup = noahGroup;
            return new Noah3Action(actionObject);
        }

        public INoahDataType CreateDataType(NoahDataTypeCode code, short format, short formatExt)
        {
            return new Noah3DataType(new DataTypeClass{Code = (short)code, Format = format, FormatExt = formatExt});
        }
    }
}
