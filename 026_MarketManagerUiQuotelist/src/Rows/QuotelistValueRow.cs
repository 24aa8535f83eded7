/*
 * Defines the grid row for one instrument. It creates QuotelistValueCell cells, draws no borders,
 * compares rows by instrument symbol and keeps a string parameter dictionary for each row. It also
 * serves as its own tooltip cell, but the tooltip is supported only while InstrumentAvailable is
 * false; its text is then the translation for the key InstrumentWithoutExchange. Location holds
 * whatever point a caller assigns, and the fitted size and width are fixed values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xceed.Grid;
using Raldator.Gdi;
using MarketManager.Ui.Interfaces;

namespace MarketManager.Ui.Quotelist.Rows
{
    /// <summary>
    /// Symbolzeile
    /// </summary>
    public class QuotelistValueRow : ValueRow, IQuotelistRow, IEquatable<QuotelistValueRow>, ITooltipCell, IToolTipSupported
    {
        /// <summary>
        /// Used by Equals, so it must be set before Equals is called on this row.
        /// </summary>
        private string instrument;

        /// <summary>
        /// Symbol des Wertpapiers
        /// </summary>
        public string Instrument
        {
            get { return instrument; }
            set { instrument = value; }
        }

        /// <summary>
        /// Each row owns its own dictionary. Keys are unique, and adding an existing key overwrites
        /// its value.
        /// </summary>
        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        /// <summary>
        /// Erzeugt eine neue Zeile
        /// </summary>
        public QuotelistValueRow()
            : base()
        {
        }
        /// <summary>
        /// Erzeugt eine neue Zeile anhand einer bestehenden
        /// </summary>
        /// <param name="template">Vorlage für Zeile</param>
        public QuotelistValueRow(QuotelistValueRow template)
            : base(template)
        {
        }


        #region Methods

        /// <summary>
        /// Öffnet den CellEntryEditor im EditMode.
        /// </summary>
        /// <param name="e">Eventargs.</param>
        protected override void OnDoubleClick(System.EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        ///<summary>
        ///Creates a new cell.
        ///</summary>
        ///<param name="parentColumn">The column to which the cell belongs.</param>
        ///<returns>A new cell.</returns>
        protected override Xceed.Grid.Cell CreateCell(Xceed.Grid.Column parentColumn)
        {
            // Every cell in this row is a QuotelistValueCell, whatever the column.
            return new MarketManager.Ui.Quotelist.Cells.QuotelistValueCell(parentColumn);
        }

        /// <summary>
        /// Create a new instance on the SymbolRow.
        /// </summary>
        /// <returns>A new SymbolRow.</returns>
        protected override Xceed.Grid.Row CreateInstance()
        {
            // The clone is built by the template constructor, whose own body sets no field of this
            // class.
            return new QuotelistValueRow(this);
        }

        /// <summary>
        /// No Border by default
        /// </summary
        public override Xceed.Grid.Borders Borders
        {
            get
            {
                // Always empty, so value rows are drawn without borders.
                return Xceed.Grid.Borders.Empty;
            }
        }


        private int rowIndex = 0;
        public int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        private bool alternate = false;
        public bool Alternate
        {
            get { return alternate; }
            set { alternate = value; }
        }

        #endregion

        #region IEquatable<QuotelistValueRow> Member

        public bool Equals(QuotelistValueRow other)
        {
            if (other == null)
            {
                return false;
            }
            else
            {
                // An ordinal, case-sensitive comparison of instrument symbols; parameters and
                // other members are ignored.
                return this.instrument.Equals(other.instrument);
            }
        }
        #endregion
        #region params
        /// <summary>
        /// Adds or overwrites, so calling it twice with the same key keeps the last value.
        /// </summary>
        public void AddParameter(string key, string value)
        {
            if (parameters.ContainsKey(key))
            {
                parameters[key] = value;
            }
            else
            {
                parameters.Add(key, value);
            }
        }

        /// <summary>
        /// A missing key is ignored.
        /// </summary>
        public void RemoveParameter(string key)
        {
            if (parameters.ContainsKey(key))
            {
                parameters.Remove(key);
            }
        }

        public bool TryGetParameterValue(string key, out string value)
        {
            return parameters.TryGetValue(key, out value);
        }

        /// <summary>
        /// Returns an empty string for a missing key, so a missing key and an empty value look the
        /// same; TryGetParameterValue tells them apart.
        /// </summary>
        public string GetParameterValue(string key)
        {
            if (parameters.ContainsKey(key))
            {
                return parameters[key];
            }
            return "";
        }
        #endregion params

        #region Tooltip
        /// <summary>
        /// Defaults to true, which keeps the tooltip off until a caller marks the instrument as
        /// unavailable.
        /// </summary>
        private bool instrumentAvailable = true;

        /// <summary>
        /// Gibt an, ob das Instrument verfügbar ist.
        /// </summary>
        public bool InstrumentAvailable
        {
            get { return instrumentAvailable; }
            set { instrumentAvailable = value; }
        }

        /// <summary>
        /// Text is returned only for unavailable instruments; otherwise it is empty.
        /// </summary>
        public string GetCellText(Point e)
        {
            if (!InstrumentAvailable)
            {
                return Translator.Translation("InstrumentWithoutExchange", QuotePanel.prefix);
            }
            return "";
        }

        public Size GetFittedSize(GdiGraphics graphics)
        {
            // A fixed size, independent of the translated text.
            return new Size(100, 20);
        }

        /// <summary>
        /// Starts as Point.Empty and changes only through the Location setter.
        /// </summary>
        Point mouseLocation = Point.Empty;
        public Point Location
        {
            get
            {
                return mouseLocation;
            }
            set
            {
                mouseLocation = value;
            }
        }

        public void PaintCell(GdiGraphics graphics, Rectangle rect)
        {
        }

        #endregion

        private CellToolTip cellToolTip = null;

        #region ITooltipCell
        public CellToolTip ParentToolTip
        {
            get
            {
                return cellToolTip;
            }
            set
            {
                cellToolTip = value;
            }
        }

        public int Width
        {
            // A fixed width of 10, not the width of the row's bounds.
            get { return 10; }
        }

        public bool IsToolTipSupported
        {
            get { return !instrumentAvailable; }
        }
        #endregion ITooltipCell
    }
}
