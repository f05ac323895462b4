/*
 * A sectioned row-and-cell export writer; it is IDisposable, so callers should dispose it when
 * done.
 */
using System;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
    public interface IExportWriter : IDisposable
    {
        void WriteSection(string name);
        void NewRow();
        void WriteCell(object value);
        void WritePropertyCell(string propertyName, object value);
        void WriteEmptyCell();
        void WriteEmptyCells(ushort numberOfCells);
    }
}
