/*
 * Shows a fixed-size, owner-drawn list of installed font families, four rows at a time, with each
 * name drawn in its own typeface. It also provides a scroll bar, selection, hover tooltips, and
 * filters for monospaced fonts, symbol fonts and name text. On the first construction, the nested
 * FontFamilyEx type enumerates fonts through GDI on the control's device context and reads the
 * current user's inactive-font list from the registry. From these it builds a static array that
 * every instance shares. Each instance narrows that array into its own list in UpdateFontFamilies,
 * which every filter setter calls and which tries to keep the current selection. Painting,
 * hit-testing and scrolling all map visible rows to list indexes through ScrollValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Raldator.Util;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinToolTip;
using Microsoft.Win32;

namespace MarketManager.Ui.Look.Controls
{
    public class FontFamiliesControl : UserControl, IToolTipManaged
    {
        /// <summary>
        /// Wraps a FontFamily with a usable style, an upper-cased name and symbol and monospaced
        /// flags, all taken from static name arrays. Initialize must fill those arrays before
        /// Create or the constructor run, because both read them.
        /// </summary>
        private class FontFamilyEx
        {
            public static void Initialize(IntPtr hdc)
            {
                // Hidden names are read first, because ReadFontFamilies uses them to drop hidden
                // families from the ANSI list.
                ReadHiddenFonts();
                Native.ReadFontFamilies(hdc);
            }

            private FontFamilyEx(FontFamily family, FontStyle style)
            {
                if (family == null)
                    throw new ArgumentNullException("family");

                if (!family.IsStyleAvailable(style))
                    throw new ArgumentException("Style not available.");

                Family = family;
                // The upper-cased name lets the Filter and SelectedFontName lookups match without
                // regard to case.
                Name = family.Name.ToUpperInvariant();
                this.Style = style;
                IsSymbol = symbolFontFamilyNames.Contains(family.Name);
                IsMonospaced = monospacedFontFamilyNames.Contains(family.Name);
            }

            private static void ReadHiddenFonts()
            {
                try
                {
                    // The value is read as a string array, that is, a multi-string listing
                    // inactive fonts. Any exception, for example when the key is absent and
                    // OpenSubKey yields null, is logged. The hidden list then keeps its previous
                    // value, which is null on the first run, so no family counts as hidden.
                    hiddenFontFamilyNames = (string[])Registry.CurrentUser.OpenSubKey(keyFontManagement, RegistryKeyPermissionCheck.ReadWriteSubTree).GetValue(keyInactiveFonts);
                }
                catch (Exception ex)
                {
                    MarketManager.Core.AppUtils.Logger.Error(ex);
                }
            }

            private static bool TryCreate(FontFamily family, FontStyle style, out FontFamilyEx familyEx)
            {
                familyEx = null;
                // The style is checked first so that the constructor's own ArgumentException is
                // never reached through this path.
                if (family.IsStyleAvailable(style))
                    familyEx = new FontFamilyEx(family, style);
                return familyEx != null;
            }

            public static FontFamilyEx Create(FontFamily family)
            {
                FontFamilyEx familyEx = null;
                // Only families the GDI enumeration classed as ANSI or symbol are kept. Regular,
                // then Bold, then Italic is tried, and the first available style is stored for
                // drawing the name. Families with none of these styles return null, and
                // ReadAllFontFamilies filters them out.
                if (family != null && (ansiFontFamilyNames.Contains(family.Name) || symbolFontFamilyNames.Contains(family.Name)))
                    if (TryCreate(family, FontStyle.Regular, out familyEx) || TryCreate(family, FontStyle.Bold, out familyEx) || TryCreate(family, FontStyle.Italic, out familyEx))
                        return familyEx;
                return null;
            }

            private class Native
            {
                public Native()
                {
                }

                private enum CharSet : byte
                {
                    ///<summary>The ANSI character set.</summary>
                    Ansi = 0,
                    ///<summary>The DEFAULT character set.</summary>
                    Default = 1,
                    ///<summary>The SYMBOL character set.</summary>
                    Symbol = 2,
                    ///<summary>The MAC character set.</summary>
                    Mac = 77,
                    ///<summary>The SHIFTJIS character set.</summary>
                    Shiftjis = 128,
                    ///<summary>The HANGEUL character set.</summary> <remarks>Equivalent to <see cref="Hangul"/>.</remarks>
                    Hangeul = 129,
                    ///<summary>The HANGUL character set.</summary>
                    Hangul = 129,
                    ///<summary>The JOHAB character set.</summary>
                    Johab = 130,
                    ///<summary>The GB2312 character set.</summary>
                    Gb2312 = 134,
                    ///<summary>The CHINESEBIG5 character set.</summary>
                    Chinesebig5 = 136,
                    ///<summary>The GREEK character set.</summary>
                    Greek = 161,
                    ///<summary>The TURKISH character set.</summary>
                    Turkish = 162,
                    ///<summary>The VIETNAMESE character set.</summary>
                    Vietnamese = 163,
                    ///<summary>The HEBREW character set.</summary>
                    Hebrew = 177,
                    ///<summary>The ARABIC character set.</summary>
                    Arabic = 178,
                    ///<summary>The BALTIC character set.</summary>
                    Baltic = 186,
                    ///<summary>The RUSSIAN character set.</summary>
                    Russian = 204,
                    ///<summary>The THAI character set.</summary>
                    Thai = 222,
                    ///<summary>The EASTEUROPE character set.</summary>
                    EastEurope = 238,
                    ///<summary>The OEM character set.</summary>
                    Oem = 255
                }

                /// <summary>
                /// Matches the GDI pitch bit in LOGFONT.lfPitchAndFamily and the TrueType flag
                /// passed to the enumeration callback.
                /// </summary>
                private const int FIXED_PITCH = 1;
                private const int TRUETYPE_FONTTYPE = 0x0004;

                /// <summary>
                /// CharSet.Auto makes LOGFONT and ENUMLOGFONT strings marshal with the platform's
                /// default width, so the struct layouts below follow the same setting.
                /// </summary>
                [DllImport("gdi32.dll", EntryPoint = "EnumFontFamiliesEx", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
                private static extern int EnumFontFamiliesEx(IntPtr hdc, ref LogFont logfont, FontEnumProc proc, IntPtr param, uint flags);

                /// <summary>
                /// A family offering any of these sets is rejected as ANSI, whatever else it
                /// supports.
                /// </summary>
                private static HashSet<Native.CharSet> directExcludedCharacterSets = new HashSet<Native.CharSet>(new Native.CharSet[] {
                    Native.CharSet.Shiftjis,
                    Native.CharSet.Hangul,
                    Native.CharSet.Johab,
                    Native.CharSet.Gb2312,
                    Native.CharSet.Chinesebig5
                });

                /// <summary>
                /// These sets reject a family only when they are its sole companion to ANSI, as
                /// IsValidAnsi shows.
                /// </summary>
                private static HashSet<Native.CharSet> indirectExcludedCharacterSets = new HashSet<Native.CharSet>(new Native.CharSet[] {
                    Native.CharSet.Mac,
                    Native.CharSet.Vietnamese,
                    Native.CharSet.Hebrew,
                    Native.CharSet.Arabic,
                    Native.CharSet.Thai
                });

                /// <summary>
                /// Working collections that exist only during ReadFontFamilies. They are static
                /// because the static Callback fills them while GDI enumerates.
                /// </summary>
                private static Dictionary<string, HashSet<CharSet>> charSets = null;
                private static HashSet<string> monospacedFonts = null;

                /// <summary>
                /// Called once for each face and character set pair. Only TrueType entries are
                /// recorded. For each face name the callback collects every character set it was
                /// reported with, and it marks the face monospaced when the fixed-pitch bit is set.
                /// Returning 1 tells GDI to continue enumerating.
                /// </summary>
                private static int Callback(ref Native.EnumLogFont logFont, ref Native.NewTextMetric textMetric, uint fontType, IntPtr param)
                {
                    if (fontType == TRUETYPE_FONTTYPE)
                    {
                        String fontName = logFont.LogFont.FaceName;

                        if ((logFont.LogFont.PitchAndFamily & FIXED_PITCH) == FIXED_PITCH)
                        {
                            if (!monospacedFonts.Contains(fontName))
                                monospacedFonts.Add(fontName);
                        }

                        HashSet<CharSet> charSetList;
                        if (!charSets.TryGetValue(fontName, out charSetList))
                        {
                            charSetList = new HashSet<CharSet>();
                            charSets.Add(fontName, charSetList);
                        }
                        CharSet charSet = (CharSet)logFont.LogFont.CharSet;
                        if (!charSetList.Contains(charSet))
                            charSetList.Add(charSet);
                    }
                    return 1;
                }

                private static bool IsFontFamilyHidden(string fontFamily)
                {
                    return hiddenFontFamilyNames == null ? false : hiddenFontFamilyNames.Contains(fontFamily);
                }

                /// <summary>
                /// Accepts a family only if it supports ANSI and no directly excluded set. Example:
                /// {Ansi, Hebrew} has two sets, one of them indirect, so it fails. {Ansi, Hebrew,
                /// Greek} passes that check and has no direct set, so it is valid. {Ansi, Shiftjis}
                /// fails on the direct set.
                /// </summary>
                private static bool IsValidAnsi(HashSet<CharSet> charSets)
                {
                    if (charSets.Contains(CharSet.Ansi))
                    {
                        if (charSets.Count == 2)
                            if (charSets.Intersect(indirectExcludedCharacterSets).Count() > 0)
                                return false;
                        return charSets.Intersect(directExcludedCharacterSets).Count() == 0;
                    }
                    else
                        return false;
                }

                /// <summary>
                /// Determines which FontFamilies are 'ANSI' and which of them are 'MonoSpaced'.
                /// </summary>
                public static void ReadFontFamilies(IntPtr hdc)
                {
                    charSets = new Dictionary<string, HashSet<CharSet>>();
                    monospacedFonts = new HashSet<string>();

                    var logFont = new Native.LogFont();
                    // With the default character set and an empty face name, GDI reports every
                    // face once for each character set it supports, which is what lets Callback
                    // build complete per-face sets.
                    logFont.CharSet = 1;//Set CharSet = 1 (Default) to read all families.

                    EnumFontFamiliesEx(hdc, ref logFont, Callback, IntPtr.Zero, 0);

                    // Hidden families are removed only from the ANSI list. Symbol detection
                    // ignores the hidden list, and the monospaced list is limited to faces that
                    // are ANSI or symbol.
                    ansiFontFamilyNames = charSets.Where(pair => !IsFontFamilyHidden(pair.Key) && IsValidAnsi(pair.Value)).Select(pair => pair.Key).ToArray();
                    symbolFontFamilyNames = charSets.Where(pair => pair.Value.Contains(CharSet.Symbol)).Select(pair => pair.Key).ToArray();
                    monospacedFontFamilyNames = monospacedFonts.Intersect(ansiFontFamilyNames.Union(symbolFontFamilyNames)).ToArray();
                    // The working collections are released once the three name arrays are built.
                    charSets = null;
                    monospacedFonts = null;
                }

                /// <summary>
                /// Sequential layout mirroring the GDI LOGFONT structure. FaceName is a fixed
                /// 32-character buffer.
                /// </summary>
                [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
                private struct LogFont
                {
                    public Int32 Height;
                    public Int32 Width;
                    public Int32 Escapement;
                    public Int32 Orientation;
                    public Int32 Weight;
                    public byte Italic;
                    public byte Underline;
                    public byte StrikeOut;
                    public byte CharSet;
                    public byte OutPrecision;
                    public byte ClipPrecision;
                    public byte Quality;
                    public byte PitchAndFamily;
                    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                    public string FaceName;
                }

                private delegate int FontEnumProc(ref EnumLogFont logFont, ref NewTextMetric textMetric, uint fontType, IntPtr param);

                [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
                private struct EnumLogFont
                {
                    /// <summary>
                    /// LogFont is the first member, so Callback reads the face name, pitch and
                    /// character set from it.
                    /// </summary>
                    public LogFont LogFont;
                    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                    public string FullName;
                    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
                    public string Style;
                }

                [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
                public struct NewTextMetric
                {
                    public Int32 Height;
                    public Int32 Ascent;
                    public Int32 Descent;
                    public Int32 InternalLeading;
                    public Int32 ExternalLeading;
                    public Int32 AveCharWidth;
                    public Int32 MaxCharWidth;
                    public Int32 Weight;
                    public Int32 Overhang;
                    public Int32 DigitizedAspectX;
                    public Int32 DigitizedAspectY;
                    public char FirstChar;
                    public char LastChar;
                    public char DefaultChar;
                    public char BreakChar;
                    public byte Italic;
                    public byte Underlined;
                    public byte StruckOut;
                    public byte PitchAndFamily;
                    public byte CharSet;
                    public UInt32 Flags;
                    public UInt32 SizeEM;
                    public UInt32 CellHeight;
                    public UInt32 AvgWidth;
                }
            }

            private const string keyFontManagement = @"Software\Microsoft\Windows NT\CurrentVersion\Font Management\";
            private const string keyInactiveFonts = @"Inactive Fonts";
            public readonly FontFamily Family;
            public readonly string Name;
            public readonly FontStyle Style;
            public readonly bool IsSymbol;
            public readonly bool IsMonospaced;
            private static string[] ansiFontFamilyNames = null;
            private static string[] symbolFontFamilyNames = null;
            private static string[] monospacedFontFamilyNames = null;
            private static string[] hiddenFontFamilyNames = null;
        }

        /// <summary>
        /// Each row is 25 pixels high and four rows are shown. In InitializeComponent, 4 × 25 = 100
        /// pixels fits the 101-pixel fixed height.
        /// </summary>
        private const int textMargin = 1;
        private const int itemHeight = 25;
        private const int itemsVisible = 4;

        /// <summary>
        /// Shared by all instances and built once, by the first control constructed. Later filter
        /// changes never rebuild it.
        /// </summary>
        private static FontFamilyEx[] allFontFamilies;
        /// <summary>
        /// The filtered list shown by this instance. selectedIndex and toolTipIndex index into it.
        /// </summary>
        private FontFamilyEx[] fontFamilies;

        private UltraScrollBar scrollBar;

        private Color borderColor = Color.Black;
        private Color selectionBackColor = Color.White;
        private Color selectionForeColor = Color.Black;
        private int selectedIndex = -1;
        private string filter = null;
        private bool monospacedOnly = false;
        private bool allowSymbol = false;

        private UltraToolTipManager toolTipManager;
        private int toolTipIndex = -1;

        private IContainer components = null;

        public FontFamiliesControl()
        {
            // InitializeComponent must run first, because UpdateFontFamilies and
            // InitializeScrollBar use scrollBar.
            InitializeComponent();
            toolTipManager = new UltraToolTipManager();
            toolTipManager.ContainingControl = this;
            // The static list must exist before UpdateFontFamilies filters it.
            ReadAllFontFamilies(this);
            UpdateFontFamilies();
            InitializeScrollBar();
        }

        public event EventDelegate<FontFamiliesControl, FontFamily> SelectedFontFamilyChanged;

        /// <summary>
        /// Sends the current family, which is null when nothing is selected.
        /// </summary>
        private void OnSelectedFontFamilyChanged()
        {
            if (SelectedFontFamilyChanged != null)
                SelectedFontFamilyChanged(this, this.SelectedFontFamily);
        }

        /// <summary>
        /// Each color setter repaints immediately.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; this.Invalidate(); }
        }

        public Color SelectionBackColor
        {
            get { return selectionBackColor; }
            set { selectionBackColor = value; this.Invalidate(); }
        }

        public Color SelectionForeColor
        {
            get { return selectionForeColor; }
            set { selectionForeColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Clamps the scroll bar's value to the last top row that still fills all four rows,
        /// because the bar's Maximum goes up to the final index. Example: 10 families and a bar
        /// value of 9 give min(9, 6) = 6, so rows 6 to 9 are shown.
        /// </summary>
        private int ScrollValue
        {
            get { return Math.Min(scrollBar.Value, Math.Max(0, fontFamilies.Length - itemsVisible)); }
        }

        private int SelectedIndex
        {
            get { return selectedIndex; }
            // Acts only on a real change. It scrolls the new item into view, repaints and raises
            // SelectedFontFamilyChanged. Setting -1 clears the selection and skips scrolling.
            set
            {
                if (value != selectedIndex)
                {
                    selectedIndex = value;
                    this.EnsureVisible(selectedIndex);
                    this.Invalidate();
                    this.OnSelectedFontFamilyChanged();
                }
            }
        }

        public FontFamily SelectedFontFamily
        {
            get { return selectedIndex > -1 ? fontFamilies[selectedIndex].Family : null; }
            // Matches by reference against the current filtered list. A null value, or a family
            // that is filtered out, clears the selection.
            set
            {
                if (value != null)
                    for (int i = 0; i < fontFamilies.Length; i++)
                        if (fontFamilies[i].Family == value)
                        {
                            this.SelectedIndex = i;
                            return;
                        }
                SelectedIndex = -1;
            }
        }

        public string SelectedFontName
        {
            get
            {
                FontFamily family = this.SelectedFontFamily;
                return family == null ? null : family.Name;
            }
            set
            {
                // The comparison is case-sensitive, but the lookup upper-cases the value. An
                // unknown or empty name therefore clears the selection rather than being ignored.
                if (value != this.SelectedFontName)
                {
                    FontFamily family = null;

                    if (!string.IsNullOrEmpty(value))
                    {
                        string upperName = value.ToUpperInvariant();
                        var familyEx = this.fontFamilies.Where(f => f.Name == upperName).FirstOrDefault();

                        if (familyEx != null)
                            family = familyEx.Family;
                    }

                    this.SelectedFontFamily = family;
                }
            }
        }

        public bool MonospacedOnly
        {
            get { return monospacedOnly; }
            // Like AllowSymbol and Filter below, a change rebuilds the list and may move or reset
            // the selection.
            set
            {
                if (value != monospacedOnly)
                {
                    monospacedOnly = value;
                    UpdateFontFamilies();
                }
            }
        }

        public bool AllowSymbol
        {
            get { return allowSymbol; }
            set
            {
                if (value != allowSymbol)
                {
                    allowSymbol = value;
                    UpdateFontFamilies();
                }
            }
        }

        public string Filter
        {
            get { return filter; }
            set
            {
                if (value != filter)
                {
                    filter = value;
                    UpdateFontFamilies();
                }
            }
        }

        private int ToolTipIndex
        {
            get { return toolTipIndex; }
            set
            {
                if (value != toolTipIndex)
                {
                    toolTipIndex = value;
                    // A negative value hides the tooltip. Otherwise the hovered family's name is
                    // shown as an info tooltip.
                    if (toolTipIndex < 0 || toolTipIndex > fontFamilies.Length)
                    {
                        toolTipIndex = -1;
                        toolTipManager.HideToolTip();
                    }
                    else
                    {
                        var toolTipText = fontFamilies[toolTipIndex].Family.Name;
                        toolTipManager.SetUltraToolTip(this, new UltraToolTipInfo(toolTipText, ToolTipImage.Info, null, DefaultableBoolean.True));
                        toolTipManager.ShowToolTip(this);
                    }
                }
            }
        }

        private static void ReadAllFontFamilies(Control control)
        {
            // Runs only once for the whole application. A temporary Graphics supplies the device
            // context for GDI enumeration, and that context is released before the wrappers are
            // built.
            if (allFontFamilies == null)
            {
                using (var graphics = control.CreateGraphics())
                {
                    var hDC = graphics.GetHdc();
                    FontFamilyEx.Initialize(hDC);
                    graphics.ReleaseHdc();
                }
                // FontFamily.Families supplies the families. Create drops any not classed as ANSI
                // or symbol, or without a usable style.
                allFontFamilies = FontFamily.Families.Select(f => FontFamilyEx.Create(f)).Where(f => f != null).ToArray();
            }
        }

        private void UpdateFontFamilies()
        {
            // The current family is captured before the list is replaced, so it can be found again
            // in the new list.
            var currFF = this.SelectedFontFamily;

            FontFamilyEx[] fontFamilies;

            // Monospaced filtering runs first, then symbol removal, then the name filter.
            if (monospacedOnly)
                fontFamilies = allFontFamilies.Where(f => f.IsMonospaced).ToArray();
            else
                fontFamilies = allFontFamilies;

            if (!allowSymbol)
                fontFamilies = fontFamilies.Where(f => !f.IsSymbol).ToArray();

            if (!string.IsNullOrEmpty(filter))
            {
                string filterToUpper = filter.ToUpperInvariant();

                // Names containing the filter are kept. Those that start with it come first,
                // because false sorts before true, and each group is then ordered by family name.
                // Example: filter "ar" puts Arial before Candara. Without a filter, the shared
                // array's order is kept.
                this.fontFamilies = fontFamilies
                    .Where(f => f.Name.Contains(filterToUpper))
                    .OrderBy(f => !f.Name.StartsWith(filterToUpper))
                    .ThenBy(f => f.Family.Name).ToArray();
            }
            else
                this.fontFamilies = fontFamilies;

            // Resets the scroll position to 0 before the selection is restored, so EnsureVisible
            // below works from the top.
            this.InitializeScrollBar();

            int index = -1;

            if (currFF != null)
                for (int i = 0; i < this.fontFamilies.Length; i++)
                    if (this.fontFamilies[i].Family == currFF)
                    {
                        index = i;
                        break;
                    }

            // The selection falls back to the first entry when the previous family is gone. It is
            // -1 only when the list is empty.
            if (index == -1 && this.fontFamilies.Length != 0)
                index = 0;

            // The same index can now hold another family, which the setter would not report.
            if (index == this.selectedIndex && this.SelectedFontFamily != currFF)
            {
                this.EnsureVisible(index);
                this.OnSelectedFontFamilyChanged();
            }
            else
                this.SelectedIndex = index;

            this.Invalidate();
        }

        /// <summary>
        /// The range covers every index, with LargeChange matching the four visible rows.
        /// ScrollValue keeps the extra range from producing a partly empty view. An empty list
        /// still gets Maximum 0.
        /// </summary>
        private void InitializeScrollBar()
        {
            scrollBar.Minimum = 0;
            scrollBar.Maximum = Math.Max(0, fontFamilies.Length - 1);
            scrollBar.LargeChange = 4;
            scrollBar.SmallChange = 1;
            scrollBar.Value = 0;
        }

        /// <summary>
        /// Returns the row under the point relative to the visible area, not a list index, so
        /// callers add ScrollValue. Points over the scroll bar, below row 3, or past the last entry
        /// of a short list return false.
        /// </summary>
        private bool TryGetIndex(Point location, out int index)
        {
            index = -1;
            if (location.X < scrollBar.Left)
            {
                index = location.Y / itemHeight;

                if (index >= Math.Min(itemsVisible, fontFamilies.Length))
                    index = -1;
            }

            return index > -1;
        }

        /// <summary>
        /// Chooses an em size whose line spacing fits lineHeight pixels. Example: line spacing 2355
        /// over an em height of 2048 gives a ratio of about 1.15, and floor(23 / 1.15) = 20 pixels.
        /// </summary>
        private Font GetFont(int index, int lineHeight)
        {
            var fontFamily = fontFamilies[index];
            var family = fontFamily.Family;
            var style = fontFamily.Style;
            var ratio = (float)family.GetLineSpacing(style) / (float)family.GetEmHeight(style);
            var emCharHeight = (int)Math.Floor(lineHeight / ratio);
            var font = new Font(family, emCharHeight, style, GraphicsUnit.Pixel);
            return font;
        }

        private Font GetFont(int index, float size, FontStyle fontStyle)
        {
            var fontFamily = fontFamilies[index];
            var family = fontFamily.Family;
            var font = new Font(family, size, fontStyle, GraphicsUnit.Point);
            return font;
        }

        /// <summary>
        /// Returns a new font in points for the selected family, or null with no selection. The
        /// caller must dispose it.
        /// </summary>
        public Font GetSelectedFont(float size, FontStyle fontStyle)
        {
            return selectedIndex > -1 ? GetFont(selectedIndex, size, fontStyle) : null;
        }

        /// <summary>
        /// index is a visible row from 0 to 3. The list index adds ScrollValue, and rows past the
        /// end of a short list are skipped.
        /// </summary>
        private void PaintItem(Graphics graphics, int index)
        {
            int itemIndex = index + ScrollValue;
            if (itemIndex >= 0 && itemIndex < fontFamilies.Length)
            {
                // Drawing selection rectangle (background):
                var clientRect = ClientRectangle;
                int leftItem = clientRect.X;
                int topItem = clientRect.Y + index * itemHeight;
                // Stops one pixel short of the scroll bar so the item border does not overlap it.
                int widthItem = scrollBar.Left - clientRect.X - 1;
                Rectangle rectItem = new Rectangle(leftItem, topItem, widthItem, itemHeight);
                Color textColor = this.ForeColor;
                if (this.selectedIndex == itemIndex)
                {
                    using (Brush brush = new SolidBrush(this.selectionBackColor))
                        graphics.FillRectangle(brush, rectItem);
                    textColor = this.selectionForeColor;
                }

                // Drawing font family text:
                int emCharHeight = itemHeight - 2;
                using (var font = GetFont(itemIndex, emCharHeight))
                {
                    // Centers the measured text height within the row's 23 pixels, never shifting
                    // it upward.
                    int yOffset = Math.Max(0, (int)Math.Floor((emCharHeight - graphics.MeasureString(font.Name, font).Height) / 2));
                    Rectangle fontTextRect = new Rectangle(leftItem, topItem + textMargin + yOffset, widthItem, emCharHeight);
                    var prevClip = graphics.Clip;
                    var itemRegion = new Region(fontTextRect);
                    if (prevClip != null) itemRegion.Intersect(prevClip);
                    using (Brush brush = new SolidBrush(textColor))
                        graphics.DrawString(font.Name, font, brush, fontTextRect);
                    graphics.Clip = prevClip;
                }

                // Drawing Itemr border:
                using (Pen pen = new Pen(this.borderColor))
                    graphics.DrawRectangle(pen, rectItem);
            }
        }

        /// <summary>
        /// The background is filled in OnPaint instead, so the default erase is skipped.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            var clientRect = ClientRectangle;
            using (Brush brush = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(brush, clientRect);

            for (int index = 0; index < itemsVisible; index++)
                PaintItem(e.Graphics, index);

            // Shrinking by one pixel keeps the right and bottom edges of the outer border inside
            // the client area.
            clientRect.Width -= 1;
            clientRect.Height -= 1;

            using (Pen pen = new Pen(this.borderColor))
                e.Graphics.DrawRectangle(pen, clientRect);
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        private void scrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void EnsureVisible(int index)
        {
            if (index > -1)
            {
                int scrollValue = ScrollValue;
                // Scrolls only when the index lies outside the four visible rows. It puts the
                // index at the top, clamped to the bar's Maximum. Example: view at 0 and index 5
                // gives 0 <= 1, so the bar moves to 5.
                if (scrollValue <= index - itemsVisible || scrollValue > index)
                {
                    if (index > scrollBar.Maximum) index = scrollBar.Maximum;
                    scrollBar.Value = index;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            int index;
            if (TryGetIndex(e.Location, out index))
                index += ScrollValue;
            else
                index = -1;

            this.ToolTipIndex = index;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.ToolTipIndex = -1;
        }

        /// <summary>
        /// Only a left click on a visible row changes the selection. Clicks over the scroll bar or
        /// on empty rows are ignored.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                int index;
                if (TryGetIndex(e.Location, out index))
                {
                    this.SelectedIndex = ScrollValue + index;
                }
            }
        }

        UltraToolTipManager IToolTipManaged.Manager
        {
            get { return toolTipManager; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Width and height are pinned by equal minimum and maximum sizes. The 16-pixel scroll bar
        /// sits at x = 101 and is anchored right, so the list area is the 101 pixels to its left.
        /// </summary>
        private void InitializeComponent()
        {
            this.scrollBar = new UltraScrollBar();
            ((ISupportInitialize)this.scrollBar).BeginInit();
            this.SuspendLayout();
            // scrollBar
            this.scrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.scrollBar.Location = new Point(101, 1);
            this.scrollBar.Name = "scrollBar";
            this.scrollBar.TabStop = true;
            this.scrollBar.NonAutoSize = new Size(16, 99);
            this.scrollBar.ScrollBarInfo.Enabled = true;
            this.scrollBar.ScrollBarInfo.Orientation = Orientation.Vertical;
            this.scrollBar.ScrollBarInfo.SetFocusOnClick = true;
            this.scrollBar.Size = new Size(16, 99);
            this.scrollBar.TabIndex = 0;
            this.scrollBar.Scroll += new ScrollEventHandler(this.scrollBar_Scroll);
            this.scrollBar.ValueChanged += new EventHandler(this.scrollBar_ValueChanged);
            // FontFamiliesControl
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.scrollBar);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.MaximumSize = new Size(118, 101);
            this.MinimumSize = new Size(118, 101);
            this.Name = "FontFamiliesControl";
            this.Size = new Size(118, 101);
            ((ISupportInitialize)this.scrollBar).EndInit();
            this.ResumeLayout(false);
        }
    }
}
