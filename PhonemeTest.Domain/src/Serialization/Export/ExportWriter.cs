using System;
using System.IO;

namespace Norlebex.PhonemeTest.Domain.Serialization.Export
{
  /// <summary>
  /// Writes semicolon-separated rows; a delimiter is written before every cell except the first of
  /// a row.
  /// </summary>
  public class ExportWriter :
    IExportWriter
  {
    private const char __delimiter = ';';
    private const char __delimiterReplacement = ' ';

    #region Instance Members
    private readonly TextWriter _textWriter;
    /// <summary>
    /// True once a cell is on the current row; WriteSection and NewRow reset it so the next cell
    /// gets no leading delimiter.
    /// </summary>
    private bool _cellWritten = false;

    #endregion

    public ExportWriter( StreamWriter textWriter )
    {
      _textWriter = textWriter;
    }

    #region IExportWriter Members

    /// <summary>
    /// Performs the application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
    // Disposes the wrapped StreamWriter and with it the file, so the writer must not be used
    // afterwards.
    _textWriter.Dispose();
    }

    /// <summary>
    /// Writes the specified section name including new line.
    /// </summary>
    /// <param name="name">The name.</param>
    public void WriteSection( string name )
    {
      // The header name must be single line, if it contains the delimiter char (';') the export tool will see more columns in a line then originally defined in the beginning.
      // This would kind of corrupt export tool reading functionality. Hence such lines are trimmed.
      if ( name == null )
      {
        _textWriter.WriteLine();
      }
      else
      {
        // Example: "A;B" is written as "A B".
        _textWriter.WriteLine( name.Replace( __delimiter, __delimiterReplacement ) );
      }

      _cellWritten = false;
    }

    /// <summary>
    /// Writes a new row.
    /// </summary>
    public void NewRow()
    {
      // Does not check _cellWritten, so calling it twice leaves an empty line.
      _textWriter.Write( Environment.NewLine );
      _cellWritten = false;
    }

    /// <summary>
    /// Writes the specified cell.
    /// </summary>
    /// <param name="value">The value.</param>
    public void WriteCell( object value )
    {
      if ( value == null )
      {
        // Null becomes an empty cell, keeping the column count intact.
        value = String.Empty;
      }

      if ( _cellWritten )
      {
        _textWriter.Write( __delimiter );
      }

      // When the value to write contains a value or an element including semicolon (';'), the export tool will see more columns in the line then originally defines.
      // This would kind of corrupt export tool reading functionality. Hence this field is trimmed.
      _textWriter.Write(
        value.ToString().Replace( __delimiter, __delimiterReplacement ) );
      _cellWritten = true;
    }

    /// <summary>
    /// Writes an emtpy cell.
    /// </summary>
    public void WriteEmptyCell()
    {
      WriteCell( null );
    }

    /// <summary>
    /// Writes the empty cells.
    /// </summary>
    /// <param name="numberOfCells">The number of cells.</param>
    public void WriteEmptyCells( ushort numberOfCells )
    {
      // ushort bound means at most 65535 cells.
      for ( int i = 0; i < numberOfCells; i++ )
      {
        WriteEmptyCell();
      }
    }

    /// <summary>
    /// Writes a property and its value in only two cells.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="value">The value.</param>
    public void WritePropertyCell( string propertyName, object value )
    {
      WriteCell( propertyName );
      WriteCell( value );

      // Ends the row, so any following cell starts a new line.
      NewRow();
    }

    #endregion

  }
}
