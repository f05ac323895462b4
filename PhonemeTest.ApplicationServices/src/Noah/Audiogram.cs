/*
 * Immutable pair of an audiogram's id and description, built by NoahAudiogramRepository from a
 * Noah action.
 */
using Norlebex.PhonemeTest.Domain.Audiogram;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    internal class Audiogram : IAudiogram
    {
        private readonly int _id;
        private readonly string _description;

        public Audiogram(int id, string description)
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
