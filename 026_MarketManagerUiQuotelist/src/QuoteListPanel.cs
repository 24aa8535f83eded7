/*
 * Standard quote list panel whose settings, columns, rows, header and footer are kept in a
 * QuoteTableElement that it both fills and restores from. Serialize writes the current state into
 * that element, and Deserialize rebuilds the panel from one, preferring the stored pre-sort row
 * order when it agrees with the displayed rows. The settings dialog writes every choice to the
 * same element and then to the panel. The watch-list command builds a list from the pre-sort
 * instruments and hands the result to ReplaceQuote. A ThemeManagerHelper gets
 * ApplyAppearanceChanges as its callback; Deserialize disposes the helper made by InitAppearance,
 * so InitAppearance has to run first. QuotePanelObject at the end pairs a quote panel with a
 * rectangle and a row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Xceed.Grid;
using Xceed.Grid.Collections;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using Raldator.Gdi;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Data.Chains;
using MarketManager.Data.Common;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Serialize;
using MarketManager.Ui.Quotelist.WatchLists;
using MarketManager.Ui.Tools;
using ToolClickEventArgs = MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// Das Standard Quotelist Panel mit Möglichkeit der Serialisierung
    /// </summary>
    public class QuoteListPanel : QuotePanel, ISerializableControl
    {
        #region Fields        
        /// <summary>
        /// Backing element shared by Serialize, the settings dialog and ApplyAppearanceChanges;
        /// Deserialize replaces it with the element it is given.
        /// </summary>
        private QuoteTableElement serializeElement;
        /// <summary>
        /// Created by InitAppearance, replaced in Deserialize, and disposed and set to null in
        /// Dispose.
        /// </summary>
        private ThemeManagerHelper themeManagerHelper = null;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Costructor
        /// <summary>
        /// Starts with a fresh QuoteTableElement.
        /// </summary>
        public QuoteListPanel()
            : this(new QuoteTableElement())
        {
        }
        public QuoteListPanel(ISerializableProperties properties)            
        {
            // The properties must be a QuoteTableElement: any other type gives null here, and the
            // next line reads from it.
            serializeElement = properties as QuoteTableElement;
            this.AlternateRowsColored = serializeElement.AlternateRowsColored;
            this.CanManualAddColumns = true;
            this.CanTextRowBeEnabled = true;
            this.CanTextRowBeEdited = true;
            this.CanSplitterRowBeEnabled = true;
        }
        #endregion
        #region Properties
        protected QuoteTableElement SerializeElement
        {
            get { return serializeElement; }
        }
        #endregion

        #region Deserialize
        /// <summary>
        /// Deserializieren der Quote Panel
        /// </summary>
        /// <param name="element"></param>
        public virtual void Deserialize(QuoteTableElement element)
        {
            // Order of restore: element and display flags first, then the columns, then the rows,
            // then header and footer.
            serializeElement = element;
            this.AlternateRowsColored = serializeElement.AlternateRowsColored;
            this.GridVisible = serializeElement.GridVisible;
            this.RowHeightOptimized = serializeElement.OptimizeRowHeight;
            this.ColumnHeaderFix = serializeElement.ColumnHeaderFix;
            this.HeaderBoxFix = serializeElement.HeaderBoxFix;
            this.SortTimerInterval = serializeElement.SortTimerInterval;
            this.ExportSettings = serializeElement.ExportSettings;
            CreateColumnsFromColumnList(element.ColumnList, true);

            // Field add/remove handling is suspended while all rows are created and resumed once
            // afterwards.
            this.Fields.SuspendAddRemove();
            // The panel's pre-sort list is emptied before any rows are rebuilt.
            this.initialRowListBeforeSort.Clear();
            #region Fehlerhandling: Bei Derealisierung der Quotelist passen die sortierte und die nich sortierte zusammen
            bool isOk = true;
            // The pre-sort list is used only if it has as many entries as RowList and holds every
            // instrument of RowList's value rows; two empty lists pass and build no rows.
            if (element.InitialRowListBeforeSort.Count != element.RowList.Count)
            {
                isOk = false;
                // An empty pre-sort list next to a filled RowList still falls back to RowList, but
                // without the error log.
                if (element.InitialRowListBeforeSort.Count > 0)
                {
                    AppUtils.Logger.Info("QuoteList Sortierungsfehler1 bei der Deserialisierung der QuoteList: ");
                    AppUtils.Logger.Info("Instrumentliste: sortiert: " + element.InitialRowListBeforeSort.Count + " nicht sortiert: " + element.RowList.Count + ".");
                }
            }
            else
            {
                foreach (RowElement valueRowElement in element.RowList)
                {
                    if (valueRowElement.IsValueRowElement && valueRowElement.ValueRowElement != null
                        && valueRowElement.ValueRowElement.Instrument != null)
                    {
                        // Each value row with an instrument resets isOk and must find an equal
                        // instrument in the pre-sort list; the first miss ends the check, and rows
                        // that are not value rows are not compared.
                        isOk = false;
                        foreach (RowElement sortValueRow in element.InitialRowListBeforeSort)
                        {
                            if (sortValueRow.IsValueRowElement && sortValueRow.ValueRowElement != null
                              && sortValueRow.ValueRowElement.Instrument != null &&
                                sortValueRow.ValueRowElement.Instrument.Equals(valueRowElement.ValueRowElement.Instrument))
                            {
                                isOk = true;
                                break;
                            }
                        }
                        if (!isOk)
                        {
                            AppUtils.Logger.Info("QuoteListSortierungsfehler2: " +
                                   "Bei der Deserialisierung der QuoteList enthalten die sortierte und nicht " +
                                   "sortierte Instrtumentlisten zwar die gleiche Anzahl von Instrumenten, aber " +
                                   "das Instrument " + valueRowElement.ValueRowElement.Instrument + " wurde in der sortierten Liste nicht gefunden. ");
                            break;
                        }
                    }
                }
            }

            // Example: RowList A, B with pre-sort list B, A passes and the rows are built as B, A;
            // counts of 3 and 2 fall back to RowList, losing the input order.
            if (isOk)
            {
                this.CreateRowsFromRowElements(element.InitialRowListBeforeSort);
            }
            else
            {

                AppUtils.Logger.Info("Für die Anzeige der QuoteList wird die nicht sortierte Liste genommen. " +
                     "Die Eingabesortierung ist somit verloren gegannen.");
                this.CreateRowsFromRowElements(element.RowList);
            }
            #endregion
            this.Fields.ResumeAddRemove();
            this.HeaderAndFooterDeserialize(element.HeaderElement, element.FooterElement);
            // The helper is rebuilt on the newly assigned element.
            themeManagerHelper.Dispose();
            themeManagerHelper = new ThemeManagerHelper(this.ApplyAppearanceChanges, serializeElement);
        }
        #endregion

        #region Serialize
        /// <summary>
        /// Serialisierung der Quote Panel
        /// </summary>
        /// <returns></returns>
        public virtual QuoteTableElement Serialize()
        {
            // Both row orders are written: RowList as displayed and the pre-sort list that
            // Deserialize prefers.
            serializeElement.RowList = GetSerializedRows(ActiveThemeSupportsOldStyle);
            serializeElement.InitialRowListBeforeSort = this.GetSerializedRowsBeforeSort(ActiveThemeSupportsOldStyle);
            serializeElement.ColumnList = this.GetSerializedColumns();
            serializeElement.ExportSettings = this.ExportSettings;
            // An absent header or footer is stored as null, so a later Deserialize receives null
            // for it.
            if (this.isHeaderPresent)
            {
                serializeElement.HeaderElement = this.SerializeHeaderOrFooterElement(
                    this.headerControl,
                    ActiveThemeSupportsOldStyle);
            }
            else
            {
                serializeElement.HeaderElement = null;
            }
            
            if (this.isFooterPresent)
            {
                serializeElement.FooterElement = this.SerializeHeaderOrFooterElement(
                    this.footerControl,
                    ActiveThemeSupportsOldStyle);
            }
            else
            {
                serializeElement.FooterElement = null;
            }
            // The same element instance is returned on every call, refreshed by that call.
            return serializeElement;
        }

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return this.SerializableProperties; }
        }

        public QuoteTableElement SerializableProperties
        {
            // Every read of this property re-runs Serialize and rewrites the element's lists.
            get { return this.Serialize(); }
        }

        #endregion

        #region HandleToolClick
        protected override void HandleToolClickByKey(ToolClickEventArgs e)
        {
            // CONFIGURATION and CREATE_WATCH_LIST are handled here; every other key goes to the
            // base panel.
            switch (e.Tool.Key)
            {
                case "CONFIGURATION":
                    ShowSettingsDialog();
                    break;
                case "CREATE_WATCH_LIST":
                    this.CreateWatchList();
                    break;
                default:
                    base.HandleToolClickByKey(e);
                    break;
            }
        }
        #endregion

        public override void BeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            base.BeforeToolDropdown(e);
            if(e.Tool is PopupMenuTool)
            {
                // Each time a popup menu drops down, the CREATE_WATCH_LIST entry is made visible
                // only while at least one instrument is in the pre-sort order.
                ToolbarsHelper.SetVisibleInstanceProps((e.Tool as PopupMenuTool), "CREATE_WATCH_LIST", (this.GetInstrumentsBeforeSort().Count > 0));
            }
        }

        #region Dialog
        /// <summary>
        /// Anzeigen des DynamicConfigurationDialog für den Quote
        /// </summary>
        private void ShowSettingsDialog()
        {
            // Dialog entries start from the stored element values, not from the panel properties.
            DynamicElement[] elements = new DynamicElement[] {
				new DynamicBoolElement("GridVisible",   AppUtils.Translations["GRID_VISIBLE"], this.serializeElement.GridVisible),
				new DynamicBoolElement("AlternateRowsColored", this.serializeElement.AlternateRowsColored),
				new DynamicBoolElement("OptimizeRowHeight", this.serializeElement.OptimizeRowHeight),
				new DynamicBoolElement("ColumnHeaderFix",  this.serializeElement.ColumnHeaderFix),
				new DynamicBoolElement("HeaderBoxFix",  this.serializeElement.HeaderBoxFix),
					new DynamicIntegerElement("SortTimerInterval", AppUtils.Translations["SORT_TIMER_INTERVALL"], this.serializeElement.SortTimerInterval, 5, 60)
			};
            // Nothing changes unless the dialog returns OK.
            if (QuotePanel.ShowConfigurationDialog(elements, this.serializeElement.Appearances.Config)
                == DialogResult.OK)
            {
                // Each entry is written to the element first and then to the panel, so the next
                // Serialize keeps the choice; an Id that matches no case label is ignored.
                foreach (DynamicElement e in elements)
                {
                    switch (e.Id)
                    {
                        case "GridVisible":
                            this.serializeElement.GridVisible = (e as DynamicBoolElement).Value;
                            this.GridVisible = this.serializeElement.GridVisible;
                            break;
                        case "OptimizeRowHeight":
                            this.serializeElement.OptimizeRowHeight = (e as DynamicBoolElement).Value;
							this.RowHeightOptimized = this.serializeElement.OptimizeRowHeight;
                            break;
                        case "AlternateRowsColored":
                            this.serializeElement.AlternateRowsColored = (e as DynamicBoolElement).Value;
							this.AlternateRowsColored = this.serializeElement.AlternateRowsColored;
                            break;
                        case "ColumnHeaderFix":
                            this.serializeElement.ColumnHeaderFix = (e as DynamicBoolElement).Value;
                            this.ColumnHeaderFix = this.serializeElement.ColumnHeaderFix;
                            break;
                        case "HeaderBoxFix":
                            this.serializeElement.HeaderBoxFix = (e as DynamicBoolElement).Value;
                            this.HeaderBoxFix = this.serializeElement.HeaderBoxFix;
                            break;
                        case "SortTimerInterval":
                            this.serializeElement.SortTimerInterval = (e as DynamicIntegerElement).Value;
                            this.SortTimerInterval = this.serializeElement.SortTimerInterval;
                            break;
                    }
                }
            }
        }
        #endregion

        #region Appearance

        public virtual void InitAppearance(ISerializablePropertiesWithAppearances serializeElement)
        {
            // The parameter hides the field of the same name, so the helper is built on the
            // argument, while ApplyAppearanceChanges reads Appearances from the field.
            themeManagerHelper = new ThemeManagerHelper(this.ApplyAppearanceChanges, serializeElement);
        }
        /// <summary>
        /// Anwendung der AppearanceChanges
        /// </summary>
        /// <param name="helper"></param>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            // Callback given to the helper: copies its old-style flag and the element's content
            // appearance, then invalidates so the panel repaints.
            ActiveThemeSupportsOldStyle = helper.ActiveThemeSupportsOldStyle;
            ContentAppearance = serializeElement.Appearances.Content;                        
            this.Invalidate();
        }

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Disposed and set to null before the element is cleared, so a second Dispose skips
            // it.
            if (themeManagerHelper != null)
            {
                themeManagerHelper.Dispose();
                themeManagerHelper = null;
            }
            serializeElement.Clear();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region IReportable
        public override IReportObject[] GetReportObjects()
        {
            return GetReportObjects(true);
        }
        #endregion

        #region WatchLists
        public void CreateWatchList()
        {
            // The loop over text and spacer rows runs only when neither header nor footer is
            // visible and stops at the first match; the flag is passed to the dialog.
            bool hasHeaderOrFooterOrSpacerOrText = false;
            if (this.headerControl.Visible || this.footerControl.Visible)
            {
                hasHeaderOrFooterOrSpacerOrText = true;
            }
            else
            {
                foreach(Xceed.Grid.Row row in this.GridControl.HeaderRows)
                {
                    if(row is QuotelistTextRow || row is QuotelistSpacerRow)
                    {
                        hasHeaderOrFooterOrSpacerOrText = true;
                        break;
                    }
                }
            }
            CreateWatchListDialog dialog = new CreateWatchListDialog(hasHeaderOrFooterOrSpacerOrText);
            // Only OK creates a list, from the instruments in pre-sort order; the dialog is
            // disposed in either case.
            if (ThemeDialog.ShowConfigControl<CreateWatchListDialog>(dialog) == DialogResult.OK)
            {
                this.CheckAndAddNewWatchList(dialog.WatchListName, this.GetInstrumentsBeforeSort());
            }
            dialog.Dispose();
            dialog = null;
        }

        private void CheckAndAddNewWatchList(String listName, List<String> instruments)
        {
            // Example: instruments A, B, A give A, B; 2 is less than 3, so the user is asked, the
            // auto button (OK) creates the list from A, B and the manual button (Cancel) creates
            // nothing.
            List<String> noneDuplicatedGalsatoCodes = instruments.Distinct().ToList();
            if (noneDuplicatedGalsatoCodes.Count < instruments.Count)
            {
                List<CustomButtonDefinition> buttons = new List<CustomButtonDefinition>();
                buttons.Add(new CustomButtonDefinition("CREATE_WATCH_LIST_AUTO_BUTTON", AppUtils.Translations["CREATE_WATCH_LIST_AUTO_BUTTON"], DialogResult.OK));
                buttons.Add(new CustomButtonDefinition("CREATE_WATCH_LIST_MANUAL_BUTTON", AppUtils.Translations["CREATE_WATCH_LIST_MANUAL_BUTTON"], DialogResult.Cancel));
                if (ThemeMessageBox.ShowQuery(this, AppUtils.Translations["CREATE_WATCH_LIST_WARNING"], buttons) == DialogResult.OK)
                {
                    this.AddNewWatchListInternal(listName, noneDuplicatedGalsatoCodes);
                }
            }
            else
            {
                // Without duplicates the list is created directly from the distinct instruments.
                this.AddNewWatchListInternal(listName, noneDuplicatedGalsatoCodes);
            }
        }

        private void AddNewWatchListInternal(String listName, List<String> instruments)
        {
            // The created symbol is checked through its string conversion; a null or empty result
            // leaves the panel as it is.
            WatchlistSymbol symbol = (WatchlistSymbol)Watchlist.Create(DataContext.DataCore, instruments, listName,
                MainUi.Instance.GetSelectedWatchlistIndex() + 2);
            if (!String.IsNullOrEmpty((string)symbol))
            {
                // The symbol and an empty FieldLists are packed into a DataObject, which goes to
                // ReplaceQuote together with ControlType.UCTextbox.
                DataObject data = new DataObject();
                data.SetData(symbol);
                data.SetFieldLists(new FieldLists());
                ReplaceQuote(ControlType.UCTextbox, data);
            }
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
    #region QuotePanelObject

    /// <summary>

    /// Quotetable und size

    /// </summary>
    public class QuotePanelObject
    {
        #region Fields

        /// <summary>
        /// Holder pairing a quote panel with a Rectangle and a public row count; Size holds a whole
        /// Rectangle, so it carries a position as well, and nothing here ties the three values
        /// together.
        /// </summary>
        private QuotePanel quotePanel;
        private Rectangle size;
        public Int32 rowCount = 0;
        #endregion

        #region Constructor
        public QuotePanelObject()
        {
        }
        public Rectangle Size
        {
            get { return size; }
            set { size = value; }
        }

        public QuotePanel QuotePanel
        {
            get { return quotePanel; }
            set { quotePanel = value; }
        }

        #endregion
    }
    #endregion
}
