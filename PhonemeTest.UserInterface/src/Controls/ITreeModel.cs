using System.Collections;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Interface to define that a given node has child nodes.
    /// </summary>
    public interface ITreeModel
    {
        /// <summary>
        /// Returns the children of the given node.
        /// </summary>
        /// <param name="parent">Instance any tree node</param>
        /// <returns>Child nodes of the given node, else null</returns>
        IEnumerable GetChildren(object parent);

        /// <summary>Returns true if the given node has child nodes.</summary>
        /// <param name="parent">Instance any tree node</param>
        /// <returns>Returns true if the given node has child nodes.</returns>
        bool HasChildren(object parent);
    }
}
