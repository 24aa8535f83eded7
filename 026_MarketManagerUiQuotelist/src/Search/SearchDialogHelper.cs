/*
 * Runs a text search over the quote list grid for a search dialog. The searchable field IDs are
 * read from a setting when the helper is built. GetFieldIdForSearch maps the titles of matching
 * columns to their field IDs for the dialog, and ShowSearchDialog opens one dialog at a time and
 * listens to its search event. The handler stores the text and case option. FIND starts at the
 * first row, while FIND NEXT resumes after searchRowIndex, and each hit clears the selection and
 * makes the row current and selected. The dialog is unsubscribed and disposed either when the
 * handler closes it or in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Search
{
	public class SearchDialogHelper : IDisposable
	{
		#region Eigenschaften ...

		private QuotePanel parentQuotePanel;
        private string searchText = String.Empty;
        private bool caseSensitive = false;
        private List<string> fieldIdsForSearch = new List<string>();
		private SearchDialog searchDialog = null;
		/// <summary>
		/// -1 means there is no previous hit; passing it makes the next search start at row 0.
		/// </summary>
		private int searchRowIndex = -1;              

		#endregion Eigenschaften ...

		#region public members ...

		#region Konstruktoren und Destruktoren ...
		public SearchDialogHelper(QuotePanel quotePanel)
		{
			this.parentQuotePanel = quotePanel;
			this.InitFieldIdsForSearch();
		} 
		#endregion Konstruktoren und Destruktoren ...

		#region Methode public GetFieldIdForSearch()
		/// <summary>
		/// With the setting "49,57" and columns titled A and B, the result is A→[49], B→[57], "A +
		/// B"→[49,57]. Field IDs without a column are skipped, and only the first matching column
		/// per field is used. A repeated title makes Add throw.
		/// </summary>
		internal Dictionary<string, List<string>> GetFieldIdForSearch()
		{
			Dictionary<string, List<string>> fieldIds = new Dictionary<string, List<string>>();
			List<string> searchFieldIds = new List<string>();
			string searchTitle = "";
			foreach (string fieldId in this.fieldIdsForSearch)
			{
				foreach (QuoteListColumn column in this.parentQuotePanel.GridControl.Columns)
				{
					if (column.FieldID.Equals(fieldId))
					{
						List<string> fieldIdList = new List<string>();
						fieldIdList.Add(fieldId);
						// Count is the number of titles already added, so the separator goes
						// before every title except the first.
						if (fieldIds.Count > 0)
						{
							searchTitle += " + ";
						}
						searchTitle += column.Title;
						fieldIds.Add(column.Title, fieldIdList);
						searchFieldIds.Add(fieldId);
						break;
					}
				}
			}
			// The combined entry is added only for two or more fields; with one field its title
			// would equal the existing key.
			if (searchFieldIds.Count > 1)
			{
				fieldIds.Add(searchTitle, searchFieldIds);
			}
			return fieldIds;
		} 
		#endregion Methode public GetFieldIdForSearch()

		#region Methode public ShowSearchDialog()
		internal void ShowSearchDialog()
		{
			// While a dialog exists, further calls do nothing.
			if (this.searchDialog == null)
			{
				Dictionary<string, List<string>> fieldIds = this.GetFieldIdForSearch();
				this.searchDialog = new SearchDialog(fieldIds, this.searchText, this.caseSensitive);
				this.searchDialog.OnSearchStarted += this.searchDialog_OnSearchStarted;
				ThemeDialog.ShowConfigControl(this.searchDialog, AppUtils.Translations["QUOTELIST.SearchDialog_Suchen"]);
			}
		} 
		#endregion Methode public ShowSearchDialog()

        #region Methoden private void SearchValue(fieldId, value, rowIndex, caseSensitive)
        /// <summary>
        /// Unlike GetFieldIdForSearch, this collects every column whose field ID matches. It
        /// returns -1 when no column matches.
        /// </summary>
        private int SearchValue(List<string> fieldIds, string value, int rowIndex, bool caseSensitive)
		{
			List<int> columnIndexes = new List<int>();

			foreach (string fieldId in fieldIds)
			{
				foreach (QuoteListColumn column in this.parentQuotePanel.GridControl.Columns)
				{
					if (column.FieldID.Equals(fieldId))
					{
						columnIndexes.Add(column.Index);
					}
				}
			}
			if (columnIndexes.Count > 0)
			{
                return this.SearchValue(columnIndexes, value, rowIndex, caseSensitive);
            }
			return -1;
		}

        private int SearchValue(List<int> columnIndexes, string value, int rowIndex, bool caseSensitive)
        {
            // The search starts one row after rowIndex, so -1 gives 0. It runs to the end of
            // HeaderRows, which is the row collection searched here.
            int retValue = this.SearchValue(columnIndexes, value, rowIndex + 1, this.parentQuotePanel.GridControl.HeaderRows.Count, caseSensitive);
            return retValue;
        }

		private int SearchValue(List<int> columnIndexes, string value, int rowIndexFrom, int rowIndexTo, bool caseSensitive)
		{
			for (int rowIndex = rowIndexFrom; rowIndex < rowIndexTo; rowIndex++)
			{
				// Rows that are not QuotelistValueRow are skipped.
				QuotelistValueRow currentRow = this.parentQuotePanel.GridControl.HeaderRows[rowIndex] as QuotelistValueRow;
				if (currentRow != null)
				{
					foreach (int columnIndex in columnIndexes)
					{
                        // A cell whose value is null never matches. Case-insensitive mode compares
                        // upper-cased strings, and an empty search text matches any non-null cell.
                        bool found = currentRow.Cells[columnIndex].Value != null && (caseSensitive ? currentRow.Cells[columnIndex].Value.ToString().Contains(value) : currentRow.Cells[columnIndex].Value.ToString().ToUpper().Contains(value.ToUpper()));
                        if (found)
						{
							// Earlier selections are cleared so that only the hit row ends up
							// selected.
							foreach (Xceed.Grid.Row childRow in this.parentQuotePanel.GridControl.SelectedRows)
							{
								childRow.IsSelected = false;
							}
							this.parentQuotePanel.GridControl.CurrentRow = currentRow;
							currentRow.IsSelected = true;
							// The HeaderRows index returned here becomes the start point for FIND
							// NEXT.
							return rowIndex;
						}
					}
				}
			}
			return -1;
		}
        #endregion Methoden private void SearchValue(fieldId, value, rowIndex, caseSensitive)

        #region Methode public Dispose()
        /// <summary>
        /// Releases the dialog the same way the handler does when it closes, but without calling
        /// CloseForm.
        /// </summary>
        public void Dispose()
		{
			if (this.searchDialog != null)
			{
				this.searchDialog.OnSearchStarted -= this.searchDialog_OnSearchStarted;
				this.searchDialog.Dispose();
				this.searchDialog = null;
			} 
		} 
		#endregion Methode public Dispose()

		#endregion public members ...

		#region private methods ...
		#region Methode InitFieldIdsForSearch
		private void InitFieldIdsForSearch()
		{
			this.fieldIdsForSearch = new List<string>();
			// Entries are split on commas and not trimmed, so "49, 57" stores " 57", which matches
			// no column.
			string fieldIdString = AppUtils.Settings.GetString("FIELD_IDS_FOR_QUOTELIST_SEARCH", "49,57,58,76,170");
			string[] fieldIdsForSearchStringList = fieldIdString.Split(',');
			foreach (string fieldIdString2 in fieldIdsForSearchStringList)
			{
				this.fieldIdsForSearch.Add(fieldIdString2);
			}
		} 
		#endregion Methode InitFieldIdsForSearch

        #region Event handlers ...
        /// <summary>
        /// Called by the dialog for each button. The text and case option are kept, so a later
        /// dialog opens with them.
        /// </summary>
        void searchDialog_OnSearchStarted(string buttonId, List<string> fieldId, string text, bool caseSensitive)
        {
            bool closeDialog = true;
			this.searchText = text;
            this.caseSensitive = caseSensitive;
            switch (buttonId)
            {
				#region Case findButton
                case "FIND":
                    // If nothing is found, answering Yes keeps the dialog open to change the
                    // parameters; any other answer closes it.
                    this.searchRowIndex = this.SearchValue(fieldId, text, -1, caseSensitive);
                    if (this.searchRowIndex < 0)
                    {
						if (ThemeMessageBox.ShowQuery(this.searchDialog, AppUtils.Translations["QUOTELIST.SearchDialog_Es wurden keine Treffer gefunden_Parameter anpassen und die Suche fortsetzen"], CustomButtonDefinition.Sets.YesNo) == DialogResult.Yes)
						{
							closeDialog = false;
						};
                    }
                    break; 
				#endregion Case findButton

				#region Case findNextButton
				case "FIND NEXT":
                    // Continues after the last hit. After a miss, searchRowIndex is -1, so the
                    // next FIND NEXT starts again from the top. The dialog always stays open.
                    this.searchRowIndex = this.SearchValue(fieldId, text, this.searchRowIndex, caseSensitive);
                    if (this.searchRowIndex < 0)
                    {
						ThemeMessageBox.ShowInformation(this.searchDialog, AppUtils.Translations["QUOTELIST.SearchDialog_Es wurden keine weiteren Treffer gefunden"]);
                    }
                    closeDialog = false;
                    break; 
				#endregion Case findNextButton

				#region Case cancelButton
				// CANCEL, like any unknown button id, leaves closeDialog true and closes the
				// dialog.
				case "CANCEL":
                    break; 
                #endregion Case cancelButton
            }
            // Closing also resets searchRowIndex and the dialog field, so the next
            // ShowSearchDialog builds a fresh dialog.
            if (closeDialog)
            {
                this.searchDialog.CloseForm();
                this.searchDialog.OnSearchStarted -= this.searchDialog_OnSearchStarted;
				this.searchDialog.Dispose();
				this.searchDialog = null;
                this.searchRowIndex = -1;
            }
        } 
		#endregion Event handlers ...
		#endregion private methods ...
	}
}
