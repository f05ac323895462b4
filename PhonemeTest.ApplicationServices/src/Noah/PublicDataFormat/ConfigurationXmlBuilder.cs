/*
 * Builds the public-format configuration for each adjustable (not fixed-level) phoneme of a
 * session's detection. Each entry holds the exported phoneme type, its SPL offset, and the min and
 * max of its loud, moderate and soft level ranges.
 */
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Session;
using Norlebex.PhonemeTest.Domain.Common;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
    public class ConfigurationXmlBuilder
    {
        private readonly ISession _session;

        public ConfigurationXmlBuilder(ISession session)
        {
            _session = Guard.ArgumentNotNull(session, "session");
        }

        public PhonemeConfigurationType[] Build()
        {
            // No detection or no phoneme list gives null, while a list of only fixed-level
            // phonemes gives an empty array.
            if (_session.Detection == null || _session.Detection.Phonemes == null)
            {
                return null;
            }

            return _session.Detection.Phonemes
                .Where(phoneme => !phoneme.IsFixedLevel)
                .Select(CreatePhonemeConfiguration).ToArray();
        }

        private PhonemeConfigurationType CreatePhonemeConfiguration(IPhoneme phoneme)
        {
            return new PhonemeConfigurationType
            {
                Phoneme = ExportConverter.ConvertPhoneme(phoneme.PhonemeType),
                SplOffset = phoneme.LevelSplOffset,
                LoudLevelInfo = LevelInfo(phoneme.LoudLevelInfo),
                ModerateLevelInfo = LevelInfo(phoneme.ModerateLevelInfo),
                SoftLevelInfo = LevelInfo(phoneme.SoftLevelInfo)
            };
        }

        private LevelInfoType LevelInfo(IScalarContinuousValueInfo<int> info)
        {
            // Only the range bounds are copied; nothing else from the level info is exported.
            return new LevelInfoType
            {
                Min = info.Range.MinValue,
                Max = info.Range.MaxValue,
            };
        }
    }
}
