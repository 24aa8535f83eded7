/*
 * Edits a line-width setting. It shows the caption above a horizontal bar whose thickness equals
 * the current integer value. Clicking opens LineWidthSelector, and a confirmed choice is written
 * back, reported and repainted.
 */
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;

namespace MarketManager.Ui.Look.Controls
{
    internal class LineWidthEditor : IntegerValueEditor
    {
        Color lineColor;

        Rectangle textRectangle = Rectangle.Empty;
        Rectangle valueRectangle = Rectangle.Empty;


        public LineWidthEditor(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.IntegerValue value)
            : base(controlPainter, valuePainter, value)
        {
            // The bar colour is taken once, at construction, from the painter's default
            // foreground, and the same colour is passed to the selection dialog.
            lineColor = this.valuePainter.GetForeground(PainterColors.Default);
        }


        protected override void CreateRectangles()
        {
            Rectangle rect = ClientRectangle;
            int displayNameHeight = rect.Height / 2;
            textRectangle = new Rectangle(rect.X, rect.Y, rect.Width, displayNameHeight);

            // The bar area is the lower half minus 2 pixels. For a 100x40 client: caption height
            // 20, bar area height 40 - 20 - 2 = 18, and valueRectangle is (5, 20, 90, 18).
            int widthHeight = rect.Height - displayNameHeight - 2;

            int size = 5;
            valueRectangle = new Rectangle(rect.X + size, rect.Y + textRectangle.Height, rect.Width - size * 2, widthHeight);

            rectangles = new Rectangle[] { rect };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (GdiGraphics gdiGraphics = new GdiGraphics(e.Graphics, false))
            {
                valuePainter.FillRectangle(gdiGraphics, ClientRectangle, PainterColors.Default);
                valuePainter.PaintDefault(gdiGraphics, displayName, default(MarketManager.Data.Fields.Field.DataQuality), textRectangle, 0, 0, TextOptions.CenterCenter, new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default));
            }

            using (Brush brush = new SolidBrush(lineColor))
            {
                int lineWidth = value.Integer;

                // Centres the bar vertically. A width of 4 in an 18-pixel area gives offset (18 -
                // 4) / 2 = 7. A width above 18 gives a negative offset, so the bar spreads past
                // the area on both sides.
                int topOffset = (valueRectangle.Height - lineWidth) / 2;
                Rectangle previewRect = new Rectangle(valueRectangle.X, valueRectangle.Y + topOffset, valueRectangle.Width, lineWidth);
                e.Graphics.FillRectangle(brush, previewRect);
            }

            using (GdiGraphics gdiGraphics = new GdiGraphics(e.Graphics, false))
            {
                PaintSelection(gdiGraphics);
                PaintBorder(gdiGraphics);
            }
        }

        protected override void EditValue(int selectedRegion)
        {
            // The dialog works on a local copy, so a cancelled dialog leaves the value unchanged.
            int width = value.Integer;
            if (LineWidthSelector.ShowDialog(ref width, lineColor))
            {
                // The value is written back only when the dialog returns true. Listeners are then
                // notified and the control is repainted to show the new thickness.
                value.Integer = width;
                OnValueEdited();

                Invalidate();
            }
        }
    }
}
