/*
 * Sets up the sortable, left-aligned instrument column with its own editor and viewer. The column
 * re-raises the editor's LeaveEdit, with the row and the entered instrument, through its own
 * LeaveEdit event. Dispose unsubscribes from the editor first, then disposes the editor and the
 * viewer.
 */
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.CellEditors;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Rows;
using System;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Columns {
    public class QuotelistInstrumentColumn : QuoteListColumn, IDisposable {
        public QuotelistInstrumentColumn( string fieldName, System.Type dataType, PainterBase painter )
            : base( fieldName, dataType ) {
            this.ColumnType = QuotelistColumnType.Instrument;
            this.IsMutable = false;
            this.ReadOnly = false;

            this.CellEditorManager = new InstrumentCellEditor();
            this.CellViewerManager = new InstrumentCellViewer( painter );
            this.Width = 100;
            this.CanBeSorted = true;
            this.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;

            (this.CellEditorManager as InstrumentCellEditor).LeaveEdit += QuotelistInstrumentColumn_LeaveEdit;
            this.CanShowFieldEditor = false;
        }

        /// <summary>
        /// Listeners subscribe here instead of on the editor, so disposing the column does not
        /// affect them.
        /// </summary>
        public event InstrumentCellEditor.LeaveEditHandler LeaveEdit;

        /// <summary>
        /// Passes the row and instrument on unchanged, and does nothing when no one is subscribed.
        /// </summary>
        private void QuotelistInstrumentColumn_LeaveEdit( QuotelistValueRow row, string instrument ) {
            if( LeaveEdit != null )
                LeaveEdit( row, instrument );
        }

        /// <summary>
        /// Guards Dispose so that a second call does not unsubscribe again or dispose the editor
        /// and viewer twice.
        /// </summary>
        private bool disposed = false;

        public void Dispose() {
            if ( !disposed ) {
                (this.CellEditorManager as InstrumentCellEditor).LeaveEdit -= QuotelistInstrumentColumn_LeaveEdit;

                this.CellEditorManager.Dispose();
                this.CellViewerManager.Dispose();

                disposed = true;
            }
        }
    }
}
