/*
 * Stores a horizontal and a vertical StringAlignment and translates the pair into GDI text flags:
 * AlignMode for SetTextAlign-style alignment or DrawTextFormat for DrawText. The static presets
 * build a new instance on every read, so changing one through HAlignment or VAlignment never
 * affects another caller. Clone copies both values into a fresh object.
 */
namespace Raldator.Gdi {
    using System;
    using System.Drawing;


    /// <summary>
    /// Richtet einen Text horizontal und vertikal aus. Dozumentation wie StringAlignment (Gdi+)
    /// </summary>
    public class TextAlignment : ICloneable {
        //--- Members ---------------------------------
        private System.Drawing.StringAlignment hAlignment;
        
        private System.Drawing.StringAlignment vAlignment;

        //--- Constructor -----------------------------
        /// <summary>
        /// Ausrichtung des Textes
        /// </summary>
        /// <param name="hAlignment">horizontal</param>
        /// <param name="vAlignment">vertikal</param>
        public TextAlignment(StringAlignment hAlignment,StringAlignment vAlignment) {
            this.hAlignment=hAlignment;
            this.vAlignment=vAlignment;
        }

        //--- Properties ------------------------------
        public static TextAlignment NearNear {
            get {
                return new TextAlignment(StringAlignment.Near,StringAlignment.Near);
            }
        }

        public static TextAlignment NearCenter {
            get {
                return new TextAlignment(StringAlignment.Near,StringAlignment.Center);
            }
        }


        public static TextAlignment CenterNear {
            get {
                return new TextAlignment(StringAlignment.Center,StringAlignment.Near);
            }
        }

        public static TextAlignment CenterCenter {
            get {
                return new TextAlignment(StringAlignment.Center,StringAlignment.Center);
            }
        }

        public static TextAlignment FarNear {
            get {
                return new TextAlignment(StringAlignment.Far,StringAlignment.Near);
            }
        }


        public static TextAlignment FarCenter {
            get {
                return new TextAlignment(StringAlignment.Far,StringAlignment.Center);
            }
        }

        /// <summary>
        /// Horizontale Textausrichtung
        /// </summary>
        public StringAlignment HAlignment {
            get { return this.hAlignment; }
            set { this.hAlignment=value; }
        }

        /// <summary>
        /// Vertikale Textausrichtung
        /// </summary>
        public StringAlignment VAlignment {
            get { return this.vAlignment; }
            set { this.vAlignment=value; }
        }

        //--- Public ----------------------------------
        /// <remarks>AlignMode is deprecated. Use DrawTextFormat instead.</remarks>
        internal AlignMode ToAlignMode() { 
            // mode starts at NoUpdateCP, so every case that ORs in NoUpdateCP again leaves it
            // unchanged. Only horizontal Far and Center and vertical Far add a flag; for example,
            // FarFar yields NoUpdateCP|Right|Bottom.
            AlignMode mode=AlignMode.NoUpdateCP;

            // A value other than Near, Center or Far matches no case and adds nothing, in both
            // switches here and in ToDrawTextFormat.
            switch(this.hAlignment) {
                case StringAlignment.Near: mode|=AlignMode.NoUpdateCP; break;
                case StringAlignment.Far: mode|=AlignMode.Right; break;
                case StringAlignment.Center: mode|=AlignMode.Center; break;
            }

            switch(this.vAlignment) {
                case StringAlignment.Near: mode|=AlignMode.NoUpdateCP; break;
                case StringAlignment.Far: mode|=AlignMode.Bottom; break;
                case StringAlignment.Center: mode|=AlignMode.NoUpdateCP; break; // there is no vertical align center!
            }
            return mode;
        }

        /// <summary>
        /// Built like ToAlignMode but with a vertical centre: CenterCenter gives
        /// Top|Center|VCenter, and FarFar gives Top|Right|Bottom. Horizontal Near and vertical Near
        /// OR in Top, which is already the starting value, so they add no bit.
        /// </summary>
        internal  DrawTextFormat ToDrawTextFormat() { 
            // calling SetTextAlign is NOT neccessary if Unicode text is drawn through DrawText
            DrawTextFormat format=DrawTextFormat.Top;
            switch(this.hAlignment) {
                case StringAlignment.Near: format|=DrawTextFormat.Top; break;
                case StringAlignment.Center: format|=DrawTextFormat.Center; break;
                case StringAlignment.Far: format|=DrawTextFormat.Right; break;
            }

            switch(this.vAlignment) {
                case StringAlignment.Near: format|=DrawTextFormat.Top; break;
                case StringAlignment.Center: format|=DrawTextFormat.VCenter; break;
                case StringAlignment.Far: format|=DrawTextFormat.Bottom; break;
            }
            return format;
        }

        public TextAlignment Clone() {
            // Copying the two fields is enough, because both are enum values and nothing is shared
            // with the original.
            TextAlignment result=new TextAlignment(this.hAlignment,this.vAlignment);

            return result;
        }

        //--- ICloneable Members ----------------------
        /// <summary>
        /// Creates a copy of the text alignment.
        /// </summary>
        /// <returns>A copy of this object</returns>
        object ICloneable.Clone() {
            // Forwards to the typed Clone, so both clone paths give the same copy.
            return this.Clone();
        }
    }
}
