/*
 * Fills rectangles, ellipses and recorded paths with a two-colour radial gradient centred on a
 * docking point of the shape's bounding box. As in the linear brush, each fill method draws the
 * shape as a path twice: once under the default GdiTransform to measure its bounding box, and once
 * under the saved world transform to build the clip region. FillGradientRect clips to that region
 * and draws a fan of 80 triangles from the docking point out to a circle that reaches the far
 * corner. It then restores the previous clip, and the fill method deletes both regions.
 */
using System;
using System.Drawing;

namespace Raldator.Gdi
{
    public class GdiRadialGradientBrush : GdiBrush
    {
        /// <summary>
        /// Colour at the docking point. outerColor is used on every vertex of the surrounding
        /// circle.
        /// </summary>
        Color centerColor;
        Color outerColor;
        /// <summary>
        /// Chooses both the fan centre and the formula for the radius.
        /// </summary>
        RadialGradientDocking docking;

        public GdiRadialGradientBrush(Color centerColor, Color outerColor, RadialGradientDocking docking)
            : base(BrushStyle.Null, HatchStyle.Horizontal)
        {
            this.centerColor = centerColor;
            this.outerColor = outerColor;
            this.docking = docking;
        }

        public Color CenterColor
        {
            get { return centerColor; }
        }

        public Color OuterColor
        {
            get { return outerColor; }
        }

        public RadialGradientDocking Docking
        {
            get { return docking; }
        }

        /// <summary>
        /// Builds a measuring region and a clip region from the rectangle. PathToRegion consumes
        /// the path, hence the second BeginPath.
        /// </summary>
        internal override void FillRectangle(IntPtr hdc, GdiRectangle rectangle)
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
            Gdi32.Rectangle(hdc, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            Gdi32.EndPath(hdc);

            // create a region out of it
            var badRect = new GdiRectangle();
            var region = Gdi32.PathToRegion(hdc);
            // Bounding box in device units. The docking point and the radius come from it.
            Gdi32.GetRgnBox(region, out badRect);

            // revert transform
            Gdi32.SetWorldTransform(hdc, ref xform);
            Gdi32.BeginPath(hdc);
            Gdi32.Rectangle(hdc, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            Gdi32.EndPath(hdc);
            // Clip region, built under the caller's restored transform.
            var nreg = Gdi32.PathToRegion(hdc);

            FillGradientRect(hdc, badRect, nreg);

            Gdi32.DeleteObject(region);
            Gdi32.DeleteObject(nreg);
        }

        /// <summary>
        /// Ellipse variant. The docking point comes from the ellipse's bounding box, so a corner
        /// docking lies outside the ellipse and the clip trims the fan to the curve.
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
        /// Draws a fan of triangles around the docking point. The caller deletes the region.
        /// </summary>
        private void FillGradientRect(IntPtr hdc, GdiRectangle rectangle, IntPtr region)
        {
            var reg = region;
            var noClip = true;
            // Placeholder regions that GetClipRgn and CombineRgn write into. Both are deleted at
            // the end, while region stays with the caller.
            var clip = Gdi32.CreateRectRgn(1, 1, 2, 2);
            var comb = Gdi32.CreateRectRgn(1, 1, 2, 2);

            // A nonzero result means a clip already exists. It is combined with the shape region
            // using mode 1 and selected; otherwise the shape region is selected alone.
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

            // Radius from the docking point to the farthest corner. Corner dockings keep the full
            // diagonal: for 100x50, (int)sqrt(12500) = 111.
            var fac = (int)Math.Sqrt(rectangle.Width * rectangle.Width + rectangle.Height * rectangle.Height);

            if (docking == RadialGradientDocking.Center)
            {
                // Centre docking reaches only half the diagonal, with integer halves:
                // (int)sqrt(50*50 + 25*25) = 55 for 100x50.
                fac = (int)Math.Sqrt((rectangle.Width / 2) * (rectangle.Width / 2) + (rectangle.Height / 2) * (rectangle.Height / 2));
            }
            else if (docking == RadialGradientDocking.MiddleLeft || docking == RadialGradientDocking.MiddleRight)
            {
                // Side dockings span the full width and half the height.
                fac = (int)Math.Sqrt(rectangle.Width * rectangle.Width + (rectangle.Height / 2) * (rectangle.Height / 2));
            }
            else if (docking == RadialGradientDocking.BottomCenter || docking == RadialGradientDocking.TopCenter)
            {
                fac = (int)Math.Sqrt((rectangle.Width / 2) * (rectangle.Width / 2) + rectangle.Height * rectangle.Height);
            }

            // Adds two pixels so that the fan's edge still lies beyond the corners, despite
            // truncation to int and the 80-sided polygon sitting inside the true circle.
            fac += 2;

            var xc = 0;
            var yc = 0;

            // Any docking value not matched below leaves xc and yc at 0.
            switch (docking)
            {
                case RadialGradientDocking.TopLeft:
                    xc = rectangle.Left;
                    yc = rectangle.Top;
                    break;
                case RadialGradientDocking.TopCenter:
                    xc = rectangle.Left + rectangle.Width / 2;
                    yc = rectangle.Top;
                    break;
                case RadialGradientDocking.TopRight:
                    xc = rectangle.Left + rectangle.Width;
                    yc = rectangle.Top;
                    break;

                case RadialGradientDocking.MiddleLeft:
                    xc = rectangle.Left;
                    yc = rectangle.Top + rectangle.Height / 2;
                    break;
                case RadialGradientDocking.MiddleRight:
                    xc = rectangle.Left + rectangle.Width;
                    yc = rectangle.Top + rectangle.Height / 2;
                    break;
                case RadialGradientDocking.Center:
                    xc = rectangle.Left + rectangle.Width / 2;
                    yc = rectangle.Top + rectangle.Height / 2;
                    break;

                case RadialGradientDocking.BottomLeft:
                    xc = rectangle.Left;
                    yc = rectangle.Top + rectangle.Height;
                    break;
                case RadialGradientDocking.BottomCenter:
                    xc = rectangle.Left + rectangle.Width / 2;
                    yc = rectangle.Top + rectangle.Height;
                    break;
                case RadialGradientDocking.BottomRight:
                    xc = rectangle.Left + rectangle.Width;
                    yc = rectangle.Top + rectangle.Height;
                    break;
            }

            // Number of outer vertices and of triangles. The circle is approximated by an 80-sided
            // polygon.
            var smoothness = 80;
            var endPoints = new TriVertex[smoothness + 1];
            var indices = new uint[(smoothness + 1) * 3];

            // Vertex 0 is the fan centre in centerColor, with each channel widened to 16 bits
            // (0xFF becomes 0xFF00).
            endPoints[0].x = xc;
            endPoints[0].y = yc;
            endPoints[0].Alpha = (ushort)(centerColor.A << 8);
            endPoints[0].Red = (ushort)(centerColor.R << 8);
            endPoints[0].Green = (ushort)(centerColor.G << 8);
            endPoints[0].Blue = (ushort)(centerColor.B << 8);

            for (var p = 0; p < smoothness; p++)
            {
                // Outer vertex p sits at angle 2πp/80 on the circle of radius fac, truncated to
                // int.
                endPoints[p + 1].x = xc + (int)(fac * Math.Cos(2 * Math.PI * p / smoothness));
                endPoints[p + 1].y = yc + (int)(fac * Math.Sin(2 * Math.PI * p / smoothness));

                endPoints[p + 1].Alpha = (ushort)(outerColor.A << 8);
                endPoints[p + 1].Red = (ushort)(outerColor.R << 8);
                endPoints[p + 1].Green = (ushort)(outerColor.G << 8);
                endPoints[p + 1].Blue = (ushort)(outerColor.B << 8);

                // Triangle p joins the centre to outer vertex p+1 and the one after it. The modulo
                // wraps the last triangle, p = 79, to (0, 80, 1), which closes the fan.
                indices[p * 3] = 0;
                indices[p * 3 + 1] = (uint)(p + 1);
                indices[p * 3 + 2] = (uint)((p + 1) % smoothness + 1);
            }

            // Passes 81 vertices and 80 triangles, and each triangle is read as three indices.
            Gdi32.GradientFill(hdc, endPoints, (uint)(smoothness + 1), indices, (uint)smoothness, Gdi32.GRADIENT_FILL_TRIANGLE);

            // Restores the earlier clip or removes clipping. SelectClipRgn keeps a copy, so clip
            // can be deleted.
            if (!noClip) Gdi32.SelectClipRgn(hdc, clip);
            else Gdi32.SelectClipRgn(hdc, IntPtr.Zero);

            Gdi32.DeleteObject(clip);
            Gdi32.DeleteObject(comb);
        }

        /// <summary>
        /// Path variant. Construct runs twice because the first PathToRegion consumes the DC path.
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
    }
}
