using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Analysis
{
    /// <summary>
    /// Control for a trend with a recommandation.
    /// </summary>
    public class TrendControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Painter to use to display the control.
        /// </summary>
        private ContentPainter contentPainter;

        /// <summary>
        /// Appearance of the icon.
        /// </summary>
        private PainterOptions painterOptions;

        /// <summary>
        /// String which identifies the recommandation.
        /// </summary>
        private string strRecommandation = string.Empty;

        /// <summary>
        /// Designer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Instantiates.
        /// </summary>
        public TrendControl()
        {
            // Designer.
            InitializeComponent();

            // PainterOptions.
            painterOptions = new PainterOptions(PainterFont.DEFAULT,
                    PainterColors.DEFAULT);
        }

        /// <summary>
        /// Gets or sets the appearance.
        /// </summary>
        public IContentAppearance ContentAppearance
        {
            get
            {
                // Valid only after the setter has run once; until then contentPainter is null.
                return contentPainter.Appearance;
            }
            set
            {
                // --- Old value --- //
                if (contentPainter != null)
                {
                    // The old painter is released before it is replaced, so each appearance change
                    // frees what the previous one held.
                    contentPainter.Dispose();
                    // Cleared first so that, if the new painter fails to construct, Dispose does
                    // not release the old one a second time.
                    contentPainter = null;
                }
                // --- New value --- //
                contentPainter = new ContentPainter(value);
                // Repaint so the icon uses the new appearance.
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the recommandation.
        /// </summary>
        public string Recommandation
        {
            get
            {
                return strRecommandation;
            }
            set
            {
                strRecommandation = value;
                // Any assignment repaints, even one with the same value.
                Invalidate();
            }
        }

        #region Events handling
        /// <summary>
        /// Event raised when control is being rendered.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // --- Standard painting --- //
            base.OnPaint(e);

            // --- Paint recommandation --- //
            PaintRecommandation(e.Graphics);
        }

        /// <summary>
        /// Paints the recommandation.
        /// </summary>
        private void PaintRecommandation(System.Drawing.Graphics graphics)
        {
            // Nothing is drawn until ContentAppearance has been set.
            if (contentPainter != null)
            {
                RSC_Finder.Recommendation recommendation = RSC_Finder.Recommendation.Unknown;
                // If GetRecommendation throws, the value stays Unknown and no icon is drawn, so bad
                // input never stops the paint.
                try
                {
                    recommendation = RSC_Finder.GetRecommendation(Recommandation);
                }
                catch
                {
                }

                // The wrapper is disposed at the end of every paint and is not kept between
                // repaints.
                using (GdiGraphics gdiGraphics =
                    new GdiGraphics(graphics, false))
                {
                    // --- SELL --- //
                    if (recommendation == RSC_Finder.Recommendation.StrongSell)
                    {
                        // Each recognized value draws its medium icon into the whole client area.
                        // Unknown or any other value draws nothing, leaving only what base.OnPaint
                        // drew.
                        contentPainter.PaintImage(gdiGraphics,
                            ImageId.FormatSellMedium,
                            Field.DataQuality.UNDEFINED,
                            ClientRectangle,
                            painterOptions);
                    }
                    // --- SELL_ASK --- //
                    else if (recommendation == RSC_Finder.Recommendation.Sell)
                    {
                        contentPainter.PaintImage(gdiGraphics,
                            ImageId.FormatSellAskMedium,
                            Field.DataQuality.UNDEFINED,
                            ClientRectangle,
                            painterOptions);
                    }
                    // --- HOLD --- //
                    else if (recommendation == RSC_Finder.Recommendation.Hold)
                    {
                        contentPainter.PaintImage(gdiGraphics,
                            ImageId.FormatHoldMedium,
                            Field.DataQuality.UNDEFINED,
                            ClientRectangle,
                            painterOptions);
                    }
                    // --- BUY_BID --- //
                    else if (recommendation == RSC_Finder.Recommendation.Buy)
                    {
                        contentPainter.PaintImage(gdiGraphics,
                            ImageId.FormatBuyBidMedium,
                            Field.DataQuality.UNDEFINED,
                            ClientRectangle,
                            painterOptions);
                    }
                    // --- BUY --- //
                    else if (recommendation == RSC_Finder.Recommendation.StrongBuy)
                    {
                        contentPainter.PaintImage(gdiGraphics,
                            ImageId.FormatBuyMedium,
                            Field.DataQuality.UNDEFINED,
                            ClientRectangle,
                            painterOptions);
                    }
                }
            }
        }

        /// <summary>
        /// Releases used resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Nulled so a repeated Dispose does not release the painter twice.
            if (contentPainter != null)
            {
                contentPainter.Dispose();
                contentPainter = null;
            }

            // Runs last, after the painter is released, so base cleanup always happens.
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
