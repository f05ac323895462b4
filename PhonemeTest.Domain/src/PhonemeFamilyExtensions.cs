/*
 * Maps a PhonemeType or a LogatomeType onto the same set of PhonemeFamily values, so phoneme and
 * logatome results can be grouped side by side. Consonant logatomes follow the consonant inside
 * them, as ABa, ADa and AGa go to BDG like B, D and G, and vowel logatomes named A_ plus a vowel
 * follow that vowel. Each switch returns Empty for any value it has no case for.
 */
namespace Norlebex.PhonemeTest.Domain
{
    public static class PhonemeFamilyExtensions
    {
        /// <summary>
        /// Every PhonemeType member except Empty has a case here, so only Empty, and any member
        /// added later without a case, falls through to the default.
        /// </summary>
        public static PhonemeFamily GetPhonemeFamily(this PhonemeType phonemeType)
        {
            switch (phonemeType)
            {
                case PhonemeType.B:
                case PhonemeType.D:
                case PhonemeType.G:
                    {
                        return PhonemeFamily.BDG;
                    }

                case PhonemeType.F:
                case PhonemeType.TH:
                    {
                        return PhonemeFamily.FTh;
                    }

                case PhonemeType.H:
                    {
                        return PhonemeFamily.H;
                    }

                case PhonemeType.K:
                case PhonemeType.P:
                case PhonemeType.T:
                    {
                        return PhonemeFamily.KPT;
                    }

                case PhonemeType.J:
                case PhonemeType.L:
                    {
                        return PhonemeFamily.LJ;
                    }

                case PhonemeType.M:
                case PhonemeType.N:
                    {
                        return PhonemeFamily.MN;
                    }

                case PhonemeType.R:
                    {
                        return PhonemeFamily.R;
                    }

                // All S and Sch variants share SSch, so folding with GetBasePhoneme first changes
                // nothing: Sch5org gives SSch, and its base Sch also gives SSch.
                case PhonemeType.S:
                case PhonemeType.S5:
                case PhonemeType.S533:
                case PhonemeType.S566:
                case PhonemeType.S6:
                case PhonemeType.S6org:
                case PhonemeType.S9:
                case PhonemeType.S9org:
                case PhonemeType.Sch:
                case PhonemeType.Sch3:
                case PhonemeType.Sch3org:
                case PhonemeType.Sch5:
                case PhonemeType.Sch5org:
                case PhonemeType.Sch1:

                    {
                        return PhonemeFamily.SSch;
                    }

                case PhonemeType.V:
                    {
                        return PhonemeFamily.V;
                    }

                case PhonemeType.Z:
                    {
                        return PhonemeFamily.Z;
                    }

                case PhonemeType.A:
                    {
                        return PhonemeFamily.A;
                    }

                case PhonemeType.AE:
                case PhonemeType.E:
                    {
                        return PhonemeFamily.EAe;
                    }

                case PhonemeType.I:
                    {
                        return PhonemeFamily.I;
                    }

                case PhonemeType.O:
                case PhonemeType.OE:
                    {
                        return PhonemeFamily.OOe;
                    }

                case PhonemeType.U:
                case PhonemeType.UE:
                    {
                        return PhonemeFamily.UUe;
                    }

                // Reached by PhonemeType.Empty, giving PhonemeFamily.Empty.
                default:
                    {
                        return PhonemeFamily.Empty;
                    }
            }
        }

        /// <summary>
        /// Mirrors the PhonemeType mapping for logatomes; matching consonants and vowels get the
        /// same family, as AKa, APa and ATa give KPT like K, P and T.
        /// </summary>
        public static PhonemeFamily GetPhonemeFamily(this LogatomeType logatomeType)
        {
            switch (logatomeType)
            {
                // Cases follow the same family order as the PhonemeType switch above, so the two
                // methods can be compared case by case.
                case LogatomeType.ABa:
                case LogatomeType.ADa:
                case LogatomeType.AGa:
                    {
                        return PhonemeFamily.BDG;
                    }

                case LogatomeType.AFa:
                case LogatomeType.ATHa:
                    {
                        return PhonemeFamily.FTh;
                    }

                case LogatomeType.AHa:
                    {
                        return PhonemeFamily.H;
                    }

                case LogatomeType.AKa:
                case LogatomeType.APa:
                case LogatomeType.ATa:
                    {
                        return PhonemeFamily.KPT;
                    }

                case LogatomeType.AJa:
                case LogatomeType.ALa:
                    {
                        return PhonemeFamily.LJ;
                    }

                case LogatomeType.AMa:
                case LogatomeType.ANa:
                    {
                        return PhonemeFamily.MN;
                    }

                case LogatomeType.ARa:
                    {
                        return PhonemeFamily.R;
                    }

                // Every ASa and AScha variant maps to SSch, matching GetBaseLogatome: AScha3org
                // gives SSch, and its base AScha also gives SSch.
                case LogatomeType.ASa:
                case LogatomeType.ASa5:
                case LogatomeType.ASa533:
                case LogatomeType.ASa566:
                case LogatomeType.ASa6:
                case LogatomeType.ASa6org:
                case LogatomeType.ASa9:
                case LogatomeType.ASa9org:
                case LogatomeType.AScha:
                case LogatomeType.AScha3:
                case LogatomeType.AScha3org:
                case LogatomeType.AScha5:
                case LogatomeType.AScha5org:
                case LogatomeType.AScha1:
                    {
                        return PhonemeFamily.SSch;
                    }

                case LogatomeType.AVa:
                    {
                        return PhonemeFamily.V;
                    }

                case LogatomeType.AZa:
                    {
                        return PhonemeFamily.Z;
                    }

                // SAs is mapped to family A, not to SSch.
                case LogatomeType.SAs:
                    {
                        return PhonemeFamily.A;
                    }

                // A_AE and A_E share EAe as AE and E do above; A_O with A_OE and A_U with A_UE
                // pair the same way.
                case LogatomeType.A_AE:
                case LogatomeType.A_E:
                    {
                        return PhonemeFamily.EAe;
                    }

                case LogatomeType.A_I:
                    {
                        return PhonemeFamily.I;
                    }

                case LogatomeType.A_O:
                case LogatomeType.A_OE:
                    {
                        return PhonemeFamily.OOe;
                    }

                case LogatomeType.A_U:
                case LogatomeType.A_UE:
                    {
                        return PhonemeFamily.UUe;
                    }

                // Other and any member without a case, including one added later, return Empty.
                default:
                    {
                        return PhonemeFamily.Empty;
                    }
            }
        }
    }
}
