/*
 * Immutable pair of a fitting's id and description.
 */
using Norlebex.PhonemeTest.Domain.Fitting;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    internal class Fitting : IFitting
    {
        private readonly int _id;
        private readonly string _description;

        public Fitting(int id, string description)
        {
            _id = id;
            _description = description;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Description
        {
            get { return _description; }
        }
    }
}
