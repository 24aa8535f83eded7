/*
 * Declares Win32 GDI and user32 drawing functions for P/Invoke, along with the flag values, enums
 * and sequential structs they marshal, and adds two managed fill helpers. Callers get a device
 * context from GetDC, CreateDC or CreateCompatibleDC. They create pens, brushes or fonts, select
 * them with SelectObject and draw. Then they restore the earlier objects and free each handle with
 * its matching DeleteObject, DeleteDC or ReleaseDC. The gradient helper builds two TRIVERTEX
 * corners and one GRADIENT_RECT for GradientFill, and the brush helper forwards to FillRect. No
 * state is kept between calls, and every handle's lifetime belongs to the caller.
 */
namespace MarketManager.BaseTypes
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Security;

    public class GDI32
    {
        /// <summary>
        /// Fill modes passed as the last argument of GradientFill through FillRectangle: RECT_H
        /// blends from left to right and RECT_V from top to bottom.
        /// </summary>
        public const uint GRADIENT_FILL_RECT_H = 0;
        public const uint GRADIENT_FILL_RECT_V = 1;
        public const uint GRADIENT_FILL_TRIANGLE = 2;
        public const uint GRADIENT_FILL_OP_FLAG = 255;

        // Konstanten von SetBkMode
        public const int TRANSPARENT = 1;
        /// <summary>
        /// Values for SetBkMode: TRANSPARENT leaves the background behind text and dashed lines
        /// untouched, while OPAQUE fills it with the SetBkColor color.
        /// </summary>
        public const int OPAQUE = 2;

        //
        //Texteigenschaften - Alignment Options
        //

        public static uint TA_NOUPDATECP = 0;
        /// <summary>
        /// Flags for SetTextAlign, combined with | taking at most one value per group (update mode,
        /// horizontal, vertical). They are static fields rather than const, so they are set at type
        /// initialization and cannot appear in case labels or attribute arguments.
        /// </summary>
        public static uint TA_UPDATECP = 1;

        public static uint TA_LEFT = 0;
        public static uint TA_RIGHT = 2;
        /// <summary>
        /// TA_CENTER (6) contains the TA_RIGHT bit (2), so (align &amp; TA_RIGHT) is also nonzero
        /// for centered text; compare (align &amp; TA_CENTER) against each value instead.
        /// </summary>
        public static uint TA_CENTER = 6;

        public static uint TA_TOP = 0;
        public static uint TA_BOTTOM = 8;
        public static uint TA_BASELINE = 24;
        /// <summary>
        /// Evaluates to 24 | 6 | 1 = 31, covering every alignment bit, so masking a SetTextAlign
        /// result with it keeps only the alignment part.
        /// </summary>
        public static uint TA_MASK = (TA_BASELINE | TA_CENTER | TA_UPDATECP);

        /// <summary>
        /// Evaluates to 24 | 6 = 30, which is TA_MASK without the update-mode bit, leaving only the
        /// horizontal and vertical alignment.
        /// </summary>
        public static uint TA_ALIGNMASK = (TA_BASELINE | TA_CENTER);

        //Konstante von ExtTextOut()
        public static uint ETO_OPAQUE = 2;
        /// <summary>
        /// fuOptions for ExtTextOut: ETO_OPAQUE fills the passed RECT with the background color and
        /// ETO_CLIPPED clips the text to it; together they give 2 | 4 = 6.
        /// </summary>
        public static uint ETO_CLIPPED = 4;

        //
        //Textformatierung - DrawText
        //
        public enum DrawTextFlags
        {
            /// <summary>
            /// DT_TOP and DT_LEFT are both zero, so they apply whenever no other vertical or
            /// horizontal flag is set and cannot be tested with &amp;. DrawText takes a uint, so a
            /// combination needs a cast, e.g. (uint)(DT_CENTER | DT_VCENTER | DT_SINGLELINE) =
            /// 0x25.
            /// </summary>
            DT_TOP = 0x00000000,
            DT_LEFT = 0x00000000,
            DT_CENTER = 0x00000001,
            DT_RIGHT = 0x00000002,
            DT_VCENTER = 0x00000004,
            DT_BOTTOM = 0x00000008,
            DT_WORDBREAK = 0x00000010,
            DT_SINGLELINE = 0x00000020,
            DT_EXPANDTABS = 0x00000040,
            DT_TABSTOP = 0x00000080,
            DT_NOCLIP = 0x00000100,
            DT_EXTERNALLEADING = 0x00000200,
            /// <summary>
            /// With this flag DrawText measures instead of drawing and writes the needed extent
            /// back into its ref RECT.
            /// </summary>
            DT_CALCRECT = 0x00000400,
            DT_NOPREFIX = 0x00000800,
            DT_INTERNAL = 0x00001000,
            DT_EDITCONTROL = 0x00002000,
            DT_PATH_ELLIPSIS = 0x00004000,
            DT_END_ELLIPSIS = 0x00008000,
            DT_MODIFYSTRING = 0x00010000,
            DT_RTLREADING = 0x00020000,
            DT_WORD_ELLIPSIS = 0x00040000,
            DT_NOFULLWIDTHCHARBREAK = 0x00080000,
            DT_HIDEPREFIX = 0x00100000,
            DT_PREFIXONLY = 0x00200000,
        }

        //
        // Rasterop-Codes
        //
        public enum TernaryRasterOperations : int
        {
            /// <summary>
            /// Passed to BitBlt as dwRop; each code says how source, destination and, for the
            /// pattern codes, the brush selected into the destination DC combine per pixel.
            /// </summary>
            SRCCOPY = 0x00CC0020, /* dest = source*/
            SRCPAINT = 0x00EE0086, /* dest = source OR dest*/
            SRCAND = 0x008800C6, /* dest = source AND dest*/
            SRCINVERT = 0x00660046, /* dest = source XOR dest*/
            SRCERASE = 0x00440328, /* dest = source AND (NOT dest )*/
            NOTSRCCOPY = 0x00330008, /* dest = (NOT source)*/
            NOTSRCERASE = 0x001100A6, /* dest = (NOT src) AND (NOT dest) */
            MERGECOPY = 0x00C000CA, /* dest = (source AND pattern)*/
            MERGEPAINT = 0x00BB0226, /* dest = (NOT source) OR dest*/
            PATCOPY = 0x00F00021, /* dest = pattern*/
            PATPAINT = 0x00FB0A09, /* dest = DPSnoo*/
            PATINVERT = 0x005A0049, /* dest = pattern XOR dest*/
            DSTINVERT = 0x00550009, /* dest = (NOT dest)*/
            BLACKNESS = 0x00000042, /* dest = BLACK*/
            WHITENESS = 0x00FF0062   /* dest = WHITE*/
        }
        public enum PenStyle
        {
            /// <summary>
            /// Styles for CreatePen: PS_NULL draws nothing, and PS_INSIDEFRAME keeps a wide pen
            /// inside the bounding box of shapes such as Rectangle and Ellipse.
            /// </summary>
            PS_SOLID = 0,
            PS_DASH = 1,
            PS_DOT = 2,
            PS_DASHDOT = 3,
            PS_DASHDOTDOT = 4,
            PS_NULL = 5,
            PS_INSIDEFRAME = 6
        }

        /// <summary>
        /// Class with width cx and height cy in declared order; the parameterless constructor
        /// leaves both at zero, and as a reference type it is handed to native code by pointer
        /// without ref.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SIZE
        {
            //
            // Fields
            //
            public int cx;
            public int cy;
            //
            // Constructors
            //
            public SIZE()
            {
                this.cx = 0;
                this.cy = 0;
            }
            public SIZE(int cx, int cy)
            {
                this.cx = cx;
                this.cy = cy;
            }
        }

        /// <summary>
        /// Fields follow the Win32 RECT order left, top, right, bottom, and C# structs default to
        /// sequential layout, so the order holds without an attribute. FillRect includes the left
        /// and top edges but excludes right and bottom, so x1 = 0 and x2 = 10 covers pixels 0 to 9.
        /// </summary>
        public struct RECT
        {
            public int x1;
            public int y1;
            public int x2;
            public int y2;
        }

        /// <summary>
        /// Output of GetTextMetrics, whose CharSet.Unicode picks the wide entry point; CharSet.Auto
        /// makes the four char fields 16-bit on Unicode Windows to match it, so field order and
        /// types must stay as they are.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct TEXTMETRIC
        {
            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
            public int tmInternalLeading;
            public int tmExternalLeading;
            public int tmAveCharWidth;
            public int tmMaxCharWidth;
            public int tmWeight;
            public int tmOverhang;
            public int tmDigitizedAspectX;
            public int tmDigitizedAspectY;
            public char tmFirstChar;
            public char tmLastChar;
            public char tmDefaultChar;
            public char tmBreakChar;
            public byte tmItalic;
            public byte tmUnderlined;
            public byte tmStruckOut;
            public byte tmPitchAndFamily;
            public byte tmCharSet;
        }

        /// <summary>
        /// Vertex for GradientFill: a position in logical units plus 16-bit color channels where
        /// 0xFF00 is full intensity. The fields are private, so the constructor is the only way to
        /// set them, and default(TRIVERTEX) is black at the origin.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TRIVERTEX
        {
            private int x;
            private int y;
            private ushort Red;
            private ushort Green;
            private ushort Blue;
            private ushort Alpha;
            public TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
            {
                this.x = x;
                this.y = y;
                this.Red = red;
                this.Green = green;
                this.Blue = blue;
                this.Alpha = alpha;
            }
        }
        /// <summary>
        /// Holds two indices into the TRIVERTEX array passed alongside it to GradientFill, one for
        /// the upper-left corner and one for the lower-right corner.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct GRADIENT_RECT
        {
            public UInt32 UpperLeft;
            public UInt32 LowerRight;
            public GRADIENT_RECT(uint upLeft, uint lowRight)
            {
                this.UpperLeft = upLeft;
                this.LowerRight = lowRight;
            }
        }
        /// <summary>
        /// The color parameters of CreateSolidBrush, CreatePen, SetTextColor and SetBkColor take
        /// the color packed into one integer as 0x00BBGGRR, e.g. pure red is 0x000000FF.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct COLORREF
        {
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Returns a recording DC whose drawing is captured until CloseEnhMetaFile turns it into a
        /// metafile handle; that handle must be freed with DeleteEnhMetaFile. A null lpFilename
        /// keeps the metafile in memory, and IntPtr.Zero for rect lets GDI compute the bounds.
        /// </summary>
        [DllImport("gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CreateEnhMetaFile(IntPtr hdcRef, string lpFilename, IntPtr rect, string lpDescription);
        /// <summary>
        /// Returns an HFONT that takes effect for text only once selected into a DC with
        /// SelectObject; the caller frees it with DeleteObject after deselecting it.
        /// </summary>
        [DllImport("gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        static extern IntPtr CreateFont(
        int nHeight,               // logical height of font 
        int nWidth,                // logical average character width 
        int nEscapement,           // angle of escapement 
        int nOrientation,          // base-line orientation angle 
        int fnWeight,              // font weight 
        uint fdwItalic,   // italic attribute option 
        uint fdwUnderline,        // underline attribute option 
        uint fdwStrikeOut,        // strikeout attribute option 
        uint fdwCharSet,  // character set identifier 
        uint fdwOutputPrecision,  // output precision 
        uint fdwClipPrecision,    // clipping precision 
        uint fdwQuality,  // output quality 
        uint fdwPitchAndFamily,   // pitch and family 
        string lpszFace    // pointer to typeface name string 
        );

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool DeleteEnhMetaFile(IntPtr hemf);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CloseEnhMetaFile(IntPtr hdc);

        /// <summary>
        /// A null lpszFile makes an in-memory copy; the copy is a separate handle that needs its
        /// own DeleteEnhMetaFile.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool FillRgn(IntPtr hdc, IntPtr hrgn, IntPtr hbr);

        /// <summary>
        /// The returned brush belongs to the caller and is freed with DeleteObject when no DC still
        /// has it selected.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CreateSolidBrush(uint crColor);

        /// <summary>
        /// Returns the object of the same kind that was selected before; keep it and select it back
        /// before deleting the new pen, brush or font.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The fill uses only the given brush, not the pen or brush currently selected into the DC.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int FillRect(IntPtr hDC, [In] ref GDI32.RECT lprc, IntPtr hbr);

        /// <summary>
        /// Builds one vertex at the top-left corner with fromColor and one at the bottom-right with
        /// toColor, with alpha 0. Each 8-bit channel is shifted into the 16-bit TRIVERTEX range, so
        /// R = 255 becomes 0xFF00 and R = 128 becomes 0x8000. fillFlag selects the direction.
        /// </summary>
        public static void FillRectangle(IntPtr graphPort, Rectangle Frame, Color fromColor, Color toColor, uint fillFlag)
        {
            GDI32.TRIVERTEX[] triVer = {
                                           new GDI32.TRIVERTEX(Frame.Left, Frame.Top, (ushort)(fromColor.R << 8), (ushort)(fromColor.G << 8), (ushort)(fromColor.B << 8), 0x0000),
                                           new GDI32.TRIVERTEX(Frame.Right, Frame.Bottom, (ushort)(toColor.R << 8), (ushort)(toColor.G << 8), (ushort)(toColor.B << 8), 0x0000)            
                                       };

            // The constants are 0 and 1 and serve here as the indices of the two vertices in
            // triVer, not as fill modes.
            GDI32.GRADIENT_RECT[] gradientRect = {
                                                     new GDI32.GRADIENT_RECT(GRADIENT_FILL_RECT_H, GRADIENT_FILL_RECT_V)
                                                 };
            // Exceptions from the native call are logged at info level and not rethrown; the bool
            // that GradientFill returns is not examined.
            try
            {
                GradientFill(graphPort, triVer, 2, gradientRect, 1, fillFlag);
            }
            catch (Exception e)
            {
                MarketManager.Core.AppUtils.Logger.Info(e);
            }
        }

        /// <summary>
        /// rect arrives by value, so FillRect's ref parameter points at this copy and the caller's
        /// RECT is left unchanged; the brush stays owned by the caller.
        /// </summary>
        public static void FillRectangle(IntPtr graphPort, RECT rect, IntPtr gdiBrush)
        {

            //graphPort hdc
            //rect  Region, die ausgefüllt werden soll
            //gdiBrush IntPtr auf einen Pinsel

            FillRect(graphPort, ref rect, gdiBrush);
        }

        /// <summary>
        /// With no CharSet the string is marshalled as ANSI to TextOutA, so cbString counts bytes
        /// of the converted text; string.Length matches only when each character converts to one
        /// byte.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool TextOut(IntPtr hdc, int nXStart, int nYStart, string lpString, int cbString);

        /// <summary>
        /// Returns the previous color as 0x00BBGGRR; the background color shows only while the
        /// background mode is OPAQUE.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint SetBkColor(IntPtr hdc, int crColor);

        /// <summary>
        /// IntPtr.Zero removes clipping; GDI keeps a copy of the region, so the caller still
        /// deletes its own region handle.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint SetTextAlign(IntPtr hdc, uint fMode);
        /// <summary>
        /// Writes the width and height of the first cbString characters, measured with the selected
        /// font, into a System.Drawing.Size, whose two int fields line up with Win32 SIZE.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool GetTextExtentPoint32(IntPtr hdc, string lpString, int cbString, ref Size lpSize);

        /// <summary>
        /// lprc is a ref parameter, so a RECT must always be supplied even when fuOptions is 0;
        /// lpDx may be null for default character spacing.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool ExtTextOut(IntPtr hdc, int X, int Y, uint fuOptions, [In] ref RECT lprc, string lpString, uint cbCount, int[] lpDx);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool Rectangle(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool LineTo(IntPtr hdc, int nXEnd, int nYEnd);

        /// <summary>
        /// Sets the current position that LineTo draws from, so it must come first; pass
        /// IntPtr.Zero when the old position is not needed. LineTo leaves out its end pixel and
        /// moves the current position there.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool MoveToEx(IntPtr hdc, int X, int Y, IntPtr lpPoint);

        /// <summary>
        /// Copies an nWidth by nHeight block from (nXSrc, nYSrc) in the source DC to (nXDest,
        /// nYDest); codes such as PATCOPY or BLACKNESS do not read the source.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest,
                                       int nWidth, int nHeight, IntPtr hObjSource,
                                       int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        /// <summary>
        /// The new memory DC starts with a 1x1 monochrome bitmap. Select in a bitmap made by
        /// CreateCompatibleBitmap on the original DC to draw in color, and free the DC with
        /// DeleteDC.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = false)]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc,
           int nWidth, int nHeight);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

        /// <summary>
        /// Each GetDC is paired with a ReleaseDC for the same window, not with DeleteDC.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr GetDC(HandleRef hWnd);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int SetBkMode(IntPtr hdc, int iBkMode);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool Ellipse(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr CreatePen(PenStyle fnPenStyle, int nWidth, uint crColor);



        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint SetTextColor(IntPtr hdc, int crColor);

        [DllImport("user32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int DrawText(IntPtr hDC, string lpString, int nCount, ref RECT lpRect, uint uFormat);


        /// <summary>
        /// Binds by exact name to the GdiGradientFill export of gdi32. dwNumVertex and dwNumMesh
        /// must not exceed the lengths of the arrays passed in.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GdiGradientFill", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool GradientFill(IntPtr hdc, TRIVERTEX[] pVertex,
            uint dwNumVertex, GRADIENT_RECT[] pMesh, uint dwNumMesh, uint dwMode);

        [DllImport("user32.dll")]
        [SuppressUnmanagedCodeSecurity]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        public static extern int DeleteDC(IntPtr hDC);

        // The gdi32 GetCharWidth32 method
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool GetCharWidth32(IntPtr hdc, uint iFirstChar, uint iLastChar, [Out] int[] lpBuffer);

        /// <summary>
        /// Fills lptm for the font currently selected into hdc, in that DC's logical units.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetTextMetrics", CharSet = CharSet.Unicode, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool GetTextMetrics(IntPtr hdc, out TEXTMETRIC lptm);

        /// <summary>
        /// Draws a border one logical unit wide around lprc using the brush, not the current pen.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int FrameRect(IntPtr hdc, ref RECT lprc, IntPtr hbr);



        /// <summary>
        /// Returns the region type, with 0 meaning error, and writes the smallest rectangle
        /// bounding the visible drawing area in logical coordinates.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int GetClipBox(IntPtr hdc, out RECT lprc);


    }
}
