/*
 * Maps domain enums onto the export schema's enums. Phonemes and logatomes are converted by member
 * name through EnumConversion, so domain and schema members must share names. Termination types go
 * through an explicit switch that folds several domain values into fewer schema values.
 */
using System;

using Norlebex.Core;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    internal static class ExportConverter
    {
        /// <summary>
        /// The domain value is written out as its name and parsed back as the schema type, so this
        /// relies on a schema member with the same name existing.
        /// </summary>
        public static PhonemeType ConvertPhoneme(Domain.PhonemeType phoneme)
        {
            return EnumConversion<PhonemeType>.StringToEnum(EnumConversion<Domain.PhonemeType>.EnumToString(phoneme));
        }

        public static LogatomType ConvertLogatome(Domain.LogatomeType logatom)
        {
            // A_a is exported as Unclear; it is mapped directly because the export schema has no
            // member of that name.
            if (logatom == Domain.LogatomeType.A_a)
            {
                return LogatomType.Unclear;
            }

            return EnumConversion<LogatomType>.StringToEnum(EnumConversion<Domain.LogatomeType>.EnumToString(logatom));
        }

        /// <summary>
        /// AtLowerLimit and BelowLowerLimit both export as MaxAtLowerLimit, and AtUpperLimit
        /// exports as MaxAtUpperLimit, so the exported value no longer tells these cases apart.
        /// </summary>
        public static RecognitionTerminationType ConvertLogatomeRecognitionTerminationType(Norlebex.PhonemeTest.Domain.Execution.Recognition.RecognitionTerminationType terminationType)
        {
            switch (terminationType)
            {
                case Domain.Execution.Recognition.RecognitionTerminationType.None:
                return RecognitionTerminationType.None;
                case Domain.Execution.Recognition.RecognitionTerminationType.NumberOfPresentation:
                return RecognitionTerminationType.NumberOfPresentation;
                case Domain.Execution.Recognition.RecognitionTerminationType.TurningPoint:
                return RecognitionTerminationType.TurningPoint;
                case Domain.Execution.Recognition.RecognitionTerminationType.TurningPointShort:
                return RecognitionTerminationType.TurningPointShort;
                case Domain.Execution.Recognition.RecognitionTerminationType.MaxAtLowerLimit:
                case Domain.Execution.Recognition.RecognitionTerminationType.AtLowerLimit:
                case Domain.Execution.Recognition.RecognitionTerminationType.BelowLowerLimit:
                return RecognitionTerminationType.MaxAtLowerLimit;
                case Domain.Execution.Recognition.RecognitionTerminationType.MaxAtUpperLimit:
                case Domain.Execution.Recognition.RecognitionTerminationType.AtUpperLimit:
                return RecognitionTerminationType.MaxAtUpperLimit;
                // Any value not listed above throws ArgumentOutOfRangeException instead of
                // exporting a default.
                default:
                throw new ArgumentOutOfRangeException("terminationType");
            }
        }
    }
}
