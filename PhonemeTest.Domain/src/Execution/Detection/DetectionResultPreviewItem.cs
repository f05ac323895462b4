namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
    /// <summary>
    /// Read-only snapshot of one detection result for a single phoneme type. A null reversal count
    /// is kept apart from zero, so callers can tell "no count" from "no reversals".
    /// </summary>
    public class DetectionResultPreviewItem
    {
        #region Fields

        private PhonemeType _type;
        private int _threshold;
        private int? _reversals;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DetectionResultPreviewItem"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="threshold">The threshold.</param>
        /// <param name="reversals">The reversals.</param>
        public DetectionResultPreviewItem(PhonemeType type, int threshold, int? reversals)
        {
            // The values are fixed here; nothing in this class changes them after construction.
            _type = type;
            _threshold = threshold;
            _reversals = reversals;
        }

        #region Properties

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public PhonemeType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the threshold.
        /// </summary>
        /// <value>The threshold.</value>
        public int Threshold
        {
            get { return _threshold; }
        }

        /// <summary>
        /// Gets the reversals.
        /// </summary>
        /// <value>The reversals.</value>
        public int? Reversals
        {
            get { return _reversals; }
        }

        #endregion
    }
}
