/*
 * Holds a 2D affine transform twice: as a Drawing2D Matrix and as an XForm of six singles. Every
 * point method reads only the XForm and computes x' = M11*x + M21*y + DX and y' = M12*x + M22*y +
 * DY in managed code. Float results are returned as they are, and integer results go through
 * Gdi32.Round. The constructors fill both copies from the same six values. RotateAt changes the
 * Matrix and then copies its elements back, so the two stay equal as long as only these members
 * write them.
 */
namespace Raldator.Gdi {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;


    public class GdiTransform {
        //--- Members ---------------------------------
        private Matrix matrix;

        /// <summary>
        /// The point methods and the Transform property read this XForm; the Matrix is used only by
        /// the constructor and RotateAt.
        /// </summary>
        private XForm transform=new XForm();

        //--- Constructor -----------------------------
        public GdiTransform(Single m11,Single m12,Single m21,Single m22,Single dx,Single dy) {
            this.transform.M11=m11;
            this.transform.M12=m12;
            this.transform.M21=m21;
            this.transform.M22=m22;
            this.transform.DX=dx;
            this.transform.DY=dy;
            this.matrix=new Matrix(m11,m12,m21,m22,dx,dy);
        }

        internal GdiTransform(GdiTransform.XForm xForm):this(xForm.M11,xForm.M12,xForm.M21,xForm.M22,xForm.DX,xForm.DY) {
        }

        /// <summary>
        /// Identity transform: M11 and M22 are 1 and the rest are 0, so every point maps to itself.
        /// </summary>
        public GdiTransform():this(1F,0F,0F,1F,0F,0F) {
        }

        //--- Properties ------------------------------
        internal XForm Transform {
            // XForm is a struct, so this returns a copy, and changing its fields does not alter
            // this transform.
            get { return this.transform; }
        }

        public Single[] Elements {
            get {
                // The order is M11, M12, M21, M22, DX, DY, the same as Matrix.Elements, and a new
                // array is built on each read.
                return new Single[6] {
                    transform.M11,transform.M12, transform.M21,transform.M22, transform.DX,transform.DY
                };
            }
        }
		
        public Single OffsetX {
            get {
                return this.transform.DX;
            }
        }
		
        public Single OffsetY {
            get {
                return this.transform.DY;
            }
        }
        //--- Public ---------------------------------
        public PointF GetPointF(Double x,Double y) {
            // Example with (2,0,0,3,10,20): the point (1,1) maps to (2*1+0*1+10, 0*1+3*1+20) =
            // (12,23).
            return new PointF(
                (Single)(this.transform.M11*x+this.transform.M21*y+this.transform.DX),
                (Single)(this.transform.M12*x+this.transform.M22*y+this.transform.DY)
            );
        }

        public Point GetPoint(Double x,Double y) {
            return new Point(
                Gdi32.Round(this.transform.M11*x+this.transform.M21*y+this.transform.DX),
                Gdi32.Round(this.transform.M12*x+this.transform.M22*y+this.transform.DY)
            );
        }
        
        /// <summary>
        /// Calculates a transformed (translated) point according to the transform. (No calculation is done in PInvoke!!)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public GdiPoint GetGdiPoint(Double x,Double y) {
            return new GdiPoint(
                Gdi32.Round(this.transform.M11*x+this.transform.M21*y+this.transform.DX),
                Gdi32.Round(this.transform.M12*x+this.transform.M22*y+this.transform.DY)
            );
        }

        public void TransformPoint(ref GdiPoint point,Double x,Double y) {
            point.X=Gdi32.Round(transform.M11*x+transform.M21*y+this.transform.DX);
            point.Y=Gdi32.Round(transform.M12*x+transform.M22*y+this.transform.DY);
        }

        public void TransformPoints(PointF[] points) {
            Int32 length=points.Length;
            
            for(Int32 index=0;index<length; ++index) {
                PointF point;
                Single originX;
                Single originY;

                point=points[index];
                // The original coordinates are saved before X is overwritten, because the new Y
                // also needs the old X.
                originX=point.X;
                originY=point.Y;
                point.X=(Single)(this.transform.M11*originX+this.transform.M21*originY+this.transform.DX);
                point.Y=(Single)(this.transform.M12*originX+this.transform.M22*originY+this.transform.DY);
                points[index]=point;
            }
        }

        public void TransformPoints(Point[] points) {
            Int32 pointCount=points.Length;
            
            for(Int32 index=0;index<pointCount; ++index) {
                Point point;
                Int32 originX;
                Int32 originY;

                point=points[index];
                originX=point.X;
                originY=point.Y;
                // The integer input is multiplied in Single arithmetic, and the result is then
                // rounded by Gdi32.Round.
                point.X=Gdi32.Round(this.transform.M11*originX+this.transform.M21*originY+this.transform.DX);
                point.Y=Gdi32.Round(this.transform.M12*originX+this.transform.M22*originY+this.transform.DY);
                points[index]=point;
            }
        }

        /// <summary>
        /// Transforms (translates) an array of points according to the trasform. (No calculation is done in PInvoke!!)
        /// </summary>
        /// <param name="points">[in,out]The array of points which should be transformed</param>        
        public void TransformPoints(GdiPoint[] points) {
            // An empty array leaves nothing to do; a null array throws here at Length.
            Int32 count=points.Length;
            
            for(Int32 index=0;index<count; ++index) {
                GdiPoint point;
                Int32 originX;
                Int32 originY;

                point=points[index];
                originX=point.X;
                originY=point.Y;
                point.X=Gdi32.Round(this.transform.M11*originX+this.transform.M21*originY+this.transform.DX);
                point.Y=Gdi32.Round(this.transform.M12*originX+this.transform.M22*originY+this.transform.DY);
                points[index]=point;
            }
        }

        public void RotateAt(Single angle,PointF position) {
            // Matrix.RotateAt takes degrees and prepends the rotation by default, so points are
            // rotated about position before the existing transform applies. The six elements are
            // then copied back into the XForm.
            this.matrix.RotateAt(angle,position);
            this.transform.M11=this.matrix.Elements[0];
            this.transform.M12=this.matrix.Elements[1];
            this.transform.M21=this.matrix.Elements[2];
            this.transform.M22=this.matrix.Elements[3];
            this.transform.DX=this.matrix.Elements[4];
            this.transform.DY=this.matrix.Elements[5];
        }

        public override String ToString() {
            // Gives six values separated by spaces, each formatted with the current culture.
            return this.transform.M11.ToString()+" "+
                this.transform.M12.ToString()+" "+
                this.transform.M21.ToString()+" "+
                this.transform.M22.ToString()+" "+
                this.transform.DX.ToString()+" "+
                this.transform.DY.ToString();
        }

        /// <summary>
        /// The field order matches the Win32 XFORM layout (eM11, eM12, eM21, eM22, eDx, eDy) and
        /// has to stay that way if the struct is passed to GDI.
        /// </summary>
        internal struct XForm {
            public Single M11;
            public Single M12;
            public Single M21;
            public Single M22;
            public Single DX;
            public Single DY;
        }
    }
}
