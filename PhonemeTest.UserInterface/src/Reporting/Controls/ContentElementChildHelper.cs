using System.Windows;
using System.Windows.Documents;

namespace Norlebex.PhonemeTest.UserInterface.Reporting.Controls
{
    /// <summary>
    /// Helper for content elements.
    /// </summary>
    public static class ContentElementChildHelper
    {
        /// <summary>
        /// Remove child element from parent. Note: Also removes e.g. parent's Parent if no more children are present.
        /// </summary>
        /// <param name="parent">The parent, it may be Section, FlowDocument, TableCell or Figure.</param>
        /// <param name="child">The child element to remove.</param>
        public static void Remove( DependencyObject parent, Block child )
        {
            // Parents of any other type, including null, are ignored, and the child stays where it
            // is.
            switch( parent )
            {
                case Section section:
                {
                    section.Blocks.Remove( child );
                    return;
                }

                case FlowDocument document:
                {
                    document.Blocks.Remove( child );
                    return;
                }

                case TableCell cell:
                {
                    // The cell must sit in a TableRow inside a TableRowGroup, or these casts
                    // throw.
                    var row = ( TableRow ) cell.Parent;
                    // The whole row is removed only when it has this one cell and the cell holds
                    // no blocks. Otherwise only the child leaves the cell, even if that empties
                    // it.
                    if( row.Cells.Count == 1 && cell.Blocks.Count == 0 )
                    {
                        ( ( TableRowGroup )row.Parent ).Rows.Remove( row );
                    }
                    else
                    {
                        cell.Blocks.Remove( child );
                    }
                    return;
                }

                case Figure figure:
                {
                    figure.Blocks.Remove( child );
                    break;
                }
            }
        }
    }
}
