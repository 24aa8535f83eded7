/*
 * A grid that shows a tooltip for cells whose text does not fit, but only in the columns
 * registered in toolTippedColumns. When a column is registered, the grid's built-in cell tip is
 * hidden for it. On mouse entry into such a cell, the cell text is measured in the tooltip font,
 * and if it is wider or taller than the cell the tooltip is shown at the cell's top-left corner in
 * screen coordinates. Leaving any element clears the tooltip and hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;

namespace MarketManager.Ui.Look.Controls
{
    public partial class ThemeGrid : UltraGrid, IToolTipManaged
    {
        private UltraToolTipManager tooltipManager;

        /// <summary>
        /// Membership in this set decides which cells get the overflow tooltip. Being a set, it
        /// drops duplicates.
        /// </summary>
        private HashSet<UltraGridColumn> toolTippedColumns = new HashSet<UltraGridColumn>();

        public ThemeGrid()
        {
            tooltipManager = new UltraToolTipManager(Container);
            tooltipManager.DisplayStyle = ToolTipDisplayStyle.Standard;
            tooltipManager.AutoPopDelay = 0;
            tooltipManager.InitialDelay = 0;
        }

        #region ToolTip managing

        /// <summary>
        /// Sets columns on which tooltip functionality should be enabled
        /// </summary>
        /// <param name="columns"></param>
        public void SetToolTippedColumns(params UltraGridColumn[] columns)
        {
            // The cast sends the call to the IEnumerable<UltraGridColumn> overload. Without it,
            // the array would match this params method itself and the call would recurse. A null
            // array clears the set, and an empty one replaces it with an empty set.
            SetToolTippedColumns((IEnumerable<UltraGridColumn>)columns);
        }

        /// <summary>
        /// Sets columns on which toolip functionality should be enabled
        /// </summary>
        /// <param name="columns"></param>
        public void SetToolTippedColumns(IEnumerable<UltraGridColumn> columns)
        {
            if (columns == null)
            {
                toolTippedColumns.Clear();
            }
            else
            {
                // Replaces the whole set rather than adding to it. Columns dropped this way keep
                // TipStyleCell set to Hide.
                toolTippedColumns = new HashSet<UltraGridColumn>(columns);
                foreach (UltraGridColumn column in toolTippedColumns)
                    column.TipStyleCell = TipStyle.Hide;
            }
        }

        /// <summary>
        /// Sets columns on which tooltip functionality should be enabled
        /// </summary>
        /// <param name="columns"></param>
        public void SetToolTippedColumns(IEnumerable columns)
        {
            if (columns == null)
            {
                toolTippedColumns.Clear();
            }
            else
            {
                UltraGridColumn column;
                // Unlike the generic overload, this one adds to the existing set. Items that are
                // not UltraGridColumn become null and are skipped by AddToolTippedColumn.
                foreach (object obj in columns)
                {
                    column = obj as UltraGridColumn;
                    AddToolTippedColumn(column);
                    column = null;
                }
            }
        }

        public void AddToolTippedColumn(UltraGridColumn column)
        {
            if (column != null)
            {
                toolTippedColumns.Add(column);
                column.TipStyleCell = TipStyle.Hide;
            }
        }

        public void RemoveToolTippedColumns(UltraGridColumn column)
        {
            // Removing a column leaves its TipStyleCell at Hide.
            if (column != null)
                toolTippedColumns.Remove(column);
        }

        private void HandleIncompleteCellToolTip(CellUIElement cellUIElement)
        {
            // check if text is going to fit in Cell - if not show tooltip
            FontInfo fi = AppearanceUtil.GetFontInfo(tooltipManager.Appearance.FontData);
            Font f = AppearanceUtil.GetFont(fi);

            UltraToolTipInfo newToolTipInfo = new UltraToolTipInfo();
            // The text is read from the enclosing CellUIElement's cell, so it matches what the
            // cell displays.
            newToolTipInfo.ToolTipText = ((CellUIElement)((CellUIElementBase)cellUIElement).GetAncestor(typeof(CellUIElement))).Cell.Text;

            using (Graphics sender = Graphics.FromHwnd(Handle))
            {
                SizeF tooltipSize = sender.MeasureString(newToolTipInfo.ToolTipText, f);
                // The tooltip appears if the text overflows in either direction. For example, text
                // measuring 120x15 in a 100x20 cell is too wide, so it is shown.
                if (tooltipSize.Width > ((CellUIElementBase)cellUIElement).Cell.Width || tooltipSize.Height > ((CellUIElementBase)cellUIElement).Cell.Height)
                {
                    Point newToolTipPoint = cellUIElement.Control.PointToScreen(((UIElement)cellUIElement).Rect.Location);
                    tooltipManager.SetUltraToolTip(this, newToolTipInfo);
                    tooltipManager.ShowToolTip(this, newToolTipPoint);
                }
            }
        }
        #endregion ToolTip managing

        #region Event handlers
        protected override void OnMouseEnterElement(UIElementEventArgs e)
        {
            base.OnMouseEnterElement(e);
            CellUIElement cellUIElement = e.Element as CellUIElement;
            // Only cell elements in registered columns are checked; other elements, such as
            // headers, are ignored.
            if (cellUIElement != null && toolTippedColumns.Contains(cellUIElement.Column))
            {
                HandleIncompleteCellToolTip(cellUIElement);
            }
        }

        protected override void OnMouseLeaveElement(UIElementEventArgs e)
        {
            base.OnMouseLeaveElement(e);
            // The tooltip info is reset to empty before hiding, so stale cell text is not shown
            // again.
            tooltipManager.SetUltraToolTip(this, new UltraToolTipInfo());
            // here we need to hide existing tooltip
            tooltipManager.HideToolTip();
        }

        #endregion Event handlers

        #region Properties

        public UltraToolTipManager Manager
        {
            get { return tooltipManager; }
        }

        #endregion

        #region IDisposable interface
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion // IDisposable interface
    }
}
