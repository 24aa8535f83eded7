/*
 * Turns an appearance's colors, fonts and theme images into GDI drawing for cells: text, field
 * changes, bars, chart bars and lines, images, flags, trend arrows, correlation shading, star,
 * diamond and crown ratings, recommendation bars and an SRRI scale. Colors and fonts are fetched
 * lazily through the appearance's capability interfaces and cached, as are brushes and pens per
 * color; ClearBuffers disposes them when the appearance changes or on Dispose. Most Paint methods
 * validate the rectangle against its margins, fill the background, then draw inside the margins,
 * while Apply methods copy the same text, font and colors onto an IPainterApplicable. Typed
 * overloads format a string and forward.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Text;

using Raldator.Gdi;
using Raldator.Gdi.Text;
using Raldator.Util;

using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Images;

namespace MarketManager.Ui.Look {

    /// <summary>
    /// Subclasses supply Clone and OnAppearanceChanged. Instance state holds the appearance, the
    /// primary-as-background flags and the color, font, brush and pen caches. The static geometry
    /// caches below are shared by every painter instance and are never cleared by ClearBuffers or
    /// Dispose.
    /// </summary>
    public abstract class PainterBase : IDisposable, ICloneable {

        #region Enum definitions

        /// <summary>
        /// Keys of the per-instance color cache. GetColor maps each handled id to one property of
        /// an appearance capability interface, so adding an id also needs a case there before it
        /// can be looked up.
        /// </summary>
        private enum ColorId {
            DefaultBackground,
            DefaultForeground,
            AlternateBackground,
            AlternateForeground,
            SelectionBackground,
            SelectionForeground,
            HighlightBackground,
            HighlightForeground,
            ErrorBackground,
            ErrorForeground,
            InputBackground,
            InputForeground,
            DisabledBackground,
            DisabledForeground,
            PositivePrimary,
            PositiveSecondary,
            PositiveGradient,
            NegativePrimary,
            NegativeSecondary,
            NegativeGradient,
            NeutralPrimary,
            NeutralSecondary,
            NeutralGradient,
            Delayed,
            StarActive,
            StarInactive,
            DiamondActive,
            DiamondInactive,
            CrownActive,
            CrownInactive,
            TableHeaderBackground,
            TableHeaderForeground,
            Border,
            Shadow,
            Link,
            TableGrid,
            TableTextRowBackground,
            TableTextRowForeground,
            TableSplitter,
            GroupBorder,
            ChartGrid,
        }

        /// <summary>
        /// Keys of the font cache. AppearancesEditor is pinned to -1, so the remaining members
        /// count up from zero. Link has no appearance property of its own; GetFontInfo derives it
        /// from the Default font.
        /// </summary>
        private enum FontId {
            AppearancesEditor = -1,
            Default,
            Bold,
            Enlarged,
            Monospaced,
            TableHeader,
            TableBody,
            TableTextRow,
            Link,
        }

        #endregion

        #region Static fields

        /// <summary>
        /// Static and shared by every pen that DrawDottedLine creates; it is handed to the GdiPen
        /// constructor as the user style, so changing it changes every dotted line from every
        /// painter.
        /// </summary>
        private static uint[] dottedLinePattern = new uint[] { 1, 3 };

        #endregion

        #region Internal fields

        /// <summary>
        /// Source of all colors, fonts, chart series colors and themes. Replacing it through the
        /// Appearance setter clears the caches first; the constructor assigns it directly without
        /// calling OnAppearanceChanged.
        /// </summary>
        private IAppearance appearance;
        /// <summary>
        /// The same key is read in the constructor and filtered for in Settings_Changed, so both
        /// places stay in step as long as they use this constant.
        /// </summary>
        public const string SettingsKeyPrimaryAsBackground = "PRIMARY_AS_BACKGROUND";
        public const int RepaintInterval = 2000;

        #endregion

        #region Private fields

        /// <summary>
        /// Read once in the constructor and never changed afterwards. While true, the settings
        /// value is never read, no change handler is attached and IsPrimaryAsBackgroundAllowed
        /// stays false.
        /// </summary>
        private bool terminalMode = false;
        /// <summary>
        /// Only changed through the PrimaryAsBackground setter after construction, which is what
        /// raises RepaintEnabledChanged.
        /// </summary>
        private bool primaryAsBackground = false;
        /// <summary>
        /// Filled lazily by GetColor and emptied by ClearBuffers; a lookup that throws adds
        /// nothing, so the next call tries again.
        /// </summary>
        private Dictionary<ColorId, Color> colors = new Dictionary<ColorId, Color>();
        /// <summary>
        /// Owns its GdiFont objects: ClearBuffers disposes every entry before clearing, so fonts
        /// returned from GetFont must not be held past an appearance change.
        /// </summary>
        private Dictionary<FontId, GdiFont> fonts = new Dictionary<FontId, GdiFont>();
        /// <summary>
        /// Protected so subclasses can reuse the cached brushes; keys are System.Drawing.Color
        /// values, so a named color and an equal ARGB color count as different keys and get
        /// separate brushes.
        /// </summary>
        protected Dictionary<Color, GdiBrush> brushes = new Dictionary<Color, GdiBrush>();
        /// <summary>
        /// Same ownership and key rules as brushes: one 1-pixel solid geometric pen per color,
        /// disposed in ClearBuffers.
        /// </summary>
        protected Dictionary<Color, GdiPen> pens = new Dictionary<Color, GdiPen>();
        private Dictionary<ImageId, Image> images = new Dictionary<ImageId, Image>();

        /// <summary>
        /// Keyed by r0, half the smaller side of the requested size. Being static, a path built by
        /// one painter is reused by all others, so it must never be disposed or modified.
        /// </summary>
        private static Dictionary<int, GraphicsPath> starPaths = new Dictionary<int, GraphicsPath>();
        /// <summary>
        /// Keyed by the smaller side of the requested size and shared across all instances like
        /// starPaths.
        /// </summary>
        private static Dictionary<int, GraphicsPath> diamondPaths = new Dictionary<int, GraphicsPath>();
        private static Dictionary<int, PointF[]> diamondLines = new Dictionary<int,PointF[]>();
        /// <summary>
        /// Keyed by edge length; the crown geometry depends only on that length, so any size with
        /// the same smaller side reuses the same path.
        /// </summary>
        private static Dictionary<int, GraphicsPath> crownPaths = new Dictionary<int, GraphicsPath>();

        #endregion

        #region Events

        /// <summary>
        /// Raised with the painter and the new RepaintEnabled value whenever the
        /// primary-as-background setting really changes value.
        /// </summary>
        public event EventDelegate<PainterBase, bool> RepaintEnabledChanged;

        /// <summary>
        /// Passes RepaintEnabled rather than the raw field, so the argument already folds in
        /// terminal mode.
        /// </summary>
        private void OnRepaintEnabledChanged() {
            if (RepaintEnabledChanged != null) {
                RepaintEnabledChanged(this, RepaintEnabled);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// AppUtils.Settings may be null; then both flags keep their false defaults and no handler
        /// is attached. In terminal mode the setting is neither read nor watched. Because the
        /// settings object holds a reference to Settings_Changed, Dispose must be called to detach
        /// it.
        /// </summary>
        protected PainterBase(IAppearance appearance) {
            this.appearance = appearance;
            Settings settings = AppUtils.Settings;
            if (settings != null) {
                terminalMode = settings.TerminalMode;
                if (!terminalMode) {
                    primaryAsBackground = settings.GetBool(PainterBase.SettingsKeyPrimaryAsBackground, false);
                    settings.Changed += Settings_Changed;
                }
            }
        }

        #endregion

        #region Properties

        #region Appearance

        /// <summary>
        /// The setter clears the caches before storing the new appearance so that colors, fonts,
        /// brushes and pens from the old one are not served afterwards; only then does
        /// OnAppearanceChanged run, so subclasses see empty caches and the new appearance.
        /// </summary>
        protected IAppearance Appearance {
            get {
                return appearance;
            }
            set {
                this.ClearBuffers();
                this.appearance = value;
                this.OnAppearanceChanged();
            }
        }

        #endregion

        #region PrimaryAsBackground

        /// <summary>
        /// Raising the event only on a real change means repeated settings notifications carrying
        /// the same value cause no repaint requests.
        /// </summary>
        private bool PrimaryAsBackground {
            get {
                return primaryAsBackground;
            }
            set {
                if (value != primaryAsBackground) {
                    primaryAsBackground = value;
                    this.OnRepaintEnabledChanged();
                }
            }
        }

        #endregion

        #region IsPrimaryAsBackgroundAllowed

        /// <summary>
        /// Example: terminalMode true and primaryAsBackground true gives false; terminalMode false
        /// and primaryAsBackground true gives true.
        /// </summary>
        private bool IsPrimaryAsBackgroundAllowed {
            get {
                return !terminalMode && primaryAsBackground;
            }
        }

        #endregion

        #region RepaintEnabled

        /// <summary>
        /// Public view of IsPrimaryAsBackgroundAllowed, the same value passed with
        /// RepaintEnabledChanged.
        /// </summary>
        public bool RepaintEnabled {
            get {
                return IsPrimaryAsBackgroundAllowed;
            }
        }

        #endregion
        
        #endregion

        #region Public methods

        #region Clone

        /// <summary>
        /// The explicit ICloneable member forwards to the typed abstract Clone, so callers through
        /// the interface get the subclass copy.
        /// </summary>
        object ICloneable.Clone() {
            return this.Clone();
        }
        public abstract PainterBase Clone();

        #endregion

        #region Dispose

        /// <summary>
        /// Clears and disposes the cached fonts, brushes and pens, then detaches the settings
        /// handler. The static path caches stay alive for other painters.
        /// </summary>
        public void Dispose() {
            this.ClearBuffers();
            Settings settings = AppUtils.Settings;
            if (settings != null) {
                settings.Changed -= Settings_Changed;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Called by the Appearance setter after the caches were cleared and the new appearance was
        /// stored.
        /// </summary>
        protected abstract void OnAppearanceChanged();

        #region Settings_Changed

        /// <summary>
        /// Ignores every other key. The new value is read from the sender cast to Settings with
        /// false as default, and the property setter decides whether the event fires.
        /// </summary>
        private void Settings_Changed(object sender, Settings.ChangedEventArgs e) {
            if (e.Key == PainterBase.SettingsKeyPrimaryAsBackground) {
                this.PrimaryAsBackground = ((Settings)sender).GetBool(PainterBase.SettingsKeyPrimaryAsBackground, false);
            }
        }

        #endregion

        #region ClearBuffers

        /// <summary>
        /// Virtual so subclasses can release their own caches too. Colors are plain values and only
        /// cleared, while fonts, brushes and pens are disposed first because the painter owns them.
        /// </summary>
        protected virtual void ClearBuffers() {
            this.colors.Clear();
            foreach (GdiFont font in fonts.Values) {
                font.Dispose();
            }
            this.fonts.Clear();
            foreach (GdiBrush brush in brushes.Values) {
                brush.Dispose();
            }
            this.brushes.Clear();
            foreach (GdiPen pen in pens.Values) {
                pen.Dispose();
            }
            this.pens.Clear();
        }

        #endregion

        #region ValidateRectangle

        /// <summary>
        /// Background is painted only for a positive area; margins are checked only then, so a
        /// zero-sized rectangle with negative margins does not throw. Example: 100x20 with margins
        /// 4 and 2 gives both flags true; horizontal margin 60 gives 120 &gt; 100, so only the
        /// background is painted.
        /// </summary>
        private static void ValidateRectangle(
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            out bool paintBackground,
            out bool paintForeground)
        {
            paintBackground = rectangle.Width * rectangle.Height > 0;
            if (paintBackground) {
                paintForeground = true;
                if (horizontalMargin < 0) {
                    throw new ArgumentOutOfRangeException("HorizontalMargin too small. Must be >= 0.");
                }
                if (verticalMargin < 0) {
                    throw new ArgumentOutOfRangeException("VerticalMargin too small. Must be >= 0.");
                }
                if (horizontalMargin * 2 > rectangle.Width || verticalMargin * 2 > rectangle.Height) {
                    paintForeground = false;
                }
            } else {
                paintForeground = false;
            }
        }

        #endregion

        #region ApplyMargin

        /// <summary>
        /// Shrinks the rectangle on both sides. Example: (10,10,100,20) with margins 4 and 2
        /// becomes (14,12,92,16). With both margins zero the rectangle is left as it is.
        /// </summary>
        private static void ApplyMargin(ref Rectangle rectangle, int horizontalMargin, int verticalMargin) {
            if (horizontalMargin != 0 || verticalMargin != 0) {
                rectangle = new Rectangle(
                    rectangle.X + horizontalMargin,
                    rectangle.Y + verticalMargin,
                    rectangle.Width - 2 * horizontalMargin,
                    rectangle.Height - 2 * verticalMargin);
            }
        }

        #endregion

        #region GetOffset

        /// <summary>
        /// Offset of an item of size value inside total. Example: total 100, value 30 gives 0 for
        /// Near, 35 for Center and 70 for Far. When value exceeds total, Center and Far go negative
        /// and the item overhangs the start.
        /// </summary>
        private static int GetOffset(StringAlignment alignment, int total, int value) {
            switch (alignment) {
                case StringAlignment.Near:
                    return 0;
                case StringAlignment.Center:
                    return (total - value) / 2;
                case StringAlignment.Far:
                    return total - value;
                default:
                    throw new NotSupportedException("Invalid alignment.");
            }
        }
        #endregion

        #region GetSquareLocations

        /// <summary>
        /// Lays count squares side by side as one block of width edgeLength * count, aligned
        /// horizontally as a whole and each square aligned vertically. Example: rectangle X 0,
        /// width 100, height 20, edge 20, count 3, centered: xOffset is 20, so squares start at 20,
        /// 40 and 60 with yOffset 0.
        /// </summary>
        private static Point[] GetSquareLocations(Rectangle rectangle, int edgeLength, int count, TextAlignment alignment) {
            int yOffset = GetOffset(alignment.VAlignment, rectangle.Height, edgeLength);
            int xOffset = GetOffset(alignment.HAlignment, rectangle.Width, edgeLength * count);
            Point[] points = new Point[count];
            for (int i = 0; i < count; i++) {
                points[i] = new Point(rectangle.X + xOffset + i * edgeLength, rectangle.Y + yOffset);
            }
            return points;
        }

        #endregion

        #region DrawString

        /// <summary>
        /// Selects the font into the graphics, draws inside the margin-reduced rectangle in the
        /// foreground color, then sets the font back to null so no later call inherits it. The font
        /// stays owned by the cache.
        /// </summary>
        private static void DrawString(
            GdiGraphics graphics,
            GdiFont font,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            string text,
            Color background,
            Color foreground)
        {
            graphics.Font = font;
            ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
            graphics.DrawString(text, rectangle, foreground, textOptions);
            graphics.Font = null;
        }

        #endregion

        #region MeasureString

        /// <summary>
        /// Mirrors DrawString, measuring within the margin-reduced rectangle so the result matches
        /// the space text is actually drawn in.
        /// </summary>
        private static Size MeasureString(
            GdiGraphics graphics,
            GdiFont font,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            string text)
        {
            graphics.Font = font;
            ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
            Size size = graphics.MeasureString(text, rectangle, textOptions);
            graphics.Font = null;
            return size;
        }

        #endregion

        #region GetColor

        /// <summary>
        /// On a cache miss the appearance is tested for the capability interface that carries the
        /// color; if it lacks it an InvalidOperationException is thrown and nothing is cached. A
        /// found color stays cached until ClearBuffers, so later changes inside the same appearance
        /// object are not seen until the appearance is set again.
        /// </summary>
        private Color GetColor(ColorId id) {
            Color color;
            if (!colors.TryGetValue(id, out color)) {
                switch (id) {
                    case ColorId.DefaultBackground:
                        if (appearance is IDefaultColorsAppearance) {
                            color = ((IDefaultColorsAppearance)appearance).DefaultBackground;
                        } else {
                            throw new InvalidOperationException("DefaultBackground not available, appearance is not an IDefaultColorsAppearance.");
                        }
                        break;
                    case ColorId.DefaultForeground:
                        if (appearance is IDefaultColorsAppearance) {
                            color = ((IDefaultColorsAppearance)appearance).DefaultForeground;
                        } else {
                            throw new InvalidOperationException("DefaultForeground not available, appearance is not an IDefaultColorsAppearance.");
                        }
                        break;
                    case ColorId.AlternateBackground:
                        if (appearance is IAlternateColorsAppearance) {
                            color = ((IAlternateColorsAppearance)appearance).AlternateBackground;
                        } else {
                            throw new InvalidOperationException("AlternateBackground not available, appearance is not an IAlternateColorsAppearance.");
                        }
                        break;
                    case ColorId.AlternateForeground:
                        if (appearance is IAlternateColorsAppearance) {
                            color = ((IAlternateColorsAppearance)appearance).AlternateForeground;
                        } else {
                            throw new InvalidOperationException("AlternateForeground not available, appearance is not an IAlternateColorsAppearance.");
                        }
                        break;
                    case ColorId.SelectionBackground:
                        if (appearance is ISelectionColorsAppearance) {
                            color = ((ISelectionColorsAppearance)appearance).SelectionBackground;
                        } else {
                            throw new InvalidOperationException("SelectionBackground not available, appearance is not an ISelectionColorsAppearance.");
                        }
                        break;
                    case ColorId.SelectionForeground:
                        if (appearance is ISelectionColorsAppearance) {
                            color = ((ISelectionColorsAppearance)appearance).SelectionForeground;
                        } else {
                            throw new InvalidOperationException("SelectionForeground not available, appearance is not an ISelectionColorsAppearance.");
                        }
                        break;
                    case ColorId.HighlightBackground:
                        if (appearance is IHighlightColorsAppearance) {
                            color = ((IHighlightColorsAppearance)appearance).HighlightBackground;
                        } else {
                            throw new InvalidOperationException("HighlightBackground not available, appearance is not an IHighlightColorsAppearance.");
                        }
                        break;
                    case ColorId.HighlightForeground:
                        if (appearance is IHighlightColorsAppearance) {
                            color = ((IHighlightColorsAppearance)appearance).HighlightForeground;
                        } else {
                            throw new InvalidOperationException("HighlightForeground not available, appearance is not an IHighlightColorsAppearance.");
                        }
                        break;
                    case ColorId.ErrorBackground:
                        if (appearance is IErrorColorsAppearance) {
                            color = ((IErrorColorsAppearance)appearance).ErrorBackground;
                        } else {
                            throw new InvalidOperationException("ErrorBackground not available, appearance is not an IErrorColorsAppearance.");
                        }
                        break;
                    case ColorId.ErrorForeground:
                        if (appearance is IErrorColorsAppearance) {
                            color = ((IErrorColorsAppearance)appearance).ErrorForeground;
                        } else {
                            throw new InvalidOperationException("ErrorForeground not available, appearance is not an IErrorColorsAppearance.");
                        }
                        break;
                    case ColorId.InputBackground:
                        if (appearance is IInputAppearance) {
                            color = ((IInputAppearance)appearance).InputBackground;
                        } else {
                            throw new InvalidOperationException("InputBackground not available, appearance is not an IInputAppearance.");
                        }
                        break;
                    case ColorId.InputForeground:
                        if (appearance is IInputAppearance) {
                            color = ((IInputAppearance)appearance).InputForeground;
                        } else {
                            throw new InvalidOperationException("InputForeground not available, appearance is not an IInputAppearance.");
                        }
                        break;
                    case ColorId.DisabledBackground:
                        if (appearance is IDisabledColorsAppearance) {
                            color = ((IDisabledColorsAppearance)appearance).DisabledBackground;
                        } else {
                            throw new InvalidOperationException("DisabledBackground not available, appearance is not an IDisabledColorsAppearance.");
                        }
                        break;
                    case ColorId.DisabledForeground:
                        if (appearance is IDisabledColorsAppearance) {
                            color = ((IDisabledColorsAppearance)appearance).DisabledForeground;
                        } else {
                            throw new InvalidOperationException("DisabledForeground not available, appearance is not an IDisabledColorsAppearance.");
                        }
                        break;
                    case ColorId.PositivePrimary:
                        if (appearance is IFieldChangeColorsAppearance) {
                            color = ((IFieldChangeColorsAppearance)appearance).PositiveValuePrimary;
                        } else {
                            throw new InvalidOperationException("PositiveValuePrimary not available, appearance is not an IFieldChangeColorsAppearance.");
                        }
                        break;
                    case ColorId.PositiveSecondary:
                        if (appearance is IFieldChangeColorsAppearance) {
                            color = ((IFieldChangeColorsAppearance)appearance).PositiveValueSecondary;
                        } else {
                            throw new InvalidOperationException("PositiveValueSecondary not available, appearance is not an IFieldChangeColorsAppearance.");
                        }
                        break;
                    case ColorId.NegativePrimary:
                        if (appearance is IFieldChangeColorsAppearance) {
                            color = ((IFieldChangeColorsAppearance)appearance).NegativeValuePrimary;
                        } else {
                            throw new InvalidOperationException("NegativeValuePrimary not available, appearance is not an IFieldChangeColorsAppearance.");
                        }
                        break;
                    case ColorId.NegativeSecondary:
                        if (appearance is IFieldChangeColorsAppearance) {
                            color = ((IFieldChangeColorsAppearance)appearance).NegativeValueSecondary;
                        } else {
                            throw new InvalidOperationException("NegativeValueSecondary not available, appearance is not an IFieldChangeColorsAppearance.");
                        }
                        break;
                    case ColorId.NeutralPrimary:
                        if (appearance is IFieldChangeColorsAppearance) {
                            color = ((IFieldChangeColorsAppearance)appearance).NeutralValuePrimary;
                        } else {
                            throw new InvalidOperationException("NeutralValuePrimary not available, appearance is not an IFieldChangeColorsAppearance.");
                        }
                        break;
                    case ColorId.NeutralSecondary:
                        if (appearance is IFieldChangeColorsAppearance) {
                            color = ((IFieldChangeColorsAppearance)appearance).NeutralValueSecondary;
                        } else {
                            throw new InvalidOperationException("NeutralValueSecondary not available, appearance is not an IFieldChangeColorsAppearance.");
                        }
                        break;
                    case ColorId.Delayed:
                        if (appearance is IDelayedColorAppearance) {
                            color = ((IDelayedColorAppearance)appearance).Delayed;
                        } else {
                            throw new InvalidOperationException("Delayed not available, appearance is not an IDelayedColorAppearance.");
                        }
                        break;
                    case ColorId.StarActive:
                        if (appearance is GardaVexValuesAppearance) {
                            color = ((GardaVexValuesAppearance)appearance).StarValueActive;
                        } else {
                            throw new InvalidOperationException("StarValueActive not available, appearance is not an GardaVexValuesAppearance.");
                        }
                        break;
                    case ColorId.StarInactive:
                        if (appearance is GardaVexValuesAppearance) {
                            color = ((GardaVexValuesAppearance)appearance).StarValueInactive;
                        } else {
                            throw new InvalidOperationException("StarValueInactive not available, appearance is not an GardaVexValuesAppearance.");
                        }
                        break;
                    case ColorId.DiamondActive:
                        if (appearance is IDiamondValuesAppearance) {
                            color = ((IDiamondValuesAppearance)appearance).DiamondValueActive;
                        } else {
                            throw new InvalidOperationException("DiamondValueActive not available, appearance is not an IDiamondValuesAppearance.");
                        }
                        break;
                    case ColorId.DiamondInactive:
                        if (appearance is IDiamondValuesAppearance) {
                            color = ((IDiamondValuesAppearance)appearance).DiamondValueInactive;
                        } else {
                            throw new InvalidOperationException("DiamondValueInactive not available, appearance is not an IDiamondValuesAppearance.");
                        }
                        break;
                    case ColorId.CrownActive:
                        if (appearance is ICrownValuesAppearance) {
                            color = ((ICrownValuesAppearance)appearance).CrownValueActive;
                        } else {
                            throw new InvalidOperationException("CrownValueActive not available, appearance is not an ICrownValuesAppearance.");
                        }
                        break;
                    case ColorId.CrownInactive:
                        if (appearance is ICrownValuesAppearance) {
                            color = ((ICrownValuesAppearance)appearance).CrownValueInactive;
                        } else {
                            throw new InvalidOperationException("CrownValueInactive not available, appearance is not an ICrownValuesAppearance.");
                        }
                        break;
                    case ColorId.TableHeaderBackground:
                        if (appearance is ITableHeaderAppearance) {
                            color = ((ITableHeaderAppearance)appearance).TableHeaderBackground;
                        } else {
                            throw new InvalidOperationException("TableHeaderBackground not available, appearance is not an ITableHeaderAppearance.");
                        }
                        break;
                    case ColorId.TableHeaderForeground:
                        if (appearance is ITableHeaderAppearance) {
                            color = ((ITableHeaderAppearance)appearance).TableHeaderForeground;
                        } else {
                            throw new InvalidOperationException("TableHeaderForeground not available, appearance is not an ITableHeaderAppearance.");
                        }
                        break;
                    case ColorId.TableTextRowBackground:
                        if (appearance is ITableTextRowAppearance) {
                            color = ((ITableTextRowAppearance)appearance).TableTextRowBackground;
                        } else {
                            throw new InvalidOperationException("TableTextRowBackground not available, appearance is not an ITableTextRowAppearance.");
                        }
                        break;
                    case ColorId.TableTextRowForeground:
                        if (appearance is ITableTextRowAppearance) {
                            color = ((ITableTextRowAppearance)appearance).TableTextRowForeground;
                        } else {
                            throw new InvalidOperationException("TableTextRowForeground not available, appearance is not an ITableTextRowAppearance.");
                        }
                        break;
                    case ColorId.Border:
                        if (appearance is IBorderColorAppearance) {
                            color = ((IBorderColorAppearance)appearance).Border;
                        } else {
                            throw new InvalidOperationException("Border not available, appearance is not an IBorderColorAppearance.");
                        }
                        break;
                    case ColorId.Shadow:
                        if (appearance is IShadowColorAppearance) {
                            color = ((IShadowColorAppearance)appearance).Shadow;
                        } else {
                            throw new InvalidOperationException("Shadow not available, appearance is not an IShadowColorAppearance.");
                        }
                        break;
                    case ColorId.Link:
                        if (appearance is ILinkColorAppearance) {
                            color = ((ILinkColorAppearance)appearance).Link;
                        } else {
                            throw new InvalidOperationException("Link not available, appearance is not an ILinkColorAppearance.");
                        }
                        break;
                    case ColorId.TableGrid:
                        if (appearance is ITableGridColorAppearance) {
                            color = ((ITableGridColorAppearance)appearance).TableGridColor;
                        } else {
                            throw new InvalidOperationException("TableGridColor not available, appearance is not an ITableGridColorAppearance.");
                        }
                        break;
                    case ColorId.TableSplitter:
                        if (appearance is ITableSplitterColorAppearance) {
                            color = ((ITableSplitterColorAppearance)appearance).TableSplitter;
                        } else {
                            throw new InvalidOperationException("TableSplitter not available, appearance is not an ITableSplitterColorAppearance.");
                        }
                        break;
                    case ColorId.GroupBorder:
                        if (appearance is IGroupBasicAppearance) {
                            color = ((IGroupBasicAppearance)appearance).GroupBorder;
                        } else {
                            throw new InvalidOperationException("GroupBorder not available, appearance is not an IGroupBasicAppearance.");
                        }
                        break;
                    case ColorId.ChartGrid:
                        if (appearance is IChartBasicAppearance) {
                            color = ((IChartBasicAppearance)appearance).ChartGrid;
                        } else {
                            throw new InvalidOperationException("ChartGrid not available, appearance is not an IChartBasicAppearance.");
                        }
                        break;
                }
                // Safe to Add here because TryGetValue just reported the key absent.
                colors.Add(id, color);
            }
            return color;
        }
        #endregion

        #region GetBackground

        /// <summary>
        /// Maps a PainterColors value to a fill color. Link shares the default background, Inverted
        /// uses the default foreground, and Border, Shadow and TableSplitter return their single
        /// color. Values with no case, such as TableGrid, GroupBorder, ChartGrid or None, throw
        /// ArgumentException.
        /// </summary>
        private Color GetBackground(PainterColors colors) {
            switch (colors) {
                case PainterColors.Default:
                case PainterColors.Link:
                    return GetColor(ColorId.DefaultBackground);
                case PainterColors.Alternate:
                    return GetColor(ColorId.AlternateBackground);
                case PainterColors.Selection:
                    return GetColor(ColorId.SelectionBackground);
                case PainterColors.Highlight:
                    return GetColor(ColorId.HighlightBackground);
                case PainterColors.Error:
                    return GetColor(ColorId.ErrorBackground);
                case PainterColors.Input:
                    return GetColor(ColorId.InputBackground);
                case PainterColors.Disabled:
                    return GetColor(ColorId.DisabledBackground);                
                case PainterColors.Border:
                    return GetColor(ColorId.Border);
                case PainterColors.Shadow:
                    return GetColor(ColorId.Shadow);
                case PainterColors.TableHeader:
                    return GetColor(ColorId.TableHeaderBackground);
                case PainterColors.TableTextRow:
                    return GetColor(ColorId.TableTextRowBackground);
                case PainterColors.TableSplitter:
                    return GetColor(ColorId.TableSplitter);
                case PainterColors.Inverted:
                    return GetColor(ColorId.DefaultForeground);
                default:
                    throw new ArgumentException("Invalid PainterColors.");
            }
        }

        #endregion

        #region GetForeground

        /// <summary>
        /// Counterpart of GetBackground for text and lines. Inverted returns the default
        /// background; Link, TableGrid, GroupBorder and ChartGrid have their own colors here.
        /// Values with no case, such as Shadow, TableSplitter or None, throw, which is why
        /// TryGetImage skips the lookup for None.
        /// </summary>
        internal Color GetForeground(PainterColors colors) {
            switch (colors) {
                case PainterColors.Default:
                    return GetColor(ColorId.DefaultForeground);
                case PainterColors.Alternate:
                    return GetColor(ColorId.AlternateForeground);
                case PainterColors.Selection:
                    return GetColor(ColorId.SelectionForeground);
                case PainterColors.Highlight:
                    return GetColor(ColorId.HighlightForeground);
                case PainterColors.Error:
                    return GetColor(ColorId.ErrorForeground);
                case PainterColors.Input:
                    return GetColor(ColorId.InputForeground);
                case PainterColors.Disabled:
                    return GetColor(ColorId.DisabledForeground);
                case PainterColors.Border:
                    return GetColor(ColorId.Border);
                case PainterColors.Link:
                    return GetColor(ColorId.Link);
                case PainterColors.TableHeader:
                    return GetColor(ColorId.TableHeaderForeground);
                case PainterColors.TableGrid:
                    return GetColor(ColorId.TableGrid);
                case PainterColors.TableTextRow:
                    return GetColor(ColorId.TableTextRowForeground);
                case PainterColors.GroupBorder:
                    return GetColor(ColorId.GroupBorder);
                case PainterColors.ChartGrid:
                    return GetColor(ColorId.ChartGrid);
                case PainterColors.Inverted:
                    return GetColor(ColorId.DefaultBackground);
                default:
                    throw new ArgumentException("Invalid PainterColors.");
            }
        }

        #endregion

        #region GetFontId

        /// <summary>
        /// One-to-one translation from the public PainterFont to the private cache key; unknown
        /// values throw ArgumentException.
        /// </summary>
        private static FontId GetFontId(PainterFont font) {
            switch (font) {
                case PainterFont.Default:
                    return FontId.Default;
                case PainterFont.Enlarged:
                    return FontId.Enlarged;
                case PainterFont.Bold:
                    return FontId.Bold;
                case PainterFont.Monospaced:
                    return FontId.Monospaced;
                case PainterFont.TableBody:
                    return FontId.TableBody;
                case PainterFont.TableHeader:
                    return FontId.TableHeader;
                case PainterFont.TableTextRow:
                    return FontId.TableTextRow;
                case PainterFont.AppearancesEditor:
                    return FontId.AppearancesEditor;
                case PainterFont.Link:
                    return FontId.Link;
                default:
                    throw new ArgumentException("Invalid PainterFont.");
            }
        }

        #endregion

        #region GetFontInfo

        /// <summary>
        /// Each font comes from its capability interface or throws InvalidOperationException. The
        /// Link font recurses into the Default font and adds Underline to its style, so it needs
        /// IDefaultFontAppearance.
        /// </summary>
        private FontInfo GetFontInfo(FontId id) {
            switch (id) {
                case FontId.Default:
                    if (appearance is IDefaultFontAppearance) {
                        return ((IDefaultFontAppearance)appearance).DefaultFont;
                    } else {
                        throw new InvalidOperationException("DefaultFont not available, appearance is not an IDefaultFontAppearance.");
                    }
                case FontId.Enlarged:
                    if (appearance is IEnlargedFontAppearance) {
                        return ((IEnlargedFontAppearance)appearance).EnlargedFont;
                    } else {
                        throw new InvalidOperationException("EnlargedFont not available, appearance is not an IEnlargedFontAppearance.");
                    }
                case FontId.Bold:
                    if (appearance is IBoldFontAppearance) {
                        return ((IBoldFontAppearance)appearance).BoldFont;
                    } else {
                        throw new InvalidOperationException("BoldFont not available, appearance is not an IBoldFontAppearance.");
                    }
                case FontId.Monospaced:
                    if (appearance is IMonospacedFontAppearance) {
                        return ((IMonospacedFontAppearance)appearance).MonospacedFont;
                    } else {
                        throw new InvalidOperationException("MonospacedFont not available, appearance is not an IMonospacedFontAppearance.");
                    }
                case FontId.TableHeader:
                    if (appearance is ITableHeaderAppearance) {
                        return ((ITableHeaderAppearance)appearance).TableHeaderFont;
                    } else {
                        throw new InvalidOperationException("TableHeaderFont not available, appearance is not an ITableHeaderAppearance.");
                    }
                case FontId.TableBody:
                    if (appearance is ITableBodyFontAppearance) {
                        return ((ITableBodyFontAppearance)appearance).TableBodyFont;
                    } else {
                        throw new InvalidOperationException("TableBodyFont not available, appearance is not an ITableBodyFontAppearance.");
                    }
                case FontId.TableTextRow:
                    if (appearance is ITableTextRowAppearance) {
                        return ((ITableTextRowAppearance)appearance).TableTextRowFont;
                    } else {
                        throw new InvalidOperationException("TableTextRowFont not available, appearance is not an ITableTextRowAppearance.");
                    }
                case FontId.AppearancesEditor:
                    if (appearance is IAppearancesEditorFontAppearance) {
                        return ((IAppearancesEditorFontAppearance)appearance).AppearancesEditorFont;
                    } else {
                        throw new InvalidOperationException("AppearancesEditorFont not available, appearance is not an IAppearancesEditorFontAppearance.");
                    }
                case FontId.Link:
                    FontInfo font = this.GetFontInfo(FontId.Default);
                    font.Style |= FontStyle.Underline;
                    return font;                    
                default:
                    throw new NotSupportedException("Unsupported FontId '" + id.ToString() + "'.");
            }
        }

        #endregion

        #region GetFont

        /// <summary>
        /// Builds a System.Drawing.Font from the name, size and style of the FontInfo, wraps it in
        /// a GdiFont and caches it per id until ClearBuffers disposes it.
        /// </summary>
        private GdiFont GetFont(FontId id) {
            GdiFont font;
            if (!fonts.TryGetValue(id, out font)) {
                FontInfo info = this.GetFontInfo(id);
                font = new GdiFont(new Font(info.Name, info.Size, info.Style));
                this.fonts.Add(id, font);
            }
            return font;
        }

        /// <summary>
        /// Convenience overload translating the public enum before the cached lookup.
        /// </summary>
        private GdiFont GetFont(PainterFont font) {
            return this.GetFont(GetFontId(font));
        }

        #endregion

        #region GetBrush

        /// <summary>
        /// One solid brush per distinct color, created on first use and reused by every fill until
        /// ClearBuffers.
        /// </summary>
        private GdiBrush GetBrush(Color color) {
            GdiBrush brush;
            if (!brushes.TryGetValue(color, out brush)) {
                brush = new GdiSolidBrush(color);
                this.brushes.Add(color, brush);
            }
            return brush;
        }

        #endregion

        #region GetPen

        /// <summary>
        /// One geometric, solid, 1-pixel pen per distinct color, cached like the brushes.
        /// </summary>
        private GdiPen GetPen(Color color) {
            GdiPen pen;
            if (!pens.TryGetValue(color, out pen)) {
                pen = new GdiPen(GdiPen.PenStyle.Geometric | GdiPen.PenStyle.Solid, 1, color);
                this.pens.Add(color, pen);
            }
            return pen;
        }

        #endregion

        #region Basic paint methods

        #region DrawLine

        /// <summary>
        /// Selects the cached pen, draws, and clears the selection; the pen itself stays in the
        /// cache and is not disposed here.
        /// </summary>
        private void DrawLine(GdiGraphics graphics, Point point0, Point point1, Color color) {
            graphics.Pen = this.GetPen(color);
            graphics.DrawLine(point0, point1);
            graphics.Pen = null;
        }
        #endregion

        #region DrawLines

        /// <summary>
        /// Same select, draw, deselect order as DrawLine, drawing connected segments through the
        /// points in order.
        /// </summary>
        private void DrawLines(GdiGraphics graphics, Point[] points, Color color) {
            graphics.Pen = this.GetPen(color);
            graphics.DrawLines(points);
            graphics.Pen = null;
        }
        #endregion

        #region DrawRectangle

        /// <summary>
        /// Draws only the outline with the cached pen for the color.
        /// </summary>
        private void DrawRectangle(GdiGraphics graphics, Rectangle rectangle, Color color) {
            graphics.Pen = this.GetPen(color);
            graphics.DrawRectangle(rectangle);
            graphics.Pen = null;
        }

        #endregion

        #region FillRectangle

        /// <summary>
        /// Selects the cached brush, fills, and clears the selection so the next drawing call
        /// starts without a brush.
        /// </summary>
        private void FillRectangle(GdiGraphics graphics, Rectangle rectangle, Color color) {
            graphics.Brush = this.GetBrush(color);
            graphics.FillRectangle(rectangle);
            graphics.Brush = null;
        }

        #endregion

        #region FillPath

        /// <summary>
        /// Fills a GdiGraphicsPath with the cached brush, used for the recommendation average
        /// marker.
        /// </summary>
        private void FillPath(GdiGraphics graphics, GdiGraphicsPath path, Color color) {
            graphics.Brush = this.GetBrush(color);
            graphics.FillPath(path);
            graphics.Brush = null;
        }

        #endregion

        #endregion

        #region Public paint methods

        #region MeasureString

        /// <summary>
        /// Runs the same validation as painting, so a rectangle that would get no text measures as
        /// Size.Empty and negative margins on a non-empty rectangle throw. Otherwise the text is
        /// measured inside the margin-reduced rectangle with the cached font.
        /// </summary>
        public Size MeasureString(
            GdiGraphics graphics,
            string text,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterFont font)
        {
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintForeground) {
                return MeasureString(graphics, GetFont(font), rectangle, horizontalMargin, verticalMargin, textOptions, text);
            } else return Size.Empty;
        }

        #endregion

        #region MeasureString(NumericField)

        /// <summary>
        /// Formats the field with the given format and forwards to the string measurement.
        /// </summary>
        internal Size MeasureString(
            GdiGraphics graphics,
            NumericField field,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterFont font)
        {
            return this.MeasureString(graphics, field.ToString(format), rectangle, horizontalMargin, verticalMargin, textOptions, font);
        }
        #endregion

        #region MeasureString(Field)

        /// <summary>
        /// Uses the field's default string form and forwards to the string measurement.
        /// </summary>
        internal Size MeasureString(
            GdiGraphics graphics,
            Field field,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterFont font)
        {
            return this.MeasureString(graphics, field.ToString(), rectangle, horizontalMargin, verticalMargin, textOptions, font);
        }

        #endregion

        #region MeasureString(double)

        /// <summary>
        /// Formats with DoubleField.GetString so the measured text matches what the double painting
        /// overloads draw.
        /// </summary>
        internal Size MeasureString(
            GdiGraphics graphics,
            double value,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterFont font)
        {
            return this.MeasureString(graphics, DoubleField.GetString(value, format), rectangle, horizontalMargin, verticalMargin, textOptions, font);
        }
        #endregion

        #region MeasureString(long)

        /// <summary>
        /// Formats with IntegerField.GetString, matching the long painting overloads.
        /// </summary>
        internal Size MeasureString(
            GdiGraphics graphics,
            long value,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterFont font)
        {
            return this.MeasureString(graphics, IntegerField.GetString(value, format), rectangle, horizontalMargin, verticalMargin, textOptions, font);
        }
        #endregion

        #region GetTextMetric

        /// <summary>
        /// Text metrics come from the same cached font that painting uses, so they stay consistent
        /// with drawn text.
        /// </summary>
        public Raldator.Gdi.Text.TextMetric GetTextMetric(GdiGraphics graphics, PainterFont font) {
            return graphics.GetTextMetric(GetFont(font));
        }

        #endregion

        #region DrawLine

        /// <summary>
        /// Public line drawing always uses the foreground mapping of the color set.
        /// </summary>
        public void DrawLine(GdiGraphics graphics, Point point0, Point point1, PainterColors colors) {
            this.DrawLine(graphics, point0, point1, GetForeground(colors));
        }
        #endregion

        #region DrawLines
        
        /// <summary>
        /// Same foreground mapping as DrawLine, for a polyline.
        /// </summary>
        public void DrawLines(GdiGraphics graphics, Point[] points, PainterColors colors) {
            this.DrawLines(graphics, points, GetForeground(colors));
        }
        #endregion

        #region DrawDottedLine

        /// <summary>
        /// The dotted pen is built per call and disposed by the using block, because the pen cache
        /// is keyed only by color and holds solid pens.
        /// </summary>
        public void DrawDottedLine(GdiGraphics graphics, Point point0, Point point1, PainterColors colors) {
            Color color = this.GetForeground(colors);
            using (GdiPen pen = new GdiPen(GdiPen.PenStyle.Geometric | GdiPen.PenStyle.Solid | GdiPen.PenStyle.UserStyle, 1, color, dottedLinePattern)) {
                graphics.Pen = pen;
                graphics.DrawLine(point0, point1);
                graphics.Pen = null;
            }
        }

        #endregion

        #region DrawRectangle

        /// <summary>
        /// Outlines use the foreground mapping, unlike FillRectangle which uses the background
        /// mapping.
        /// </summary>
        public void DrawRectangle(GdiGraphics graphics, Rectangle rectangle, PainterColors colors) {
            this.DrawRectangle(graphics, rectangle, GetForeground(colors));
        }

        #endregion

        #region Apply border

        /// <summary>
        /// Only Border and TableGrid are accepted; every other value throws ArgumentException with
        /// the rejected name in the message.
        /// </summary>
        public void ApplyBorder(IPainterApplicable obj, PainterColors colors) {
            switch (colors) {
                case PainterColors.Border:
                    obj.Border = GetColor(ColorId.Border);
                    break;
                case PainterColors.TableGrid:
                    obj.Border = GetColor(ColorId.TableGrid);
                    break;
                default:
                    throw new ArgumentException(colors.ToString() + " is not a valid border color (Border or TableGrid required).");
            }
        }

        #endregion

        #region Apply table splitter

        /// <summary>
        /// Sets the splitter color as background directly from the appearance instead of through
        /// GetBackground.
        /// </summary>
        public void ApplyTableSplitter(IPainterApplicable obj) {
            obj.Background = GetColor(ColorId.TableSplitter);
        }

        #endregion

        #region FillRectangle

        /// <summary>
        /// Public fills use the background mapping of the color set.
        /// </summary>
        public void FillRectangle(GdiGraphics graphics, Rectangle rectangle, PainterColors colors) {
            this.FillRectangle(graphics, rectangle, GetBackground(colors));
        }

        #endregion

        #region FillShadow

        /// <summary>
        /// Builds an L-shaped band below and right of the rectangle, shifted by offset. Example:
        /// rectangle (0,0,10,5), offset 2 gives points (1,5), (3,7), (12,7), (12,2), (10,0),
        /// (10,5), (0,5). An offset below 1 throws ArgumentOutOfRangeException.
        /// </summary>
        public void FillShadow(GdiGraphics graphics, Rectangle rectangle, int offset, PainterColors colors) {
            if (offset < 1) {
                throw new ArgumentOutOfRangeException("offset");
            }
            Color color = this.GetBackground(colors);
            GdiGraphicsPath path = new GdiGraphicsPath();
            Point current = new Point(rectangle.X + 1, rectangle.Y + rectangle.Height);
            path.AddPoint(current);
            current.X += offset;
            current.Y += offset;
            path.AddPoint(current);
            current.X += rectangle.Width - 1;
            path.AddPoint(current);
            current.Y -= rectangle.Height;
            path.AddPoint(current);
            current.X -= offset;
            current.Y -= offset;
            path.AddPoint(current);
            current.Y += rectangle.Height;
            path.AddPoint(current);
            current.X -= rectangle.Width;
            path.AddPoint(current);
            graphics.Brush = this.GetBrush(color);
            graphics.FillPath(path);
            graphics.Brush = null;
        }
        #endregion

        #region GetDefaultColors

        /// <summary>
        /// The background follows the color set. The foreground switches to the Delayed color only
        /// when the options ask for it and the data quality is Delayed; otherwise it follows the
        /// color set too.
        /// </summary>
        private void GetDefaultColors(Field.DataQuality dataQuality, PainterOptions options, out Color background, out Color foreground) {
            background = GetBackground(options.Colors);
            if (options.UseDelayed && dataQuality == Field.DataQuality.Delayed) {
                foreground = GetColor(ColorId.Delayed);
            } else {
                foreground = GetForeground(options.Colors);
            }
        }

        #endregion

        #region PaintDefault

        /// <summary>
        /// The background covers the whole rectangle, while the text is drawn inside the margins
        /// only when ValidateRectangle allows foreground, so an over-large margin still leaves a
        /// filled cell.
        /// </summary>
        public void PaintDefault(
            GdiGraphics graphics,
            string text,
            Field.DataQuality dataQuality,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetDefaultColors(dataQuality, options, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);
                if (paintForeground) {
                    DrawString(graphics, GetFont(options.Font), rectangle, horizontalMargin, verticalMargin, textOptions, text, background, foreground);
                }
            }
        }
        /// <summary>
        /// Formats the field and passes its quality on, so delayed data is colored as delayed.
        /// </summary>
        public void PaintDefault(
            GdiGraphics graphics,
            NumericField field,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            this.PaintDefault(graphics, field.ToString(format), field.Quality, rectangle, horizontalMargin, verticalMargin, textOptions, options);
        }
        /// <summary>
        /// Uses the field's default string and passes its quality on for delayed coloring.
        /// </summary>
        public void PaintDefault(
            GdiGraphics graphics,
            Field field,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            this.PaintDefault(graphics, field.ToString(), field.Quality, rectangle, horizontalMargin, verticalMargin, textOptions, options);
        }

        #endregion

        #region ApplyDefault
        /// <summary>
        /// Nothing is drawn, so the rectangle is not validated and margins are copied as given.
        /// Alignment is split into its horizontal and vertical parts for the target object.
        /// </summary>
        public void ApplyDefault(
            IPainterApplicable obj,
            string text,
            Field.DataQuality dataQuality,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            obj.Text = text;
            obj.Font = GetFont(options.Font).Font;
            obj.HorizontalAlignment = textOptions.Alignment.HAlignment;
            obj.VerticalAlignment = textOptions.Alignment.VAlignment;
            obj.HorizontalMargin = horizontalMargin;
            obj.VerticalMargin = verticalMargin;
            Color background;
            Color foreground;
            this.GetDefaultColors(dataQuality, options, out background, out foreground);
            obj.Background = background;
            obj.Foreground = foreground;
        }
        /// <summary>
        /// Formats the field and forwards with its quality.
        /// </summary>
        public void ApplyDefault(
            IPainterApplicable obj,
            NumericField field,
            string format,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            this.ApplyDefault(obj, field.ToString(format), field.Quality, horizontalMargin, verticalMargin, textOptions, options);
        }
        /// <summary>
        /// Uses the field's default string and forwards with its quality.
        /// </summary>
        public void ApplyDefault(
            IPainterApplicable obj,
            Field field,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            this.ApplyDefault(obj, field.ToString(), field.Quality, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region PaintEmpty

        /// <summary>
        /// Fills the whole rectangle with the default background for the quality and draws no text;
        /// used when a field has no valid value. No rectangle validation is done.
        /// </summary>
        private void PaintEmpty(
            GdiGraphics graphics,
            Field.DataQuality dataQuality,
            Rectangle rectangle,
            PainterOptions options)
        {
            Color background;
            Color foreground;
            this.GetDefaultColors(dataQuality, options, out background, out foreground);
            this.FillRectangle(graphics, rectangle, background);
        }

        #endregion

        #region ApplyEmpty

        /// <summary>
        /// Clears the text and sets colors only; font, alignment and margins keep whatever the
        /// object already had.
        /// </summary>
        private void ApplyEmpty(
            IPainterApplicable obj,
            Field.DataQuality dataQuality,
            PainterOptions options)
        {
            obj.Text = String.Empty;
            Color background;
            Color foreground;
            this.GetDefaultColors(dataQuality, options, out background, out foreground);
            obj.Foreground = foreground;
            obj.Background = background;
        }

        #endregion

        #region GetFieldChangeColors

        /// <summary>
        /// With createPrimaryAsBackground the cell is filled with the primary color and text uses
        /// the secondary color; otherwise the background follows the color set and text uses the
        /// primary. When checkPrimaryAsBackground is true, the user setting must also allow it.
        /// Callers passing true and false always get the filled variant, and then colors is not
        /// read, so None is accepted. Undefined changes throw.
        /// </summary>
        private void GetFieldChangeColors(
            FieldChange fieldChange,
            PainterColors colors,
            bool primaryAsBackground,
            bool checkPrimaryAsBackground,
            out Color background,
            out Color foreground)
        {
            bool createPrimaryAsBackground = primaryAsBackground;
            if (checkPrimaryAsBackground) {
                createPrimaryAsBackground = primaryAsBackground && this.IsPrimaryAsBackgroundAllowed;
            }            
            switch (fieldChange) {
                case FieldChange.Up:
                    if (createPrimaryAsBackground) {
                        background = GetColor(ColorId.PositivePrimary);
                        foreground = GetColor(ColorId.PositiveSecondary);
                    } else {
                        background = GetBackground(colors);
                        foreground = GetColor(ColorId.PositivePrimary);
                    }
                    break;
                case FieldChange.Down:
                    if (createPrimaryAsBackground) {
                        background = GetColor(ColorId.NegativePrimary);
                        foreground = GetColor(ColorId.NegativeSecondary);
                    } else {
                        background = GetBackground(colors);
                        foreground = GetColor(ColorId.NegativePrimary);
                    }
                    break;
                case FieldChange.Neutral:
                    if (createPrimaryAsBackground) {
                        background = GetColor(ColorId.NeutralPrimary);
                        foreground = GetColor(ColorId.NeutralSecondary);
                    } else {
                        background = GetBackground(colors);
                        foreground = GetColor(ColorId.NeutralPrimary);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("fieldChange", "FieldChange.Undefined is not a valid value.");
            }
        }
        
        #endregion

        #region PaintFieldChange

        /// <summary>
        /// Example: Up with options.PrimaryAsBackground true but the setting off gives the normal
        /// background with positive-primary text; with the setting on, a positive-primary fill with
        /// positive-secondary text.
        /// </summary>
        public void PaintFieldChange(
            GdiGraphics graphics,
            string text,
            FieldChange fieldChange,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetFieldChangeColors(fieldChange, options.Colors, options.PrimaryAsBackground, true, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);
                if (paintForeground) {
                    DrawString(graphics, GetFont(options.Font), rectangle, horizontalMargin, verticalMargin, textOptions, text, background, foreground);
                }
            }
        }

        #endregion

        #region ApplyFieldChange

        /// <summary>
        /// Same color choice as PaintFieldChange, including the setting check, copied onto the
        /// object instead of drawn.
        /// </summary>
        public void ApplyFieldChange(
            IPainterApplicable obj,
            string text,
            FieldChange fieldChange,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            obj.Text = text;
            obj.Font = GetFont(options.Font).Font;
            obj.HorizontalAlignment = textOptions.Alignment.HAlignment;
            obj.VerticalAlignment = textOptions.Alignment.VAlignment;
            obj.HorizontalMargin = horizontalMargin;
            obj.VerticalMargin = verticalMargin;
            Color background;
            Color foreground;
            this.GetFieldChangeColors(fieldChange, options.Colors, options.PrimaryAsBackground, true, out background, out foreground);
            obj.Background = background;
            obj.Foreground = foreground;
        }
        #endregion

        #region PaintFieldChange(NumericField)

        /// <summary>
        /// An empty or null format falls back to the field's default string. Without a valid value
        /// only the background is painted.
        /// </summary>
        public void PaintFieldChange(
            GdiGraphics graphics,
            NumericField field,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (field.HasValidValue) {
                string text = string.IsNullOrEmpty(format) ? field.ToString() : field.ToString(format);
                this.PaintFieldChange(graphics, text, field.Change, rectangle, horizontalMargin, verticalMargin, textOptions, options);
            } else {
                this.PaintEmpty(graphics, field.Quality, rectangle, options);
            }
        }
        #endregion

        #region ApplyFieldChange(NumericField)

        /// <summary>
        /// As the painting overload: default string for an empty format, ApplyEmpty for an invalid
        /// field.
        /// </summary>
        public void ApplyFieldChange(
            IPainterApplicable obj,
            NumericField field,
            string format,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (field.HasValidValue) {
                string text = string.IsNullOrEmpty(format) ? field.ToString() : field.ToString(format);
                this.ApplyFieldChange(obj, text, field.Change, horizontalMargin, verticalMargin, textOptions, options);
            } else {
                this.ApplyEmpty(obj, field.Quality, options);
            }
        }

        #endregion

        #region PaintFieldChange(double)

        /// <summary>
        /// A null or empty format throws ArgumentNullException, since there is no default to fall
        /// back on for a raw double.
        /// </summary>
        public void PaintFieldChange(
            GdiGraphics graphics,
            double value,
            string format,
            FieldChange fieldChange,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (String.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.PaintFieldChange(graphics, DoubleField.GetString(value, format), fieldChange, rectangle, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region ApplyFieldChange(double)

        /// <summary>
        /// Same format requirement as the painting overload, then applied through the string
        /// version.
        /// </summary>
        public void ApplyFieldChange(
            IPainterApplicable obj,
            double value,
            string format,
            FieldChange fieldChange,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (String.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.ApplyFieldChange(obj, DoubleField.GetString(value, format), fieldChange, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region PaintFieldChange(long)

        /// <summary>
        /// Same format requirement, formatting the long with IntegerField.GetString.
        /// </summary>
        public void PaintFieldChange(
            GdiGraphics graphics,
            long value,
            string format,
            FieldChange fieldChange,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (String.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.PaintFieldChange(graphics, IntegerField.GetString(value, format), fieldChange, rectangle, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region ApplyFieldChange(long)

        /// <summary>
        /// Same format requirement, formatting the long with IntegerField.GetString before
        /// applying.
        /// </summary>
        public void ApplyFieldChange(
            IPainterApplicable obj,
            long value,
            string format,
            FieldChange fieldChange,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (String.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.ApplyFieldChange(obj, IntegerField.GetString(value, format), fieldChange, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region GetAbsoluteColors

        /// <summary>
        /// Text color follows the sign of value: positive, negative, otherwise neutral. NaN fails
        /// both comparisons and so gets the neutral color.
        /// </summary>
        private void GetAbsoluteColors(double value, PainterColors colors, out Color background, out Color foreground) {
            background = GetBackground(colors);
            if (value > 0) {
                foreground = GetColor(ColorId.PositivePrimary);
            } else if (value < 0) {
                foreground = GetColor(ColorId.NegativePrimary);
            } else {
                foreground = GetColor(ColorId.NeutralPrimary);
            }
        }

        #endregion

        #region PaintAbsolute

        /// <summary>
        /// Coloring depends only on value, while text is drawn as given, so the shown string and
        /// the sign used for color can come from different sources.
        /// </summary>
        public void PaintAbsolute(
            GdiGraphics graphics,
            string text,
            double value,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetAbsoluteColors(value, options.Colors, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);
                if (paintForeground) {
                    DrawString(graphics, GetFont(options.Font), rectangle, horizontalMargin, verticalMargin, textOptions, text, background, foreground);
                }
            }
        }
        #endregion

        #region ApplyAbsolute

        /// <summary>
        /// Copies text, font, layout and sign-based colors onto the object.
        /// </summary>
        public void ApplyAbsolute(
            IPainterApplicable obj,
            string text,
            double value,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            obj.Text = text;
            obj.Font = GetFont(options.Font).Font;
            obj.HorizontalAlignment = textOptions.Alignment.HAlignment;
            obj.VerticalAlignment = textOptions.Alignment.VAlignment;
            obj.HorizontalMargin = horizontalMargin;
            obj.VerticalMargin = verticalMargin;
            Color background;
            Color foreground;
            this.GetAbsoluteColors(value, options.Colors, out background, out foreground);
            obj.Background = background;
            obj.Foreground = foreground;
        }

        #endregion

        #region PaintAbsolute(NumericField)

        /// <summary>
        /// The sign comes from NumericValue; the text uses the format or, when it is empty, the
        /// default string. Invalid fields paint only the background.
        /// </summary>
        public void PaintAbsolute(
            GdiGraphics graphics,
            NumericField field,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (field.HasValidValue) {
                string text = string.IsNullOrEmpty(format) ? field.ToString() : field.ToString(format);
                this.PaintAbsolute(graphics, text, field.NumericValue, rectangle, horizontalMargin, verticalMargin, textOptions, options);
            } else {
                this.PaintEmpty(graphics, field.Quality, rectangle, options);
            }
        }
        #endregion

        #region ApplyAbsolute(NumericField)

        /// <summary>
        /// Same as the painting overload, with ApplyEmpty for an invalid field.
        /// </summary>
        public void ApplyAbsolute(
            IPainterApplicable obj,
            NumericField field,
            string format,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (field.HasValidValue) {
                string text = string.IsNullOrEmpty(format) ? field.ToString() : field.ToString(format);
                this.ApplyAbsolute(obj, text, field.NumericValue, horizontalMargin, verticalMargin, textOptions, options);
            } else {
                this.ApplyEmpty(obj, field.Quality, options);
            }
        }

        #endregion

        #region PaintAbsolute(double)

        /// <summary>
        /// The same double serves as text source and sign, so they always agree here. Empty format
        /// throws.
        /// </summary>
        public void PaintAbsolute(
            GdiGraphics graphics,
            double value,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (string.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.PaintAbsolute(graphics, DoubleField.GetString(value, format), value, rectangle, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region ApplyAbsolute(double)

        /// <summary>
        /// Same as the painting overload, applied onto the object.
        /// </summary>
        public void ApplyAbsolute(
            IPainterApplicable obj,
            double value,
            string format,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (string.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.ApplyAbsolute(obj, DoubleField.GetString(value, format), value, horizontalMargin, verticalMargin, textOptions, options);   
        }

        #endregion

        #region PaintAbsolute(long)

        /// <summary>
        /// The long is implicitly widened to double for the sign test. Empty format throws.
        /// </summary>
        public void PaintAbsolute(
            GdiGraphics graphics,
            long value,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (string.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.PaintAbsolute(graphics, IntegerField.GetString(value, format), value, rectangle, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region ApplyAbsolute(long)

        /// <summary>
        /// Same as the long painting overload, applied onto the object.
        /// </summary>
        public void ApplyAbsolute(
            IPainterApplicable obj,
            long value,
            string format,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (string.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.ApplyAbsolute(obj, IntegerField.GetString(value, format), value, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region FillRectangleAbsolute

        /// <summary>
        /// Fills with the sign color, not the background. The default background is still fetched
        /// by GetAbsoluteColors, so the appearance must provide default colors.
        /// </summary>
        public void FillRectangleAbsolute(GdiGraphics graphics, double value, Rectangle rectangle) {
            Color background;
            Color foreground;
            this.GetAbsoluteColors(value, PainterColors.Default, out background, out foreground);
            this.FillRectangle(graphics, rectangle, foreground);
        }

        #endregion

        #region GetBarsColors

        /// <summary>
        /// Same sign-based choice as GetAbsoluteColors: the cell background follows the color set
        /// and the bar color follows the sign of value.
        /// </summary>
        private void GetBarsColors(double value, PainterColors colors, out Color background, out Color foreground) {
            background = GetBackground(colors);
            if (value > 0) {
                foreground = GetColor(ColorId.PositivePrimary);
            } else if (value < 0) {
                foreground = GetColor(ColorId.NegativePrimary);
            } else {
                foreground = GetColor(ColorId.NeutralPrimary);
            }
        }

        #endregion

        #region PaintBars

        /// <summary>
        /// Splits the margin-reduced width into a bar area of relativeBarWidth and a text area;
        /// positive bars grow right from the middle with text on the left, negative bars grow left
        /// with text on the right, zero draws only centered text.
        /// </summary>
        public void PaintBars(
            GdiGraphics graphics,
            double value,
            string valueText,
            double maxValue,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            float relativeBarWidth,
            TextOptions textOptions, 
            PainterOptions options)
        {
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetBarsColors(value, options.Colors, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);
                if (paintForeground) {
                    ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
                    // Example: width 100, relativeBarWidth 0.5 gives maxWidth 50 and emptyWidth
                    // 50; value 20 with maxValue 80 gives minRelative 4 and a bar 12 wide.
                    double minRelative = 1;
                    int maxWidth = (int)(relativeBarWidth * rectangle.Width);
                    int emptyWidth = rectangle.Width - maxWidth;
                    int relativeRectWidth = 0;
                    if (value != 0) {
                        minRelative = maxValue / Math.Abs(value);
                        relativeRectWidth = (int)(maxWidth / minRelative);
                        // Truncation can round a tiny nonzero value down to zero; forcing one
                        // pixel keeps such values visible.
                        if (relativeRectWidth == 0) {
                            relativeRectWidth = 1;
                        }
                    }
                    Rectangle? relativeRect = null;
                    Rectangle textRect;
                    TextAlignment textAlignment;
                    // Positive: text fills the left emptyWidth, right-aligned, and the bar starts
                    // right after it at X + emptyWidth.
                    if (value > 0) {
                        textRect = new Rectangle(rectangle.X, rectangle.Y, emptyWidth, rectangle.Height);
                        textAlignment = new TextAlignment(StringAlignment.Far, StringAlignment.Center);
                        relativeRect = new Rectangle(textRect.X + textRect.Width, rectangle.Y, relativeRectWidth, rectangle.Height);
                    } else if (value < 0) {
                        textRect = new Rectangle(rectangle.X + maxWidth, rectangle.Y, emptyWidth, rectangle.Height);
                        textAlignment = new TextAlignment(StringAlignment.Near, StringAlignment.Center);
                        relativeRect = new Rectangle(rectangle.X + maxWidth - relativeRectWidth, rectangle.Y, relativeRectWidth, rectangle.Height);
                    } else {
                        textRect = rectangle;
                        textAlignment = new TextAlignment(StringAlignment.Center, StringAlignment.Center);
                    }
                    if (relativeRect != null) {
                        this.FillRectangle(graphics, relativeRect.Value, foreground);
                    }
                    // Only the alignment is replaced; SingleLine and EndEllipsis come from the
                    // caller. Margins are passed as zero because the rectangle was already
                    // reduced.
                    TextOptions newTextOptions = new TextOptions(textAlignment, textOptions.SingleLine, textOptions.EndEllipsis);
                    DrawString(graphics, GetFont(options.Font), textRect, 0, 0, newTextOptions, valueText, background, foreground);
                }
            }
        }

        #endregion

        #region PaintBars(NumericField)

        /// <summary>
        /// Note the parameter order: maxValue comes before format here. Invalid fields paint only
        /// the background.
        /// </summary>
        public void PaintBars(
            GdiGraphics graphics,
            NumericField field,
            double maxValue,
            string format,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            float relativeBarWidth,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (field.HasValidValue) {
                string text = string.IsNullOrEmpty(format) ? field.ToString() : field.ToString(format);
                this.PaintBars(graphics, field.NumericValue, text, maxValue, rectangle, horizontalMargin, verticalMargin, relativeBarWidth, textOptions, options);
            } else {
                this.PaintEmpty(graphics, field.Quality, rectangle, options);
            }
        }
        #endregion

        #region PaintBars(double)

        /// <summary>
        /// Requires a format and forwards the value both as number and as formatted text.
        /// </summary>
        public void PaintBars(GdiGraphics graphics, double value, double maxValue, string format, Rectangle rectangle, int horizontalMargin, int verticalMargin, float relativeBarWidth, TextOptions textOptions, PainterOptions options) {
            if (string.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.PaintBars(graphics, value, DoubleField.GetString(value, format), maxValue, rectangle, horizontalMargin, verticalMargin, relativeBarWidth, textOptions, options);
        }
        #endregion

        #region PaintBars(long)

        /// <summary>
        /// Same as the double overload, formatting with IntegerField.GetString.
        /// </summary>
        public void PaintBars(GdiGraphics graphics, long value, double maxValue, string format, Rectangle rectangle, int horizontalMargin, int verticalMargin, float relativeBarWidth, TextOptions textOptions, PainterOptions options) {
            if (String.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            this.PaintBars(graphics, value, IntegerField.GetString(value, format), maxValue, rectangle, horizontalMargin, verticalMargin, relativeBarWidth, textOptions, options);
        }
        #endregion     

        #region PaintBars(double, Change)

        /// <summary>
        /// Draws a bar of width proportional to abs(value) / maxValue, anchored by the text
        /// alignment, over a card background. Text is first drawn in card colors and then redrawn
        /// clipped to the bar in the bar's text color, so the part over the bar switches color.
        /// </summary>
        public void PaintBars(
            GdiGraphics graphics,
            double value,
            double maxValue,
            string format,
            int barWidthMin,
            FieldChange fieldChange,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            int textMargin,
            PainterOptions options
            )
        {
            if (String.IsNullOrEmpty(format)) {
                throw new ArgumentNullException("format");
            }
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color cardBackground;
                Color cardForeground;
                // Card colors ignore data quality and use Normal.
                this.GetDefaultColors(Field.DataQuality.Normal, options, out cardBackground, out cardForeground);
                Color barBackground;
                Color barForeground;
                // Forced primary-as-background without the setting check: the bar is filled with
                // the change's primary color and its text uses the secondary.
                this.GetFieldChangeColors(fieldChange, options.Colors, true, false, out barBackground, out barForeground);
                this.FillRectangle(graphics, rectangle, cardBackground);
                if (paintForeground) {
                    ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
                    Rectangle textBaseRect = rectangle;
                    // The text area is inset horizontally by textMargin only; the bar itself uses
                    // the full margin-reduced width.
                    ApplyMargin(ref textBaseRect, textMargin, 0);
                    string text = DoubleField.GetString(value, format);
                    GdiFont font = this.GetFont(options.Font);
                    // When the appearance gives identical primary and secondary colors, the first
                    // pass is skipped and the text is drawn once after the bar, unclipped.
                    bool isPrimaryAsBackground = barForeground == barBackground;
                    if (!isPrimaryAsBackground) {
                        DrawString(graphics, font, textBaseRect, 0, 0, textOptions, text, cardBackground, cardForeground);
                    }
                    double minRelative = 1;
                    int barWidth = 0;
                    if (value != 0) {
                        minRelative = maxValue / Math.Abs(value);
                        // Example: width 100, maxValue 50, value -10 gives minRelative 5 and
                        // barWidth 20. A barWidthMin of 5 would only apply if the computed width
                        // were below 5.
                        barWidth = (int)(rectangle.Width / minRelative);
                        if (barWidthMin > 0 && barWidthMin > barWidth && barWidth <= rectangle.Width) {
                            barWidth = barWidthMin;
                        }
                    }
                    Rectangle? barRect = null;
                    // Near anchors the bar to the left edge, Far to the right edge and Center to
                    // the middle.
                    switch (textOptions.Alignment.HAlignment) {
                        case StringAlignment.Near:
                            barRect = new Rectangle(rectangle.X, rectangle.Y, barWidth, rectangle.Height);
                            break;
                        case StringAlignment.Far:
                            barRect = new Rectangle(rectangle.X + rectangle.Width - barWidth, rectangle.Y, barWidth, rectangle.Height);
                            break;
                        case StringAlignment.Center:
                            barRect = new Rectangle(rectangle.X + (rectangle.Width - barWidth) / 2, rectangle.Y, barWidth, rectangle.Height);
                            break;
                    }
                    if (barRect != null) {
                        this.FillRectangle(graphics, barRect.Value, barBackground);
                        if (isPrimaryAsBackground) {
                            DrawString(graphics, font, textBaseRect, 0, 0, textOptions, text, cardBackground, barForeground);
                        } else {
                            // The original clip is restored before the temporary region is
                            // disposed by the using block, so the graphics never keeps a disposed
                            // region as its clip.
                            Region originalClip = graphics.Clip;
                            using (Region newClip = new Region(barRect.Value)) {
                                graphics.Clip = newClip;
                                DrawString(graphics, font, textBaseRect, 0, 0, textOptions, text, cardBackground, barForeground);
                                graphics.Clip = originalClip;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Charts

        /// <summary>
        /// Series colors are read from the appearance on every call and not cached; an appearance
        /// without IChartBasicAppearance throws.
        /// </summary>
        private Color GetChartColor(int index) {
            if (appearance is IChartBasicAppearance) {
                return ((IChartBasicAppearance)appearance).GetSeriesColor(index);
            } else throw new InvalidOperationException("SeriesColor not available, appearance is not an IChartBasicAppearance.");
        }

        #region PaintChartBar

        /// <summary>
        /// Solid bar in the series color; the shadow is drawn only for a positive offset because
        /// FillShadow rejects offsets below 1.
        /// </summary>
        public void PaintChartBar(GdiGraphics graphics, int index, Rectangle rectangle, int shadowOffset) {
            Color color = GetChartColor(index);
            this.FillRectangle(graphics, rectangle, color);
            if (shadowOffset > 0) {
                this.FillShadow(graphics, rectangle, shadowOffset, PainterColors.Shadow);
            }
        }

        #endregion

        #region PaintChartBarFrame

        /// <summary>
        /// Fills the bar, then covers its inside with the default background to leave a frame of
        /// width margin. Example: 20x10 with margin 2 leaves an inner 16x6 at +2,+2. When the bar
        /// is too small, it stays solid.
        /// </summary>
        public void PaintChartBarFrame(GdiGraphics graphics, int index, Rectangle rectangle, int margin, int shadowOffset) {
            Color color = GetChartColor(index);
            this.FillRectangle(graphics, rectangle, color);
            if (rectangle.Width > 2 * margin && rectangle.Height > 2 * margin) {
                Rectangle newRectangle = rectangle;
                newRectangle.Inflate(-margin, -margin);
                Color background = GetBackground(PainterColors.Default);
                this.FillRectangle(graphics, newRectangle, background);
            }
            if (shadowOffset > 0) {
                this.FillShadow(graphics, rectangle, shadowOffset, PainterColors.Shadow);
            }
        }

        #endregion

        #region PaintChartBarAbsolute

        /// <summary>
        /// Bar colored by the sign of value through FillRectangleAbsolute, with an optional shadow.
        /// </summary>
        public void PaintChartBarAbsolute(GdiGraphics graphics, double value, Rectangle rectangle, int shadowOffset) {
            this.FillRectangleAbsolute(graphics, value, rectangle);
            if (shadowOffset > 0) {
                this.FillShadow(graphics, rectangle, shadowOffset, PainterColors.Shadow);
            }
        }

        #endregion

        #region PaintChartLines

        /// <summary>
        /// Needs at least two points to draw anything. With a non-empty size, a filled square is
        /// centered on each point, e.g. 4x4 offsets each by -2,-2. Point is a struct, so Offset
        /// changes only the local copy and the array stays untouched.
        /// </summary>
        public void PaintChartLines(GdiGraphics graphics, int index, Point[] points, Size size) {
            if (points != null && points.Length > 1) {
                Color color = GetChartColor(index);
                this.DrawLines(graphics, points, color);
                if (size != Size.Empty) {
                    Point offset = new Point(-size.Width / 2, -size.Height / 2);
                    for (int i = 0; i < points.Length; i++) {
                        Point point = points[i];
                        point.Offset(offset);
                        this.FillRectangle(graphics, new Rectangle(point, size), color);
                    }
                }
            }
        }
        #endregion

        #endregion

        #region PaintAggregatedRecommendationRectangle

        /// <summary>
        /// Draws one segment of a stacked bar, where sum is the fraction already used. Start and
        /// end are rounded from cumulative fractions, so segments meet without gaps. Example: width
        /// 100, fractions 0.333 and 0.333 give 0 to 33 and 33 to 67, widths 33 and 34.
        /// </summary>
        private void PaintAggregatedRecommendationRectangle(GdiGraphics graphics, Rectangle rectangle, ref float sum, float value, Color color) {
            int sumX = (int)Math.Round(sum * rectangle.Width, 0);
            sum += value;
            int recWidth = (int)Math.Round(sum * rectangle.Width, 0) - sumX;
            this.FillRectangle(graphics, new Rectangle(rectangle.X + sumX, rectangle.Y, recWidth, rectangle.Height), color);
        }
        #endregion

        #region PaintAggregatedRecommendationAverage

        /// <summary>
        /// Draws a small diamond marker whose x position maps value from -1..1 onto the free width,
        /// colored by the band value falls into. Exactly five colors are required.
        /// </summary>
        private void PaintAggregatedRecommendationAverage(GdiGraphics graphics, Rectangle rectangle, double value, Color[] colors) {
            if (colors == null || colors.Length != 5) {
                throw new ArgumentException("Colors is null or has an invalid dimension.");
            }
            int width = Math.Min(rectangle.Height, rectangle.Width);
            // Example: width 100 and height 10 give a marker 10 wide; value 0 gives (0 + 1) / 2 *
            // 90 = 45, so the marker starts at X + 45.
            int x = rectangle.X + (int)Math.Round((rectangle.Width - width) * ((value + 1) / 2), 1); 
            GdiGraphicsPath path = new GdiGraphicsPath();
            path.AddPoint(x, rectangle.Y + rectangle.Height / 2);
            path.AddPoint(x + width / 2, rectangle.Y);
            path.AddPoint(x + width, rectangle.Y + rectangle.Height / 2);
            path.AddPoint(x + width / 2, rectangle.Y + rectangle.Height);
            path.AddPoint(x, rectangle.Y + rectangle.Height / 2);

            Color color;
            // Bands: at least 0.75 uses the fifth color, at least 0.25 the fourth, above -0.25 the
            // third, above -0.75 the second, anything else the first. Example: 0.3 picks the
            // fourth.
            if (value >= .75) {
                color = colors[4];
            } else if (value >= .25) {
                color = colors[3];
            } else if (value > -.25) {
                color = colors[2];
            } else if (value > -.75) {
                color = colors[1];
            } else {
                color = colors[0];
            }
            this.FillPath(graphics, path, color);
        }
        #endregion

        #region PaintAggregatedRecommendations
        /// <summary>
        /// The margin-reduced rectangle is split: the lower half holds a stacked bar of the five
        /// recommendation shares, and the space above it, inset one pixel at top and bottom, holds
        /// the average marker.
        /// </summary>
        public void PaintAggregatedRecommendations(GdiGraphics graphics, AggregatedRecommendationsField field, Rectangle rectangle, int margin, PainterOptions options) {
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, margin, margin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetDefaultColors(field.Quality, options, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);
                if (paintForeground) {
                    if (field.HasValidValue) {
                        ApplyMargin(ref rectangle, margin, margin);
                        Color sellColor;
                        Color sell2Color;
                        Color unused;
                        // Forced primary colors of Down, Neutral and Up serve as sell, hold and
                        // buy; the secondary colors are discarded.
                        this.GetFieldChangeColors(FieldChange.Down, options.Colors, true, false, out sellColor, out unused);
                        Color holdColor;
                        this.GetFieldChangeColors(FieldChange.Neutral, options.Colors, true, false, out holdColor, out unused);
                        Color buyColor;
                        this.GetFieldChangeColors(FieldChange.Up, options.Colors, true, false, out buyColor, out unused);
                        // The strong variants blend toward black and white. BlendColors rounds
                        // 0.25 to one decimal with round-half-to-even, so the effective factor is
                        // 0.2.
                        sell2Color = BlendColors(0.25f, sellColor, Color.Black);
                        Color buy2Color = BlendColors(0.25f, buyColor, Color.White);

                        // Example: height 20 gives barWidth 10, the bar at Y + 10 with height 10,
                        // and the marker area at Y + 1 with height 8.
                        int barWidth = rectangle.Height / 2;
                        Rectangle barRectangle = new Rectangle(rectangle.X, rectangle.Y + rectangle.Height - barWidth, rectangle.Width, barWidth);
                        // sum carries the running fraction across the five calls, so the order of
                        // calls sets the left-to-right order of the segments.
                        float sum = 0;
                        this.PaintAggregatedRecommendationRectangle(graphics, barRectangle, ref sum, field.StrongSellRelative, sell2Color);
                        this.PaintAggregatedRecommendationRectangle(graphics, barRectangle, ref sum, field.SellRelative, sellColor);
                        this.PaintAggregatedRecommendationRectangle(graphics, barRectangle, ref sum, field.HoldRelative, holdColor);
                        this.PaintAggregatedRecommendationRectangle(graphics, barRectangle, ref sum, field.BuyRelative, buyColor);
                        this.PaintAggregatedRecommendationRectangle(graphics, barRectangle, ref sum, field.StrongBuyRelative, buy2Color);
                        this.PaintAggregatedRecommendationAverage(graphics, new Rectangle(rectangle.X, rectangle.Y + 1, rectangle.Width, rectangle.Height - barWidth - 2), field.Average, new Color[] { sell2Color, sellColor, holdColor, buyColor, buy2Color });
                    } else {
                        // An invalid field gets an empty cell over the full rectangle, since the
                        // margin was applied only in the valid branch.
                        this.PaintEmpty(graphics, field.Quality, rectangle, options);
                    }
                }
            }
        }

        #endregion

        #region PaintImage

        /// <summary>
        /// Returns false for ImageId.None, when the appearance has no theme, or when the theme
        /// returns null. A color set other than None tints the image with its foreground color.
        /// </summary>
        private bool TryGetImage(ImageId id, PainterColors painterColors, out Image image) {
            image = null;
            if (id != ImageId.None) {
                Theme theme;
                if (appearance.TryGetTheme(out theme)) {
                    Color? color = null;
                    if (painterColors != PainterColors.None) {
                        color = this.GetForeground(painterColors);
                    }
                    image = theme.GetImage(id, color);
                }
            }
            return image != null;
        }

        /// <summary>
        /// Untinted lookup.
        /// </summary>
        private bool TryGetImage(ImageId id, out Image image) {
            return this.TryGetImage(id, PainterColors.None, out image);
        }

        #endregion

        #region PaintImage(ImageId)

        /// <summary>
        /// Scales the image into the rectangle; when no image is available nothing is drawn, not
        /// even a background.
        /// </summary>
        public void PaintImage(GdiGraphics graphics, ImageId id, Rectangle rectangle) {
            Image image;
            if (TryGetImage(id, out image)) {
                graphics.DrawImage(image, rectangle);
            }
        }
        #endregion

        #region PaintImageUnscaled(image)

        /// <summary>
        /// Draws the image at its own size, centered. Example: a 16x16 image in a 10x20 rectangle
        /// starts at X - 3, Y + 2. If it overflows, drawing is clipped to the intersection of the
        /// current clip and the rectangle, the old clip is restored, and the temporary region is
        /// disposed.
        /// </summary>
        private void PaintImageUnscaled(GdiGraphics graphics, Image image, Rectangle rectangle) {
            if (image == null) {
                throw new ArgumentNullException("image");
            }
            Size size = image.Size;
            int xOffset = rectangle.X + (rectangle.Width - size.Width) / 2;
            int yOffset = rectangle.Y + (rectangle.Height - size.Height) / 2;
            Rectangle scaledRectangle = new Rectangle(xOffset, yOffset, size.Width, size.Height);
            if (size.Width > rectangle.Width || size.Height > rectangle.Height) {
                Region originalClip = graphics.Clip;
                Region newClip;
                if (originalClip != null) {
                    newClip = originalClip.Clone();
                    newClip.Intersect(rectangle);
                } else {
                    newClip = new Region(rectangle);
                }
                graphics.Clip = newClip;
                graphics.DrawImage(image, scaledRectangle);
                graphics.Clip = originalClip;
                newClip.Dispose();
            } else {
                graphics.DrawImage(image, scaledRectangle);
            }
        }
        #endregion

        #region PaintImageUnscaled(ImageId)

        public void PaintImageUnscaled(GdiGraphics graphics, ImageId id, Rectangle rectangle) {
            Image image;
            if (TryGetImage(id, out image)) {
                this.PaintImageUnscaled(graphics, image, rectangle);
            }
        }
        #endregion

        #region PaintImage(Image)

        /// <summary>
        /// Background first, then the unscaled image if one exists, so a missing image still leaves
        /// a filled cell.
        /// </summary>
        private void PaintImage(GdiGraphics graphics, Image image, Field.DataQuality dataQuality, Rectangle rectangle, PainterOptions options) {
            Color background;
            Color foreground;
            this.GetDefaultColors(dataQuality, options, out background, out foreground);
            this.FillRectangle(graphics, rectangle, background);
            if (image != null) {
                this.PaintImageUnscaled(graphics, image, rectangle);
            }
        }
        #endregion

        #region PaintImage(ImageId)

        /// <summary>
        /// The image is tinted with the foreground of options.Colors; a failed lookup paints only
        /// the background.
        /// </summary>
        public void PaintImage(GdiGraphics graphics, ImageId id, Field.DataQuality dataQuality, Rectangle rectangle, PainterOptions options) {
            Image image;
            if (!TryGetImage(id, options.Colors, out image)) {
                image = null;
            }
            this.PaintImage(graphics, image, dataQuality, rectangle, options);
        }

        #endregion

        #region GetImageSize

        /// <summary>
        /// Returns 0x0 when no image is available.
        /// </summary>
        public Size GetImageSize(ImageId id) {
            Image image;
            if (TryGetImage(id, out image)) {
                return image.Size;
            } else return new Size(0, 0);
        }

        #endregion

        #region PaintCountryFlag

        /// <summary>
        /// Flags are looked up by id string in the dictionary for the chosen size; an unknown id
        /// paints only the background.
        /// </summary>
        public void PaintCountryFlag(
            GdiGraphics graphics,
            ImageHelper.CountryFlagSize size,
            string id,
            Field.DataQuality dataQuality,
            Rectangle rectangle,
            PainterOptions options
            )
        {
            Image image;
            if (!ImageHelper.GetCountryFlags(size).TryGetValue(id, out image)) {
                image = null;
            }
            this.PaintImage(graphics, image, dataQuality, rectangle, options);
        }
        #endregion

        #region PaintTextAndImage

        /// <summary>
        /// Splits the rectangle into an image part and a text part. imageWidth 0 means automatic:
        /// the image width plus both margins, capped at the rectangle width, or 0 without an image.
        /// Example: width 100, margin 3, image 16 wide gives 22 for the image and 78 for the text.
        /// Both outputs stay empty when no foreground would be painted.
        /// </summary>
        private static void GetTextAndImageRectangles(
            Image image,
            int imageWidth,
            bool imageNear,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            out bool paintBackground,
            out Rectangle imageRectangle,
            out Rectangle textRectangle)
        {
            // Checked against the full width before validation, so a too-wide request throws even
            // for a rectangle that would paint nothing.
            if (imageWidth < 0 || imageWidth > rectangle.Width) {
                throw new ArgumentOutOfRangeException("imageWidth");
            }
            imageRectangle = Rectangle.Empty;
            textRectangle = Rectangle.Empty;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintForeground) {
                if (imageWidth == 0) {
                    if (image != null) {
                        imageWidth = image.Width + 2 * horizontalMargin;
                        if (imageWidth > rectangle.Width) {
                            imageWidth = rectangle.Width;
                        }
                    } else {
                        imageWidth = 0;
                    }
                }
                Size imageSize = new Size(imageWidth, rectangle.Height);
                Size textSize = new Size(rectangle.Width - imageWidth, rectangle.Height);
                if (imageNear) {
                    imageRectangle = new Rectangle(rectangle.Location, imageSize);
                    textRectangle = new Rectangle(new Point(rectangle.X + imageSize.Width, rectangle.Y), textSize);
                } else {
                    textRectangle = new Rectangle(rectangle.Location, textSize);
                    imageRectangle = new Rectangle(new Point(rectangle.X + textSize.Width, rectangle.Y), imageSize);
                }
            }
        }
        /// <summary>
        /// The background covers the whole rectangle. Each part is then validated again with the
        /// same margins, so a part too narrow for its margins is skipped on its own.
        /// </summary>
        private void PaintTextAndImage(
            GdiGraphics graphics,
            string text,
            Image image,
            int imageWidth,
            bool imageNear,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            Field.DataQuality dataQuality,
            PainterOptions options)
        {
            bool paintBackground;
            Rectangle imageRectangle;
            Rectangle textRectangle;
            GetTextAndImageRectangles(image, imageWidth, imageNear, rectangle, horizontalMargin, verticalMargin, out paintBackground, out imageRectangle, out textRectangle);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetDefaultColors(dataQuality, options, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);
                bool paintForeground;
                bool paint;
                ValidateRectangle(textRectangle, horizontalMargin, verticalMargin, out paint, out paintForeground);
                if (paintForeground) {
                    DrawString(graphics, GetFont(options.Font), textRectangle, horizontalMargin, verticalMargin, textOptions, text, background, foreground);
                }
                ValidateRectangle(imageRectangle, horizontalMargin, verticalMargin, out paint, out paintForeground);
                if (paintForeground && image != null) {
                    ApplyMargin(ref imageRectangle, horizontalMargin, verticalMargin);
                    // A missing image is skipped, so only the text and background are painted.
                    this.PaintImageUnscaled(graphics, image, imageRectangle);
                }
            }
        }
        /// <summary>
        /// Resolves the id to an image tinted with the foreground of options.Colors; a failed
        /// lookup leaves only text and background.
        /// </summary>
        private void PaintTextAndImage(
            GdiGraphics graphics,
            string text,
            ImageId imageId,
            int imageWidth,
            bool imageNear,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            Field.DataQuality dataQuality,
            PainterOptions options)
        {
            Image image;
            if (!TryGetImage(imageId, options.Colors, out image)) {
                image = null;
            }
            this.PaintTextAndImage(graphics, text, image, imageWidth, imageNear, rectangle, horizontalMargin, verticalMargin, textOptions, dataQuality, options);
        }
        /// <summary>
        /// Text comes first in the parameter list and the image is placed on the far side.
        /// </summary>
        public void PaintTextAndImage(
            GdiGraphics graphics,
            string text,
            ImageId imageId,
            int imageWidth,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            Field.DataQuality dataQuality,
            PainterOptions options)
        {
            this.PaintTextAndImage(graphics, text, imageId, imageWidth, false, rectangle, horizontalMargin, verticalMargin, textOptions, dataQuality, options);
        }
        /// <summary>
        /// The image comes first in the parameter list and is placed on the near side.
        /// </summary>
        public void PaintTextAndImage(
            GdiGraphics graphics,
            ImageId imageId,
            int imageWidth,
            string text,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            Field.DataQuality dataQuality,
            PainterOptions options)
        {
            this.PaintTextAndImage(graphics, text, imageId, imageWidth, true, rectangle, horizontalMargin, verticalMargin, textOptions, dataQuality, options);
        }

        #endregion

        #region MeasureTextAndImage

        /// <summary>
        /// Lays out with the image near and untinted, then measures the text in its part. Example:
        /// text 50 wide, image part 22, margin 3 gives 50 + 22 + 6 + 6 = 84. Height is the larger
        /// of the text height and the image part's height, plus both vertical margins.
        /// </summary>
        public Size MeasureTextAndImage(
            GdiGraphics graphics,
            string text,
            ImageId imageId,
            int imageWidth,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterFont font)
        {
            Image image;
            if (!TryGetImage(imageId, out image)) {
                image = null;
            }
            bool paintBackground;
            Rectangle imageRectangle;
            Rectangle textRectangle;
            GetTextAndImageRectangles(image, imageWidth, true, rectangle, horizontalMargin, verticalMargin, out paintBackground, out imageRectangle, out textRectangle);
            Size textSize = this.MeasureString(graphics, text, textRectangle, horizontalMargin, verticalMargin, textOptions, font);
            int width = textSize.Width + imageRectangle.Width;            
            // Margins are counted only for parts that take space, so an empty text adds none.
            if (textSize.Width > 0 ) {
                width += 2 * horizontalMargin;
            }
            if (imageRectangle.Width > 0) {
                width += 2 * horizontalMargin;
            }
            return new Size(width, Math.Max(textSize.Height, imageRectangle.Height) + 2 * verticalMargin);
        }

        #endregion

        #region PaintTextAndCountryFlag

        /// <summary>
        /// Looks up the flag and hands it to the shared text-and-image painter; a missing flag
        /// leaves text and background.
        /// </summary>
        private void PaintTextAndCountryFlag(
            GdiGraphics graphics,
            string text,
            ImageHelper.CountryFlagSize flagSize,
            string flagId,
            int flagWidth,
            bool flagNear,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            Field.DataQuality dataQuality,
            PainterOptions options
            )
        {
            Image flagImage;
            if (!ImageHelper.GetCountryFlags(flagSize).TryGetValue(flagId, out flagImage)) {
                flagImage = null;
            }
            this.PaintTextAndImage(graphics, text, flagImage, flagWidth, flagNear, rectangle, horizontalMargin, verticalMargin, textOptions, dataQuality, options);
        }
        /// <summary>
        /// Text first in the parameter list: the flag goes on the far side.
        /// </summary>
        public void PaintTextAndCountryFlag(
            GdiGraphics graphics,
            string text,
            ImageHelper.CountryFlagSize flagSize,
            string flagId,
            int flagWidth,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            Field.DataQuality dataQuality,
            PainterOptions options
            )
        {
            this.PaintTextAndCountryFlag(graphics, text, flagSize, flagId, flagWidth, false, rectangle, horizontalMargin, verticalMargin, textOptions, dataQuality, options);
        }
        /// <summary>
        /// Flag first in the parameter list: the flag goes on the near side.
        /// </summary>
        public void PaintTextAndCountryFlag(
            GdiGraphics graphics,
            ImageHelper.CountryFlagSize flagSize,
            string flagId,
            int flagWidth,
            string text,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            Field.DataQuality dataQuality,
            PainterOptions options
            )
        {
            this.PaintTextAndCountryFlag(graphics, text, flagSize, flagId, flagWidth, true, rectangle, horizontalMargin, verticalMargin, textOptions, dataQuality, options);
        }

        #endregion

        #region MeasureTextAndCountryFlag

        /// <summary>
        /// Same sizing rule as MeasureTextAndImage, using the flag image and the flag width.
        /// </summary>
        public Size MeasureTextAndCountryFlag(
            GdiGraphics graphics,
            string text,
            ImageHelper.CountryFlagSize flagSize,
            string flagId,
            int flagWidth,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterFont font)
        {
            Image image;
            if (!ImageHelper.GetCountryFlags(flagSize).TryGetValue(flagId, out image)) {
                image = null;
            }
            bool paintBackground;
            Rectangle imageRectangle;
            Rectangle textRectangle;
            GetTextAndImageRectangles(image, flagWidth, true, rectangle, horizontalMargin, verticalMargin, out paintBackground, out imageRectangle, out textRectangle);
            Size textSize = this.MeasureString(graphics, text, textRectangle, horizontalMargin, verticalMargin, textOptions, font);
            int width = textSize.Width + imageRectangle.Width;
            if (textSize.Width > 0) {
                width += 2 * horizontalMargin;
            }
            if (imageRectangle.Width > 0) {
                width += 2 * horizontalMargin;
            }
            return new Size(width, Math.Max(textSize.Height, imageRectangle.Height) + 2 * verticalMargin);
        }

        #endregion

        #region PaintTrendArrow

        /// <summary>
        /// The limit is read from settings on every call, default 5, and made positive. Example
        /// with 5: 7 gives strong up, 3 up, 0 neutral, -5 down because the test is strict, -6
        /// strong down. NaN gives None, so only the background is painted.
        /// </summary>
        private static ImageId GetTrendArrowId(double value) {
            double maxValue = 5;
            double settingsValue = maxValue;
            if (AppUtils.Settings != null) {
                settingsValue = Math.Abs(AppUtils.Settings.GetDouble("TREND_ARROW_LIMIT", maxValue));            
            }            
            ImageId id = ImageId.None;
            if (!Double.IsNaN(value)) {
                if (value > 0) {
                    if (value > settingsValue) {
                        id = ImageId.Values_Trend_StrongUp;
                    } else {
                        id = ImageId.Values_Trend_Up;
                    }
                } else if (value < 0) {
                    if (value < -settingsValue) {
                        id = ImageId.Values_Trend_StrongDown;
                    } else {
                        id = ImageId.Values_Trend_Down;
                    }
                } else {
                    id = ImageId.Values_Trend_Neutral;
                }
            }
            return id;
        }
        /// <summary>
        /// The arrow image is tinted with the foreground of the color set and drawn unscaled over
        /// the background.
        /// </summary>
        public void PaintTrendArrow(GdiGraphics graphics, double value, Field.DataQuality dataQuality, Rectangle rectangle, PainterOptions options) {
            ImageId id = GetTrendArrowId(value);
            Image image;
            if (!TryGetImage(id, options.Colors, out image)) {
                image = null;
            }
            this.PaintImage(graphics, image, dataQuality, rectangle, options);
        }
        /// <summary>
        /// Invalid fields paint only the background; valid ones pass their value as a double.
        /// </summary>
        public void PaintTrendArrow(GdiGraphics graphics, NumericField field, Rectangle rectangle, PainterOptions options) {
            if (field.HasValidValue) {
                this.PaintTrendArrow(graphics, (double)field.Value, field.Quality, rectangle, options);
            } else {
                this.PaintEmpty(graphics, field.Quality, rectangle, options);
            }
        }
        #endregion

        #region Correlation

        /// <summary>
        /// Linear interpolation. Example: factor 0.25 between 10 and 30 gives 15. Factors outside
        /// 0..1 throw.
        /// </summary>
        private static float BlendValues(float factor, float value0, float value1) {
            if (factor < 0.0f || factor > 1.0f) {
                throw new ArgumentOutOfRangeException("factor");
            }
            return value0 + (value1 - value0) * factor;
        }
        /// <summary>
        /// Blends in hue, saturation and brightness. The factor is first rounded to one decimal, so
        /// only eleven steps are possible.
        /// </summary>
        private static Color BlendColors(float factor, Color color0, Color color1) {
            if (factor < 0.0f || factor > 1.0f) {
                throw new ArgumentOutOfRangeException("factor");
            }
            factor = (float)Math.Round(factor, 1);
            float adjustedfactor = factor;
            float hue0 = color0.GetHue();
            float hue1 = color1.GetHue();
            float min;
            float max;
            // Hue runs from the smaller to the larger value, so when color0 has the larger hue the
            // factor is reversed to keep the blend starting at color0.
            if (hue0 < hue1) {
                min = hue0;
                max = hue1;
            } else {
                min = hue1;
                max = hue0;
                adjustedfactor = 1.0f - adjustedfactor;
            }
            // Takes the short way round the hue circle. Example: hues 350 and 10 with factor 0.2
            // become min 350, max 370 and factor 0.2, giving 354, which the modulo keeps below
            // 360.
            if (max - min > 180.0f) {
                float tmp = min;
                min = max;
                max = tmp + 360.0f;
                adjustedfactor = 1.0f - adjustedfactor;
            }
            float hue = BlendValues(adjustedfactor, min, max) % 360;
            float saturation = BlendValues(factor, color0.GetSaturation(), color1.GetSaturation());
            float luminance = BlendValues(factor, color0.GetBrightness(), color1.GetBrightness());
            return HSLColor.FromHSL((int)hue, saturation, luminance);
        }

        /// <summary>
        /// Selected cells keep their plain selection colors. Otherwise the background blends the
        /// neutral primary toward the positive or negative primary by abs(value), and the text
        /// switches to that side's secondary color only beyond 0.5. Example: 0.64 blends with
        /// factor 0.6 and uses positive-secondary text. Values beyond 1 make BlendColors throw.
        /// </summary>
        private void GetCorrelationColors(double value, PainterOptions options, out Color background, out Color foreground) {
            if ((options.Colors & PainterColors.Selection) == PainterColors.Selection) {
                this.GetDefaultColors(Field.DataQuality.Normal, options, out background, out foreground);
            } else {
                Color neutralBack;
                Color unused;
                Color neutralFore;
                this.GetFieldChangeColors(FieldChange.Neutral, options.Colors, true, false, out neutralBack, out neutralFore);
                if (value > 0) {
                    Color posBack;
                    this.GetFieldChangeColors(FieldChange.Up, options.Colors, true, false, out posBack, out unused);
                    background = BlendColors((float)value, neutralBack, posBack);
                } else if (value < 0) {
                    Color negBack;
                    this.GetFieldChangeColors(FieldChange.Down, options.Colors, true, false, out negBack, out unused);
                    background = BlendColors((float)-value, neutralBack, negBack);
                } else {
                    background = neutralBack;
                }
                if (value > 0.5) {
                    this.GetFieldChangeColors(FieldChange.Up, options.Colors, true, false, out unused, out foreground);
                } else if (value < -0.5) {
                    this.GetFieldChangeColors(FieldChange.Down, options.Colors, true, false, out unused, out foreground);
                } else {
                    foreground = neutralFore;
                }
            }
        }
        /// <summary>
        /// Same validation and fill order as PaintDefault, with correlation colors.
        /// </summary>
        public void PaintCorrelation(
            GdiGraphics graphics,
            string text,
            double value,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetCorrelationColors(value, options, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);
                if (paintForeground) {
                    DrawString(graphics, GetFont(options.Font), rectangle, horizontalMargin, verticalMargin, textOptions, text, background, foreground);
                }
            }
        }
        
        /// <summary>
        /// Invalid fields paint only the background; valid ones use the default string and the
        /// value as a double.
        /// </summary>
        public void PaintCorrelation(
            GdiGraphics graphics,
            NumericField field,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            if (field.HasValidValue) {
                this.PaintCorrelation(graphics, field.ToString(), (double)field.Value, rectangle, horizontalMargin, verticalMargin, textOptions, options);
            } else {
                this.PaintEmpty(graphics, field.Quality, rectangle, options);
            }
        }
        /// <summary>
        /// Copies text, font, layout and correlation colors onto the object.
        /// </summary>
        public void ApplyCorrelation(
            IPainterApplicable obj,
            string text,
            double value,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            obj.Text = text;
            obj.Font = GetFont(options.Font).Font;
            obj.HorizontalAlignment = textOptions.Alignment.HAlignment;
            obj.VerticalAlignment = textOptions.Alignment.VAlignment;
            obj.HorizontalMargin = horizontalMargin;
            obj.VerticalMargin = verticalMargin;
            Color background;
            Color foreground;
            this.GetCorrelationColors(value, options, out background, out foreground);
            obj.Background = background;
            obj.Foreground = foreground;
        }
        /// <summary>
        /// Uses the field's default string and its value cast to double, then applies through the
        /// string overload.
        /// </summary>
        public void ApplyCorrelation(
            IPainterApplicable obj,
            NumericField field,
            int horizontalMargin,
            int verticalMargin,
            TextOptions textOptions,
            PainterOptions options)
        {
            this.ApplyCorrelation(obj, field.ToString(), (double)field.Value, horizontalMargin, verticalMargin, textOptions, options);
        }
        #endregion

        #region Stars, Diamonds and Crowns

        #region GetPointOnCircle

        /// <summary>
        /// Angle 0 points right; GDI's y axis grows downward, so growing angles turn clockwise on
        /// screen. Example: radius 10, angle 0, offset (5,5) gives (15,5).
        /// </summary>
        private static PointF GetPointOnCircle(float radius, float radians, float offsetX, float offsetY) {
            return new PointF(offsetX + radius * (float)Math.Cos(radians), offsetY + radius * (float)Math.Sin(radians));
        }

        #endregion

        #region GetStarPath
        
        /// <summary>
        /// Ten points alternate between the outer radius r0 and the inner radius r0 / 2.6 at equal
        /// angular steps. Example: r0 10 gives an inner radius of about 3.85. Only r0 keys the
        /// cache, so all sizes with the same smaller side share one path.
        /// </summary>
        private static GraphicsPath GetStarPath(Size size) {
            int r0 = Math.Min(size.Width, size.Height) / 2;
            GraphicsPath starPath;
            if (!starPaths.TryGetValue(r0, out starPath)) {
                float step = 0.62831855f;
                float cx = r0;
                // The center is moved below r0 by half the gap between r0 and the y of the outer
                // point 1.5 steps past angle zero.
                float cy = r0 + (r0 - GetPointOnCircle(r0, 1.5f * step, 0, 0).Y) / 2;
                float r1 = r0 / 2.6f;
                float start = -2.5f * step;
                starPath = new GraphicsPath();
                PointF[] points = new PointF[10];
                int i = 0;
                points[i++] = GetPointOnCircle(r0, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r1, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r0, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r1, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r0, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r1, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r0, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r1, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r0, start, cx, cy);
                start += step;
                points[i++] = GetPointOnCircle(r1, start, cx, cy);
                starPath.AddPolygon(points);
                starPaths.Add(r0, starPath);
            }
            return starPath;
        }

        #endregion

        #region GetStarImage

        /// <summary>
        /// Renders the cached path into a new antialiased bitmap with System.Drawing; the caller
        /// owns and must dispose it, as the painting methods do with using blocks.
        /// </summary>
        private Image GetStarImage(Size size, ColorId colorId) {
            GraphicsPath starPath = GetStarPath(size);            
            Image image = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(image)) {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (SolidBrush brush = new SolidBrush(GetColor(colorId))) {
                    graphics.FillPath(brush, starPath);
                }
            }
            return image;
        }
        
        #endregion

        #region PaintStar

        /// <summary>
        /// No margins or validation: the star is sized to the whole rectangle and drawn at its
        /// top-left corner at bitmap size.
        /// </summary>
        public void PaintStar(GdiGraphics graphics, Rectangle rectangle, Field.DataQuality dataQuality, PainterOptions options) {
            Color background;
            Color foreground;
            this.GetDefaultColors(dataQuality, options, out background, out foreground);
            this.FillRectangle(graphics, rectangle, background);            
            using (Image image = GetStarImage(rectangle.Size, ColorId.StarActive)) {
                graphics.DrawImage(image, new Rectangle(rectangle.Location, image.Size));
            }
        }
        #endregion

        #region PaintStars

        /// <summary>
        /// Splits the margin-reduced width into maxCount square slots and fills the first
        /// activeCount with active stars, then, if showInactive, the rest with inactive ones.
        /// Example: width 100, height 18, maxCount 5 gives slots 18 wide in a block 90 wide. Each
        /// image is built once and reused for every slot.
        /// </summary>
        public void PaintStars(
            GdiGraphics graphics,
            int maxCount,
            int activeCount,
            bool showInactive,
            Field.DataQuality dataQuality,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextAlignment alignment,
            PainterOptions options)
        {
            if (maxCount < 0) {
                throw new ArgumentOutOfRangeException("maxCount");
            }
            if (activeCount > maxCount) {
                throw new ArgumentException("ActiveCount can not be greater than maxCount.");
            }
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetDefaultColors(dataQuality, options, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);                
                if (paintForeground) {
                    ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
                    int step = rectangle.Width / maxCount;
                    int length = Math.Min(step, rectangle.Height);
                    Point[] points = GetSquareLocations(rectangle, length, maxCount, alignment);
                    Size size = new Size(length, length);
                    if (activeCount > 0) {
                        using (Image activeImage = GetStarImage(size, ColorId.StarActive)) {
                            for (int i = 0; i < activeCount; i++) {
                                graphics.DrawImage(activeImage, new Rectangle(points[i], size));
                            }
                        }
                    }
                    if (showInactive) {
                        int inactiveCount = maxCount - activeCount;
                        if (inactiveCount > 0) {
                            using (Image inactiveImage = GetStarImage(size, ColorId.StarInactive)) {
                                for (int i = 0; i < inactiveCount; i++) {
                                    graphics.DrawImage(inactiveImage, new Rectangle(points[activeCount + i], size));
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region GetDiamondPath

        /// <summary>
        /// Eleven points as fractions of the smaller side. The cache key is that length alone, so
        /// the centering offsets of the first size seen for a length are reused; the callers here
        /// pass square sizes, so the offsets are zero.
        /// </summary>
        private static GraphicsPath GetDiamondPath(Size size) {
            int length = Math.Min(size.Width, size.Height);
            GraphicsPath diamondPath;
            if (!diamondPaths.TryGetValue(length, out diamondPath)) {
                float x = (float)Math.Round((size.Width - length) / 2f, 0);
                float y = (float)Math.Round((size.Height - length) / 2f, 0);
                PointF[] points = new PointF[11];
                int i = 0;
                points[i++] = new PointF(x + length * 0.05f, y + length * 0.4f);
                points[i++] = new PointF(x + length * 0.25f, y + length * 0.15f);
                points[i++] = new PointF(x + length * 0.75f, y + length * 0.15f);
                points[i++] = new PointF(x + length * 0.95f, y + length * 0.4f);
                points[i++] = new PointF(x + length * 0.53f, y + length * 0.8f);
                points[i++] = new PointF(x + length * 0.78f, y + length * 0.4f);
                points[i++] = new PointF(x + length * 0.72f, y + length * 0.4f);
                points[i++] = new PointF(x + length * 0.50f, y + length * 0.78f);
                points[i++] = new PointF(x + length * 0.45f, y + length * 0.22f);
                points[i++] = new PointF(x + length * 0.28f, y + length * 0.22f);
                points[i++] = new PointF(x + length * 0.47f, y + length * 0.8f);
                diamondPath = new GraphicsPath();
                diamondPath.AddPolygon(points);
                diamondPaths.Add(length, diamondPath);
            }
            return diamondPath;
        }

        #endregion

        #region GetDiamondImage

        /// <summary>
        /// Same rendering as GetStarImage using the diamond path; the caller disposes the bitmap.
        /// </summary>
        private Image GetDiamondImage(Size size, ColorId color) {
            GraphicsPath starPath = GetDiamondPath(size);
            Image image = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(image)) {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (SolidBrush brush = new SolidBrush(GetColor(color))) {
                    graphics.FillPath(brush, starPath);
                }
            }
            return image;
        }
        
        #endregion       
 
        #region PaintDiamonds

        /// <summary>
        /// Same slot layout and active-then-inactive order as PaintStars, with diamond images.
        /// </summary>
        public void PaintDiamonds(
            GdiGraphics graphics,
            int maxCount,
            int activeCount,
            bool showInactive,
            Field.DataQuality dataQuality,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextAlignment alignment,
            PainterOptions options)
        {
            if (maxCount < 0) {
                throw new ArgumentOutOfRangeException("maxCount");
            }
            if (activeCount > maxCount) {
                throw new ArgumentException("ActiveCount can not be greater than maxCount.");
            }
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetDefaultColors(dataQuality, options, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);                
                if (paintForeground) {
                    ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
                    int step = rectangle.Width / maxCount;
                    int length = Math.Min(step, rectangle.Height);
                    Point[] points = GetSquareLocations(rectangle, length, maxCount, alignment);
                    Size size = new Size(length, length);                    
                    if (activeCount > 0) {
                        using (Image image = GetDiamondImage(size, ColorId.DiamondActive)) {
                            for (int i = 0; i < activeCount; i++) {
                                graphics.DrawImage(image, new Rectangle(points[i], size));
                            }
                        }
                    }
                    if (showInactive) {
                        int inactiveCount = maxCount - activeCount;
                        if (inactiveCount > 0) {
                            using (Image image = GetDiamondImage(size, ColorId.DiamondInactive)) {
                                for (int i = 0; i < inactiveCount; i++) {
                                    graphics.DrawImage(image, new Rectangle(points[activeCount + i], size));
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion 
       
        #region GetCrownPath

        /// <summary>
        /// Eight points as fractions of the edge length, with the first repeated to close the
        /// outline. Example: length 20 gives (0,6), (4,17), (16,17), (20,6), (14,12), (10,3),
        /// (6,12), (0,6).
        /// </summary>
        private static GraphicsPath GetCrownPath(Size size) {
            int length = Math.Min(size.Width, size.Height);
            GraphicsPath crownPath;
            if (!crownPaths.TryGetValue(length, out crownPath)) {
                float xMin = 0.0f;
                float xL = 0.2f;
                float xLC = 0.3f;
                float xC = 0.5f;
                float xR = 1.0f - xLC;
                float xRC = 1.0f - xL;
                float xMax = 1.0f - xMin;
                float yMin = 0.15f;
                float yC = 0.3f;
                float yMax = 0.6f;
                float yB = 1.0f - yMin;
                crownPath = new GraphicsPath();
                PointF[] points = new PointF[8];
                int i = 0;
                points[i++] = new PointF(xMin * length, yC * length);
                points[i++] = new PointF(xL * length, yB * length);
                points[i++] = new PointF(xRC * length, yB * length);
                points[i++] = new PointF(xMax * length, yC * length);
                points[i++] = new PointF(xR * length, yMax * length);
                points[i++] = new PointF(xC * length, yMin * length);
                points[i++] = new PointF(xLC * length, yMax * length);
                points[i++] = new PointF(xMin * length, yC * length);
                crownPath.AddPolygon(points);
                crownPaths.Add(length, crownPath);
            }
            return crownPath;
        }
        
        #endregion        
 
        #region GetCrownImage

        /// <summary>
        /// Same rendering as GetStarImage using the crown path; the caller disposes the bitmap.
        /// </summary>
        private Image GetCrownImage(Size size, ColorId colorId) {
            GraphicsPath starPath = GetCrownPath(size);
            Image image = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(image)) {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (SolidBrush brush = new SolidBrush(GetColor(colorId))) {
                    graphics.FillPath(brush, starPath);
                }
            }
            return image;
        }
        #endregion       
 
        #region PaintCrown

        /// <summary>
        /// Like PaintStar: no margins, crown sized to the rectangle and drawn at its top-left
        /// corner.
        /// </summary>
        public void PaintCrown(GdiGraphics graphics, Rectangle rectangle, Field.DataQuality dataQuality, PainterOptions options) {
            Color background;
            Color foreground;
            this.GetDefaultColors(dataQuality, options, out background, out foreground);
            this.FillRectangle(graphics, rectangle, background);            
            using (Image image = GetCrownImage(rectangle.Size, ColorId.CrownActive)) {
                graphics.DrawImage(image, new Rectangle(rectangle.Location, image.Size));
            }
        }
        #endregion    

        #region PaintCrowns

        /// <summary>
        /// Same slot layout and active-then-inactive order as PaintStars, with crown images.
        /// </summary>
        public void PaintCrowns(
            GdiGraphics graphics,
            int maxCount,
            int activeCount,
            bool showInactive,
            Field.DataQuality dataQuality,
            Rectangle rectangle,
            int horizontalMargin,
            int verticalMargin,
            TextAlignment alignment,
            PainterOptions options)
        {
            if (maxCount < 0) {
                throw new ArgumentOutOfRangeException("maxCount");
            }
            if (activeCount > maxCount) {
                throw new ArgumentException("ActiveCount can not be greater than maxCount.");
            }
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background;
                Color foreground;
                this.GetDefaultColors(dataQuality, options, out background, out foreground);
                this.FillRectangle(graphics, rectangle, background);                
                if (paintForeground) {
                    ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
                    int step = rectangle.Width / maxCount;
                    int length = Math.Min(step, rectangle.Height);
                    Point[] points = GetSquareLocations(rectangle, length, maxCount, alignment);
                    Size size = new Size(length, length);
                    if (activeCount > 0) {
                        using (Image image = GetCrownImage(size, ColorId.CrownActive)) {
                            for (int i = 0; i < activeCount; i++) {
                                graphics.DrawImage(image, new Rectangle(points[i], size));
                            }
                        }
                    }
                    if (showInactive) {
                        int inactiveCount = maxCount - activeCount;
                        if (inactiveCount > 0) {
                            using (Image image = GetCrownImage(size, ColorId.CrownInactive)) {
                                for (int i = 0; i < inactiveCount; i++) {
                                    graphics.DrawImage(image, new Rectangle(points[activeCount + i], size));
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region PaintSRRI
        /// <summary>
        /// Draws cell value of max + 1 equal cells. Edges are rounded from cumulative positions so
        /// the widths add up to the full width. Example: width 70, max 6, value 3 gives x 30 and
        /// width 10. Non-highlighted cells are inset 3 pixels at top and bottom, so the highlighted
        /// cell stands taller.
        /// </summary>
        private void PaintSRRIRectangle(GdiGraphics graphics, int max, int value, bool highlight, Rectangle rectangle, PainterOptions options) {
            const int innerY = 3;
            double maxWidth = (double)rectangle.Width / (double)(max + 1);
            int x = (int)Math.Round(maxWidth * value);
            int width = (int)Math.Round(maxWidth * (value + 1)) - x;
            x += rectangle.X;
            int y = rectangle.Y;
            int height = rectangle.Height;
            if (!highlight) {
                y += innerY;
                height -= 2 * innerY;
            }
            // The height loses one pixel only while it exceeds the font size plus one.
            if (height > this.GetFont(options.Font).Font.Size + 1) {
                height--;
            }

            rectangle = new Rectangle(x, y, width, height);
            Color neutral;
            Color pos;
            Color neg;
            // Forced primary colors: pos and neg take the Up and Down primaries; the secondary
            // outputs are discarded.
            this.GetFieldChangeColors(FieldChange.Up, PainterColors.None, true, false, out pos, out neutral);
            this.GetFieldChangeColors(FieldChange.Down, PainterColors.None, true, false, out neg, out neutral);
            
            // Fill blends from the positive primary at 0 to the negative primary at max. Example:
            // value 3 of 6 gives factor 0.5.
            Color background = BlendColors((float)value / (float)max, pos, neg);
            this.FillRectangle(graphics, rectangle, background);
            this.DrawRectangle(graphics, rectangle, PainterColors.Border);
            Color foreground;
            this.GetDefaultColors(Field.DataQuality.Normal, options, out neutral, out foreground);
            // The number is drawn centered in the default foreground of options.Colors.
            DrawString(graphics, GetFont(options.Font), rectangle, 0, 0, TextOptions.CenterCenter, value.ToString(), Color.Transparent, foreground);
        }

        /// <summary>
        /// Requires a height of at least 10 before margins and a value not above max. Draws max + 1
        /// cells from 0 to max, highlighting the one equal to value.
        /// </summary>
        public void PaintSRRI(GdiGraphics graphics, int max, int value, Rectangle rectangle, int horizontalMargin, int verticalMargin, PainterOptions options) {
            if (rectangle.Height < 10) {
                throw new ArgumentException("Rectangle of height >= 10 required.");
            }
            if (max < 0) {
                throw new ArgumentOutOfRangeException("max");
            }
            if (value > max) {
                throw new ArgumentException("Value can not be greater than max.");
            }
            bool paintBackground;
            bool paintForeground;
            ValidateRectangle(rectangle, horizontalMargin, verticalMargin, out paintBackground, out paintForeground);
            if (paintBackground) {
                Color background = this.GetBackground(options.Colors);
                this.FillRectangle(graphics, rectangle, background);
                if (paintForeground) {
                    ApplyMargin(ref rectangle, horizontalMargin, verticalMargin);
                    // Every cell is drawn, with only the cell matching value highlighted.
                    for (int i = 0; i <= max; i++) {
                        this.PaintSRRIRectangle(graphics, max, i, value == i, rectangle, options);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
