/*
 * Implements an editable text row of the quote list grid whose colors and font come from a default
 * appearance merged with per-row user settings. Setting DefaultAppearance or
 * UserAppearanceSettings rebuilds DisplayAppearance, and setting DisplayAppearance copies its back
 * color, fore color and font onto the row. Painting and deselection read displayAppearance, so one
 * of these setters must run before the row is painted. A double click opens TextRowEditor through
 * EditText, Delete on a selected row raises a delete request, and a left-button drag copies the
 * row. The row also serves as its own tooltip cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;
using MarketManager.Ui.Quotelist.Serialize;
using MarketManager.Ui.Interfaces;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Core;
using Raldator.Gdi;
using MarketManager.Ui.ColumnAndRowAppearance;

namespace MarketManager.Ui.Quotelist.Rows
{
    /// <summary>
    /// Text Row
    /// </summary>
    public class QuotelistTextRow : TextRow, IQuotelistRow, ITextRow, ITooltipCell, IToolTipSupported, ITextRowControl
    {
        /// <summary>
        /// Raised only by EditText after the user confirms the editor, so listeners see the text,
        /// appearance and height already updated.
        /// </summary>
        public delegate void PropertiesChangedHandler(QuotelistTextRow sender);
        public event PropertiesChangedHandler OnPropertiesChanged;

        public delegate void RowDeleteRequestedHandler(QuotelistTextRow sender);
        /// <summary>
        /// ruft die Löschmethode im Parent auf
        /// </summary>
        public event RowDeleteRequestedHandler OnRowDeleteRequested;

        /// <summary>
        /// Raised only when the row becomes selected; see OnIsSelectedChanged.
        /// </summary>
        public delegate void RowSelectionChangedHandler(QuotelistTextRow row);
        public event RowSelectionChangedHandler OnRowSelectionChanged;

        /// <summary>
        /// Theme-level appearance, combined with userAppearanceSettings to build displayAppearance.
        /// </summary>
        private ITableTextRowAppearance defaultAppearance;

        /// <summary>
        /// Erstellt ein neues QuotelistTextRow Objekt.
        /// </summary>
        public QuotelistTextRow()
            : this("", null)
        {
        }

        /// <summary>
        /// Erstellt ein neues QuotelistTextRow Objekt mit Text und Painter.
        /// </summary>
        /// <param name="text">Text der Zeile.</param>
        /// <param name="painter">Painter für den Rahmen.</param>
        public QuotelistTextRow(string text, PainterBase painter)
            : base(text)
        {
            // Sets word wrap, editability, selection and a bold Arial 9 font. That font is
            // replaced as soon as an appearance is assigned.
            Initialize();
            // With a null painter, as passed by the parameterless constructor, PaintBackground
            // draws no border.
            this.painter = painter;
        }

        /// <summary>
        /// Starts as an empty settings object so that a display appearance can be built before the
        /// user has changed anything.
        /// </summary>
        private ColumnAndRowAppearanceSettings userAppearanceSettings = new ColumnAndRowAppearanceSettings();

        private TextRowAppearance displayAppearance;

        #region public Properties

        /// <summary>
        /// Left-press position used for drag detection; Point.Empty means no drag is armed.
        /// </summary>
        private Point m_mouseLocation = Point.Empty;

        private PainterBase painter = null;

        /// <summary>
        /// Used only while the row is selected. If their setters are never called, both keep the
        /// default Color value.
        /// </summary>
        private Color selectedBackColor;
        private Color selectedForeColor;

        internal Color SelectedBackColor
        {
            set { selectedBackColor = value; }
        }
        internal Color SelectedForeColor
        {
            set { selectedForeColor = value; }
        }
        #endregion

        #region init

        /// <summary>
        /// Needs displayAppearance to be non-null; the DisplayAppearance setter calls it right
        /// after assigning one.
        /// </summary>
        private void InitRowSettings()
        {
            this.BackColor = displayAppearance.BackColor;
            this.ForeColor = displayAppearance.ForeColor;
            this.Font = displayAppearance.FontFromFontInfo();
        }

        private void Initialize()
        {
            this.WordWrap = true;
            this.ReadOnly = false;
            // Height follows the text only when the text actually wraps.
            this.AutoHeightMode = AutoHeightMode.WhenTextWraps;
            this.CanBeSelected = true;
            this.Font = new Font("Arial", 9, FontStyle.Bold);
        }

        #endregion init

        #region Initialize

        /// <summary>
        /// Copies a template row. The default appearance goes into the field first so that the
        /// UserAppearanceSettings setter builds DisplayAppearance from the template's default and
        /// not from this row's old one. The final PaintCell call only re-checks the tooltip.
        /// </summary>
        public void Initialize(QuotelistTextRow templateTextRow)
        {
            this.Text = templateTextRow.Text;
            this.Height = templateTextRow.Height;
            defaultAppearance = templateTextRow.DefaultAppearance;
            UserAppearanceSettings = templateTextRow.UserAppearanceSettings;
            PaintCell(null, Rectangle.Empty);
        }

        public void Initialize(TextRowElement textRowElement, Graphics g, ITableTextRowAppearance defaultAppearance)
        {
            // Serialisierte Werte aktualisieren, wenn sich die Defaultwerte geändert haben
            Text = textRowElement.RowText;
            // The fix appearance is only a starting point. It is replaced by the difference
            // computed against the element's stored colors and font.
            userAppearanceSettings = textRowElement.RowFixAppearance;
            userAppearanceSettings = TextRowEditor.GetUserAppearanceSettingsDiff(userAppearanceSettings,
                  textRowElement.ForeColor, textRowElement.BackColor,
                  new Font(textRowElement.FontName, textRowElement.FontSize, textRowElement.FontStyle));

            // Going through the setter rebuilds DisplayAppearance and applies its font, so the
            // measurement below uses the final font.
            DefaultAppearance = defaultAppearance;

            SizeF s = g.MeasureString(this.Text, this.Font);
            // Height is the larger of the fitted height and the measured text height plus 2. A
            // measured 14.7 gives 16, and a fitted height of 20 wins over it.
            this.Height = Math.Max(this.GetFittedHeight(this.AutoHeightMode), (int)s.Height + 2);
        }
        #endregion Initialize

        #region Methods

        /// <summary>
        /// Returns true only when the dialog closes with OK; the editor is disposed in both cases.
        /// </summary>
        public bool EditText()
        {
            bool res = false;
            TextRowEditor ed = new TextRowEditor(defaultAppearance);
            ed.RowText = this.Text;
            ed.UserAppearanceSettings = userAppearanceSettings;
            if (ThemeDialog.ShowConfigControl<TextRowEditor>(ed, AppUtils.Translations["QUOTELIST_Textzeile bearbeiten"]) == DialogResult.OK)
            {
                this.Text = ed.RowText;
                UserAppearanceSettings = ed.UserAppearanceSettings;
                // Height comes from the editor's minimum row height plus a 2-pixel margin, not
                // from the AutoHeightMode calculation.
                this.Height = ed.MinRowHeight + 2;
                if (this.OnPropertiesChanged != null)
                {
                    OnPropertiesChanged(this);
                }
                res = true;
            }
            ed.Dispose();
            ed = null;
            return res;
        }

        /// <summary>
        /// Writes either the selection colors or the display colors into the event's visual style,
        /// then returns the same args object for the base paint method to use.
        /// </summary>
        private GridPaintEventArgs InitCellColors(GridPaintEventArgs e)
        {
            if (IsSelected)
            {
                e.DisplayVisualStyle.BackColor = selectedBackColor;
                e.DisplayVisualStyle.ForeColor = selectedForeColor;
            }
            else
            {
                e.DisplayVisualStyle.BackColor = displayAppearance.BackColor;
                e.DisplayVisualStyle.ForeColor = displayAppearance.ForeColor;
            }
            return e;
        }

        #endregion

        #region Virtutal Functions

        #region IDisposable Member

        /// <summary>
        /// Resets and detaches the tooltip, and drops the painter so the row no longer draws its
        /// border.
        /// </summary>
        public void ClearBeforeRemove()
        {
            if (toolTipParent != null)
            {
                toolTipParent.ResetCell();
                toolTipParent = null;
            }
            this.painter = null;
        }

        #endregion

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                m_mouseLocation = e.Location;
            }
            else
            {
                m_mouseLocation = Point.Empty;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_mouseLocation != Point.Empty)
            {
                if (Control.MouseButtons == MouseButtons.Left)
                {
                    // Both the X and the Y offset must exceed 3 pixels before a drag starts.
                    if (Math.Abs(m_mouseLocation.X - e.X) > 3 && Math.Abs(m_mouseLocation.Y - e.Y) > 3)
                    {
                        DataObject data = new DataObject();
                        List<Xceed.Grid.Row> rowList = new List<Xceed.Grid.Row>();
                        rowList.Add(this);
                        // Unlike the spacer row, the data is a one-element list of Row stored
                        // under that list type, so drop targets use different formats for the two
                        // row kinds.
                        data.SetData(typeof(List<Xceed.Grid.Row>), rowList);

                        this.DoDragDrop(data, DragDropEffects.Copy);
                    }
                }
            }
        }

        /// <summary>
        /// Auslösen der Event wenn das Element selektiert wird
        /// </summary>
        /// <param name="e">Eine EventArgs Instanz, die den Event enthält.</param>
        protected override void PaintSelectedState(GridPaintEventArgs e)
        {
            base.PaintSelectedState(InitCellColors(e));
        }

        protected override void PaintBackground(GridPaintEventArgs e)
        {
            base.PaintBackground(InitCellColors(e));
            if (null != painter)
            {
                using (GdiGraphics g = new GdiGraphics(e.Graphics, false))
                {
                    // The border starts one pixel above the row and is one pixel wider and taller
                    // than it, so the borders of neighboring rows overlap instead of doubling.
                    painter.DrawRectangle(g, new Rectangle(new Point(e.ClientPosition.X, e.ClientPosition.Y - 1), new Size(e.DisplayRectangle.Width + 1, e.DisplayRectangle.Height + 1)), PainterColors.BorderSelectedColor);
                }
            }

        }

        /// <summary>
        /// After the mouse double-click, opens the text row editor.
        /// </summary>
        /// <param name="e">Event-arguments.</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Read-only rows are not edited; Initialize leaves new rows editable.
            if (!this.ReadOnly)
            {
                EditText();
            }
        }


        /// <summary>
        /// Auslösen der Event wenn delete gedrückt wurde
        /// </summary>
        /// <param name="e">Event Argumente</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Delete raises the request only if the row is selected and a subscriber is present.
            if (e.KeyCode == Keys.Delete)
                if (this.IsSelected)
                    if (this.OnRowDeleteRequested != null)
                    {
                        this.OnRowDeleteRequested(this);
                    }
        }

        /// <summary>
        /// Auslösen des OnChange Event
        /// </summary>
        /// <param name="e">Eine EventArgs Instanz, die den Event enthält.</param>
        protected override void OnIsSelectedChanged(EventArgs e)
        {
            base.OnIsSelectedChanged(e);
            // When the row is deselected, or selected with no listener, its colors go back to the
            // display appearance.
            if (this.IsSelected && this.OnRowSelectionChanged != null)
            {
                this.OnRowSelectionChanged(this);
            }
            else
            {
                BackColor = displayAppearance.BackColor;
                ForeColor = displayAppearance.ForeColor;;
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
        #region Tooltip

        /// <summary>
        /// The tooltip always shows the whole row text, wherever the point is.
        /// </summary>
        public string GetCellText(Point e)
        {
            return Text;
        }

        public Size GetFittedSize(GdiGraphics graphics)
        {
            // The font is removed from graphics before the using block disposes the GdiFont; the
            // brush and pen stay set.
            using (GdiFont f = new GdiFont(this.Font))
            {
                graphics.Font = f;
                graphics.Brush = new GdiSolidBrush(this.BackColor);
                graphics.Pen = new GdiPen(GdiPen.PenStyle.Solid, 1, this.ForeColor);
                Size size = graphics.MeasureString(this.Text);
                graphics.Font = null;
                return size;
            }
        }

        /// <summary>
        /// X is relative to the grid control's parent. When that parent is a QuotePanel scrolled so
        /// that the row's top is hidden, Y is pinned just under the header: a parent Y of -120, a
        /// row Y of 80 and a header height of 25 give 120 &gt;= 80, so Y becomes 145.
        /// </summary>
        public Point Location
        {
            get
            {
                Point returnPt = new Point(Bounds.Location.X - ((Control)this.ParentGrid.GridControl).Parent.Location.X, Bounds.Location.Y);
                if (((Control)this.ParentGrid.GridControl).Parent is QuotePanel && -1 * ((Control)this.ParentGrid.GridControl).Parent.Location.Y >= Bounds.Location.Y)
                {
                    returnPt.Y = -1 * ((Control)this.ParentGrid.GridControl).Parent.Location.Y + (((Control)this.ParentGrid.GridControl).Parent as QuotePanel).GetHeaderPanel().Height;
                }
                return returnPt;
            }
        }



        public int Width
        {
            get { return Bounds.Width; }
        }

        /// <summary>
        /// Always true, so every text row can show a tooltip.
        /// </summary>
        public bool IsToolTipSupported
        {
            get { return true; }
        }

        private CellToolTip toolTipParent = null;

        public CellToolTip ParentToolTip
        {
            get
            {
                return toolTipParent;
            }
            set
            {
                this.toolTipParent = value;
            }
        }

        /// <summary>
        /// Both parameters are unused; the call only lets an attached tooltip decide whether to
        /// show itself.
        /// </summary>
        public void PaintCell(GdiGraphics graphics, Rectangle rect)
        {
            if (toolTipParent != null)
            {
                toolTipParent.CheckAndShowToolTip();
            }
        }

        /// <summary>
        /// Setting it rebuilds DisplayAppearance from the current default appearance, which in turn
        /// reapplies the colors and font.
        /// </summary>
        public ColumnAndRowAppearanceSettings UserAppearanceSettings
        {
            get
            {
                return userAppearanceSettings;
            }
            set
            {
                userAppearanceSettings = value;
                DisplayAppearance = new TextRowAppearance(defaultAppearance, userAppearanceSettings);
            }
        }

        public ITableTextRowAppearance DefaultAppearance
        {
            get
            {
                return defaultAppearance;
            }
            set
            {
                defaultAppearance = value;
                DisplayAppearance = new TextRowAppearance(defaultAppearance, userAppearanceSettings);
            }
        }

        public TextRowAppearance DisplayAppearance
        {
            get
            {
                return displayAppearance;
            }
            set
            {
                this.displayAppearance = value;
                this.InitRowSettings();
            }
        }

        /// <summary>
        /// If the theme supports the old style, the current display values are serialized;
        /// otherwise the fixed old values from TextRowEditor are used.
        /// </summary>
        public Color GetSerializeOldBackColor(bool activeThemeSupportsOldStyle)
        {
            return activeThemeSupportsOldStyle ? displayAppearance.BackColor : TextRowEditor.OldBackColor;
        }

        public Color GetSerializeOldForeColor(bool activeThemeSupportsOldStyle)
        {
            return activeThemeSupportsOldStyle ? displayAppearance.ForeColor : TextRowEditor.OldForeColor;
        }

        public Font GetSerializeOldFont(bool activeThemeSupportsOldStyle)
        {
            return TextRowAppearance.FontFromFontInfo (activeThemeSupportsOldStyle ? DisplayAppearance.FontInfo : TextRowEditor.OldFontInfo);
        }
        #endregion Tooltip
    }
}
