// Stand-in for the layout settings of Infragistics.Win.UltraWinGrid: UltraGridLayout (the
// DisplayLayout of a grid), UltraGridOverride and the group-by box. The view reads the settings
// it can show (column headers, row selectors, fit, read-only, colours).
using System.Drawing;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private readonly BandsCollection bands;

        internal UltraGridLayout(UltraGridBase grid)
        {
            Grid = grid;
            bands = new BandsCollection(this);
        }

        public UltraGridBase Grid { get; private set; }

        public BandsCollection Bands
        {
            get { return bands; }
        }

        /// <summary>Where the designer code puts the bands it made.</summary>
        public BandsCollection BandsSerializer
        {
            get { return bands; }
        }

        public ViewStyle ViewStyle { get; set; }

        /// <summary>An element covering the grid (it builds the elements of a cell or header only at a point asked for).</summary>
        public UIElement UIElement
        {
            // Every read builds a new element sized to the grid's client area, so two reads never
            // give the same object. Infragistics keeps one persistent element tree for the grid.
            get
            {
                GridElement element = new GridElement(Grid);
                element.Rect = Grid.ClientRectangle;
                return element;
            }
        }

        private sealed class GridElement : UIElement
        {
            private readonly UltraGridBase grid;

            public GridElement(UltraGridBase grid)
                : base(null)
            {
                this.grid = grid;
            }

            public override System.Windows.Forms.Control Control
            {
                get { return grid; }
            }

            /// <summary>
            /// The element of the cell under the point (its context is the cell); on a column's
            /// header the text of the header's element (its context is the column's header).
            /// </summary>
            internal override UIElement HitTest(System.Drawing.Point point)
            {
                // The cell element returned here has no child elements, whereas in Infragistics a
                // cell element holds editor and text elements beneath it. A header hit yields a
                // fresh header element whose only child is its text element.
                UltraGridCell cell = grid.CellFromPoint(point);
                if (cell == null)
                {
                    UltraGridColumn column = grid.HeaderFromPoint(point);
                    if (column == null)
                    {
                        return null;
                    }
                    HeaderUIElement header = new HeaderUIElement(this) { Tag = column.Header };
                    TextUIElement text = new TextUIElement(header) { Text = column.Header.Caption };
                    header.ChildElements.Add(text);
                    return text;
                }
                CellUIElement element = new CellUIElement(this) { Cell = cell, Column = cell.Column };
                element.Tag = cell;
                return element;
            }
        }

        /// <summary>The rows of the grid.</summary>
        public RowsCollection Rows
        {
            get { return Grid.Rows; }
        }

        public UltraGridOverride Override { get; set; } = new UltraGridOverride();

        public GroupByBox GroupByBox { get; set; } = new GroupByBox();

        public Appearance Appearance { get; set; } = new Appearance();

        public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();

        /// <summary>
        /// These settings are only stored and their setters never call RefreshView. In
        /// Infragistics, changing a layout setting updates the grid's display.
        /// </summary>
        public UIElementBorderStyle BorderStyle { get; set; }

        public ScrollBounds ScrollBounds { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public int MaxColScrollRegions { get; set; }

        public DefaultableBoolean CaptionVisible { get; set; }

        public ViewStyleBand ViewStyleBand { get; set; }

        public AutoFitStyle AutoFitStyle { get; set; }

        public TabNavigation TabNavigation { get; set; }

        public Image SortIndicatorAscendingImage { get; set; }

        public Image SortIndicatorDescendingImage { get; set; }
    }

    public class UltraGridOverride
    {
        public CellClickAction CellClickAction { get; set; }

        public HeaderClickAction HeaderClickAction { get; set; }

        public HeaderStyle HeaderStyle { get; set; }

        public int CellPadding { get; set; }

        public DefaultableBoolean RowSelectors { get; set; }

        public UIElementBorderStyle BorderStyleCell { get; set; }

        public UIElementBorderStyle BorderStyleRow { get; set; }

        public SelectType SelectTypeRow { get; set; }

        public SelectType SelectTypeCol { get; set; }

        public SelectType SelectTypeCell { get; set; }

        public AllowAddNew AllowAddNew { get; set; }

        public DefaultableBoolean AllowDelete { get; set; }

        public DefaultableBoolean AllowUpdate { get; set; }

        public DefaultableBoolean AllowRowFiltering { get; set; }

        public AllowColMoving AllowColMoving { get; set; }

        public AllowColSwapping AllowColSwapping { get; set; }

        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public DefaultableBoolean AllowGroupBy { get; set; }

        public RowFilterAction RowFilterAction { get; set; }

        public RowFilterMode RowFilterMode { get; set; }

        public RowSizing RowSizing { get; set; }

        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }

        public AllowRowSummaries AllowRowSummaries { get; set; }

        public Appearance ActiveRowCellAppearance { get; set; } = new Appearance();

        public Appearance HeaderAppearance { get; set; } = new Appearance();

        public Appearance HotTrackHeaderAppearance { get; set; } = new Appearance();

        public Appearance RowAppearance { get; set; } = new Appearance();

        public Appearance RowAlternateAppearance { get; set; } = new Appearance();

        public Appearance RowSelectorAppearance { get; set; } = new Appearance();

        public Appearance HotTrackRowSelectorAppearance { get; set; } = new Appearance();

        public Appearance CellAppearance { get; set; } = new Appearance();

        public Appearance ActiveRowAppearance { get; set; } = new Appearance();

        public Appearance ActiveCellAppearance { get; set; } = new Appearance();

        public Appearance SelectedRowAppearance { get; set; } = new Appearance();

        public Appearance SelectedCellAppearance { get; set; } = new Appearance();

        public Appearance GroupByRowAppearance { get; set; } = new Appearance();

        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();

        public Appearance CardAreaAppearance { get; set; } = new Appearance();
    }

    public class GroupByBox
    {
        public UIElementBorderStyle BorderStyle { get; set; }

        public bool Hidden { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance PromptAppearance { get; set; } = new Appearance();

        public Appearance BandLabelAppearance { get; set; } = new Appearance();
    }
}
