namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    using System.Collections.Generic;

    /// <summary>
    /// Read-only snapshot of one recognition result. Confusions maps each logatome given as an
    /// answer to a count. The dictionary is stored as passed in, so the caller's own changes to it
    /// show through here.
    /// </summary>
    public class RecognitionResultPreviewItem
    {
        #region Fields

        private LogatomeType _type;
        private int _threshold;
        private int? _reversals;
        private Dictionary<LogatomeType, int> _confusions;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RecognitionResultPreviewItem"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="threshold">The threshold.</param>
        /// <param name="reversals">The reversals.</param>
        /// <param name="confusions">The confusions.</param>
        public RecognitionResultPreviewItem(LogatomeType type, int threshold, int? reversals, Dictionary<LogatomeType, int> confusions)
        {
            _type = type;
            _threshold = threshold;
            _reversals = reversals;
            // The reference is not copied, and it is not checked for null.
            _confusions = confusions;
        }

        #region Properties

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public LogatomeType Type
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

        /// <summary>
        /// Gets the confusions.
        /// </summary>
        /// <value>The confusions.</value>
        public Dictionary<LogatomeType, int> Confusions
        {
            get { return _confusions; }
        }

        #endregion
    }
}
