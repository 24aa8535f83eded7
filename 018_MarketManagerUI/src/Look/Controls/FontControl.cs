/*
 * Shows a font setting as a sample of its display text drawn in that font, inside a one-pixel
 * border. Double-clicking opens a font selector on a local copy of the value, and only an accepted
 * choice goes back through the FontInfo setter. That setter raises FontInfoChanged and repaints.
 */
using System.Windows.Forms;
using Raldator.Gdi;
using System.Drawing;
using Raldator.Util;

namespace MarketManager.Ui.Look.Controls
{
    public class FontControl : Control
    {
        public event EventDelegate<FontControl, FontInfo> FontInfoChanged;

        void OnFontInfoChanged()
        {
            if (FontInfoChanged != null)
                FontInfoChanged(this, fontInfo);
        }

        Color borderColor = Color.Black;
        FontInfo fontInfo = FontInfo.Empty;
        bool monospacedOnly = false;

        public Color BorderColor { 
            get { return borderColor; }
            set {
                if (value != borderColor)
                {
                    borderColor = value;
                    Invalidate();
                }
            }
        }

        public FontInfo FontInfo
        {
            get { return fontInfo; }
            set
            {
                // Assigning the same value does nothing, so the event fires and the control
                // repaints only on a real change.
                if (value != fontInfo)
                {
                    fontInfo = value;
                    OnFontInfoChanged();
                    Invalidate();
                }
            }
        }

        public bool MonospacedOnly
        {
            get { return monospacedOnly;  }
            // No Invalidate here, because this flag is only passed to the selector dialog and does
            // not affect painting.
            set { monospacedOnly = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = ClientRectangle;
            string text = fontInfo.GetDisplayText(); 

            using (GdiGraphics gr = new GdiGraphics(e.Graphics, false))
            {
                if (fontInfo.IsEmpty())
                {
                    // An empty value fills the client area instead of drawing text.
                    gr.FillRectangle(ClientRectangle);
                }
                else
                {
                    using (GdiFont font = new GdiFont(AppearanceUtil.GetFont(fontInfo)))
                    {
                        gr.Font = font;

                        // Text wider than 90% of the width is near-aligned rather than centered.
                        // For example, at width 200, text measuring 185 exceeds 180.
                        if (gr.MeasureString(text).Width>rect.Width*0.9f)
                            gr.DrawString(text, rect,ForeColor,new TextOptions(TextAlignment.NearCenter,true,true));
                        else
                            gr.DrawString(text, rect,ForeColor,new TextOptions(TextAlignment.CenterCenter,true,false));
                    }
                }
            }

            // DrawRectangle covers width+1 pixels, so shrinking keeps the right and bottom edges
            // visible. A 100x20 area gets a border from 0 to 99. The guard stops a zero size from
            // going negative.
            if (rect.Width>0)
                rect.Width -= 1;
            if (rect.Height>0)
                rect.Height -= 1;
            using (Pen pen = new Pen(borderColor))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // The dialog edits a local, so the field changes only when ShowDialog returns true.
            FontInfo tmpInfo = fontInfo;
            if (FontSelector.ShowDialog(monospacedOnly,ref tmpInfo))
                FontInfo=tmpInfo;
        }
    }
}
