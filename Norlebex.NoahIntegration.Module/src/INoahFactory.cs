/*
 * Creates data types, and actions that have not yet been added to any session.
 */
using System;

namespace Norlebex.NoahIntegration.Module
{
    public interface INoahFactory
    {
        INoahDataType CreateDataType(NoahDataTypeCode code, short format, short formatExt);
        INoahAction CreateAction(NoahDataTypeCode code, short format, short formatExt, DateTime noahGroup);
    }
}
