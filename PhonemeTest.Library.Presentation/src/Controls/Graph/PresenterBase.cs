/*
 * Gives presenters lazy access to the GraphControl above them in the logical tree; the result is
 * cached once found, but while it is null the search runs again on each access.
 */
using System.Windows;
using Norlebex.Core.Presentation;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public abstract class PresenterBase : FrameworkElement
    {
        private GraphControl _graph;

        protected GraphControl GraphControl
        {
            get { return _graph ?? (_graph = this.FindLogicalAncestor<GraphControl>()); }
        }
    }
}
