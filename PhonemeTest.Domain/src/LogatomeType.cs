/*
 * Logatome identifiers; GetBaseLogatome folds the ASa and AScha variants onto ASa and AScha, and
 * GetPhonemeFamily maps them to a PhonemeFamily.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public enum LogatomeType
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
        ASa,
        ASa5,
        ASa533,
        ASa566,
        ASa6,
        ASa6org,
        ASa9,
        ASa9org,
        AScha,
        AScha3,
        AScha3org,
        AScha5,
        AScha5org,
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
        A_a,
        /// <summary>
        /// AScha1 comes after A_a, so its ordinal is 38.
        /// </summary>
        AScha1,
        Other
    }
}
