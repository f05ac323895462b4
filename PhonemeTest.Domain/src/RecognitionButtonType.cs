/*
 * Answer buttons for a logatome recognition trial, plus Unclear, Repeat and Undefined.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public enum RecognitionButtonType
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
        A_AEs,
        A_Es,
        A_Is,
        A_Os,
        A_OEs,
        A_Us,
        A_UEs,
        A_a,
        Unclear,
        Repeat,
        Undefined,
        /// <summary>
        /// Ordinals match LogatomeType from ABa through A_a (0 to 37); AScha1 is 41 here but 38
        /// there, so an integer cast lands it on a different member.
        /// </summary>
        AScha1
    }
}
