/*
 * A label that shows a row of five stars, with 0 to 5 of them filled according to its text.
 * Setting ConfigAppearance creates a painter and pre-renders one bitmap per value into a static
 * dictionary, then shows the bitmap for the current text. Every later text change parses the text
 * and swaps in the matching bitmap. The StarValue setter stores the number, raises
 * StarValueChanged outside BeginInit/EndInit, and writes the number back to Text, which triggers
 * that swap.
 */
using Raldator.Gdi;
using Infragistics.Win;
using MarketManager.Data.Fields;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls.Editors
{
    public class EdgLabel : Infragistics.Win.Misc.UltraLabel, IEdgControl, ISupportInitialize
    {
        #region [ Field ]

        /// <summary>
        /// Static, so every EdgLabel shares one set of bitmaps, keyed 0 to 5, sized to whichever
        /// label built it last.
        /// </summary>
        private static Dictionary<int, Image> edgImageDict;
        
        private IConfigAppearance configAppearance;
        private ConfigPainter painter;
        private int starValue = 0;
        private PainterColors starBackcolor = PainterColors.Default;
        private bool isInit = false;
        private IContainer components = null;

        #endregion
        
        #region [ Properties ]
        
        public IConfigAppearance ConfigAppearance 
        { 
            get { return configAppearance; }
            set
            {
                configAppearance = value;
                if (configAppearance != null)
                {
                    if (painter != null) painter.Dispose();
                    painter = new ConfigPainter(configAppearance);
                    // Rebuilt on each non-null assignment using the current Size and
                    // StarBackcolor; changing either afterwards does not redraw the bitmaps.
                    edgImageDict = GetEdgImages(painter, this.Size, this.StarBackcolor);

                    // This local hides the field; the value shown comes from Text, not from the
                    // stored StarValue.
                    int starValue = this.TryConvertStarValue(this.Text);
                    this.UpdateImage(starValue);
                }
            }
        }

        public PainterColors StarBackcolor 
        { 
            get { return starBackcolor; }
            set { starBackcolor = value; }
        }

        private Dictionary<int, Image> EdgImageDict
        {
            get
            {
                // Built lazily only once a painter exists; until then this returns null.
                if ((edgImageDict == null) && (this.painter != null))
                    edgImageDict = GetEdgImages(this.painter, this.Size, this.StarBackcolor);

                return edgImageDict;
            }
        }
        #endregion

        #region [ Method ]

        internal static Dictionary<int, Image> GetEdgImages(PainterBase painter, Size imageSize, PainterColors backColor)
        {
            Dictionary<int, Image> edgImgDictionary = new Dictionary<int, Image>();
            Image image;

            bool exclusive = true;
            Rectangle region = new Rectangle(0, 0, imageSize.Width, imageSize.Height);

            // Six bitmaps, i filled stars out of five; the graphics wrapper is disposed after
            // painting, but the bitmap stays in the dictionary.
            for (int i = 0; i < 6; i++)
            {
                image = new Bitmap(imageSize.Width, imageSize.Height);
                using (GdiGraphics graphics = new GdiGraphics(image))
                {
                    painter.PaintStars(graphics, 5,
                        i, exclusive, Field.DataQuality.Good, region,
                        0, 0, TextAlignment.CenterCenter, new PainterOptions(PainterFont.None, backColor));

                    edgImgDictionary.Add(i, image);
                }
            }

            return edgImgDictionary;
        }

        private void UpdateImage(int starValue)
        {
            if (this.ConfigAppearance == null || this.EdgImageDict.Count <= 0)
                return;

            // Callers pass a value from TryConvertStarValue, which is always 0 to 5, so every key
            // looked up here exists.
            if (EdgImageDict[starValue] == null)
                return;

            Image image = EdgImageDict[starValue];
            // Matches the label's image size to the bitmap size.
            base.ImageSize = image.Size;
            base.Appearance.Image = image;
        }
        #endregion

        #region [ Event Handle ]

        private void EdgDisplayLabel_TextChanged(object sender, EventArgs e)
        {
            int starValue = this.TryConvertStarValue(this.Text);
            this.UpdateImage(starValue);
        }
        
        public event EventHandler<EventArgs> StarValueChanged;
        #endregion

        public EdgLabel()
        {
            InitializeComponent();
        }

        public string StarValue
        {
            get { return starValue.ToString(); }
            set
            {
                int numValue = 0;

                // During initialisation TryParse is skipped, so numValue stays 0; for example,
                // StarValue = "3" between BeginInit and EndInit sets Text to "0" and leaves the
                // field unchanged. Unparsable input such as "abc" likewise yields "0".
                if (!isInit && int.TryParse(value, out numValue))
                {
                    starValue = numValue;

                    if (this.StarValueChanged != null)
                    {
                        this.StarValueChanged(this, EventArgs.Empty);
                    }
                }
                // Setting Text fires TextChanged, which refreshes the displayed image.
                this.Text = numValue.ToString();
            }
        }

        public int TryConvertStarValue(string starValue)
        {
            int numValue = 0;
            // Accepts only one character from 0 to 5; "7", "12" and "" all give 0.
            if (starValue.Length == 1 && "012345".Contains(starValue) && int.TryParse(starValue, out numValue))
            {
                return numValue;
            }

            return 0;
        }

        /// <summary>
        /// Maps integers outside 0 to 5 to "0"; for example, 9 gives "0".
        /// </summary>
        public string TryConvertStarValue(int starValue)
        {
            if (starValue >= 0 && starValue <= 5)
            {
                return starValue.ToString();
            }

            return "0";
        }

        #region [ ISupportInitialize Interface ]

        /// <summary>
        /// While set, StarValue neither stores its value nor raises StarValueChanged.
        /// </summary>
        public void BeginInit()
        {
            this.isInit = true;
        }

        public void EndInit()
        {
            this.isInit = false;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The default 116×24 size is the bitmap size if the images are built before the label is
        /// resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new Size(116, 24);
            this.TextChanged += new EventHandler(this.EdgDisplayLabel_TextChanged);
            this.ResumeLayout(false);
        }
        
    }
}
