/*
 * Shows a best-of grid for one certificate or leverage product type. Each row is an underlying
 * instrument, the left columns are quote fields taken from a stored heading, and further range
 * columns hold, per cell, lists of matching instruments. InitParameters must run first; it stamps
 * the reference date, keeps the parameters and builds the grid through InitTable and FillTable.
 * Range column and row indexes stay tied to the parameter table through the offset
 * fieldColumnsCount. Double-clicking a non-empty range cell turns it back into a detail search,
 * built by InitSearchFromCell from the row's underlying, the configured query parameters and the
 * column's range, with the parsers below translating column names into numbers and month offsets.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Infragistics.Win.UltraWinToolbars;

using Raldator.Gdi;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Data.Search;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.DataObjects;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Style;
using MarketManager.Ui.Tools;
using static MarketManager.Ui.Tools.ToolbarsHelper;

using ToolClickEventArgs = MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs;
using SearchSubProperties = MarketManager.Ui.Serialization.SearchSubProperties;

namespace MarketManager.Ui.Matrix.TopInstruments
{
    public class TopInstrumentsTableControl : TableControl<TableGrid>, IToolEventHandler, IControlType, IFillDataObjectControl
    {
        /// <summary>
        /// Matches an upper expiry limit in months anywhere in the text, such as "x_3m", giving the
        /// one- or two-digit group months = 3.
        /// </summary>
        private static Regex regEx1 = new Regex(@"(?<kz>(x_{1}))(?<months>[0-9]{1,2})(?<kz2>(m{1}))"); // x_3m
        /// <summary>
        /// Matches a lower expiry limit in months, such as "12m_x", giving months = 12.
        /// </summary>
        private static Regex regEx2 = new Regex(@"(?<months>[0-9]{1,2})(?<kz2>(m{1}))(?<kz>(_x{1}))"); // 3m_x
        /// <summary>
        /// Matches an upper expiry limit in years, such as "x_2y", giving years = 2; callers turn
        /// years into months by multiplying by 12.
        /// </summary>
        private static Regex regExYear = new Regex(@"(?<kz>(x_{1}))(?<years>[0-9]{1,2})(?<kz2>(y{1}))"); // x_3y

        private const string id = "topInstruments";
        private const string headingName = "BestOf";
        private const string popupMenu = "PM_BEST_OF_LIST";

        /// <summary>
        /// Product type chosen at construction; it selects the heading, the column titles, how
        /// column names are parsed and which search is opened.
        /// </summary>
        private TopInstrumentsType type;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Uses the enum's default value; the real table only appears once InitParameters is
        /// called.
        /// </summary>
        public TopInstrumentsTableControl()
            : this(new TopInstrumentsProperties(), default(TopInstrumentsType))
        { }

        #region Construction and Initializing methods

        public TopInstrumentsTableControl(TopInstrumentsProperties serializableProperties, TopInstrumentsType type)
        {
            InitializeComponent();

            // init table properties
            Table.ColumnWidthType = ColumnWidthType.Table;
            // Column positions must stay fixed because InitSearchFromCell maps a column back to
            // the parameter table by its index, so moving, manual resizing, sorting and dragging
            // are turned off, while rows may size themselves to their content.
            Table.CanMoveColumns = false;
            Table.CanColumnWidthManuallChange = false;
            Table.CanAutoSizeRows = true;
            Table.CanSortColumns = false;
            Table.CanDragDrop = false;

            this.type = type;
        }

        #endregion

        #region Methods

        const string prefix = "TopInstruments.";

        TopInstrumentsParameters topParameters;
        /// <summary>
        /// Entry point for loading data: the reference date is taken before the table is built, so
        /// every date range in later searches counts months from when these parameters arrived, not
        /// from the click.
        /// </summary>
        internal void InitParameters(TopInstrumentsParameters parameters)
        {
            xmlDate = DateTime.Now;

            topParameters = parameters;
            // A null Table leaves the previous grid untouched, since InitTable returns before
            // changing anything.
            InitTable(parameters.Table);
        }

        private void InitTable(TopInstrumentsTable topInstrumentsTable)
        {
            if (topInstrumentsTable == null)
                return;

            // Painting stays suspended until the end of this method; both paths at the end call
            // ResumePaint once.
            Table.SuspendPaint();

            StandardQuoteListHeader standardQuoteListHeader = new StandardQuoteListHeader();
            standardQuoteListHeader.LoadMetaData();
            // The heading key joins "BestOf" with the enum name, so each product type reads its
            // own stored column layout.
            string key = headingName + type.ToString();
            List<QuotelistColumnProperty> columnList = standardQuoteListHeader.CreateColumnListFromHeading(key);

            // Clears any earlier grid so that repeated InitParameters calls rebuild it from
            // scratch.
            DeleteTable();
            Table.CanSortColumns = false;

            // column and row header
            Row headerRow = Table.AddHeaderRow(0);
            // The header row and header column are created and tagged by id but hidden; the header
            // column still receives each row's ISIN text later in this method.
            Table.HeaderRows.AddIdToElement(headerRow, "columnHeader");
            headerRow.Visible = false;
            Table.HeaderRows[0].CellViewer.TextOptions.SingleLine = true;
            Column headerColumn = Table.AddHeaderColumn(0);
            headerColumn.Visible = false;
            Table.HeaderColumns.AddIdToElement(headerColumn, "rowHeader");

            // Fallback template for the range columns if the heading has no DUMMY entry; otherwise
            // the last DUMMY entry found replaces it.
            QuotelistColumnProperty templateCreationProperty = new QuotelistColumnProperty();
            foreach (QuotelistColumnProperty quoteListColumnProperty in columnList)
            {
                // A DUMMY entry is not added as a column; it only supplies the format and settings
                // copied to every range column below.
                if (!quoteListColumnProperty.FieldID.Equals("DUMMY"))
                {
                    Column column = Table.AddColumn(quoteListColumnProperty.VisibleIndex, ColumnProperty.GetColumnProperty(quoteListColumnProperty));
                    column.CellViewer.NonValueText = "-";
                    column.CellViewer.NonValueTextOptions = new TextOptions(TextAlignment.CenterCenter, true, false);
                    column.CellViewer.TextOptions = new TextOptions(quoteListColumnProperty.GetHorizontalAlignment(), StringAlignment.Center, true, false);
                    Table.Columns.AddIdToElement(column, quoteListColumnProperty.ColumnName);
                    // The ISIN column swaps its cell viewer for a header-style viewer after the
                    // text options were set on the previous one.
                    if (quoteListColumnProperty.ColumnName == "ISIN")
                        column.CellViewer = new StandardHeaderCellViewer(Table.PainterCollection);
                }
                else
                {
                    templateCreationProperty = quoteListColumnProperty;
                }
            }
            // Number of field columns in front of the range columns: range column i of the
            // parameter table sits at grid index i + fieldColumnsCount, and every later lookup
            // subtracts it again.
            fieldColumnsCount = Columns.Count;

            //Add all columns for all ranges
            foreach (TopInstrumentsTable.TopInstrumentsColumn column in topInstrumentsTable.Columns)
            {
                int columnCreationIndex = column.Index + fieldColumnsCount;
                string columnName = column.Name;
                // Any failure while building a title, such as a missing translation or a bad
                // format string, is swallowed and the raw column name from the parameters is kept.
                try
                {
                    // For the price-range types the name is a limit scaled by 1000, so "25000"
                    // gives toValue 25; with SecondaryInterval 5 the title is formatted with 20
                    // and 25.
                    var toValue = GetToLimitFromColumn(column.Name);
                    var desiredValue = toValue - topParameters.SecondaryInterval;

                    switch(type)
                    {
                        case TopInstrumentsType.CertificateBonus:
                            columnName = string.Format(AppUtils.Translations["TopInstruments.CertificateBonusDZColumnName"], desiredValue.ToString(), toValue.ToString());
                            break;
                        case TopInstrumentsType.CertificateDiscount:
                            columnName = string.Format(AppUtils.Translations["TopInstruments.CertificateDiscountDZColumnName"], desiredValue.ToString(), toValue.ToString());
                            break;
                        case TopInstrumentsType.CertificateDeepDiscount:
                            columnName = string.Format(AppUtils.Translations["TopInstruments.CertificateDeepDiscountDZColumnName"], desiredValue.ToString(), toValue.ToString());
                            break;
                        case TopInstrumentsType.CertificateReverseConvertible:
                            // Column index 0 picks the Long translation and every other index the
                            // Short one; Turbo and MiniFuture below follow the same rule.
                            columnName = string.Format(AppUtils.Translations[prefix + (column.Index == 0 ? "CertificateReverseConvertibleDZLongColumnName" : "CertificateReverseConvertibleDZShortColumnName")], desiredValue.ToString(), toValue.ToString());
                            break;
                        case TopInstrumentsType.CertificateIndex:
                            // The "NULL" column gets a fixed title without numbers.
                            if (column.Name == "NULL")
                            {
                                 columnName =  AppUtils.Translations["TopInstruments.CertificateIndexDZColumnNameNULL"];
                            }
                            else
                            {
                                // Index titles always start at 0, and the trailing letter chooses
                                // between the month and year text: "x_6m" gives 0 and 6 with the
                                // month title, and "x_2y" gives 0 and 2 with the year title.
                                desiredValue = 0;
                                var translationKey = (column.Name.EndsWith("m") ? AppUtils.Translations["TopInstruments.CertificateIndexDZColumnNameMonth"] : AppUtils.Translations["TopInstruments.CertificateIndexDZColumnNameYear"]);
                                columnName = string.Format(translationKey, desiredValue.ToString(), toValue.ToString());
                                
                            }
                            break;
                        case TopInstrumentsType.CertificateTurbo:
                            columnName = string.Format(AppUtils.Translations[prefix + (column.Index == 0 ? "CertificateTurboDZLongColumnName" : "CertificateTurboDZShortColumnName")], desiredValue.ToString(), toValue.ToString());
                            break;
                        case TopInstrumentsType.CertificateMiniFuture:
                            columnName = string.Format(AppUtils.Translations[prefix + (column.Index == 0 ? "CertificateMiniFutureDZLongColumnName" : "CertificateMiniFutureDZShortColumnName")], desiredValue.ToString(), toValue.ToString());
                            break;
                    }
                }
                catch (Exception)
                {
                }

                // Every range column is a copy of the template property, with its own title and a
                // dash shown for empty cells.
                Column col = Table.AddColumn(columnCreationIndex, ColumnProperty.GetColumnProperty(templateCreationProperty));
                col.ColumnProperty.Format = templateCreationProperty.Format;
                col.ColumnProperty.ColumnName = columnName;
                col.CellViewer.NonValueText = "-";
                col.CellViewer.NonValueTextOptions = new TextOptions(TextAlignment.CenterCenter, true, false);
            }

            // add rows
            
            int rowID = 0;
            // Adding the rows and filling them are bracketed by SuspendAddRemove and
            // ResumeAddRemove.
            SuspendAddRemove();
            foreach (TopInstrumentsTable.TopInstrumentsRow row in topInstrumentsTable.Rows)
            {
                // Row ids run 0, 1, 2 in the order of the parameter rows, which lets FillTable and
                // InitSearchFromCell index both tables with the same number.
                Row currentRow = Table.AddValueRow(rowID, false);
                currentRow.Instrument = row.GalsatoKey;
                AddNewInstrument(currentRow);

                currentRow.Cells[Table.HeaderColumns[0]].Text = row.Isin;
                rowID++;
            }
            
            FillTable(topInstrumentsTable);
            ResumeAddRemove();

            // With no rows the grid is cleared again, so the columns built above are dropped and
            // an empty control is shown; otherwise the columns are sized to their content.
            if (topInstrumentsTable.Rows.Count == 0)
            {
                DeleteTable();
                Table.ResumePaint();
            }
            else
            {
                AutoSizeColumns();
                Table.ResumePaint();
            }
        }

        private void FillTable(TopInstrumentsTable table)
        {
            // Walks only the range columns: col is the index in the parameter row and col +
            // fieldColumnsCount is the grid column.
            for (int col = 0; col < Columns.Count - fieldColumnsCount; col++)
            {
                // rowID advances for every parameter row, including rows with a null cell, so it
                // stays equal to the row id given in InitTable.
                int rowID = 0;
                foreach (TopInstrumentsTable.TopInstrumentsRow row in table.Rows)
                {
                    if (row[col] != null)
                    {
                        MatrixCell cell = Table.GetValueCell(rowID, col + fieldColumnsCount);
                        // The cell keeps the whole instrument list as its value, which OnCellClick
                        // and GetSelectedFields read; the visible text is only the first entry's
                        // value in the column format, and an empty list shows the dash.
                        cell.Value = row[col];
                        if (row[col].Count > 0)
                            cell.Text = (row[col])[0].Value.ToString(Table.Columns[col + fieldColumnsCount].ColumnProperty.Format);
                    }
                    rowID++;
                }
            }
            // The manager row and column become visible only when both columns and rows exist.
            if (Columns.Count > 0 && Rows.Count > 0)
            {
                Table.ColumnManagerRow.Visible = true;
                Table.RowManagerColumn.Visible = true;
            }
            // Restarts the alternating row colors from the first row.
            Table.Rows.SetAlternateRows(0);
        }

        #endregion
        #region Searching

        /// <summary>
        /// Walks up the Parent chain, starting with the control itself, and returns the first
        /// control of type T, or null when the top is reached without one.
        /// </summary>
        private T GetParentControl<T>(Control control) where T : Control
        {
            if (control is T)
                return (T)control;
            else if (control.Parent != null)
                return GetParentControl<T>(control.Parent);
            else
                return default(T);

        }


        private int fieldColumnsCount = 0;
        /// <summary>
        /// Reference date for all month offsets in searches; InitParameters resets it.
        /// </summary>
        private DateTime xmlDate = DateTime.Now;
        /// <summary>
        /// Turns a clicked range cell into a detail search. The cell must lie in a range column and
        /// a value row, since both indexes are used directly on the parameter table.
        /// </summary>
        void InitSearchFromCell(ValueCell cell)
        {
            int toValue = GetToLimitFromColumn(topParameters.Table.Columns[cell.Column.Index - fieldColumnsCount].Name);
            // Lower bound of the range: toValue 25 with SecondaryInterval 5 gives 20, so the range
            // used below is 20 to 25.
            int fromValue = toValue - topParameters.SecondaryInterval;

            #region Search
            SearchProperties searchProperties = new SearchProperties();
            // Turbo and MiniFuture open the leverage product search; every other type opens the
            // general instrument search.
            switch (type)
            {
                case TopInstrumentsType.CertificateTurbo:
                case TopInstrumentsType.CertificateMiniFuture:
                    searchProperties.SelectedSearchControlType = ControlType.LeverageProductMatrix;
                    break;
                default:
                    searchProperties.SelectedSearchControlType = ControlType.InstrumentSearchTableResult;
                    break;
            }

            SearchSubProperties searchSubProperties = new SearchSubProperties();
            searchProperties.SearchSubProperties.Add(searchSubProperties);
            searchSubProperties.ControlType = searchProperties.SelectedSearchControlType;

            // Each group of terms goes into its own SearchTermList; this first one holds only the
            // underlying match for the clicked row.
            SearchTermList searchTermList = new SearchTermList();
            searchSubProperties.SearchTerms.Add(searchTermList);

            string underlyingGalsatoCode = topParameters.Table.Rows[cell.Row.Index].GalsatoKey;
            searchTermList.Add("underlyingVwdcode", Operator.Equal, underlyingGalsatoCode);
            List<TopInstrumentQueryParameter> queryParamsByChildId = new List<TopInstrumentQueryParameter>();
            // Looks up the stored query parameters whose key equals the type name; only the first
            // match is used, and with none the list stays empty.
            foreach (TopInstrumentRequestByKey request in PageableTableControl.TopInstrumentRequestsByKey.ListSearchRequestsByKey)
            {
                if(request.Key == type.ToString())
                {
                    queryParamsByChildId = request.TopInstrumentQueryParameterList;
                    break;    
                }       
            }
            foreach(TopInstrumentQueryParameter queryParam in queryParamsByChildId)
            {
                // Parameters not flagged for realtime search are skipped.
                if(!queryParam.SetForRealtimeSearch)
                    continue;

                Operator op = Operator.Equal;
                // Text operators map onto Operator values: "<=" and "=<" mean the same, as do ">="
                // and "=>", and "==" or any unknown text becomes Equal.
                switch (queryParam.TiOperator)
                {
                    case "==":
                        op = Operator.Equal;
                        break;
                    case "<":
                        op = Operator.LessThan;
                        break;
                    case "<=":
                    case "=<":
                        op = Operator.LessThanOrEqual;
                        break;
                    case ">":
                        op = Operator.GreaterThan;
                        break;
                    case ">=":
                    case "=>":
                        op = Operator.GreaterThanOrEqual;
                        break;
                    default:
                        op = Operator.Equal;
                        break;
                }
                // Each parameter gets its own term list, which is added even if no term ends up in
                // it.
                searchTermList = new SearchTermList();
                searchSubProperties.SearchTerms.Add(searchTermList);
                // expirationDate values are period codes rather than literal values and become
                // date bounds; the operator parsed above is not applied to them.
                if (queryParam.Key == "expirationDate")
                {
                    int dt;
                    bool isMonths;
                    // An upper code such as "x_3m" gives a window from the reference date to three
                    // months later, and "x_2y" becomes 24 months.
                    if (TryParseExpirationToDateValue(queryParam.Value, out dt, out isMonths))
                    {
                        searchTermList.Add(queryParam.Key, Operator.GreaterThanOrEqual, GetDateToString(0));
                        if (!isMonths)
                        {
                            dt = dt * 12;
                        }
                        searchTermList.Add(queryParam.Key, Operator.LessThanOrEqual, GetDateToString(dt));
                    }
                    else if (TryParseExpirationFromDateValue(queryParam.Value, out dt))
                    {
                         // A lower code such as "6m_x" only sets a start date six months after the
                         // reference date; a value matching neither pattern adds no term.
                         searchTermList.Add(queryParam.Key, Operator.GreaterThanOrEqual, GetDateToString(dt));
                    }
                }
                else
                {
                    // Other keys pass their value through unchanged with the mapped operator.
                    searchTermList.Add(queryParam.Key, op, queryParam.Value);
                }
            }
            // The last term list holds the range of the clicked column on SecondaryField.
            searchTermList = new SearchTermList();
            searchSubProperties.SearchTerms.Add(searchTermList);
            if (type == TopInstrumentsType.CertificateIndex)
            {
                // The "NULL" column adds no range, leaving this last term list empty.
                if (topParameters.Table.Columns[cell.Column.Index - fieldColumnsCount].Name != "NULL")
                {
                    int dt;
                    bool isMonths;
                    // Same period parsing as for expirationDate, but applied to the column name
                    // and the SecondaryField.
                    if (TryParseExpirationToDateValue(topParameters.Table.Columns[cell.Column.Index - fieldColumnsCount].Name, out dt, out isMonths))
                    {
                        searchTermList.Add(topParameters.SecondaryField, Operator.GreaterThanOrEqual, GetDateToString(0));
                        if(!isMonths)
                        {
                            dt = dt * 12;
                        }
                        searchTermList.Add(topParameters.SecondaryField, Operator.LessThanOrEqual, GetDateToString(dt));
                    }
                    else if (TryParseExpirationFromDateValue(topParameters.Table.Columns[cell.Column.Index - fieldColumnsCount].Name, out dt))
                    {
                        searchTermList.Add(topParameters.SecondaryField, Operator.GreaterThanOrEqual, GetDateToString(dt));
                    }
                }
            }
            else
            {
                // Both bounds are inclusive, so with an interval of 5, columns named 20000 and
                // 25000 give 15 to 20 and 20 to 25, and both include 20.
                searchTermList.Add(topParameters.SecondaryField, Operator.GreaterThanOrEqual, fromValue.ToString());
                searchTermList.Add(topParameters.SecondaryField, Operator.LessThanOrEqual, toValue.ToString());
            }

            // The sort field is set only when the parameters name one, and it gets a prefix that
            // depends on which search is opened.
            if (!string.IsNullOrEmpty(topParameters.SortField))
            {
                if (type == TopInstrumentsType.CertificateMiniFuture || type == TopInstrumentsType.CertificateTurbo)
                {
                    searchSubProperties.SortFieldId = "leverageSearch_" + topParameters.SortField;
                }
                else
                {
                    searchSubProperties.SortFieldId = "CertificateSearch_" + topParameters.SortField;
                }
                searchSubProperties.SortAscending = topParameters.Ascending;
            }
            #endregion

            // The search is handed to the main UI, which shows it in a detail search control.
            DetailSearchDataObject dataObject = new DetailSearchDataObject();
            dataObject.SetSearchProperties(searchProperties);
            MainUi.Instance.ShowControl(ControlType.DetailSearch, dataObject);
        }

        /// <summary>
        /// Adds offset months to the reference date, drops the time and formats it as
        /// day.month.year. An offset of 0 gives the reference day itself, and AddMonths clamps the
        /// day to the end of a shorter month.
        /// </summary>
        private string GetDateToString(int offset)
        {
            string result;
            var dt = xmlDate.AddMonths(offset);
            dt = dt.Date;
            result = dt.ToString("dd.MM.yyyy");
            return result;
        }

        /// <summary>
        /// Shortcut for callers that do not need to know whether the limit is in months or years.
        /// </summary>
        private int GetToLimitFromColumn(string columnName)
        {
            bool isMonth;
            return GetToLimitFromColumn(columnName, out isMonth); 
        }

        /// <param name="columnName">The columnName</param>
        /// <param name="isMonth">If month this value is true otherwise it is for a year value</param>
        private int GetToLimitFromColumn(string columnName, out bool isMonth)
        {
            // isMonth only changes on the CertificateIndex path; all other types report false.
            isMonth = false;
            switch (type)
            {
                case TopInstrumentsType.CertificateBonus:
                case TopInstrumentsType.CertificateDiscount:
                case TopInstrumentsType.CertificateDeepDiscount:
                case TopInstrumentsType.CertificateReverseConvertible:
                case TopInstrumentsType.CertificateTurbo:
                case TopInstrumentsType.CertificateMiniFuture:
                    // Integer division, so "25000" gives 25, "2500" gives 2, and a name that does
                    // not parse as an int gives 0.
                    return GetIntValue(columnName) / 1000;
                case TopInstrumentsType.CertificateIndex:
                    int toValue;
                    // For CertificateIndex the limit is the period number in its own unit: "x_6m"
                    // gives 6 with isMonth true and "x_2y" gives 2 with isMonth false, while
                    // "NULL" or any other text gives 0.
                    if (columnName != "NULL" && TryParseExpirationToDateValue(columnName, out toValue, out isMonth) == true)
                    {
                        return toValue;
                    }
                    return 0;
                default:
                    return 0;

            }
        }

        /// <summary>
        /// Returns 0 instead of throwing for null, non-numeric or out-of-range text.
        /// </summary>
        private int GetIntValue(string text)
        {
            try
            {
                return int.Parse(text);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Tries the month pattern first, then the year pattern; the period is in the matched unit,
        /// and callers multiply years by 12. The patterns are not anchored, so they also match
        /// inside longer text.
        /// </summary>
        private bool TryParseExpirationToDateValue(string valueString, out int period, out bool isMonths)
        {
            Match match;
            match = regEx1.Match(valueString);
            if (match.Success)
            {
                period = int.Parse(match.Groups["months"].Value);
                isMonths = true;
                return true;
            }
            else
            {
                match = regExYear.Match(valueString);
                if (match.Success)
                {
                    period = int.Parse(match.Groups["years"].Value);
                    isMonths = false;
                    return true;
                }
                else
                {
                    // On failure period is 0 and isMonths is true.
                    period = 0;
                    isMonths = true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads lower-limit codes such as "6m_x" as a month count; int.Parse cannot fail here
        /// because the group holds one or two ASCII digits.
        /// </summary>
        private bool TryParseExpirationFromDateValue(string valueString, out int months)
        {
            Match match = regEx2.Match(valueString);
            if (match.Success)
            {
                months = int.Parse(match.Groups["months"].Value);
                return true;
            }
            months = 0;
            return false;
        }

        /// <summary>
        /// A double left-click on a cell holding a non-empty instrument list opens the matching
        /// detail search; on an empty list nothing happens, and on any other cell the base handling
        /// runs with the selected fields. A right-click opens the best-of popup menu, and single
        /// left clicks are ignored.
        /// </summary>
        protected override void OnCellClick(List<MatrixCell> selectedCells, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Clicks == 2)
                {
                    if (Table.CurrentCell != null && Table.CurrentCell.Value is TopInstrumentsTable.TopInstruments)
                    {
                        TopInstrumentsTable.TopInstruments currentValue = Table.CurrentCell.Value as TopInstrumentsTable.TopInstruments;
                        if (currentValue.Count > 0)
                            InitSearchFromCell(Table.CurrentCell);
                    }
                    else
                    {
                        DoubleLeftClick(GetSelectedFields());
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                MainUi.Instance.ShowPopupMenu(popupMenu, this);
            }
        }

        /// <summary>
        /// The instrument is always taken from the row. The field id is returned only for real
        /// field columns; for range columns built from the DUMMY template, or with an empty id, it
        /// is set to empty and false is returned.
        /// </summary>
        protected override bool GetInstrumentAndFieldId(ValueCell cell, out string instrument, out string fieldId)
        {
            instrument = cell.Row.Instrument;
            fieldId = cell.Column.ColumnProperty.FieldID;
            if (fieldId != "DUMMY" && !String.IsNullOrEmpty(fieldId))
            {
                return true;
            }
            else
            {
                fieldId = String.Empty;
                return false;
            }
        }

        /// <summary>
        /// Builds the selection as fields: a field cell adds its own value, a range cell adds field
        /// "49" of every instrument in its list, and header manager cells are skipped.
        /// </summary>
        public override FieldLists GetSelectedFields()
        {
            FieldLists fieldLists = new FieldLists();
            foreach (ValueCell cell in Table.SelectedCells)
            {
                if (!(cell is HeaderManagerCell))
                {
                    if (cell.Value is Field)
                    {
                        fieldLists.Add(cell.Value as Field);
                    }
                    else if (cell.Value is TopInstrumentsTable.TopInstruments)
                    {
                        TopInstrumentsTable.TopInstruments values = cell.Value as TopInstrumentsTable.TopInstruments;
                        for (int i = 0; i < values.Count; i++)
                        {
                            fieldLists.Add(GetField(values[i].Instrument, "49"));
                        }

                    }
                }
            }
            return fieldLists;
        }

        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {

        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {

        }

        /// <summary>
        /// The parent TopInstrumentsControl is looked up on every click, so this control must sit
        /// inside one; CONFIGURATION, PRINT and PRINT_ALL leave Handled unset.
        /// </summary>
        public void HandleToolClick(ToolClickEventArgs e)
        {
            TopInstrumentsControl parentControl = GetParentControl<TopInstrumentsControl>(this);
            switch (e.Tool.Key)
            {
                case "AUTOSIZE_COLUMNS":
                    AutoSizeColumns(true);
                    e.Handled = true;
                    break;
                case "CONFIGURATION":
                    parentControl.ShowSettingsDialog();
                    break;
                case "PROPERTIES":
                    MainUi.Instance.HandleToolClick(parentControl, e);
                    e.Handled = true;
                    break;
                case "PRINT":
                    MainUi.Instance.PrintControl(this);
                    break;
                case "PRINT_ALL":
                    MainUi.Instance.PrintControl(parentControl);
                    break;
            }
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {

        }

        #endregion
        #region Reporting

        /// <summary>
        /// Puts a one-cell title table with the translated type name in front of the base report
        /// tables and sets each base table's OffsetY to 0; every base report object must be a
        /// ReportTable for the cast to succeed.
        /// </summary>
        public override IReportObject[] GetReportObjects()
        {
            List<IReportObject> result = new List<IReportObject>();

            // 'Title'
            CellAppearance cellAppearance = new CellAppearance();
            ReportGrid reportTableGrid = new ReportGrid();
            cellAppearance.CellForeColor = Color.Black;
            cellAppearance.TextHAlign = StringAlignment.Near;
            cellAppearance.CellFont = new Font("Tahoma", 9f, FontStyle.Bold);
            reportTableGrid.AddColumn(new ReportGridColumn("", cellAppearance, 300));
            ReportGridRow row = new ReportGridRow();
            row.Cells.Add(new ReportGridCell("Best-of-Listen: " + AppUtils.Translations[TopInstrumentsControl.prefix + type.ToString()], cellAppearance));
            reportTableGrid.Rows.Add(row);
            result.Add(new ReportTable(reportTableGrid, ReportControlInsertType.Matrix, false));

            // Table
            IReportObject[] baseReportObjects = base.GetReportObjects();
            for (int i = 0; i < baseReportObjects.Length; i++)
            {
                ((ReportTable)baseReportObjects[i]).OffsetY = 0;
                result.Add(baseReportObjects[i]);
            }
            return result.ToArray();
        }

        #endregion
        #region IControlType Members

        /// <summary>
        /// Reads the type from the enclosing TopInstrumentsControl, so this also needs the control
        /// to be hosted inside one.
        /// </summary>
        public ControlType ControlType
        {
            get { return GetParentControl<TopInstrumentsControl>(this).ControlType; }
        }
        #endregion
        #region IFillDataObjectControl Members

        /// <summary>
        /// Delegates entirely to the table, which decides what goes into the data object.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            Table.FillDataObject(dataObject);
        }
        #endregion
        #region Designer

        /// <summary>
        /// Releases the designer components only on explicit disposal, then lets the base class
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "TopInstrumentsTableControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
