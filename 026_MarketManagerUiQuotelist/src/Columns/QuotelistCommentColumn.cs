/*
 * Sets up an editable text column for comments that cannot be sorted, grouped or mutated, and has
 * no field editor. Each key the text editor queries reports the workspace item as changed to
 * MainUi.
 */
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.CellEditors;
using MarketManager.Ui.Quotelist.CellViewer;
using Xceed.Grid;
using Xceed.Grid.Editors;

namespace MarketManager.Ui.Quotelist.Columns {
    public class QuotelistCommentColumn : QuoteListColumn {
        public QuotelistCommentColumn( string fieldName, System.Type dataType, PainterBase painter )
            : base( fieldName, dataType ) {
            this.ColumnType = QuotelistColumnType.Comment;
            this.IsMutable = false;
            this.ReadOnly = false;
            this.CanBeGrouped = false;
            this.CanBeSorted = false;

            this.CellViewerManager = new CommentCellViewer( painter );
            this.CellEditorManager = new TextCellEditor();

            // The handler is attached only when an editor was created.
            if( CellEditorManager != null )
                CellEditorManager.QueryInputKey += new QueryEditorInputKeyEventHandler( CellEditorManager_QueryInputKey );

            this.CanShowFieldEditor = false;
        }

        /// <summary>
        /// Fires for each key the editor queries, not once per edit. It does nothing when no MainUi
        /// instance exists.
        /// </summary>
        private void CellEditorManager_QueryInputKey( object sender, QueryEditorInputKeyEventArgs e ) {
            if( MainUi.Instance != null )
                MainUi.Instance.OnWorkspaceItemChanged( this, new WorkspaceItemHasChangedEventArgs(true) );
        }
    }
}
