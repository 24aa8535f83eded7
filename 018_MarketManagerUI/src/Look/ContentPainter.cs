using Raldator.Util;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Paints the values of a window's content area (tables, quotes, charts) with the colours
    /// and fonts of a content appearance; the counterpart of ConfigPainter.
    /// </summary>
    public class ContentPainter : PainterBase
    {
        public ContentPainter(IContentAppearance appearance)
            : base(appearance)
        {
        }

        public event EventDelegate<ContentPainter, IContentAppearance> AppearanceChanged;

        protected override void OnAppearanceChanged()
        {
            if (this.AppearanceChanged != null)
            {
                this.AppearanceChanged(this, Appearance);
            }
        }

        public new IContentAppearance Appearance
        {
            get { return (IContentAppearance)base.Appearance; }
            set { base.Appearance = value; }
        }

        public override PainterBase Clone()
        {
            return new ContentPainter(this.Appearance);
        }
    }
}
