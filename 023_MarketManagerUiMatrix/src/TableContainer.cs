using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// The control that self-drawn tables (TableManager, TableGrid) paint on. It holds the
    /// buffered GdiGraphics of the control, hands the paint requests of its tables to them with
    /// that surface, and repaints them from OnPaint. The cell tooltip of its tables lives here.
    /// </summary>
    public class TableContainer : UserControl, ITooltipTableContainer
    {
        private GdiGraphicsObject gdiGraphicsObject;
        private CellToolTip cellToolTip;
        private IAppearance appearance;
        private readonly List<TableManager> tables = new List<TableManager>();

        /// <summary>True while a designer hosts the control.</summary>
        public static bool IsInDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        public TableContainer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            gdiGraphicsObject = new GdiGraphicsObject(this, false);
            cellToolTip = new CellToolTip(this);
        }

        #region props

        internal GdiGraphics GdiGraphics
        {
            get { return gdiGraphicsObject.GdiGraphics; }
        }

        /// <summary>The area the tables may take: the client area.</summary>
        public Size AvailableSize
        {
            get { return ClientSize; }
        }

        public CellToolTip CellToolTip
        {
            get { return cellToolTip; }
        }

        /// <summary>The size a cell's content needs on this control's surface (for its tooltip).</summary>
        public Size GetFittedSize(ITooltipCell cell)
        {
            return cell.GetFittedSize(GdiGraphics);
        }

        /// <summary>
        /// With one paint control the surface is given up when it has not been used for a while
        /// (see GdiGraphicsObject), and each table paints its background on every full paint.
        /// </summary>
        public bool OnlyOnePaintControl
        {
            get { return gdiGraphicsObject.OnlyOnePaintControl; }
            set { gdiGraphicsObject.OnlyOnePaintControl = value; }
        }

        public IAppearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value;
                Invalidate();
            }
        }

        protected List<TableManager> Tables
        {
            get { return tables; }
        }

        #endregion props

        #region tables

        public void AddTable(TableManager table)
        {
            if (!tables.Contains(table))
            {
                tables.Add(table);
                table.ParentContainer = this;
            }
        }

        public void RemoveTable(TableManager table)
        {
            if (tables.Remove(table))
            {
                table.ParentContainer = null;
            }
        }

        public void Refresh(TableManager table)
        {
            if (CanPaint)
            {
                table.Refresh(GdiGraphics);
            }
        }

        public void PaintTable(TableGrid table, Rectangle rect)
        {
            if (CanPaint)
            {
                table.PaintWholeControl(GdiGraphics, rect);
            }
        }

        public void PaintCell(TableGrid table, MatrixCell cell)
        {
            if (CanPaint)
            {
                table.PaintCell(GdiGraphics, cell);
            }
        }

        public void PaintCells(TableGrid table, List<MatrixCell> cells)
        {
            if (CanPaint)
            {
                table.PaintCells(GdiGraphics, cells);
            }
        }

        internal void PaintCellsInternal(TableGrid table, List<MatrixCell> cells)
        {
            if (CanPaint)
            {
                table.PaintCellsInternal(GdiGraphics, cells);
            }
        }

        public Size GetFittedSize(TableGrid table, MatrixCell cell)
        {
            return cell.GetFittedSize(GdiGraphics);
        }

        public Size GetFittedSize(TableGrid table, MatrixCell cell, string text)
        {
            return table.GetFittedSize(GdiGraphics, cell, text);
        }

        /// <summary>A surface exists only for a created, visible control of some size.</summary>
        private bool CanPaint
        {
            get { return IsHandleCreated && !IsDisposed && Visible && Width > 0 && Height > 0; }
        }

        #endregion tables

        #region paint

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!CanPaint) return;
            foreach (TableManager table in tables.ToArray())
            {
                if (table.Visible)
                {
                    table.Refresh(GdiGraphics);
                }
            }
        }

        /// <summary>Left empty: the tables paint their whole area, clearing it would flicker.</summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>The surface has the control's size, so a new size takes a new surface.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            gdiGraphicsObject.DisposeGraphics();
            base.OnSizeChanged(e);
        }

        #endregion paint

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (TableManager table in tables.ToArray())
                {
                    RemoveTable(table);
                }
                if (cellToolTip != null)
                {
                    cellToolTip.Dispose();
                    cellToolTip = null;
                }
                if (gdiGraphicsObject != null)
                {
                    gdiGraphicsObject.Dispose();
                    gdiGraphicsObject = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
