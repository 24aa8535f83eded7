/*
 * Bundles a TextAlignment with single-line and end-ellipsis switches and combines them into one
 * DrawTextFormat value. ToDrawTextFormat always sets NoPrefix and adds either SingleLine (plus
 * EndEllipsis if requested) or WordBreak. It then ORs in the alignment's own flags. The presets
 * wrap the matching TextAlignment preset with both switches off.
 */
namespace Raldator.Gdi {
    using System;
    using System.Drawing;


    public class TextOptions : ICloneable {
        //--- Members ---------------------------------
        private TextAlignment alignment;
        
        private Boolean singleLine;
        
        private Boolean endEllipsis;

        //--- Constructor -----------------------------
        public TextOptions(TextAlignment alignment,Boolean singleLine,Boolean endEllipsis) {
            // Rejecting null here lets ToDrawTextFormat and Clone use alignment without further
            // checks.
            if(alignment==null) throw new ArgumentNullException("alignment");

            // The reference is stored, not copied, so later changes to that TextAlignment show
            // through here; only Clone makes an independent copy.
            this.alignment=alignment;
            this.singleLine=singleLine;
            this.endEllipsis=endEllipsis;
        }

        public TextOptions(StringAlignment hAlignment,StringAlignment vAlignment,Boolean singleLine,Boolean endEllipsis)
          : this(new TextAlignment(hAlignment,vAlignment),singleLine,endEllipsis) {
        }

        public TextOptions(TextAlignment alignment)
          : this(alignment,false,false) {
        }

        //--- Properties ------------------------------
        public static TextOptions NearNear {
            get {
                return new TextOptions(TextAlignment.NearNear);
            }
        }

        public static TextOptions NearCenter {
            get {
                return new TextOptions(TextAlignment.NearCenter);
            }
        }

        public static TextOptions CenterNear {
            get {
                return new TextOptions(TextAlignment.CenterNear);
            }
        }

        public static TextOptions CenterCenter {
            get {
                return new TextOptions(TextAlignment.CenterCenter);
            }
        }

        public static TextOptions FarNear {
            get {
                return new TextOptions(TextAlignment.FarNear);
            }
        }

        public static TextOptions FarCenter {
            get {
                return new TextOptions(TextAlignment.FarCenter);
            }
        }

        public TextAlignment Alignment {
		    get {
                return this.alignment;
            }
		}

		public Boolean SingleLine {
		    get {
                return this.singleLine;
            }
            set {
                this.singleLine=value;
            }
		}

		public Boolean EndEllipsis {
		    get {
                return this.endEllipsis;
            }
            set {
                this.endEllipsis=value;
            }
		}

		//--- Public ----------------------------------
        internal DrawTextFormat ToDrawTextFormat() { 
            DrawTextFormat format=DrawTextFormat.NoPrefix;
       
            if(singleLine) {
                format|=DrawTextFormat.SingleLine;
                // EndEllipsis only counts in single-line mode; when SingleLine is false, WordBreak
                // is used and the ellipsis setting is ignored. Example: FarCenter, single line,
                // with ellipsis gives NoPrefix|SingleLine|EndEllipsis|Top|Right|VCenter.
                if(endEllipsis) {
                    format|=DrawTextFormat.EndEllipsis;
                }
            }
            else {
                format|=DrawTextFormat.WordBreak;
            }
            // calling SetTextAlign is not neccessary if Unicode text is drawn via DrawText
            format|=this.alignment.ToDrawTextFormat();
            return format;
        }

        public TextOptions Clone() {
            // The alignment is cloned too, so the copy can be changed without touching the
            // original.
            TextOptions result=new TextOptions(this.alignment.Clone(),this.singleLine,this.endEllipsis);

            return result;
        }

        //--- ICloneable Members ----------------------
        object ICloneable.Clone() {
            return this.Clone();
        }
    }
}
