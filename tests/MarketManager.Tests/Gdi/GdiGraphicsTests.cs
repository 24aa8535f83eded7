/*
 * Renders with the Raldator.Gdi wrapper into bitmaps and checks the resulting pixels. A buffered
 * GdiGraphics collects drawing and writes the target only on Flush. Text measurement grows with
 * text length and font size. Gradient, radial, texture and solid brushes fill rectangles, a path
 * and a translated shape. GdiRectangle takes left, top, right, bottom, while
 * System.Drawing.Rectangle takes width and height, and the expected pixels depend on that
 * difference.
 */
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Xunit;

namespace MarketManager.Tests.Gdi
{
    public class GdiGraphicsTests
    {
        /// <summary>
        /// True if any pixel in the area is darker than brightness 0.3, which tells whether text
        /// was drawn there; the right and bottom bounds are exclusive.
        /// </summary>
        static bool HasDarkPixel(Bitmap bitmap, Rectangle area)
        {
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f) return true;
            return false;
        }

        [Fact]
        public void DrawsTextLinesAndRectanglesIntoTheBufferAndFlushesThem()
        {
            // The GdiGraphics is built over the target with a back buffer the size of the bitmap.
            // The negative font height follows the GDI convention of giving the character height
            // in pixels.
            using (Bitmap screen = new Bitmap(200, 100))
            using (Graphics target = Graphics.FromImage(screen))
            using (GdiGraphics graphics = new GdiGraphics(target, true, screen.Size))
            using (GdiFont font = new GdiFont("Arial", -16, FontStyle.Regular, GdiFont.FontWeight.Bold))
            using (GdiPen pen = new GdiPen(GdiPen.PenStyle.Solid, 2, Color.Blue))
            using (GdiSolidBrush white = new GdiSolidBrush(Color.White))
            using (GdiSolidBrush red = new GdiSolidBrush(Color.Red))
            {
                target.Clear(Color.Lime);
                graphics.Brush = white;
                // Whites out the whole buffer first, so after the flush, pixels outside the shapes
                // read white rather than lime.
                graphics.FillRectangle(new GdiRectangle(0, 0, 200, 100));
                graphics.Brush = red;
                // Rectangle(10, 10, 30, 20) spans x 10 to 39 and y 10 to 29, so (20, 20) lies
                // inside it.
                graphics.FillRectangle(new Rectangle(10, 10, 30, 20));
                graphics.Pen = pen;
                // A 2-pixel pen across row 50, checked at (120, 50).
                graphics.DrawLine(new Point(0, 50), new Point(199, 50));
                graphics.Font = font;
                // NearNear puts the 16-pixel text at the top left of the 40-pixel box, so dark
                // pixels appear only in its upper half.
                graphics.DrawString("Quote", new Rectangle(100, 60, 100, 40), Color.Black, TextAlignment.NearNear);

                // Nothing reaches the target before Flush.
                Assert.Equal(Color.Lime.ToArgb(), screen.GetPixel(20, 20).ToArgb());
                graphics.Flush(true);

                Assert.Equal(Color.Red.ToArgb(), screen.GetPixel(20, 20).ToArgb());
                // FillRectangle leaves the right and bottom edge out.
                Assert.Equal(Color.White.ToArgb(), screen.GetPixel(40, 20).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), screen.GetPixel(120, 50).ToArgb());
                Assert.True(HasDarkPixel(screen, new Rectangle(100, 60, 100, 40)));
                Assert.False(HasDarkPixel(screen, new Rectangle(100, 80, 100, 20)));
            }
        }

        [Fact]
        public void FlushCopiesTheBufferFromTheSourcePointOntoTheDestination()
        {
            using (Bitmap screen = new Bitmap(50, 100))
            using (Graphics target = Graphics.FromImage(screen))
            using (GdiGraphics graphics = new GdiGraphics(target, true, screen.Size))
            using (GdiSolidBrush red = new GdiSolidBrush(Color.Red))
            {
                target.Clear(Color.White);
                graphics.Brush = red;
                // Fills only the full-width band from row 60 to row 70 of the buffer.
                graphics.FillRectangle(new GdiRectangle(0, 60, 50, 70));
                // The row band at 60..70 of the buffer goes to the top of the target, as the
                // Times and Sales ring buffer flushes it.
                graphics.Flush(new GdiRectangle(0, 0, 50, 10), new GdiPoint(0, 60), false);
                // (25, 5) lies in the destination band and gets the copied red. (25, 65) shows the
                // target itself, which was never drawn on there, so it stays white.
                Assert.Equal(Color.Red.ToArgb(), screen.GetPixel(25, 5).ToArgb());
                Assert.Equal(Color.White.ToArgb(), screen.GetPixel(25, 65).ToArgb());
            }
        }

        [Fact]
        public void MeasureStringGrowsWithTextLengthAndFontSize()
        {
            // Measuring does not depend on the bitmap's size, so a 10 x 10 bitmap is enough.
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (GdiGraphics graphics = new GdiGraphics(bitmap))
            using (GdiFont small = new GdiFont("Arial", -12, FontStyle.Regular, GdiFont.FontWeight.Normal))
            using (GdiFont large = new GdiFont("Arial", -24, FontStyle.Regular, GdiFont.FontWeight.Normal))
            {
                graphics.Font = small;
                Size shortText = graphics.MeasureString("DAX");
                Size longText = graphics.MeasureString("DAX 30 Performance");
                graphics.Font = large;
                Size largeText = graphics.MeasureString("DAX");

                Assert.True(longText.Width > shortText.Width);
                // Line height depends only on the font, so a short and a long string in the same
                // font have equal height.
                Assert.Equal(shortText.Height, longText.Height);
                Assert.True(largeText.Width > shortText.Width);
                Assert.True(largeText.Height > shortText.Height);
                // GetTextMetric and the wrapped Font both reflect the larger height.
                Assert.True(graphics.GetTextMetric(large).Height > graphics.GetTextMetric(small).Height);
                Assert.True(large.Font.Size > small.Font.Size);
            }
        }

        [Fact]
        public void FillsWithGradientTextureAndRadialBrushesAPathAndUnderATransform()
        {
            using (Bitmap bitmap = new Bitmap(200, 100))
            using (Bitmap tile = new Bitmap(4, 4))
            {
                // A 4 x 4 orange tile, so every pixel of the texture-filled square should be
                // orange.
                using (Graphics g = Graphics.FromImage(tile)) g.Clear(Color.Orange);
                using (GdiGraphics graphics = new GdiGraphics(bitmap))
                using (GdiLinearGradientBrush linear = new GdiLinearGradientBrush(new[] { Color.Red, Color.Blue }, 0))
                using (GdiRadialGradientBrush radial = new GdiRadialGradientBrush(Color.White, Color.Black, RadialGradientDocking.Center))
                using (GdiTextureBrush texture = new GdiTextureBrush(tile))
                using (GdiSolidBrush green = new GdiSolidBrush(Color.Lime))
                {
                    graphics.Clear(Color.Yellow);
                    graphics.Brush = linear;
                    // The gradient covers x 0 to 39 over the full height. x 45 lies in the gap
                    // before the next shape and stays yellow.
                    graphics.FillRectangle(new Rectangle(0, 0, 40, 100));
                    graphics.Brush = radial;
                    // The radial square covers x 50 to 89 and y 0 to 39, centred on (70, 20).
                    graphics.FillRectangle(new Rectangle(50, 0, 40, 40));
                    graphics.Brush = texture;
                    // The texture square covers x 100 to 119 and y 0 to 19.
                    graphics.FillRectangle(new Rectangle(100, 0, 20, 20));

                    // A right triangle with its corner at (50, 50) and its long side on x + y =
                    // 140. (55, 55), with a sum of 110, is filled; (85, 85), with 170, is not.
                    GdiGraphicsPath triangle = new GdiGraphicsPath();
                    triangle.AddPoint(50, 50);
                    triangle.AddPoint(90, 50);
                    triangle.AddPoint(50, 90);
                    graphics.Brush = green;
                    graphics.FillPath(triangle);

                    // Translates by 150 in x, so the rectangle at x 0..19 lands at 150..169 and
                    // (160, 60) turns lime. Setting Transform back to null leaves later drawing
                    // untransformed.
                    graphics.Transform = new GdiTransform(1, 0, 0, 1, 150, 0);
                    graphics.FillRectangle(new Rectangle(0, 50, 20, 20));
                    graphics.Transform = null;
                }

                // Angle 0 blends from the first colour at the top to the last at the bottom.
                Color top = bitmap.GetPixel(20, 2), bottom = bitmap.GetPixel(20, 97);
                Assert.True(top.R > 200 && top.B < 50);
                Assert.True(bottom.B > 200 && bottom.R < 50);
                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(45, 50).ToArgb());
                // The radial centre is white, its rim dark, nothing outside the rectangle.
                Assert.True(bitmap.GetPixel(70, 20).GetBrightness() > 0.9f);
                Assert.True(bitmap.GetPixel(51, 1).GetBrightness() < 0.4f);
                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(70, 45).ToArgb());
                Assert.Equal(Color.Orange.ToArgb(), bitmap.GetPixel(110, 10).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(55, 55).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(85, 85).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(160, 60).ToArgb());
            }
        }

        [Fact]
        public void FontDialogStandInAnswersAsACancelledDialogAndKeepsTheFont()
        {
            using (GdiFont font = new GdiFont("Arial", -12, FontStyle.Regular, GdiFont.FontWeight.Normal))
            using (Raldator.Gdi.FontDialog dialog = new Raldator.Gdi.FontDialog())
            {
                dialog.Font = font;
                Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());
                // Assert.Same checks that the dialog holds the very instance it was given, not an
                // equal copy.
                Assert.Same(font, dialog.Font);
            }
        }
    }
}
