namespace Norlebex.PhonemeTest.Domain
{
    public static class PhonemeTypeExtensions
    {
        /// <summary>
        /// Gets the base phoneme.
        /// </summary>
        /// <param name="phonemeType">Type of the phoneme.</param>
        /// <returns>returns the exact type for a combination of Sch(3/5) or S(5/6/9) otherwise returns the input</returns>
        public static PhonemeType GetBasePhoneme(this PhonemeType phonemeType)
        {
            // for S/Sch/Sch3/Sch5 type combinations (A/E etc. too few test data at this moment) a additive/extended freqeuncy set can be used
            // which may have the same identifier in one to many test sessions
            switch (phonemeType)
            {
                case PhonemeType.S6:
                case PhonemeType.S6org:
                case PhonemeType.S533:
                case PhonemeType.S566:
                case PhonemeType.S9:
                case PhonemeType.S9org:
                case PhonemeType.S5:
                    {
                        return PhonemeType.S;
                    }
                case PhonemeType.Sch3:
                case PhonemeType.Sch3org:
                case PhonemeType.Sch5:
                case PhonemeType.Sch5org:
                case PhonemeType.Sch1:
                    {
                        return PhonemeType.Sch;
                    }
            }

            // S and Sch themselves, the vowels and Empty are all returned unchanged.
            return phonemeType;
        }

        /// <summary>
        /// Ordinals differ from PhonemeType: Sch comes before S here, and Sch1 follows it. Do not
        /// cast between the two enums.
        /// </summary>
        public enum PhonemeFrequencyOrder
        {
            B,
            D,
            F,
            G,
            H,
            J,
            K,
            L,
            M,
            N,
            P,
            R,
            Sch,
            Sch1,
            Sch3,
            Sch3org,
            Sch5,
            Sch5org,
            S,
            S5,
            S533,
            S566,
            S6,
            S6org,
            S9,
            S9org,
            T,
            TH,
            V,
            Z,
            A,
            AE,
            E,
            I,
            O,
            OE,
            U,
            UE,
            Empty
        }
    }
}
