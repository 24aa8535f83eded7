/*
 * Shows the Windows font picker through a direct call to ChooseFont in comdlg32 and turns the
 * user's choice into a new GdiFont. RunDialog runs when the CommonDialog base shows the dialog. It
 * copies the current font's LOGFONT into a CoTaskMem buffer and points a ChooseFont structure at
 * it, with fixed flags and a size range of 6 to 70 points. After OK it reads the edited LOGFONT
 * back from that same buffer. Font is replaced only when a face name comes back, and TrueTypeOnly
 * adds one flag.
 */
namespace Raldator.Gdi {
    using System;
    using System.ComponentModel;
    using Runtime=System.Runtime;

    using System.Windows.Forms;
    using System.Drawing;
    using MarketManager.Core;

    public class FontDialog:CommonDialog {
        //--- PInvokes ----------------------------
        [Flags]
        public enum ChooseFontFlag:int {
            ScreenFonts=0x00000001,
            PrinterFonts=0x00000002,
            CF_BOTH=ScreenFonts|PrinterFonts,
            CF_ENABLETEMPLATE=0x00000010,
            CF_INITTOLOGFONTSTRUCT=0x00000040,
            Effects=0x00000100,
            CF_LIMITSIZE=0x00002000,
            CF_WYSIWYG=0x00008000,
            CF_TTONLY=0x00040000,
            CF_NOSTYLESEL=0x00100000,
            CF_NOSCRIPTSEL=0x00800000
        }

        /// <summary>
        /// CharSet.Auto makes TemplateName and Style marshal as wide strings on Unicode Windows,
        /// matching the ChooseFontW entry point that the DllImport below resolves to.
        /// </summary>
        [Runtime.InteropServices.StructLayout(Runtime.InteropServices.LayoutKind.Sequential,CharSet=Runtime.InteropServices.CharSet.Auto)]
        public class ChooseFont {
            public Int32 StructSize;
            public IntPtr HWndOwner;
            public IntPtr Hdc=IntPtr.Zero;
            public IntPtr LogFont;
            public Int32 PointSize;
            public Int32 Flags;
            public Int32 RgbColors;
            public IntPtr CustData=IntPtr.Zero;
            public IntPtr Hook=IntPtr.Zero;
            public String TemplateName;
            public IntPtr HInstance=IntPtr.Zero;
            public String Style;
            public Int16 FontType;
            public Int16 ___MISSING_ALIGNMENT__;
            public Int32 SizeMin;
            public Int32 SizeMax;

            public ChooseFont() {
                // The API checks this size field, so it is taken from the marshaled layout; adding
                // or removing a field changes it automatically.
                StructSize=Runtime.InteropServices.Marshal.SizeOf(typeof(ChooseFont));
            }
        }

        /// <summary>
        /// [In,Out] is needed because ChooseFont is a class with string fields; without Out, fields
        /// changed by the dialog would not be copied back into the managed object.
        /// </summary>
        [Runtime.InteropServices.DllImport("comdlg32.dll",EntryPoint="ChooseFont",SetLastError=true,CharSet=Runtime.InteropServices.CharSet.Auto)]
        private static extern Boolean ChooseFontDialog([Runtime.InteropServices.In,Runtime.InteropServices.Out]ChooseFont chooseFont);

        //--- Members ---------------------------------
        private Boolean trueTypeOnly=false;

        private GdiFont font=null;

        //--- Constructor -----------------------------
        public FontDialog() {
        }

        /// <summary>
        /// Adding the dialog to the container means it is disposed together with the container.
        /// </summary>
        public FontDialog(IContainer container) {
            container.Add(this);
        }

        //--- Properties ------------------------------
        public Boolean TrueTypeOnly {
            get {
                return this.trueTypeOnly;
            }
            set {
                this.trueTypeOnly=value;
            }
        }

        public GdiFont Font {
            get { 
                return this.font;
            }
            set {
                if(value!=this.font) {
                    this.font=value;
                }
            }
        }
       
        //--- Public ----------------------------------
		public override void Reset() {
		}

        //--- Protected -------------------------------
        protected override Boolean RunDialog(IntPtr hwndOwner) {
            IntPtr logFontHandle=IntPtr.Zero;

            try {
                //--- ChooseFontDialog mit Structur LogFont füttern ---------------
                ChooseFont chooseFont=new ChooseFont();
                chooseFont.HWndOwner=hwndOwner;

                //--- Die LogFont muss in ein unmanaged Memory mit CommonTask-Allocator kopiert werden ---
                logFontHandle=Runtime.InteropServices.Marshal.AllocCoTaskMem(Runtime.InteropServices.Marshal.SizeOf(typeof(GdiFont.LogFont)));
                // fDeleteOld is false because the buffer was just allocated and holds no earlier
                // structure. Font must be set before the dialog runs; if it is null this line
                // throws, the catch logs it, and RunDialog returns false.
                Runtime.InteropServices.Marshal.StructureToPtr(this.font.InnerLogFont,logFontHandle,false);

                //--- Jetzt die Werte für die Dialogbox initialisieren -----
                chooseFont.HWndOwner=hwndOwner;
                chooseFont.Hdc=IntPtr.Zero;
                chooseFont.LogFont=logFontHandle;
                // CF_INITTOLOGFONTSTRUCT makes the dialog preselect the LOGFONT passed in, and
                // CF_LIMITSIZE makes SizeMin and SizeMax take effect.
                chooseFont.Flags=(Int32)(
                   ChooseFontFlag.ScreenFonts
                  |ChooseFontFlag.PrinterFonts
                  |ChooseFontFlag.CF_INITTOLOGFONTSTRUCT
                  |ChooseFontFlag.CF_LIMITSIZE
                  |ChooseFontFlag.CF_NOSCRIPTSEL
                );
                if(this.trueTypeOnly) {
                    chooseFont.Flags|=(Int32)ChooseFontFlag.CF_TTONLY;
                }
                chooseFont.SizeMin=6;
                chooseFont.SizeMax=70;
                chooseFont.RgbColors=ColorTranslator.ToWin32(System.Drawing.Color.Black);

                // Returns false on Cancel or failure. On OK the dialog has written the chosen font
                // into the buffer at logFontHandle, which is why the result is read back from
                // there.
                if(ChooseFontDialog(chooseFont)) {
                    //--- Ermittlung der gewaehlten Schriftart ------------------
                    GdiFont.LogFont logFont=null;
                    logFont=(GdiFont.LogFont)Runtime.InteropServices.Marshal.PtrToStructure(logFontHandle,typeof(GdiFont.LogFont));
                    // A missing or empty face name counts as no selection: Font stays unchanged
                    // and the method falls through to return false.
                    if(logFont.FaceName!=null && logFont.FaceName.Length>0) {
                        this.font=new GdiFont(logFont);
                        return true;
                    }
                }
            }
            catch(Exception exception) {
                if((Int32)Util.TraceLevel>=(Int32)System.Diagnostics.TraceLevel.Error) {
                    AppUtils.Logger.Info("FontDialog: Fehler in RunDialog: "+exception.ToString());
                }
            }
            finally {
                // Runs on every path, including the early return true, so the buffer is freed
                // exactly once per call.
                if(logFontHandle!=IntPtr.Zero) {
                    Runtime.InteropServices.Marshal.FreeCoTaskMem(logFontHandle);
                }
            }
            return false;
        }
    }
}
