/*
 * Declares two data-contract types, CanMake and CanShow. Each pairs a DataType code with a Format
 * code, both stored as shorts and both serialized. The parameterless constructors leave the two
 * fields at zero.
 */
using System.Runtime.Serialization;

namespace Norlebex.Installation.Libraries.Common.DataTypes
{
    /// <summary>
    /// The shared Namespace value puts both types in the same XML namespace when serialized.
    /// </summary>
    [DataContract(Namespace = "Norlebex.Installation.Libraries.Common.DataTypes")]
    public class CanMake
    {
        [DataMember]
        public short DataType;

        [DataMember]
        public short Format;

        public CanMake()
        {

        }

        public CanMake(short dataType, short format)
        {
            DataType = dataType;
            Format = format;
        }
    }

    [DataContract(Namespace = "Norlebex.Installation.Libraries.Common.DataTypes")]
    public class CanShow
    {
        [DataMember]
        public short DataType;

        [DataMember]
        public short Format;

        public CanShow()
        {

        }

        public CanShow(short dataType, short format)
        {
            DataType = dataType;
            Format = format;
        }
    }
}
