namespace MarketManager.Ui.Look
{
    /// <summary>
    /// What a painter paints a value with: the font and the colour set, whether a field change's
    /// primary colour is the background (otherwise the foreground), and whether delayed data
    /// takes the delayed colour.
    /// </summary>
    public struct PainterOptions
    {
        public PainterOptions(PainterFont font, PainterColors colors, bool primaryAsBackground, bool useDelayed)
            : this()
        {
            this.Font = font;
            this.Colors = colors;
            this.PrimaryAsBackground = primaryAsBackground;
            this.UseDelayed = useDelayed;
        }

        public PainterOptions(PainterFont font, PainterColors colors)
            : this(font, colors, false, true)
        {
        }

        public PainterFont Font { get; set; }

        public PainterColors Colors { get; set; }

        public bool PrimaryAsBackground { get; private set; }

        public bool UseDelayed { get; private set; }
    }
}
