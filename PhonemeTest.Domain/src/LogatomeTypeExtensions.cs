namespace Norlebex.PhonemeTest.Domain
{
    /// <summary>
    /// Maps logatome variants to their base logatome, so results from different variant sets can be
    /// grouped under one identifier.
    /// </summary>
    public static class LogatomeTypeExtensions
    {
        /// <summary>
        /// Gets the type of the base logatome.
        /// </summary>
        /// <param name="logatomeType">Type of the logatome.</param>
        /// <returns>returns the exact type for a combination of AScha3 or AScha5  otherwise returns the input</returns>
        public static LogatomeType GetBaseLogatome(this LogatomeType logatomeType)
        {
            // for ASa/ASch/AScha type and their combinations (ASa only in logatome recoginition) a additive/extended freqeuncy set can be used
            // which may have the same identifier in one to many test sessions
            switch (logatomeType)
            {
                case LogatomeType.AScha3:
                case LogatomeType.AScha3org:
                case LogatomeType.AScha5:
                case LogatomeType.AScha5org:
                case LogatomeType.AScha:
                case LogatomeType.AScha1:
                    {
                        return LogatomeType.AScha;
                    }
                case LogatomeType.ASa5:
                case LogatomeType.ASa533:
                case LogatomeType.ASa566:
                case LogatomeType.ASa6:
                case LogatomeType.ASa6org:
                case LogatomeType.ASa9:
                case LogatomeType.ASa9org:
                    {
                        return LogatomeType.ASa;
                    }
            }

            return logatomeType;
        }

        /// <summary>
        /// Separate ordering from LogatomeType. Here AScha1 sits among the AScha variants and AScha
        /// precedes ASa, while in LogatomeType AScha1 is last. Ordinal values of the two enums
        /// therefore differ.
        /// </summary>
        public enum LogatomeFrequencyOrder
        {
            ABa,
            ADa,
            AFa,
            AGa,
            AHa,
            AJa,
            AKa,
            ALa,
            AMa,
            ANa,
            APa,
            ARa,
            AScha,
            AScha1,
            AScha3,
            AScha3org,
            AScha5,
            AScha5org,
            ASa,
            ASa5,
            ASa533,
            ASa566,
            ASa6,
            ASa6org,
            ASa9,
            ASa9org,
            ATa,
            ATHa,
            AVa,
            AZa,
            SAs,
            A_AE,
            A_E,
            A_I,
            A_O,
            A_OE,
            A_U,
            A_UE,
            A_a
        }
    }
}
