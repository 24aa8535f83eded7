namespace Raldator.Gdi {
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Base for native brushes: subclasses set handle, and Dispose deletes it directly rather than
    /// through HandlePool.
    /// </summary>
    public abstract class GdiBrush : IDisposable {
        //--- Enums -----------------------------------------------------------
        /// <remarks>SDK Naming: BS_ (prefix removed)</remarks>
        public enum BrushStyle : uint {
            Solid=0,
            Null=1,
            /// <summary>
            /// Null and Hollow share the value 1, so converting 1 back to a name may give either
            /// one.
            /// </summary>
            Hollow=1,
            Hatched=2,
            Pattern=3,
            Indexed=4,
            DibPattern=5,
            DibPatternPt=6,
            Pattern8x8=7,
            DibPattern8x8=8,
            MonoPattern=9
        }

        /// <remarks>SDK Naming: HS_ (prefix removed)</remarks>
        public enum HatchStyle : uint {
            Horizontal=0,
            Vertical=1,
            FDiagonal=2,
            BDiagonal=3,
            Cross=4,
            DiagCross=5
        }

        protected GdiBrush.BrushStyle style;
        protected GdiBrush.HatchStyle hatch;

        //--- Structures ------------------------------------------------------
        [StructLayout(LayoutKind.Sequential)]
        protected internal struct LogBrush {
            public BrushStyle BrushStyle;
            public UInt32 Color;
            public HatchStyle HatchStyle;
            // Upper half of the pointer-sized native hatch field; always zero.
            private UInt32 hatchStyleHigh;

            public LogBrush(BrushStyle brushStyle, Color color, HatchStyle hatchStyle) {
                this.BrushStyle=brushStyle;
                // Converted to the native packed color value; a System.Drawing.Color cannot be
                // marshalled as is.
                this.Color=Gdi32.GetColor(color);
                this.HatchStyle=hatchStyle;
                this.hatchStyleHigh=0;
            }
        }

        //--- PInvokes --------------------------------------------------------
        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="CreateBrushIndirect", SetLastError=true)]
        protected static extern IntPtr CreateBrushIndirect([In] ref LogBrush logBrush);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="CreatePatternBrush", SetLastError=true)]
        protected static extern IntPtr CreatePatternBrush(IntPtr hbmp);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="FillRect", SetLastError=true)]
        protected static extern Int32 FillRect(IntPtr hdc,[In] ref GdiRectangle rectangle,IntPtr brush);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="Ellipse", SetLastError=true)]
        protected static extern Int32 Ellipse(IntPtr hdc,Int32 left,Int32 top,Int32 right,Int32 bottom);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint="FillPath", SetLastError=true)]
        protected static extern Int32 FillPath(IntPtr hdc);

        //--- Members ---------------------------------------------------------
        /// <summary>
        /// Der Gdi-Handle.
        /// </summary>
        protected IntPtr handle=IntPtr.Zero;

        //--- Constructor -----------------------------------------
        protected GdiBrush(BrushStyle style, HatchStyle hatch) {
            this.style=style;
            this.hatch=hatch;	
        }

        /// <summary>
        /// The finalizer reuses Dispose, so a brush that is never disposed still frees its handle
        /// on collection.
        /// </summary>
        ~GdiBrush() {
            this.Dispose();
        }

        //--- Properties ------------------------------------------
        /// <summary>
        /// Liefert den verwendeten Gdi-Handle
        /// </summary>
        internal IntPtr Handle {
            get { return this.handle; }
        }

        /// <summary>
        /// Liefert den gesetzten brushStyle
        /// </summary>
        public BrushStyle Style {
            get { return this.style; }
        }

        /// <summary>
        /// Liefert den gesetzten hatch
        /// </summary>
        public HatchStyle Hatch {
            get { return this.hatch; }
        }

        //--- Public ----------------------------------------------
        /// <remarks>The specified rectangle is filled using this brush.</remarks>
        internal virtual void FillRectangle(IntPtr hdc,GdiRectangle rectangle) { 
            FillRect(hdc,ref rectangle,this.handle);
	    }

        /// <remarks>Fills the interior of ellipse defined by the specified bounding rectangle with the current brush. </remarks>
        internal virtual void FillEllipse(IntPtr hdc,GdiRectangle rectangle) { 
            // Ellipse paints with whatever brush is currently selected into hdc, not with
            // this.handle; the caller must select it first.
            Ellipse(hdc,rectangle.Left,rectangle.Top,rectangle.Right,rectangle.Bottom);
        }

        /// <remarks>The function fills a path by using the current brush.Any gaps in the path are filled as if a line were drawn to close the gap.</remarks>
        internal virtual void FillPath(IntPtr hdc,GdiGraphicsPath path,Object transform) {
            // The path is built into the device context before FillPath consumes it. The transform
            // argument is not used here.
            path.Construct(hdc);
            // Like Ellipse, FillPath uses the brush currently selected into hdc.
            FillPath(hdc);
        }
        
        //--- IDisposable Members ---------------------------------
        public virtual void Dispose() {
            // The zero check makes repeated Dispose calls harmless.
            if(this.handle!=IntPtr.Zero) {
                Gdi32.DeleteObject(this.handle);
                this.handle=IntPtr.Zero;
                // Called only when a handle was freed, so disposing an empty brush still leaves it
                // on the finalizer queue.
                GC.SuppressFinalize(this);
            }
        }
    }
}
