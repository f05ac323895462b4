using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// The extension forms of <see cref="ValueExtractor"/> that the generated model-node members call on a
    /// property (<c>namedProperty.GetValue&lt;T&gt;()</c>). Kept in the namespace of <see cref="ValueExtractor"/>
    /// so they are found wherever it is imported and take precedence over its <c>GetValue&lt;T&gt;(this object)</c>.
    /// </summary>
    internal static class NamedPropertyExtensions
    {
        public static T GetValue<T>(this INamedProperty namedProperty)
        {
            return ValueExtractor.GetValue<T>(namedProperty);
        }

        public static T GetNode<T>(this INamedProperty namedProperty) where T : class
        {
            return ValueExtractor.GetNode<T>(namedProperty);
        }

        public static T[] GetNodeArray<T>(this INamedProperty namedProperty) where T : class
        {
            return ValueExtractor.GetNodeArray<T>(namedProperty);
        }
    }
}
