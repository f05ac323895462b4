/*
 * Numeric codes for action data types. The enum is backed by short so that each value matches the
 * server's short Code field directly. Most measurement types come in _L/_R pairs with consecutive
 * values, left first. Raw returns the short value for building COM data types and filters.
 */
using System.Xml.Serialization;

namespace Norlebex.NoahIntegration.Module
{
    public enum NoahDataTypeCode : short
    {
        Audiogram = 0x0001,

        /// <summary>
        /// No member has the value 2, so a server code of 2 casts to an unnamed value.
        /// </summary>
        REM_L = 0x003,
        REM_R = 0x004,

        HITest_L = 0x0005,
        HITest_R = 0x0006,
        ERA_L = 0x0007,
        ERA_R = 0x0008,
        SOE_L = 0x0009,
        SOE_R = 0x000a,
        TEOE_L = 0x000b,
        TEOE_R = 0x000c,
        DPOE_L = 0x000d,
        DPOE_R = 0x000e,

        // measured impedance
        Impedance_L = 0x000f,
        Impedance_R = 0x0010,

        LoudnessScaling_L = 0x0011,
        LoudnessScaling_R = 0x0012,

        MCR_L = 0x0013,
        MCR_R = 0x0014,

        NYS_L = 0x0015,
        NYS_R = 0x0016,

        VideoOtoscopy_L = 0x0017,
        VideoOtoscopy_R = 0x0018,

        DPIOC_L = 0x0019,
        DPIOC_R = 0x001a,
        OAEProbeFitting_L = 0x001b,
        OAEProbeFitting_R = 0x001c,
        OAEScreening_L = 0x001d,
        OAEScreening_R = 0x001e,

        /// <summary>
        /// Gaps are allowed: between 0x1e (30) and 125 there are no members.
        /// </summary>
        OtherMeasurement_L = 125,
        OtherMeasurement_R = 126,

        HISelection_L = 129,
        HISelection_R = 130,

        HIFitting_L = 131,
        HIFitting_R = 132,

        /// <summary>
        /// RCSelection (0x85 = 133) and HIInfo (0x87 = 135) sit between the decimal-valued fitting
        /// pairs, and no member has the value 134.
        /// </summary>
        RCSelection = 0x85,

        HIInfo = 0x87,

        OtherFitting_L = 136,
        OtherFitting_R = 137,

        JournalEntry = 0x100,

        OtherInfo = 0x101,

        OrderForm = 0x102,

        // a filled questionaire
        QuestionaireInfo = 0x103,

        FileAttachment = 0x104,

        // Scanned External Ear
        Earscan_L = 0x105,
        Earscan_R = 0x106,

        eTONAProductOrder = 300,
        eTONAStatusUpdate = 301,
        eTONATransactionProductOrder = 302,

        Reserved = 512
    }

    /// <summary>
    /// Holds Raw, which exposes a code's underlying short value.
    /// </summary>
    public static class NoahDataTypeCodeExtension
    {
        /// <summary>
        /// Noah3ActionQueryBuilder uses this to turn each requested code into a DataTypeClass entry
        /// on the server filter.
        /// </summary>
        public static short Raw(this NoahDataTypeCode code)
        {
            return (short) code;
        }
    }
}
