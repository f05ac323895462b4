/*
 * Sixteen families for grouping phonemes and logatomes; Empty is the fallback for unmapped values.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public enum PhonemeFamily
    {
        BDG,
        FTh,
        H,
        KPT,
        LJ,
        MN,
        R,
        SSch,
        V,
        Z,
        A,
        EAe,
        I,
        OOe,
        UUe,
        Empty
    }
}
