/*
 * Turns a scrollable label into a quote list header or footer row whose colors and font come from
 * a default text-row appearance merged with optional user settings. Assigning DefaultAppearance or
 * UserAppearanceSettings builds a new TextRowAppearance and hands it to DisplayAppearance, whose
 * setter copies its colors and font onto the control. PaintMetaFile then draws the current text
 * with those values into a vector metafile. The GetSerializeOld methods choose between the
 * displayed values and fixed values from TextRowEditor, depending on a theme flag.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Interfaces;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Quotelist.HeaderAndFooter
{
    public class QuotelistHeaderAndFooterControl : ScrollableLabel, IQuotelistHeaderAndFooter, IIgnoreApplyAppearance, ITextRowControl
    {
        #region CtorAndDispose
        public bool CanEdit = true;

        private bool disposed = false;

        /// <summary>
        /// Field initializers run before this body, so the first DisplayAppearance is built with
        /// userAppearanceSettings still null.
        /// </summary>
        public QuotelistHeaderAndFooterControl(ITableTextRowAppearance defaultAppearance)
        {
            DefaultAppearance = defaultAppearance;
            // The height starts at 40 pixels, and the minimum size lets it shrink to 10 pixels
            // high with no limit on width.
            this.Height = 40;
            this.MinimumSize = new Size(0, 10);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes base.Dispose run only on the first call, however often Dispose is
            // called.
            if (!this.disposed)
            {
                base.Dispose(disposing);
                this.disposed = true;
            }
        }

        #endregion CtorAndDispose

        #region PaintMetaFile
        /// <summary>
        /// Records the label's background and text into an EMF+ metafile that is tied to this
        /// control's device context.
        /// </summary>
        public Metafile PaintMetaFile()
        {
            Graphics gr = this.CreateGraphics();
            MemoryStream ms= new MemoryStream();
            // EmfPlusDual writes both EMF+ and plain EMF records, so readers that only understand
            // GDI can still play the metafile back.
            Metafile mf = new Metafile(ms, gr.GetHdc(), EmfType.EmfPlusDual, "");

            using (Graphics g = Graphics.FromImage(mf))
            {
                float height = ClientRectangle.Height;
                SizeF returnSize = g.MeasureString(this.Text, this.Font);
                // The measured text height replaces the client height. The fill therefore spans
                // the full client width but only one text line high; for example, a 40-pixel
                // control with a 13-pixel font gets a 13-pixel band.
                height = returnSize.Height;
                g.FillRectangle(new SolidBrush(this.BackColor), new RectangleF(0, 0, ClientRectangle.Width, height));
                g.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), new PointF(0, 0));
            }
            // These run after the drawing Graphics has been disposed, which is the point where
            // GDI+ finishes recording into the metafile.
            ms.Close();
            gr.Dispose();

            return mf;
        }
        #endregion PaintMetaFile

        #region private InitializeComponent
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            SuspendLayout();
            appearance1.FontData.Name = "Tahoma";
            appearance1.FontData.SizeInPoints = 8.25F;
            ResumeLayout(false);
        }
        #endregion

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }


        #region RightClick Edit Appearance

        private ColumnAndRowAppearanceSettings userAppearanceSettings = null;

        /// <summary>
        /// Each assignment rebuilds the displayed appearance from the current default plus these
        /// settings, so ForeColor, BackColor and Font are updated at once.
        /// </summary>
        public ColumnAndRowAppearanceSettings UserAppearanceSettings
        {
            get { return userAppearanceSettings; }
            set
            {
                userAppearanceSettings = value;
                DisplayAppearance = new TextRowAppearance(defaultAppearance, userAppearanceSettings);
            }
        }

        #endregion

        public virtual string FormText
        {
            get { return "Tabellen-Überschrift"; }
        }

        #region Apperance

        private ITableTextRowAppearance defaultAppearance;

        public ITableTextRowAppearance DefaultAppearance
        {
            get { return defaultAppearance; }
            set
            {
                defaultAppearance = value;
                DisplayAppearance = new TextRowAppearance(defaultAppearance, userAppearanceSettings);
            }
        }

        private TextRowAppearance displayAppearance;

        /// <summary>
        /// A FontInfo with a null or empty Name leaves the control's current Font unchanged, while
        /// both colors are always replaced.
        /// </summary>
        public TextRowAppearance DisplayAppearance
        {
            get { return displayAppearance; }
            set
            {
                displayAppearance = value;
                this.ForeColor = displayAppearance.ForeColor;
                this.BackColor = displayAppearance.BackColor;
                if (!String.IsNullOrEmpty(displayAppearance.FontInfo.Name))
                {
                    this.Font = displayAppearance.FontFromFontInfo();
                }
            }
        }

        /// <summary>
        /// With true the current display color is returned; with false the fixed
        /// TextRowEditor.OldBackColor is returned. The next two methods follow the same rule.
        /// </summary>
        public Color GetSerializeOldBackColor(bool activeThemeSupportsOldStyle)
        {
            return activeThemeSupportsOldStyle ? displayAppearance.BackColor : TextRowEditor.OldBackColor;
        }

        public Color GetSerializeOldForeColor(bool activeThemeSupportsOldStyle)
        {
            return activeThemeSupportsOldStyle ? displayAppearance.ForeColor : TextRowEditor.OldForeColor;
        }

        public Font GetSerializeOldFont(bool activeThemeSupportsOldStyle)
        {
            // The chosen FontInfo is converted by the static TextRowAppearance.FontFromFontInfo,
            // not by the instance method used in the DisplayAppearance setter.
            return TextRowAppearance.FontFromFontInfo(activeThemeSupportsOldStyle ? DisplayAppearance.FontInfo : TextRowEditor.OldFontInfo);
        }

        #endregion Apperance
        #region IQuotelistHeaderAndFooter Members

        /// <summary>
        /// The explicit interface members pass the control's own Width and Visible straight through
        /// to IQuotelistHeaderAndFooter callers.
        /// </summary>
        int IQuotelistHeaderAndFooter.Width
        {
            get { return this.Width; }
        }

        bool IQuotelistHeaderAndFooter.Visible
        {
            get { return this.Visible; }
        }

        #endregion
    }
}
