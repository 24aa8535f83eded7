/*
 * Describes one text line in a column: its text, spacing, alignment, color, font, and an optional
 * link given by LinkType, with the link's argument held in Link. The constructor fills every
 * field, so a fresh row already has style objects and empty strings rather than null.
 */
using MarketManager.Ui.Style;
using System.Drawing;

namespace MarketManager.Ui.Pages.DZ.Serialize
{
    public class Row
    {
        /// <summary>
        /// Members carry explicit values, so a cast to or from int keeps the same number whatever
        /// order they are declared in; None is set apart at 99.
        /// </summary>
        public enum RowLinkType
        {
            DZIndexPage = 1,
            galsatoPage = 2,
            QuoteList = 3,
            None = 99
        }

        #region PROPERTY

        private int rowIndex;
        /// <summary>
        /// 行次序
        /// </summary>
        public int RowIndex
        {
            get { return rowIndex; }
            set { this.rowIndex = value; }
        }

        private string text;
        /// <summary>
        /// 显示文本
        /// </summary>
        public string Text
        {
            get { return text; }
            set { this.text = value; }
        }
        private int spaceAfter;
        /// <summary>
        /// 与上一行的间距
        /// </summary>
        public int SpaceAfter
        {
            get { return spaceAfter; }
            set { this.spaceAfter = value; }
        }
        private StringAlignment align;
        /// <summary>
        /// 文本对齐方式
        /// </summary>
        public StringAlignment Align
        {
            get { return align; }
            set { this.align = value; }
        }

        private string link;
        /// <summary>
        /// 储存链接的参数（如代码）
        /// </summary>
        public string Link
        {
            get { return link; }
            set { this.link = value; }
        }
        private RowLinkType linkType;
        /// <summary>
        /// 链接类别
        /// </summary>
        public RowLinkType LinkType
        {
            get { return linkType; }
            set { this.linkType = value; }
        }
        private bool isLink;
        /// <summary>
        /// 是否是链接
        /// </summary>
        public bool IsLink
        {
            get { return isLink; }
            set { this.isLink = value; }
        }

        private ForeBackColor color;
        /// <summary>
        /// 文本颜色
        /// </summary>
        public ForeBackColor Color
        {
            get { return color; }
            set { this.color = value; }
        }
        private XmlFont font;
        /// <summary>
        /// 文本字体
        /// </summary>
        public XmlFont Font
        {
            get { return font; }
            set { this.font = value; }
        }

        #endregion

        #region CONSTRUCTOR



        public Row()
        {
            this.rowIndex = 0;
            this.text = "";
            this.spaceAfter = 0;
            this.align = StringAlignment.Near;
            this.link = "";
            // A new row counts as a link of type DZIndexPage with an empty Link argument, so a
            // plain text row needs IsLink or LinkType changed after construction.
            this.isLink = true;
            this.linkType = RowLinkType.DZIndexPage;
            // Each row creates its own color and font objects, so changing one row's objects does
            // not touch another row.
            this.color = new ForeBackColor(System.Drawing.Color.Black, System.Drawing.Color.White);
            // This matches the default text font in IndexPageStyle: Tahoma 8.25, regular.
            this.font = new XmlFont(new Font("Tahoma", 8.25F, FontStyle.Regular));
        }
        #endregion
    }
}
