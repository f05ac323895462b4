using Norlebex.Core;
using Norlebex.NoahIntegration.Module;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    /// <summary>
    /// Phoneme-test sessions are stored as OtherInfo actions. They are told apart from other uses
    /// of that field by format 0 with extension 200.
    /// </summary>
    public static class PhonemeTestAction
    {
        public const NoahDataTypeCode PhonemeTestNoahActionCode = NoahDataTypeCode.OtherInfo;
        public const short PhonemeTestNoahActionFormat = 0;

        public const short PhonemeTestNoahActionFormatExt = 200;

        public static bool IsPhonemeTestAction(this INoahAction action)
        {
            INoahDataType dataType = action.DataType;
            // An action without private data is not counted as a phoneme-test action, so such
            // actions never reach the corrupt-blob check in LoadAction.
            return dataType.Code == PhonemeTestNoahActionCode
                   && dataType.Format == PhonemeTestNoahActionFormat
                   && dataType.FormatExt == PhonemeTestNoahActionFormatExt &&
                   action.PrivateData != null;
        }
    }
}
