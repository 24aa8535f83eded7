/*
 * List view that draws a divider line under the item just before MarkerIndex, separating the first
 * MarkerIndex items from the rest. The line is painted after the base paint, and only once
 * ConfigAppearance has supplied a painter. Setting the appearance again disposes the previous
 * painter and replaces it.
 */
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
    public class ListControl : UltraListView
    {
        private const int BorderWidth = 2;
        private int markerIndex;
        private ConfigPainter configPainter;

        /// <summary>
        /// Defaults to a marker after the third item.
        /// </summary>
        public ListControl()
            : this(3)
        {
        }

        private bool markerVisible = true;
        private System.ComponentModel.IContainer components = null;

        public ListControl(int markerIndex)
        {
            this.markerIndex = markerIndex;
            // Shows item tips.
            ItemSettings.TipStyle = Infragistics.Win.UltraWinListView.ItemTipStyle.Show;
        }

        public int MarkerIndex
        {
            get { return markerIndex; }
        }

        public bool MarkerVisible
        {
            get { return markerVisible; }
            set { markerVisible = value; }
        }
        
        /// <summary>
        /// Setting disposes any old painter, builds a new one from the appearance and repaints, so
        /// the line uses it at once.
        /// </summary>
        public IConfigAppearance ConfigAppearance
        {
            get { return configPainter.Appearance; }
            set
            {
                if(configPainter != null)
                {
                    configPainter.Dispose();
                }
                configPainter = new ConfigPainter(value);
                Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs eventArgs)
        {
            base.OnPaint(eventArgs);
            // Example: with MarkerIndex 3 the line needs at least four items and sits under
            // Items[2], the third item; with exactly three items nothing is drawn.
            if (markerVisible && Items.Count > markerIndex)
            {
                UltraListViewItemUIElement element = Items[markerIndex-1].UIElement;

                // No line is drawn for an item without a UI element.
                if (element != null)
                {
                    // The line runs along the item's bottom edge, from right to left, across its
                    // full width.
                    Point pointEnd = new Point(element.Rect.Right, element.Rect.Bottom);
                    Point pointStart = new Point(element.Rect.Left, element.Rect.Bottom);

                    if(configPainter != null)
                    {
                        using (GdiGraphics graphics = new GdiGraphics(eventArgs.Graphics, false))
                        {
                            configPainter.DrawLine(graphics, pointEnd, pointStart, PainterColors.ConfigListDividerLine);
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The painter is disposed whether or not disposing is true.
            if (configPainter != null)
            {
                configPainter.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
