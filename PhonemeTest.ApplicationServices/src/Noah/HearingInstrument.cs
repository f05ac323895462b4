/*
 * Immutable holder of a hearing instrument's id, description and type name, stored exactly as
 * passed to the constructor.
 */
using Norlebex.PhonemeTest.Domain.Fitting;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    internal class HearingInstrument : IHearingInstrument
    {
        private readonly int _id;
        private readonly string _description;
        private readonly string _typeName;

        public HearingInstrument(int id, string description, string typeName)
        {
            _id = id;
            _description = description;
            _typeName = typeName;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string TypeName
        {
            get { return _typeName; }
        }
    }
}
