/*
 * Phoneme identifiers; GetBasePhoneme folds the S and Sch variants onto S and Sch, and
 * GetPhonemeFamily groups every member.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public enum PhonemeType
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
        S,
        S5,
        S533,
        S566,
        S6,
        S6org,
        S9,
        S9org,
        Sch,
        Sch3,
        Sch3org,
        Sch5,
        Sch5org,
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
        Empty,
        /// <summary>
        /// Sch1 follows Empty, so its ordinal is 38.
        /// </summary>
        Sch1
    }
}
