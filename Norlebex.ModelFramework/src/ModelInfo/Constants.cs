namespace Norlebex.ModelFramework.ModelInfo
{
    /// <summary>
    /// Result of creating a child from a key: Full means a matching node exists, None means none
    /// matches.
    /// </summary>
    public enum KeyCompatibility
    {
        Full = 0,
        None = 2
    }

    /// <summary>
    /// Chooses which properties take part in an operation, from device-persistent ones up to all
    /// properties.
    /// </summary>
    public enum PropertySelector : byte
    {
        Undefined,
        DevicePersistent,
        DeviceAndDatabasePersistent,
        All
    }

    /// <summary>
    /// Defines all allowed property types within the model.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// Values from 2 up to 16 are single properties and values from 33 up are arrays. Most
        /// array types are their single type plus 31 (Byte 2 becomes ByteArray 33).
        /// </summary>
        None = 0,
        /// <summary>
        /// A child model node, as opposed to a value.
        /// </summary>
        Node = 1,
        
        #region Single properties
        
        Byte = 2,
        Bool = 3,
        /// <summary>
        /// Signed 32 bit.
        /// </summary>
        Int = 4,

        // Double is currently actually also a single. I.e. double attributes are stored and/or transmitted as Single.
        // Left in this way for compatibility reasons.
        Double = 5,

        // However, we do have now a specific float type for clearity.
        Float = 6,

        String = 7,

        Ushort = 8,
        DateTime = 9,

        // Storage of value keys (enumeration values)
        Enum = 10,
        ClrEnum = 11,

        // Unsigned 32 bit.
        Uint = 12,

        // Signed 16 bit.
        Short = 13,

        // Signed 8 bit.
        Sbyte = 14,
		
		// Double as an point in an enum, that is quantized to always be an integer. Physically these are transmitted 
		// as integers. Except DateTime, integers are currently not used as properties, so this is not an ideal position
		// within the enum. However, therefore it could be taken over by new integer sizes in the future if required
		// and easier.
		QuantizedDouble = 16,
        
		#endregion

        #region Array properties

        /// <summary>
        /// Array values follow the pattern single type plus 31, so that these numbers stay aligned
        /// with the single types; Node 1 becomes NodeArray 33 and Int 4 becomes IntArray 36.
        /// </summary>
        NodeArray = 33,
        ByteArray = 34,
        BoolArray = 35,
        IntArray = 36,
        DoubleArray = 37,
        FloatArray = 38,
        StringArray = 39,
        UshortArray = 40,
        EnumArray = 42,
        ClrEnumArray = 43,
        UintArray = 44,
        ShortArray = 45,
        SbyteArray = 46,
        
        // Double as an array item, that s quantized to always be an array of integers. Physically these are 
        // transmitted as integers. ClrEnumArrays implemented as annotated integer arrays may be later take
        // these positions within the enum.
        QuantizedIntArray = 52,
        /// <summary>
        /// Array counterpart of QuantizedDouble, which is 16 as a single value. Like
        /// QuantizedIntArray, it does not follow the plus-31 pattern.
        /// </summary>
        QuantizedDoubleArray = 53,
        #endregion
    }

    /// <summary>
    /// Identifies the quantizer that maps a physical value onto the stored integer. These values
    /// are stored, so existing numbers must not change.
    /// </summary>
    public enum QuantizerType
    {
		/// <summary>
        /// No Quantizer Used
        /// </summary>
		None = 0,
		
		/// <summary>
		/// ZeroOne Quantizer's min value maps to zero, max value to 255, rounding versus integer.
		/// </summary>
        ZeroOneByteQuantizer = 1,
		
		/// <summary>
		/// MinusOneOne Quantizer's min value maps to zero, max value to 255, rounding versus integer.
		/// </summary>
        MinusOneOneByteQuantizer = 2,

		/// <summary>
		/// GainModel Quantizer's min value maps to zero, max value to 255, rounding versus integer.
		/// </summary>
        GainModelQuantizer = 3,

        /// <summary>
        /// Audiogram Frequency Quantizer's min value  (125 Hz) maps to zero, max value (perceptible increment of 125) to 71, rounding versus integer.
        /// </summary>
        AudiogramFrequencyQuantizer = 4,

        /// <summary>
        /// Audiogram Level Quantizer's min value (-20 dB) maps to zero, max value (perceptible increment of 5)  to 217, rounding versus integer.
        /// </summary>
        AudiogramLevelQuantizer = 5,

        /// <summary>
        /// FR33 Frequency Quantizer's min value 20 -20 dB) maps to zero, max value 0 to 255, rounding versus integer.
        /// </summary>
        Fr33FrequencyQuantizer = 6
    }
}
