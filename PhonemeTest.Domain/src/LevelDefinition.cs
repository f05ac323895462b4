/*
 * Abstract entity base whose internal constructor limits subclasses to this assembly.
 */
namespace Norlebex.PhonemeTest.Domain
{
    using System.Diagnostics.CodeAnalysis;
    using Serialization;

    public abstract class LevelDefinition : EntityBase
    {
        internal LevelDefinition()
        {
        }
    }
}
