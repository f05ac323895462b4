using System;
using System.Globalization;

namespace Norlebex.ModelFramework.ModelInfo
{
  /// <summary>
  /// Extension methods for <see cref="INamedProperty"/>.
  /// </summary>
  public static class INamedPropertyExtension
  {
    /// <summary>
    /// Returns <b>true</b> when the declared name of the property or the ID matches a given name enumeration element (from NameEnumeration).
    /// </summary>
    /// <param name="thisNamedProperty">Named property to be checked for selection.</param>
    /// <param name="nameEnum">Name enum to check selection against.</param>
    /// <returns><b>true</b> when thisNamedProperty is the specified enum property.</returns>
    public static bool IsSelected(this INamedProperty thisNamedProperty, Enum nameEnum)
    {
      // Name takes precedence: when it is set, Id is never consulted, even if Name does not match.
      if (thisNamedProperty.Name != null)
      {
        // The enum's member name is compared, not its number. A flags combination or an undeclared
        // value gives a different ToString result.
        return String.Compare(nameEnum.ToString(), thisNamedProperty.Name, StringComparison.InvariantCulture) == 0;
      }
      
      if (thisNamedProperty.Id.HasValue)
      {
        // Convert.ToInt32 throws OverflowException for enums whose underlying values do not fit in
        // an int.
        return thisNamedProperty.Id.Value == Convert.ToInt32(nameEnum, CultureInfo.InvariantCulture);
      }

      throw new ArgumentException("Cannot compare an INamedProperty if neither Name nor Id is given.");
    }
  }
}
