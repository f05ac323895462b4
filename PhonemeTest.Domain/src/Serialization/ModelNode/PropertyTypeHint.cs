/*
 * Names the kinds of type that a property's value can be hinted as.
 */
namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
	public enum PropertyTypeHint
	{
		None,
		DotNetBclType,
		CustomEnum,
		CustomClass,
		CustomStruct
	}
}
