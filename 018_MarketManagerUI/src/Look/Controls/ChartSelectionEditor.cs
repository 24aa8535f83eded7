/*
 * Draws a preview tile for a colour setting: the caption goes in the top half and five small
 * swatches in the chosen colour sit in a row across the bottom half. CreateRectangles works out
 * the caption area and the swatch positions from the client size. OnPaint then draws in layers,
 * using those stored rectangles and the inherited value, painters and displayName.
 */
using Raldator.Gdi;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    internal class ChartSelectionEditor : ColorValueEditor
    {
        Rectangle textRectangle = Rectangle.Empty;
        /// <summary>
        /// Holds the swatch rectangles from CreateRectangles. It starts empty, so painting before
        /// the first layout draws no swatches.
        /// </summary>
        Rectangle[] valueRectangles = new Rectangle[0];

        public ChartSelectionEditor(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.ColorValue value)
            : base(controlPainter, valuePainter, value)
        {
        }

        protected override void CreateRectangles()
        {
            Rectangle rect = ClientRectangle;
            // Half the client height. It sets both the caption height and the height of the lower
            // band that holds the swatches.
            int currentY = rect.Height / 2;

            textRectangle = new Rectangle(rect.X, rect.Y, rect.Width, currentY);

            int size = 5;
            int sizeHalf = 5;
            // Centres the 5-pixel swatches in the lower band. For a 100x40 client at 0,0: currentY
            // is 20, y = 20 + (20 - 5) / 2 = 27, and the X positions come out as left 5, centre
            // 47, right 90, mid1 26 and mid2 68.
            int y = rect.Y + currentY + (currentY - sizeHalf) / 2;

            Rectangle rectLeft = new Rectangle(rect.X + size, y, size, sizeHalf);
            Rectangle rectCenter = new Rectangle(rect.X + (rect.Width - size) / 2, y, size, sizeHalf);
            Rectangle rectRight = new Rectangle(rect.Right - size * 2, y, size, sizeHalf);
            Rectangle rectMid1 = new Rectangle(rectLeft.X + (rectCenter.X - rectLeft.X) / 2, y, size, sizeHalf);
            Rectangle rectMid2 = new Rectangle(rectCenter.X + (rectRight.X - rectCenter.X) / 2, y, size, sizeHalf);
            valueRectangles = new Rectangle[] { rectLeft, rectCenter, rectRight, rectMid1, rectMid2 };

            // The whole client area is the only entry in rectangles, so the control has a single
            // region.
            rectangles = new Rectangle[] { rect };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (GdiGraphics gdiGraphics = new GdiGraphics(e.Graphics, false))
            {
                // The background is filled first, because anything drawn before it would be
                // covered.
                valuePainter.FillRectangle(gdiGraphics, ClientRectangle, PainterColors.Default);
            }

            using (Brush brush = new SolidBrush(value.Color))
            {
                foreach (Rectangle rect in valueRectangles)
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }

            using (GdiGraphics gdiGraphics = new GdiGraphics(e.Graphics, false))
            {
                // The caption, selection and border are drawn after the swatches so they appear on
                // top of them.
                valuePainter.PaintDefault(gdiGraphics, displayName, default(MarketManager.Data.Fields.Field.DataQuality), textRectangle, 0, 0, TextOptions.CenterCenter, new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default));

                PaintSelection(gdiGraphics);
                PaintBorder(gdiGraphics);
            }
        }
    }
}
