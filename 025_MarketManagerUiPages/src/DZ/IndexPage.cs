/*
 * Shows an index page: a titled grid of text cells in columns, which SetPageNumber downloads as
 * XML for a page number and deserializes into an IndexPageElement, or replaces with a one-cell
 * failure page when permission is missing or loading fails. PageProcessingCompleted then orders
 * the columns and rows by their indices into sortedColumnList, measures every cell, records each
 * cell's rectangle in rowLocations, and resizes the control to fit those cells. Painting on screen
 * and into a report metafile both go through PaintControl and reuse that stored layout. Mouse
 * handling hit-tests the same rectangles to follow link cells. Toolbar menu events, clipboard
 * export as space-padded text and an EMF report image make up the rest of the page's behaviour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Raldator.Gdi;
using Raldator.Util;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Core.Util.Status;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Ui.DragDrop;
using MarketManager.Ui.Pages.Appearance;
using MarketManager.Ui.Pages.DZ.Serialize;
using MarketManager.Ui.Pages.DZ.Style;
using MarketManager.Ui.Pages.Events;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Style;
using MarketManager.Ui.Tools;
using ToolClickEventArgs = MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs;

namespace MarketManager.Ui.Pages.DZ;

public class IndexPage : FieldsControl, IToolEventHandler, IPageControl, IReportControl
{
    /// <summary>
    /// Prefix put in front of exceptions that this class logs.
    /// </summary>
    private const string traceClassId = "IndexPage: ";

    /// <summary>
    /// Pairs a row with the rectangle CalculateAndSetControlSize computed for it. The list of these
    /// is what both painting and mouse hit testing read.
    /// </summary>
    private class RowElement
    {
        public Row                     row;
        public Raldator.Gdi.GdiRectangle rectangle;
    }

    /// <summary>
    /// The page model. SetPageNumber and CreateFailPage replace it as a whole, and Title, Style and
    /// all layout values are read from it.
    /// </summary>
    private IndexPageElement serializeElement;
    /// <summary>
    /// Drawing surface for the window, created on demand by CheckGdiGraphics at the current control
    /// size. OnSizeChanged drops it on every resize so that the next use builds one of the new
    /// size.
    /// </summary>
    private GdiGraphics      gdiGraphics;

    private          PageContentAppearance contentAppearance;

    public event EventHandler<ToolbarVisibleChangedEvent> ToolbarVisibleChanged;

    /// <summary>
    /// True only while PrintToEmf paints into the metafile. It makes PaintControl draw every cell
    /// instead of only those in the visible region.
    /// </summary>
    private          bool                  isPrinting                = false;
    /// <summary>
    /// Pixel margins of the title and the first column from the top and left edges. They are
    /// static, so every instance shares them.
    /// </summary>
    private static   int                   distanceFromTop           = 10;
    private static   int                   distanceFromLeft          = 10;

    /// <summary>
    /// Outer key is the ColumnIndex and inner key is the RowIndex, so enumeration yields columns
    /// left to right and rows top to bottom. CreateSortedElementList drops duplicate indices.
    /// </summary>
    private SortedList<int, SortedList<int, Row>> sortedColumnList =
        new SortedList<int, SortedList<int, Row>>();
    /// <summary>
    /// Widest measured text per column index, filled by CreateColumnWidths.
    /// </summary>
    private Dictionary<int, int> columnWidths = new Dictionary<int, int>();
    /// <summary>
    /// Cells in the order they were laid out: column by column, and top to bottom inside each
    /// column.
    /// </summary>
    List<RowElement> rowLocations = new List<RowElement>();
    /// <summary>
    /// Right edge of the rightmost laid-out cell, set by CalculateAndSetControlSize. It becomes the
    /// control width and the width of the title band.
    /// </summary>
    int maxX = 0;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Guards Dispose so its work runs once.
    /// </summary>
    private bool                             disposed   = false;

    public IndexPage()
    {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();

        // An empty model is created up front so Style and Title can be read before any page is
        // loaded.
        BackColor = Color.White;
        serializeElement = new IndexPageElement();
    }

    public PageContentAppearance ContentAppearance
    {
        get { return contentAppearance; }
        set { contentAppearance = value; }
    }

    #region IPageControl implementation

    /// <summary>
    /// Shows the generic failure page with its translated title and message.
    /// </summary>
    public void CreateFailPage(string pageId)
    {
        CreateFailPage(pageId, Translator.Translation("PAGE.Fehlerhafte Indexseite"),
            Translator.Translation("PAGE.Die Seite konnte nicht verarbeitet werden"));
    }

    /// <summary>
    /// Replaces the model with one column holding one row whose text is the message, right-aligned.
    /// Layout is rebuilt only when PageProcessingCompleted runs afterwards, as SetPageNumber does
    /// after calling this.
    /// </summary>
    private void CreateFailPage(string pageId, string title, String message)
    {
        serializeElement = new IndexPageElement();
        serializeElement.Title          = title;
        serializeElement.Identification = pageId;

        // diese Seite ist nur einspaltig
        for (int indexColumn = 0; indexColumn < 1; indexColumn++)
        {
            Column newColumn = new Column();
            newColumn.ColumnIndex = indexColumn;

            // einzeilige Zelle
            Row newRow = new Row();
            newRow.Align    = StringAlignment.Far;
            newRow.Link     = message;
            // IsLink false keeps the message plain: no underline and no hand cursor.
            newRow.IsLink   = false;
            newRow.RowIndex = 0;
            newRow.Text     = message;
            newRow.Color    = new MarketManager.Ui.Style.ForeBackColor(Color.Black, Color.White);

            newColumn.RowList.Add(newRow);

            serializeElement.ColumnList.Add(newColumn);
        }
    }

    /// <summary>
    /// Draws with the cached GDI surface instead of e.Graphics. The surface is recreated after each
    /// resize, so it always matches the control size.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        CheckGdiGraphics();
        PaintControl(gdiGraphics);
    }

    /// <summary>
    /// Fills the background, then draws each stored cell with its resolved font and colours, then
    /// draws the title band, and finally flushes. The screen and the metafile path share this
    /// routine, so printed output matches the screen.
    /// </summary>
    private void PaintControl(GdiGraphics graphics)
    {
        int columnYOffsetForRows;
        int rowYOffset;
        int xOffsetOfNextColumn;
        TextAlignment textAlignment;

        int y;
        int x;
        {
            using (GdiSolidBrush backgroundBrush =
                new GdiSolidBrush(serializeElement.Style.BackColor.Color))
            {
                graphics.Brush = backgroundBrush;
                graphics.FillRectangle(DisplayRectangle);
            }

            // With no columns (nothing loaded, or after ClearPage) only the background is drawn
            // and the title is skipped.
            if (sortedColumnList.Count == 0)
            {
                graphics.Flush();

                return;
            }

            columnYOffsetForRows = distanceFromTop + GetTitleHeight(graphics);
            rowYOffset = columnYOffsetForRows + serializeElement.Style.SpaceBetweenTitleAndContent;
            xOffsetOfNextColumn     = distanceFromLeft;
            textAlignment           = TextAlignment.NearNear;

            x = System.Math.Abs(Location.Y);
            y = System.Math.Abs(Location.X);
            {
                // On screen, cells whose stored rectangle does not intersect this region are
                // skipped. The region is derived from the control's position within its parent and
                // the parent's display size.
                Rectangle clientRectLocationChange =
                    new Rectangle(y, x + Location.Y,
                                  Parent.DisplayRectangle.Width + y,
                                  Parent.DisplayRectangle.Height + x);

                foreach (RowElement rowElement in rowLocations)
                {
                    // A metafile has no viewport, so when printing every cell is drawn.
                    if (!isPrinting)
                    {
                        if (!clientRectLocationChange.IntersectsWith(rowElement.rectangle))
                            continue;
                    }

                    GdiFont textFont = null;

                    // A row's own font overrides the style font. Bold becomes a heavy weight and
                    // link rows get an underline. GetColumnWidth and CalculateAndSetControlSize
                    // resolve the font the same way, so painted text fits the measured rectangles.
                    XmlFont fontToUse = serializeElement.Style.TextFont;
                    if (rowElement.row.Font != null)
                    {
                        fontToUse = rowElement.row.Font;
                    }

                    GdiFont.FontWeight fontWeight = GdiFont.FontWeight.Normal;
                    if (fontToUse.Font.Bold)
                    {
                        fontWeight = GdiFont.FontWeight.Bold;
                    }

                    if (rowElement.row.IsLink)
                    {
                        textFont = new GdiFont(fontToUse.Font.Name, fontToUse.Font.Height,
                                               fontToUse.Font.Style | FontStyle.Underline, fontWeight);
                    }
                    else
                    {
                        textFont = new GdiFont(fontToUse.Font.Name, fontToUse.Font.Height,
                                               fontToUse.Font.Style, fontWeight);
                    }

                    // A row's own colours win. Otherwise the style colours are used; only where
                    // those are empty too does the text fall back to black and the cell to WhiteSmoke.
                    Color textColour = serializeElement.Style.TextColor.ForeColor;
                    if (!rowElement.row.Color.ForeColor.IsEmpty)
                    {
                        textColour = rowElement.row.Color.ForeColor;
                    }
                    else if (textColour.IsEmpty)
                    {
                        textColour = Color.Black;
                    }


                    Color backColor = serializeElement.Style.TextColor.BackColor;
                    if (!rowElement.row.Color.BackColor.IsEmpty)
                    {
                        backColor = rowElement.row.Color.BackColor;
                    }
                    else if (backColor.IsEmpty)
                    {
                        backColor = Color.WhiteSmoke;
                    }

                    graphics.Font            = textFont;
                    // Only the horizontal alignment comes from the row; the vertical alignment
                    // stays Near from NearNear.
                    textAlignment.HAlignment = rowElement.row.Align;

                    // A brush and a font are created for each cell and disposed right after
                    // drawing, so nothing leaks across paints.
                    GdiBrush backgroundBack = new GdiSolidBrush(backColor);

                    graphics.Brush = backgroundBack;
                    graphics.FillRectangle(rowElement.rectangle);

                    graphics.DrawString(rowElement.row.Text,
                        rowElement.rectangle,
                        textColour, textAlignment);
                    backgroundBack.Dispose();

                    textFont.Dispose();
                }
            }
        }


        // The title is painted after the cells, starting at the top-left margins and spanning
        // maxX.
        PaintTitle(graphics, distanceFromLeft, distanceFromTop, maxX);

        graphics.Flush();
    }

    /// <summary>
    /// Rebuilds sortedColumnList from the model. For duplicate indices the first occurrence is kept
    /// and later ones are only logged. For example, rows with RowIndex 2, 0, 2 give keys 0 and 2,
    /// and key 2 holds the first of the two rows.
    /// </summary>
    private void CreateSortedElementList()
    {
        sortedColumnList.Clear();

        for (int indexColumn = 0; indexColumn < serializeElement.ColumnList.Count; indexColumn++)
        {
            // die Elemente werden nach ihrem RowIndex sortiert
            SortedList<int, Row> rowElementList = new SortedList<int, Row>();
            for (int indexRow = 0; indexRow < serializeElement.ColumnList[indexColumn].RowList.Count; indexRow++)
            {
                Row rowElement = serializeElement.ColumnList[indexColumn].RowList[indexRow];
                if (!rowElementList.ContainsKey(serializeElement.ColumnList[indexColumn].RowList[indexRow].RowIndex))
                    rowElementList.Add(serializeElement.ColumnList[indexColumn].RowList[indexRow].RowIndex, rowElement);
                else
                    AppUtils.Logger.Info(
                        "IndexPage: Doppelter RowIndex in DZ Index Page gefunden: " + serializeElement.Identification);
            }

            if (!sortedColumnList.ContainsKey(serializeElement.ColumnList[indexColumn].ColumnIndex))
                sortedColumnList.Add(serializeElement.ColumnList[indexColumn].ColumnIndex, rowElementList);
            else
                AppUtils.Logger.Info(
                    "IndexPage: Doppelter ColumnIndex in DZ Index Page gefunden: " + serializeElement.Identification);
        }
    }

    /// <summary>
    /// Returns the measured height of the title string in the title font. Layout and painting use
    /// it to place the first row below the title.
    /// </summary>
    private int GetTitleHeight(GdiGraphics graphics)
    {
        int returnValue = 0;

        GdiFont.FontWeight fontWeight = GdiFont.FontWeight.Normal;
        if (serializeElement.Style.TitleFont.Font.Bold)
        {
            fontWeight = GdiFont.FontWeight.Bold;
        }

        using (GdiFont font = new GdiFont(serializeElement.Style.TitleFont.Font.Name,
                                          serializeElement.Style.TitleFont.Font.Height,
                                          serializeElement.Style.TitleFont.Font.Style, fontWeight))
        {
            graphics.Font = font;
            returnValue   = graphics.MeasureString(serializeElement.Title).Height;
        }

        return returnValue;
    }

    /// <summary>
    /// Fills a band of the title back colour as tall as the measured title and as wide as the given
    /// width, then draws the title in it using TitleAlign and the title fore colour.
    /// </summary>
    private void PaintTitle(GdiGraphics graphics, int xOffset, int yOffset, int width)
    {
        TextAlignment textAlignment = TextAlignment.NearNear;
        textAlignment.HAlignment = serializeElement.Style.TitleAlign;

        using (GdiSolidBrush brush = new GdiSolidBrush(serializeElement.Style.TitleColor.BackColor))
        {
            GdiFont.FontWeight fontWeight = GdiFont.FontWeight.Normal;
            if (serializeElement.Style.TitleFont.Font.Bold)
            {
                fontWeight = GdiFont.FontWeight.Bold;
            }

            using (GdiFont textFont = new GdiFont(serializeElement.Style.TitleFont.Font.Name,
                                                  serializeElement.Style.TitleFont.Font.Height,
                                                  serializeElement.Style.TitleFont.Font.Style, fontWeight))
            {
                graphics.Brush = brush;
                graphics.Font  = textFont;

                Size size      = graphics.MeasureString(serializeElement.Title);
                int  halfTitle = size.Width / 2;
                int  halfWidth = width / 2;

                graphics.FillRectangle(new GdiRectangle(xOffset, yOffset, xOffset + width, yOffset + size.Height));
                graphics.DrawString(serializeElement.Title,
                                    new GdiRectangle(xOffset, yOffset, xOffset + width, yOffset + size.Height),

                                    serializeElement.Style.TitleColor.ForeColor, textAlignment);
            }
        }
    }

    /// <summary>
    /// Measures every row with its resolved font and returns the largest text width. For example,
    /// texts 40, 75 and 60 pixels wide give 75; a column without rows gives 0.
    /// </summary>
    private int GetColumnWidth(GdiGraphics graphics, SortedList<int, Row>
                                                         rowListForColumn)
    {
        int result = 0;
        foreach (Row row in rowListForColumn.Values)
        {
            GdiFont textFont = null;

            XmlFont fontToUse = serializeElement.Style.TextFont;
            if (row.Font != null)
            {
                fontToUse = row.Font;
            }

            GdiFont.FontWeight fontWeight = GdiFont.FontWeight.Normal;
            if (fontToUse.Font.Bold)
            {
                fontWeight = GdiFont.FontWeight.Bold;
            }

            if (row.IsLink)
            {
                textFont = new GdiFont(fontToUse.Font.Name, fontToUse.Font.Height,
                                       fontToUse.Font.Style | FontStyle.Underline, fontWeight);
            }
            else
            {
                textFont = new GdiFont(fontToUse.Font.Name, fontToUse.Font.Height,
                                       fontToUse.Font.Style, fontWeight);
            }


            graphics.Font = textFont;

            Size textSize = graphics.MeasureString(row.Text);

            result = System.Math.Max(result, textSize.Width);
            textFont.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Creates the surface from the window handle at the current Width and Height only when none
    /// exists.
    /// </summary>
    private void CheckGdiGraphics()
    {
        if (gdiGraphics == null)
        {
            gdiGraphics = new GdiGraphics(Graphics.FromHwnd(Handle), true,
                                          new Size(Width, Height));
        }
    }

    /// <summary>
    /// The surface was sized for the old dimensions, so it is discarded and a repaint is requested;
    /// the next paint or layout creates a fresh one.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        if (gdiGraphics != null)
        {
            gdiGraphics.Dispose();
            gdiGraphics = null;
        }

        Invalidate();
    }

    #endregion

    #region IToolEventHandler implementation

    /// <summary>
    /// SHOW_TOOLBAR raises ToolbarVisibleChanged with the button's checked state. PRINT hands the
    /// page to the main UI and marks the click handled, or leaves it unhandled when no main UI
    /// exists. Other keys are ignored.
    /// </summary>
    public void HandleToolClick(ToolClickEventArgs e)
    {
        switch (e.Tool.Key)
        {
            case "SHOW_TOOLBAR":
                if (ToolbarVisibleChanged != null)
                    ToolbarVisibleChanged(this,
                                          new ToolbarVisibleChangedEvent(this, (e.Tool as StateButtonTool).Checked,
                                                                         e.Tool));
                break;

            case "PRINT":
                if (MainUi.Instance != null)
                {
                    MainUi.Instance.PrintControl(this);
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }

                break;
        }
    }

    /// <summary>
    /// Before the page menu opens, the box is filled with the current page number and the toolbar
    /// item is checked and captioned to match its visibility (its click shows the toolbar when
    /// checked).
    /// </summary>
    public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
    {
        if (e.Tool.Key.Equals("PM_DZINDEXPAGE"))
        {
            ToolBase pageTool = null;
            if (MainUi.Instance.TryGetTool("TB_PAGE", out pageTool))
            {
                if (pageTool is TextBoxTool)
                {
                    (pageTool as TextBoxTool).Text = GetPageFrameParent().PageNumber;
                }
            }

            if (e.Tool.ToolbarsManager.Tools.Exists("SHOW_TOOLBAR"))
            {
                if ((e.Tool as PopupMenuTool).Tools.Exists("SHOW_TOOLBAR"))
                    ((e.Tool as PopupMenuTool).Tools["SHOW_TOOLBAR"] as StateButtonTool).Checked = GetPageFrameParent().ToolbarVisible;
                if (GetPageFrameParent().ToolbarVisible)
                    e.Tool.ToolbarsManager.Tools["SHOW_TOOLBAR"].SharedProps.Caption =
                        AppUtils.Translations["PAGE.Toolbar ausblenden"];
                else
                    e.Tool.ToolbarsManager.Tools["SHOW_TOOLBAR"].SharedProps.Caption =
                        AppUtils.Translations["PAGE.Toolbar anzeigen"];
            }
        }
    }

    /// <summary>
    /// When the page menu closes, the number typed into TB_PAGE becomes the frame's page and is
    /// added to the page flow. Any failure on the way is only logged.
    /// </summary>
    public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
    {
        try
        {
            if (e.Tool.Key.Equals("PM_DZINDEXPAGE") && e.Tool.ToolbarsManager.Tools.Exists("TB_PAGE"))
            {
                string   pageNumber = (e.Tool.ToolbarsManager.Tools["TB_PAGE"] as TextBoxTool).Text;
                GetPageFrameParent().PageNumber = pageNumber;
                GetPageFrameParent().AddPageNumberToPageFlow(pageNumber);
            }
        }
        catch (Exception exc)
        {
            AppUtils.Logger.Info(traceClassId + exc);
        }
    }

    /// <summary>
    /// This page does not react to tool value changes.
    /// </summary>
    public void HandleToolValueChanged(ToolEventArgs e)
    {
    }

    /// <summary>
    /// Answers the interface's IsDisposed from the control's own disposed state.
    /// </summary>
    bool IToolEventHandler.IsDisposed => base.IsDisposed;

    #endregion

    #region IStyleableControls implementation

    /// <summary>
    /// Only IndexPageStyle values are accepted; any other IStyle is ignored without error. An
    /// accepted style triggers a repaint.
    /// </summary>
    public new IStyle Style
    {
        get { return serializeElement.Style; }
        set
        {
            if (value is IndexPageStyle)
            {
                serializeElement.Style.Changed -= Style_Changed;
                serializeElement.Style.Changed += Style_Changed;
                serializeElement.Style         =  value as IndexPageStyle;
                Invalidate();
            }
        }
    }

    /// <summary>
    /// A style change only repaints; it does not recompute the layout or the control size.
    /// </summary>
    private void Style_Changed(object sender, EventArgs e)
    {
        Invalidate();
    }

    #endregion

    /// <summary>
    /// Fills columnWidths with the widest text of each column, keyed by ColumnIndex.
    /// </summary>
    private void CreateColumnWidths()
    {
        CheckGdiGraphics();

        columnWidths.Clear();
        foreach (int columnIndex in sortedColumnList.Keys)
        {
            SortedList<int, Row> rowSet = sortedColumnList[columnIndex];

            int width = GetColumnWidth(gdiGraphics, rowSet);
            columnWidths.Add(columnIndex, width);
        }
    }

    /// <summary>
    /// Lays out the columns in ColumnIndex order. Each column's rows start at the same top, and
    /// every cell in a column gets the column's full width so the backgrounds line up. For example,
    /// with left margin 10, column widths 80 and 50 and SpaceBetweenColumns 20, the cells span
    /// 10..90 and 110..160, and maxX is 160.
    /// </summary>
    private void CalculateAndSetControlSize()
    {
        CheckGdiGraphics();
        rowLocations.Clear();
        int columnYOffsetForRows = distanceFromTop +
            GetTitleHeight(gdiGraphics);

        // Vertical example: title height 20 puts columnYOffsetForRows at 30, and
        // SpaceBetweenTitleAndContent 5 starts the rows at 35.
        int  rowYOffset      = columnYOffsetForRows + serializeElement.Style.SpaceBetweenTitleAndContent;
        int  xOffset         = distanceFromLeft;
        int  height          = 0;
        maxX = 0;

        foreach (int columnIndex in sortedColumnList.Keys)
        {
            int                  maxWidth  = 0;
            SortedList<int, Row> rowSet    = sortedColumnList[columnIndex];
            int                  thisWidth = GetColumnWidth(gdiGraphics, rowSet);


            foreach (Row row in rowSet.Values)
            {
                GdiFont textFont = null;

                XmlFont fontToUse = serializeElement.Style.TextFont;
                if (row.Font != null)
                {
                    fontToUse = row.Font;
                }

                GdiFont.FontWeight fontWeight = GdiFont.FontWeight.Normal;
                if (fontToUse.Font.Bold)
                {
                    fontWeight = GdiFont.FontWeight.Bold;
                }

                if (row.IsLink)
                {
                    textFont = new GdiFont(fontToUse.Font.Name, fontToUse.Font.Height,
                                           fontToUse.Font.Style | FontStyle.Underline, fontWeight);
                }
                else
                {
                    textFont = new GdiFont(fontToUse.Font.Name, fontToUse.Font.Height,
                                           fontToUse.Font.Style, fontWeight);
                }

                gdiGraphics.Font = textFont;

                Size textSize = gdiGraphics.MeasureString(row.Text);
                maxWidth = System.Math.Max(maxWidth, textSize.Width);

                textFont.Dispose();

                RowElement rowElement = new RowElement();
                rowElement.row = row;
                rowElement.rectangle =
                    new GdiRectangle(xOffset, rowYOffset, xOffset + thisWidth, rowYOffset + textSize.Height);
                rowLocations.Add(rowElement);

                // Continuing the example, a 15-pixel row with SpaceBetweenRows 2 and SpaceAfter 0
                // occupies 35..50, the next row starts at 52, and the height becomes at least 52 +
                // 15 + 2 = 69.
                rowYOffset += textSize.Height + serializeElement.Style.SpaceBetweenRows + row.SpaceAfter;
                height = System.Math.Max(height, (rowYOffset + textSize.Height +
                    serializeElement.Style.SpaceBetweenRows + row.SpaceAfter));
                maxX = System.Math.Max(maxX, xOffset + thisWidth);
            }

            // The next column starts after this column's width plus the column spacing.
            xOffset += thisWidth + serializeElement.Style.SpaceBetweenColumns;

            rowYOffset = columnYOffsetForRows + serializeElement.Style.SpaceBetweenTitleAndContent;
        }

        // maxX and height are absolute coordinates, so the size already includes the left and top
        // margins.
        Size controlSize = new Size(maxX, height);

        // The page shown for missing permission is made 15 pixels wider than its cells.
        if (serializeElement.Title.Equals(
                AppUtils.Translations["PAGE.nicht permissionierte Indexseite"]))
        {
            controlSize.Width += 15;
        }

        // Size is set only when it changes, because each change runs OnSizeChanged, which discards
        // the surface and forces a repaint.
        if (!Size.Equals(controlSize))
        {
            Size = controlSize;
        }
    }

    /// <summary>
    /// Without permission, the failure page built by IsPermissioned is laid out and nothing is
    /// downloaded. Otherwise the page XML is fetched into the transfer directory and, depending on
    /// its root element, either loaded as the model or opened as a quote list. Any error produces
    /// the failure page. Every path ends by laying out and repainting.
    /// </summary>
    public void SetPageNumber(string pageNumber)
    {
        bool isPermissioned = IsPermissioned(pageNumber);

        if (!isPermissioned)
        {
            PageProcessingCompleted();
            return;
        }

        try
        {
            WebClient client = new WebClient();
            String    url;
            IWebProxy proxy;
            // The base URL and the proxy both come from the URL manager entry DZ_INDEXPAGES.
            MarketManager.Core.AppUtils.UrlManager.GetUrlAndProxy("DZ_INDEXPAGES", out url, out proxy);

            // The remote name is upper-cased while the local file keeps the given case: for page
            // "abc" the request is for "ABC.XML" and the file is stored as "abc.xml".
            string myName = (pageNumber + ".xml");
            myName = myName.ToUpper();

            string urlPath           = Path.Combine(url, myName);
            string transferDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.DzTransferDirectory);
            string indexPageFullName = Path.Combine(transferDirectory,
                                                    pageNumber + ".xml");
            // Rejects a page number whose combined local path resolves outside the transfer
            // directory, for example one containing ..\ segments. The exception is caught below
            // and produces the failure page.
            if (!IsInsideDirectory(transferDirectory, indexPageFullName))
                throw new ArgumentException("Invalid page number: " + pageNumber);
            AppUtils.Logger.Info("IndexPage: Try to call DZ Index page from URL: " + urlPath);
            client.Proxy = proxy;
            // WebClient.DownloadFile overwrites an existing local file of the same name.
            client.DownloadFile(urlPath, indexPageFullName);

            //testen ob es sich um eine quotelist handelt
            XmlTextReader reader = new XmlTextReader("file://" + indexPageFullName);
            // With no resolver, the reader does not fetch DTDs or external entities referenced by
            // the file.
            reader.XmlResolver = null;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(reader);
            reader.Close();

            // The root element name is compared case-insensitively with the model's type name to
            // tell an index page from other content.
            if (xmlDocument.DocumentElement.Name.ToUpper().Equals((typeof(IndexPageElement).Name).ToUpper()))
            {
                // The file is read a second time, this time by the XmlSerializer, into the page
                // model.
                XmlSerializer deserializer = new XmlSerializer(typeof(IndexPageElement));
                StreamReader  myReader     = new StreamReader(indexPageFullName);
                serializeElement = deserializer.Deserialize(myReader) as IndexPageElement;
                myReader.Close();
                MainUi.Instance.SetWindowTitle(this, serializeElement.Title);
            }
            //schauen ob es sich um eine gespeicherte Quote List handelt
            else if (xmlDocument.DocumentElement.Name.ToUpper().Equals(("ArrayOfQuoteTableElement").ToUpper()))
            {
                IPageFrameNavigation pageFrameNavigation = GetPageFrameParent();

                if (pageFrameNavigation != null && !pageFrameNavigation.IsDeserializing)
                    OpenQuotelist(pageNumber);
            }
        }
        catch (Exception exc)
        {
            AppUtils.Logger.Info(traceClassId + exc);
            CreateFailPage(serializeElement.Identification);
        }

        // Runs after both success and failure, so the layout always reflects the current model.
        PageProcessingCompleted();
    }

    /// <summary>
    /// Normalizes both paths and requires the full path to begin with the base directory plus a
    /// separator. The separator keeps a sibling such as transfer2 from matching transfer. An empty
    /// base means the current directory, and the comparison ignores case.
    /// </summary>
    private static bool IsInsideDirectory(string baseDirectory, string path)
    {
        string baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
        if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseFull += Path.DirectorySeparatorChar;

        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Order matters: sorting fills sortedColumnList, which the layout reads. The column widths are
    /// then recalculated once the control size is known.
    /// </summary>
    private void PageProcessingCompleted()
    {
        AppUtils.Logger.Info("IndexPage: DZ Index Page loaded");
        CreateSortedElementList();
        CalculateAndSetControlSize();
        //Seite neu anordnen nachdem die Fenstergröße ermittelt wurde
        CreateColumnWidths();
        Invalidate();
        AppUtils.Logger.Info("IndexPage: DZ Index Page built");
    }

    public void CopyPageDataToClipBoard()
    {
        try
        {
            // First pass: the widest text, in characters, of each column. Because width is a
            // running maximum, the last stored value is the column's maximum.
            Dictionary<int, int> maxElementSize = new Dictionary<int, int>();
            foreach (int columnIndex in sortedColumnList.Keys)
            {
                SortedList<int, Row> rowSet = sortedColumnList[columnIndex];
                int                  width  = 0;

                foreach (Row row in rowSet.Values)
                {
                    width = System.Math.Max(row.Text.Length, width);

                    if (!maxElementSize.ContainsKey(columnIndex))
                        maxElementSize.Add(columnIndex, width);
                    else
                        maxElementSize[columnIndex] = width;
                }
            }


            // Second pass: one StringBuilder per RowIndex, so cells with the same row index from
            // different columns end up on the same text line.
            Dictionary<int, StringBuilder> rowStrings =
                new Dictionary<int, StringBuilder>();
            foreach (int columnIndex in sortedColumnList.Keys)
            {
                SortedList<int, Row> rowSet = sortedColumnList[columnIndex];
                int                  left   = 0;
                if (columnIndex > 0)
                {
                    // The offset is the running sum of all earlier column widths, each plus two
                    // spaces. It also assumes column keys are consecutive from zero; a gap
                    // throws a KeyNotFoundException, which the catch reports as a copy failure.
                    for (int previous = 0; previous < columnIndex; previous++) left += maxElementSize[previous] + 2;
                }

                foreach (Row row in rowSet.Values)
                {
                    if (!rowStrings.ContainsKey(row.RowIndex))
                        rowStrings.Add(row.RowIndex, new StringBuilder());

                    // The builder is first extended to the needed length. The NUL characters that
                    // padding introduces are turned into spaces before the text is inserted at the
                    // column offset.
                    if (rowStrings[row.RowIndex].Length < left + row.Text.Length)
                    {
                        rowStrings[row.RowIndex].Length = left + row.Text.Length;
                        rowStrings[row.RowIndex].Replace('\0', ' ');
                    }

                    rowStrings[row.RowIndex].Insert(left, row.Text);
                }
            }

            // The clipboard text is the title, one blank line, then one line per row index.
            StringBuilder stringToCopy = new StringBuilder();
            stringToCopy.Append(serializeElement.Title);
            stringToCopy.AppendLine();
            stringToCopy.AppendLine();
            foreach (StringBuilder builder in rowStrings.Values)
            {
                stringToCopy.AppendLine(builder.ToString());
            }

            DataObject.CopyToClipBoard(stringToCopy.ToString(), true);
        }
        catch (Exception exc)
        {
            AppUtils.Logger.Info(traceClassId + exc);
            // Any failure is logged and reported in the status line instead of being thrown to the
            // caller.
            Status.WriteLine(StatusType.Info, AppUtils.Translations["PAGE.konnte nicht in die Zwischenablage kopiert werden"]);
        }
    }

    /// <summary>
    /// Empties the sorted data and the widths, so the next paint draws only the background.
    /// </summary>
    public void ClearPage()
    {
        sortedColumnList.Clear();
        columnWidths.Clear();
    }

    /// <summary>
    /// Returns an empty string when no model is present.
    /// </summary>
    public String Title => serializeElement != null ? serializeElement.Title : "";

    /// <summary>
    /// A right click opens the page menu, whose dropdown and closeup handlers above fill and read
    /// the page number box.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            MainUi.Instance.ShowPopupMenu("PM_DZINDEXPAGE", this);
        }
    }

    /// <summary>
    /// Shows the hand cursor over a cell marked IsLink, and the default cursor where no cell is
    /// under the mouse.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        RowElement row = ElementFromMousPosition(e.Location);
        if (row != null)
        {
            if (row.row.IsLink)
                Cursor = Cursors.Hand;
        }
        else
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// On a left click, index-page and galsato links navigate the frame and are added to its
    /// history and page flow, and quote-list links open a quote list. Empty links are ignored.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
        //bei Mouseclick mit links
        if (e.Button == MouseButtons.Left)
        {
            RowElement row = ElementFromMousPosition(e.Location);
            if (row != null)
            {
                //wenn es auf eine Zeile im Index geklickt wurde und eine Linkart hinterlegt ist:
                if (row.row.LinkType == Row.RowLinkType.DZIndexPage ||
                    row.row.LinkType == Row.RowLinkType.galsatoPage)
                {
                    if (row.row.Link.Length > 0)
                    {
                        GetPageFrameParent().PageNumber         = row.row.Link;
                        GetPageFrameParent().AddPageNumberToHistory(row.row.Link);
                        GetPageFrameParent().AddPageNumberToPageFlow(row.row.Link);
                    }
                }
                //wenn es sich um einen Quotelist-Link im Index handelt
                else if (row.row.LinkType == Row.RowLinkType.QuoteList)
                {
                    if (row.row.Link.Length > 0)
                    {
                        string link = row.row.Link;
                        OpenQuotelist(link);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks permission first; a denial leaves the failure model in place and nothing opens. The
    /// page file name is handed over only when the shown control accepts a data object.
    /// </summary>
    private void OpenQuotelist(string link)
    {
        bool isPermissioned = IsPermissioned(link);

        if (!isPermissioned) return;

        DataObject dataObj = new DataObject();

        Control control = MainUi.Instance.ShowControl(ControlType.QuoteList, dataObj);
        if (control is ISetDataObjectControl)
        {
            dataObj.SetData(typeof(WebFileName), new WebFileName(link));
            (control as ISetDataObjectControl).SetDataObject(dataObj);
        }
    }

    /// <summary>
    /// Returns false when there is no main UI, without building a failure page. The check is a
    /// single permission for index-page references and does not depend on the page; pageId only
    /// fills the failure message.
    /// </summary>
    private bool IsPermissioned(string pageId)
    {
        if (MainUi.Instance == null)
            return false;

        bool isPermissioned = DataContext.IsPermissioned(PermissionableFunction.DzIndexRefernenzVorhandensein);
        if (!isPermissioned)
        {
            string message = String.Format(Translator.Translation("PAGE.Indexseite kann nicht angezeigt werden da Permissionierung fehlt"), pageId);
            CreateFailPage(pageId, AppUtils.Translations["PAGE.nicht permissionierte Indexseite"], message);
        }

        return isPermissioned;
    }

    /// <summary>
    /// Returns the first cell, in layout order, whose rectangle contains the point, or null if none
    /// does. Mouse positions and cell rectangles share the control's client coordinates.
    /// </summary>
    private RowElement ElementFromMousPosition(Point mousePosition)
    {
        foreach (RowElement rowElement in rowLocations)
        {
            Rectangle rectToControl = new Rectangle(
                rowElement.rectangle.Location,
                rowElement.rectangle.Size);

            if (rectToControl.Contains(mousePosition))
            {
                return rowElement;
            }
        }
        return null;
    }


    /// <summary>
    /// Walks up the parent chain and returns the nearest ancestor implementing
    /// IPageFrameNavigation, or null if there is none.
    /// </summary>
    private IPageFrameNavigation GetPageFrameParent()
    {
        Control parentControl = this;

        while (parentControl.Parent != null)
        {
            if (parentControl.Parent is IPageFrameNavigation)
            {
                return parentControl.Parent as IPageFrameNavigation;
            }

            parentControl = parentControl.Parent;
        }


        return null;
    }

    #region printing implementation

    /// <summary>
    /// Creates an EMF+ metafile referenced to this control's device context, then paints the full
    /// page into it through PaintControl with isPrinting set, so no cell is clipped.
    /// </summary>
    private Metafile PrintToEmf()
    {
        Graphics      tmpGraph = CreateGraphics();
        MemoryStream  memStream = new MemoryStream();
        IntPtr        hdc       = tmpGraph.GetHdc();

        Metafile file = new Metafile(memStream, hdc,
                                     EmfType.EmfPlusOnly, "");
        tmpGraph.ReleaseHdc(hdc);
        tmpGraph.Dispose();

        using (GdiGraphics metafileGraphics = new GdiGraphics(file))
        {
            isPrinting = true;
            PaintControl(metafileGraphics);
            isPrinting = false;
        }

        memStream.Close();
        return file;
    }

    /// <summary>
    /// Lets GdiGraphics adjust the window creation parameters for a persistent device context,
    /// matching the surface that CheckGdiGraphics builds once per size from the window handle.
    /// </summary>
    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            GdiGraphics.ModifyCreateParamsForPersistentGdiDc(createParams);
            return createParams;
        }
    }

    #endregion

    #region IReportControl implementation

    /// <summary>
    /// Reports the page as a single metafile image placed at the bottom and fitted to the page.
    /// </summary>
    public IReportObject[] GetReportObjects()
    {
        List<IReportObject> result = new List<IReportObject>();
        result.Add(new ReportImage(PrintToEmf(), ReportControlInsertType.ToBottomFitToPage, false, false));

        return result.ToArray();
    }

    #endregion


    /// <summary>
    /// Designer components are released only on explicit disposal. The GDI surface is released on
    /// both paths, and its field is passed by reference to the helper.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            DisposeHelper.Dispose(ref gdiGraphics);

            base.Dispose(disposing);
            disposed = true;
        }
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        SuspendLayout();
        // 
        // IndexPage
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        MinimumSize         = new Size(1, 1);
        Name                = "IndexPage";
        Size                = new System.Drawing.Size(565, 423);
        ResumeLayout(false);
    }

    #endregion
}
