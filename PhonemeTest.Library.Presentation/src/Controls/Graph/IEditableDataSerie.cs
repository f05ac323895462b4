/*
 * Editable data series contract: add, remove or clear points, optional grid snapping, hit-testing
 * a point near the mouse, paired BeginEdit/EndEdit calls, and object-to-Symbol mappings.
 */
using System.Collections.Generic;
using System.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public interface IEditableDataSerie
    {
        bool HasData { get; }
        void Clear();
        void Remove(DataPoint dataPoint);
        void Add(DataPoint dataPoint);

        bool IsSnapToGrid { get; set; }

        DataPoint FindDataPoint(Point center, Rect captureArea, Point mousePosition);

        void BeginEdit();
        void EndEdit();

        Dictionary<object, Symbol> SymbolMappings { get; }
        Symbol Symbol { get; }
    }
}
