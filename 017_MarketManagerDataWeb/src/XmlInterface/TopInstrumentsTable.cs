/*
 * Turns a FinderGroupTable answer into a grid of ranked instrument lists. Columns come from those
 * cell keys that hold BestToolElement items and also appear in the answer's column list. Rows come
 * from answer rows whose key maps to an underlying instrument, and each cell holds the scaled
 * items of one row and column. Everything is built once in the constructor, columns first and then
 * rows, because each row sizes its cell array by the column count at creation. Columns and rows
 * keep a reference to the table, which lets a column reach its cells through the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class TopInstrumentsTable
  {
    #region constants
    private const string traceClassId = "TopInstrumentsTable";
    #endregion

    #region private fields
    private TopInstrumentsColumns columns;
    private TopInstrumentsRows rows;
    #endregion

    #region public classes
    /// <summary>
    /// One ranked entry, holding the instrument code from the item's quote data and its value after
    /// scaling.
    /// </summary>
    public class TopInstrument
    {
      #region private fields
      private string instrument;
      private double value;
      #endregion

      #region constructors
      internal TopInstrument(string instrument, double value)
      {
        this.instrument = instrument;
        this.value = value;
      }
      #endregion

      #region public properties
      public string Instrument
      {
        get
        {
          return instrument;
        }
      }

      public double Value
      {
        get
        {
          return value;
        }
      }
      #endregion
    }

    public class TopInstruments
    {
      #region private fields
      private TopInstrument[] values = null;
      #endregion

      #region constructors
      /// <summary>
      /// Keeps only items that are BestToolElement, in their original order, and skips other item
      /// types without logging. Each value is converted to double and multiplied by factor; for
      /// example, 4 with factor 100 gives 400.
      /// </summary>
      public TopInstruments(FinderGroupItem[] values, int factor)
      {
        List<TopInstrument> list = new List<TopInstrument>();
        for (int index = 0; index < values.Length; index++)
        {
          object subValue = values[index];
          if (subValue is BestToolElement)
          {
            BestToolElement bestTool = (BestToolElement)subValue;
            list.Add(new TopInstrument(bestTool.quotedata.vwdcode, factor * (double)bestTool.value));
          }
        }
        this.values = list.ToArray();
      }
      #endregion

      #region public indexer
      public TopInstrument this[int index]
      {
        get
        {
          return values[index];
        }
      }

      public int Count
      {
        get
        {
          // The number of kept BestToolElement items, which may be smaller than the number of
          // items passed in.
          return values.Length;
        }
      }
      #endregion
    }

    public class TopInstrumentsColumns : IEnumerable<TopInstrumentsColumn>
    {
      #region private fields
      private TopInstrumentsTable table;
      private List<TopInstrumentsColumn> columns = new List<TopInstrumentsColumn>();
      #endregion

      #region constructors
      internal TopInstrumentsColumns(TopInstrumentsTable table)
      {
        if (table == null)
          throw new ArgumentNullException("table");
        this.table = table;
      }
      #endregion

      #region public indexer
      public TopInstrumentsColumn this[int index]
      {
        get
        {
          return columns[index];
        }
      }
      #endregion

      #region internal properties
      internal TopInstrumentsTable Table
      {
        get
        {
          return table;
        }
      }
      #endregion

      #region public properties
      public int Count
      {
        get
        {
          return columns.Count;
        }
      }
      #endregion

      #region internal methods
      internal int IndexOf(TopInstrumentsColumn column)
      {
        return columns.IndexOf(column);
      }

      /// <summary>
      /// Uses an exact, case-sensitive comparison; the first match wins and -1 means the name is
      /// absent. Names are unique here because the table constructor adds each name only once.
      /// </summary>
      internal int IndexOf(string columnName)
      {
        for (int index = 0; index < columns.Count; index++)
        {
          if (columnName == columns[index].Name)
            return index;
        }
        return -1;
      }

      internal TopInstrumentsColumn Add(string name)
      {
        if (string.IsNullOrEmpty(name))
          throw new ArgumentNullException("name");
        TopInstrumentsColumn column = new TopInstrumentsColumn(this, name);
        columns.Add(new TopInstrumentsColumn(this, name));
        return column;
      }
      #endregion

      #region IEnumerable<TopInstrumentsColumn> members
      public IEnumerator<TopInstrumentsColumn> GetEnumerator()
      {
        return columns.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
      }
      #endregion
    }

    public class TopInstrumentsColumn
    {
      #region private fields
      private TopInstrumentsColumns parent;
      private string name;
      #endregion

      #region constructors
      internal TopInstrumentsColumn(TopInstrumentsColumns parent, string name)
      {
        if (parent == null)
          throw new ArgumentNullException("parent");
        this.parent = parent;
        this.name = name;
      }
      #endregion

      #region public indexer
      public TopInstruments this[int index]
      {
        get
        {
          // index is the row position, and this column's own position picks the cell within that
          // row. The result is null when that row had no cell for this column.
          return parent.Table.Rows[index][Index];
        }
      }
      #endregion

      #region public properties
      public string Name
      {
        get
        {
          return name;
        }
      }

      public int Index
      {
        get
        {
          // Searched in the parent list on each call, so the cost grows linearly with the number
          // of columns.
          return parent.IndexOf(this);
        }
      }
      #endregion
    }

    public class TopInstrumentsRow : IEnumerable<TopInstruments>
    {
      #region constants
      private const string traceClassId = "TopInstrumentsRow";
      #endregion

      #region private fields
      private TopInstrumentsRows parent;
      private string isin;
      private string galsatoKey;
      private TopInstruments[] values;
      #endregion

      #region constructors
      internal TopInstrumentsRow(TopInstrumentsRows parent, string isin, string galsatoKey)
      {
        if (parent == null)
          throw new ArgumentNullException("parent");
        if (string.IsNullOrEmpty(isin))
          throw new ArgumentNullException("isin");
        this.parent = parent;
        this.isin = isin;
        this.galsatoKey = galsatoKey;
        // Sized from the columns already registered; any cell for which no data arrives stays
        // null.
        values = new TopInstruments[this.parent.Table.columns.Count];
      }
      #endregion

      #region public indexer
      public TopInstruments this[int index]
      {
        get
        {
          return values[index];
        }
      }
      #endregion

      #region public properties
      public string Isin
      {
        get
        {
          return isin;
        }
      }

      public string GalsatoKey
      {
        get
        {
          return galsatoKey;
        }
      }
      #endregion

      #region internal methods
      internal void AddValue(string columnName, FinderGroupItem[] subValues, int factor)
      {
        // Cells are placed by column name, so a row's cells may arrive in any order. A name that
        // is not registered is logged and dropped, and a second cell with the same name replaces
        // the first.
        int columnIndex = parent.Table.Columns.IndexOf(columnName);
        if (columnIndex == -1)
          AppUtils.Logger.Error("TopInstruments konnten nicht hinzugefügt werden, da Spalte '" + columnName + "' nicht bekannt.");
        else
          values[columnIndex] = new TopInstruments(subValues, factor);
      }
      #endregion

      #region IEnumerable<TopInstruments> members
      public IEnumerator<TopInstruments> GetEnumerator()
      {
        // Enumerates a copy of the cell array in column order, null cells included.
        return new List<TopInstruments>(values).GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
      }
      #endregion
    }

    public class TopInstrumentsRows : IEnumerable<TopInstrumentsRow>
    {
      #region private fields
      private TopInstrumentsTable table;
      private List<TopInstrumentsRow> rows = new List<TopInstrumentsRow>();
      #endregion

      #region constructors
      internal TopInstrumentsRows(TopInstrumentsTable table)
      {
        if (table == null)
          throw new ArgumentNullException("table");
        this.table = table;
      }
      #endregion

      #region public indexer
      public TopInstrumentsRow this[int index]
      {
        get
        {
          return rows[index];
        }
      }
      #endregion

      #region internal properties
      internal TopInstrumentsTable Table
      {
        get
        {
          return table;
        }
      }
      #endregion

      #region public properties
      public int Count
      {
        get
        {
          return rows.Count;
        }
      }
      #endregion

      #region internal methods
      internal TopInstrumentsRow Add(string isin, string galsatoKey)
      {
        // The row constructor throws when isin is null or empty, which aborts building the whole
        // table.
        TopInstrumentsRow row = new TopInstrumentsRow(this, isin, galsatoKey);
        rows.Add(row);
        return row;
      }
      #endregion

      #region IEnumerable<TopInstrumentsRow> members
      public IEnumerator<TopInstrumentsRow> GetEnumerator()
      {
        return rows.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
      }
      #endregion
    }
    #endregion

    #region constructors
    /// <summary>
    /// factor is handed to every cell so that all values in the table are scaled alike.
    /// </summary>
    internal TopInstrumentsTable(FinderGroupTable table, int factor)
    {
      columns = new TopInstrumentsColumns(this);
      rows = new TopInstrumentsRows(this);
      List<string> columnsToIgnore = new List<string>();
      // First pass: collects each distinct cell key whose first item is a BestToolElement. Cells
      // without items or with an empty key are skipped.
      if (table.row != null)
      {
        foreach (FinderGroupRow row in table.row)
        {
          if (row.column != null)
          {
            foreach (FinderGroupCell subRow in row.column)
            {
              if (subRow != null && !string.IsNullOrEmpty(subRow.key) && subRow.item.Length > 0)
              {
                object subValue = subRow.item[0];
                if (subValue is BestToolElement)
                {
                  if (!columnsToIgnore.Contains(subRow.key))
                    columnsToIgnore.Add(subRow.key);
                }
              }
            }
          }
        }
      }
      if (table.column != null)
      {
        foreach (string columnName in table.column)
        {
          // Second pass: registers only the keys found in the rows, in the order of the answer's
          // column list, and removes each key once added so duplicates in the list are added only
          // once. Example: a column list of NULL, A, B with keys B and NULL in the rows gives the
          // columns B, then NULL.
          if (columnsToIgnore.Contains(columnName) && columnName != "NULL")
          {
            columns.Add(columnName);
            columnsToIgnore.Remove(columnName);
          }
        }
        // Spalte 'NULL' am Ende verarbeiten, da sie in WEB-113684 immer an erster Steller zu finden war
        foreach (string columnName in table.column)
        {
          if (columnsToIgnore.Contains(columnName) && columnName == "NULL")
          {
            columns.Add(columnName);
            columnsToIgnore.Remove(columnName);
          }
        }
      }
      // Any keys still left were found in rows but are missing from the column list. Their cells
      // later fail the lookup in AddValue and are logged there as well.
      if (columnsToIgnore.Count > 0)
        AppUtils.Logger.Warn("Spalte(n) aus Zeilen werden ignoriert, da sie nicht in der Spaltenauflistung enthalten sind.");
      if (table.row != null)
      {
        foreach (FinderGroupRow row in table.row)
        {
          string instrument;
          // Rows whose key has no matching underlying are skipped entirely. Otherwise the key
          // becomes the row's ISIN and the found code becomes its GalsatoKey.
          if (TryGetInstrument(table, row.key, out instrument))
          {
            TopInstrumentsRow topInstrumentsRow = rows.Add(row.key, instrument);
            if (row.column != null)
            {
              foreach (FinderGroupCell subRow in row.column)
              {
                if (subRow != null)
                  topInstrumentsRow.AddValue(subRow.key, subRow.item, factor);
              }
            }
          }
        }
      }
    }
    #endregion

    #region public properties
    public TopInstrumentsColumns Columns
    {
      get
      {
        return columns;
      }
    }

    public TopInstrumentsRows Rows
    {
      get
      {
        return rows;
      }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Searches the underlying list in order for the first entry whose instrument data ISIN equals
    /// the key and returns its quote data code. Returns false with a warning when nothing matches
    /// or the list is null.
    /// </summary>
    private static bool TryGetInstrument(FinderGroupTable table, string isin, out string instrument)
    {
      instrument = null;
      if (table.underlying != null)
      {
        foreach (IdentifierData identifierData in table.underlying)
        {
          if (identifierData.instrumentdata != null && identifierData.instrumentdata.isin == isin)
          {
            instrument = identifierData.quotedata.vwdcode;
            break;
          }
        }
      }
      if (instrument == null)
        AppUtils.Logger.Warn("Zu ISIN '" + isin + "' konnte kein GalsatoCode gefunden werden.");
      return instrument != null;
    }
    #endregion
  }
}
