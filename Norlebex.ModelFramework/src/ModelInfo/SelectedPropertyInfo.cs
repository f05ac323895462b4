namespace Norlebex.ModelFramework.ModelInfo
{
  /// <summary>
  /// The selected property info.
  /// </summary>
  public class SelectedPropertyInfo
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SelectedPropertyInfo"/> class.
    /// </summary>
    /// <param name="propertyInfo">
    /// The property info.
    /// </param>
    /// <param name="isSelected">
    /// The is Selected.
    /// </param>
    public SelectedPropertyInfo(IPropertyInfo propertyInfo, bool isSelected)
    {
      // Neither value is checked, so propertyInfo can be null.
      this.PropertyInfo = propertyInfo;
      this.IsSelected = isSelected;
    }

    /// <summary>
    /// Gets the property info.
    /// </summary>
    public IPropertyInfo PropertyInfo { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this is selected.
    /// </summary>
    public bool IsSelected { get; private set; }
  }
}
