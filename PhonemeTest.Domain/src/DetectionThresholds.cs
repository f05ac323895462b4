/*
 * Holds detection thresholds: a lowest and a highest value plus one value per logatome type, all
 * set once in the constructor and exposed through get-only properties. Thresholds returns the same
 * dictionary the constructor received, so changes made through either reference are visible
 * through both.
 */
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain
{
    public class DetectionThresholds
    {
        private int _lowestThreshold;
        private int _highestThreshold;
        private Dictionary<LogatomeType, int> _thresholds;

        public DetectionThresholds(int lowestThreshold, int highestThreshold, Dictionary<LogatomeType, int> thresholds)
        {
            _lowestThreshold = lowestThreshold;
            _highestThreshold = highestThreshold;
            _thresholds = thresholds;
        }

        public int LowestThreshold { get { return _lowestThreshold; } }

        public int HighestThreshold { get { return _highestThreshold; } }

        public Dictionary<LogatomeType, int> Thresholds { get { return _thresholds; } }
    }
}
