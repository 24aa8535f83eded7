/*
 * Holds the serializable look of the index page: background, title and body colors and fonts,
 * title alignment, and three spacing values. Only the BackColor, TitleFont and TextFont setters
 * call the StyleBase OnChanged hook; the other setters just store the value. The constructor gives
 * every field a default, so a new instance can be used without further setup.
 */
using MarketManager.Ui.Style;
using System;
using System.Drawing;

namespace MarketManager.Ui.Pages.DZ.Style
{
    [Serializable]
    public class IndexPageStyle : StyleBase
    {
        #region FIELD

        private XmlColor backColor;

        private ForeBackColor titleColor;
        private XmlFont titleFont;
        private StringAlignment titleAlign;
        private ForeBackColor textColor;
        private XmlFont textFont;

        private int spaceBetweenColumns;
        private int spaceBetweenRows;
        private int spaceBetweenTitleAndContent;

        #endregion

        #region PROPERTY

        public XmlColor BackColor
        {
            get { return backColor; }
            set
            {
                this.backColor = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Unlike BackColor and the fonts, setting this does not call OnChanged.
        /// </summary>
        public ForeBackColor TitleColor
        {
            get { return titleColor; }
            set { this.titleColor = value; }
        }
        public XmlFont TitleFont
        {
            get { return titleFont; }
            set { this.titleFont = value; OnChanged(); }
        }
        public StringAlignment TitleAlign
        {
            get { return titleAlign; }
            set { this.titleAlign = value; }
        }
        public ForeBackColor TextColor
        {
            get { return textColor; }
            set { this.textColor = value; }
        }
        public XmlFont TextFont
        {
            get { return textFont; }
            set { this.textFont = value; OnChanged(); }
        }

        /// <summary>
        /// These spacing setters accept any int; no range check is made here.
        /// </summary>
        public int SpaceBetweenColumns
        {
            get { return spaceBetweenColumns; }
            set { this.spaceBetweenColumns = value; }
        }
        public int SpaceBetweenRows
        {
            get { return spaceBetweenRows; }
            set { this.spaceBetweenRows = value; }
        }
        public int SpaceBetweenTitleAndContent
        {
            get { return spaceBetweenTitleAndContent; }
            set { this.spaceBetweenTitleAndContent = value; }
        }

        #endregion

        #region CONSTRUCTOR

        public IndexPageStyle()
        {
            backColor = new XmlColor(Color.White);
            // Title and text colors pass the same two colors in opposite order: White then RGB (0,
            // 96, 177) here, and RGB (0, 96, 177) then White for the text colors below.
            titleColor = new ForeBackColor(Color.White, Color.FromArgb(0, 96, 177));
            titleFont = new XmlFont(new Font("Tahoma", 8.25F, FontStyle.Bold));
            textColor = new ForeBackColor(Color.FromArgb(0, 96, 177), Color.White);
            textFont = new XmlFont(new Font("Tahoma", 8.25F, FontStyle.Regular));
            titleAlign = StringAlignment.Center;

            // Columns and rows start 10 apart, and the content starts 20 below the title.
            spaceBetweenColumns = 10;
            spaceBetweenRows = 10;
            spaceBetweenTitleAndContent = 20;
        }

        #endregion
    }
}
