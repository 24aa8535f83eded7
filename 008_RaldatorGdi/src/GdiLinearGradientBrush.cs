/*
 * Fills rectangles, ellipses and recorded paths with a multi-colour linear gradient at a given
 * angle. Each fill method builds the shape twice: once under the default GdiTransform to find its
 * bounding box, and once under the DC's saved world transform to get the region that clips the
 * fill. FillGradientRect then enlarges that box so a rotated copy still covers it, rotates the
 * world transform about the box centre and clips to the shape. It paints one vertical GradientFill
 * band per adjacent colour pair, then restores the clip and the transform.
 */
using System;
using System.Drawing;
using Math = System.Math;

namespace Raldator.Gdi
{
    public class GdiLinearGradientBrush : GdiBrush
    {
        /// <summary>
        /// Gradient stops from the top to the bottom of the unrotated band. At least two are
        /// required, because FillGradientRect divides the band height by colors.Length - 1.
        /// </summary>
        Color[] colors;
        /// <summary>
        /// Angle in degrees. Any integer is accepted and folded into 0..360 at fill time.
        /// </summary>
        int angle;

        public GdiLinearGradientBrush(Color[] colors, int angle)
            : base(BrushStyle.Null, HatchStyle.Horizontal)
        {
            this.colors = colors;
            this.angle = angle;
        }

        public Color[] Colors
        {
            get { return colors; }
        }

        public int Angle
        {
            get { return angle; }
        }

        /// <summary>
        /// Draws the rectangle as a path twice because PathToRegion consumes the DC's current path,
        /// which yields one region for measuring and one for clipping.
        /// </summary>
        internal override void FillRectangle(IntPtr hdc, GdiRectangle rectangle)
        {
            // use advanced mode to allow rotation
            Gdi32.SetGraphicsMode(hdc, (int)GraphicsMode.Advanced);

            // get original transform
            var xform = new GdiTransform.XForm();
            // The default GdiTransform's matrix is in place while the shape is measured, so the
            // box does not depend on the caller's world transform.
            var old = new GdiTransform();
            Gdi32.GetWorldTransform(hdc, out xform);
            // and : set identity

            var transform = old.Transform;
            Gdi32.SetWorldTransform(hdc, ref transform);

            // create path of the rect
            Gdi32.BeginPath(hdc);
            Gdi32.Rectangle(hdc, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            Gdi32.EndPath(hdc);

            // create a region out of it
            var badRect = new GdiRectangle();
            var region = Gdi32.PathToRegion(hdc);
            // GetRgnBox writes the region's bounding rectangle in device units. This box, not the
            // exact shape, sizes the gradient.
            Gdi32.GetRgnBox(region, out badRect);

            // revert transform
            Gdi32.SetWorldTransform(hdc, ref xform);
            Gdi32.BeginPath(hdc);
            Gdi32.Rectangle(hdc, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            Gdi32.EndPath(hdc);
            // The second region is built under the restored transform and becomes the clip for the
            // fill.
            var nreg = Gdi32.PathToRegion(hdc);

            FillGradientRect(hdc, badRect, nreg);

            Gdi32.DeleteObject(region);
            Gdi32.DeleteObject(nreg);
        }

        /// <summary>
        /// Takes a bounding box and a clip region. It sets advanced graphics mode and a rotated
        /// world transform, and puts the saved transform back before returning.
        /// </summary>
        private void FillGradientRect(IntPtr hdc, GdiRectangle rectangle, IntPtr region)
        {
            var validAng = angle;
            var cols = colors;
            // lastIndix is the index of the last colour and also the number of bands. Each band
            // needs two vertices, hence the arrays of lastIndix * 2.
            var lastIndix = cols.Length - 1;

            var endPoints = new TriVertex[lastIndix * 2];
            var indices = new uint[lastIndix * 2];

            var tmpAng = validAng;

            var height = rectangle.Height;
            var width = rectangle.Width;

            // Normalizes the angle into 0..360: -90 becomes 270 and 450 becomes 90.
            while (validAng < 0)
                validAng += 360;
            while (validAng > 360)
                validAng -= 360;

            // Folds the angle into 0..90 so that one cos/sin pair can size the cover box. For
            // example, 120 gives 60 and 200 gives 70.
            if (validAng >= 0 && validAng <= 90)
                tmpAng = validAng;
            else if (validAng > 90 && validAng <= 180)
                tmpAng = 180 - validAng;
            else if (validAng > 180 && validAng <= 270)
                tmpAng = 270 - validAng;
            else if (validAng > 270 && validAng <= 360)
                tmpAng = 360 - validAng;

            var cosAng = Math.Cos(tmpAng * Math.PI / 180);
            var sinAng = Math.Sin(tmpAng * Math.PI / 180);

            // Computes the size of a box that still covers the original once rotated. For a 100x50
            // box at 90 degrees, cos is about 0 and sin is 1, so height becomes 100 and width 50.
            // At 45 degrees both become (int)(70.7 + 35.4) = 106.
            height = (int)(sinAng * rectangle.Width + cosAng * rectangle.Height);
            width = (int)(cosAng * rectangle.Width + sinAng * rectangle.Height);

            // In this quadrant the folded angle is measured from the other axis, so width and
            // height swap.
            if (validAng > 180 && validAng <= 270)
            {
                var tmp = height;
                height = width;
                width = tmp;
            }

            // Centres the cover box on the original. In the 90-degree example, left = Left - (50 -
            // 100) / 2 = Left + 25, and top = Top - (100 - 50) / 2 = Top - 25.
            var left = rectangle.Left - (width - rectangle.Width) / 2;
            var top = rectangle.Top - (height - rectangle.Height) / 2;

            var rect = new GdiRectangle(left, top, left + width, top + height);

            // use advanced mode to allow rotation
            Gdi32.SetGraphicsMode(hdc, (int)GraphicsMode.Advanced);

            // get original transform
            var xform = new GdiTransform.XForm();
            Gdi32.GetWorldTransform(hdc, out xform);

            // set transformation (relative to origin)
            var tf = new GdiTransform(xform);
            // The rotation pivots on the original box centre, which is also the cover box centre,
            // so the rotated bands stay over the shape.
            tf.RotateAt(validAng, new PointF(rectangle.Left + (float)rectangle.Width / 2f, rectangle.Top + (float)rectangle.Height / 2f));

            var transform = tf.Transform;
            Gdi32.SetWorldTransform(hdc, ref transform);

            // combine with clip region
            var reg = region;
            var noClip = true;
            // Placeholder regions, because GetClipRgn and CombineRgn write into an existing region
            // handle rather than creating one.
            var clip = Gdi32.CreateRectRgn(1, 1, 2, 2);
            var comb = Gdi32.CreateRectRgn(1, 1, 2, 2);

            // A nonzero result means the DC already had a clip. That clip is combined with the
            // shape region using mode 1 and the result is selected; otherwise the shape region is
            // selected alone.
            if (Gdi32.GetClipRgn(hdc, clip) != 0)
            {
                noClip = false;
                Gdi32.CombineRgn(comb, clip, reg, 1);
                Gdi32.SelectClipRgn(hdc, comb);
            }
            else
            {
                Gdi32.SelectClipRgn(hdc, reg);
            }

            // Band height uses integer division. Height 101 with three colours gives 50, and the
            // last band takes the leftover pixel.
            var tmp1 = rect.Height / (lastIndix);

            for (var p = 0; p < lastIndix; p++)
            {
                // TRIVERTEX channels are 16 bits wide, so each 8-bit channel is shifted left by 8
                // and 0xFF becomes 0xFF00. The upper-left vertex carries colour p.
                var p1 = new TriVertex()
                {
                    Alpha = (ushort)(cols[p].A << 8),
                    Red = (ushort)(cols[p].R << 8),
                    Blue = (ushort)(cols[p].B << 8),
                    Green = (ushort)(cols[p].G << 8),
                    x = rect.Left,
                    y = rect.Top + p * tmp1
                };
                // The lower-right vertex carries the next colour, so the band fades vertically
                // from cols[p] to cols[p + 1].
                var p2 = new TriVertex()
                {
                    Alpha = (ushort)(cols[p + 1].A << 8),
                    Red = (ushort)(cols[p + 1].R << 8),
                    Blue = (ushort)(cols[p + 1].B << 8),
                    Green = (ushort)(cols[p + 1].G << 8),
                    x = rect.Right
                };
                // auto include last to pixel
                if (p == lastIndix - 1)
                    p2.y = rect.Bottom;
                else
                    p2.y = rect.Top + tmp1 + p * tmp1;

                endPoints[p * 2] = p1;
                endPoints[p * 2 + 1] = p2;

                // Each vertical-rectangle mesh entry is an index pair of an upper-left and a
                // lower-right vertex, stored consecutively here.
                indices[p * 2] = (uint)(p * 2);
                indices[p * 2 + 1] = (uint)(p * 2 + 1);

            }

            // meshCount is the number of bands (lastIndix), not the number of vertices.
            Gdi32.GradientFill(hdc, endPoints, (uint)(lastIndix * 2), indices, (uint)lastIndix, Gdi32.GRADIENT_FILL_RECT_V);

            // Restores the previous clip, or removes clipping if there was none. SelectClipRgn
            // selects a copy, so clip can be deleted afterwards.
            if (!noClip) Gdi32.SelectClipRgn(hdc, clip);
            else Gdi32.SelectClipRgn(hdc, IntPtr.Zero);

            // revert transform
            Gdi32.SetWorldTransform(hdc, ref xform);

            Gdi32.DeleteObject(reg);
            Gdi32.DeleteObject(clip);
            Gdi32.DeleteObject(region);
            Gdi32.DeleteObject(comb);
        }

        /// <summary>
        /// Same two-pass region build as FillRectangle with Ellipse in place of Rectangle, so the
        /// gradient box is the ellipse's bounding box.
        /// </summary>
        internal override void FillEllipse(IntPtr hdc, GdiRectangle rectangle)
        {


            // use advanced mode to allow rotation
            Gdi32.SetGraphicsMode(hdc, (int)GraphicsMode.Advanced);

            // get original transform
            var xform = new GdiTransform.XForm();
            var old = new GdiTransform();
            Gdi32.GetWorldTransform(hdc, out xform);
            // and : set identity

            var transform = old.Transform;
            Gdi32.SetWorldTransform(hdc, ref transform);

            // create path of the rect
            Gdi32.BeginPath(hdc);
            Gdi32.Ellipse(hdc, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            Gdi32.EndPath(hdc);

            // create a region out of it
            var badRect = new GdiRectangle();
            var region = Gdi32.PathToRegion(hdc);
            Gdi32.GetRgnBox(region, out badRect);

            // revert transform
            Gdi32.SetWorldTransform(hdc, ref xform);
            Gdi32.BeginPath(hdc);
            Gdi32.Ellipse(hdc, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            Gdi32.EndPath(hdc);
            var nreg = Gdi32.PathToRegion(hdc);

            FillGradientRect(hdc, badRect, nreg);

            Gdi32.DeleteObject(region);
            Gdi32.DeleteObject(nreg);
        }

        /// <summary>
        /// Path version of the two-pass build. Construct replays the recorded figures for each pass
        /// because the first PathToRegion consumes the DC path.
        /// </summary>
        internal override void FillPath(IntPtr hdc, GdiGraphicsPath path, object transform)
        {

            // use advanced mode to allow rotation
            Gdi32.SetGraphicsMode(hdc, (int)GraphicsMode.Advanced);

            // get original transform
            var xform = new GdiTransform.XForm();
            var old = new GdiTransform();
            Gdi32.GetWorldTransform(hdc, out xform);
            // and : set identity

            var gtransform = old.Transform;
            Gdi32.SetWorldTransform(hdc, ref gtransform);

            // create path of the rect
            path.Construct(hdc);

            // create a region out of it
            var badRect = new GdiRectangle();
            var region = Gdi32.PathToRegion(hdc);
            Gdi32.GetRgnBox(region, out badRect);

            // revert transform
            Gdi32.SetWorldTransform(hdc, ref xform);
            path.Construct(hdc);
            var nreg = Gdi32.PathToRegion(hdc);

            FillGradientRect(hdc, badRect, nreg);

            Gdi32.DeleteObject(region);
            Gdi32.DeleteObject(nreg);
        }

        private GdiRectangle GetRgnBox(GdiGraphicsPath path)
        {
            var xmax = -1;
            var xmin = -1;
            var ymax = -1;
            var ymin = -1;

            var points = path.Points;
            foreach (var point in points)
            {
                if (xmin == -1 || xmin > point.X) xmin = point.X;
                if (xmax == -1 || xmax < point.X) xmax = point.X;
                if (ymin == -1 || ymin > point.Y) ymin = point.Y;
                if (ymax == -1 || ymax < point.Y) ymax = point.Y;
            }

            return new GdiRectangle(xmin, ymin, xmax, ymax);
        }
    }
}
