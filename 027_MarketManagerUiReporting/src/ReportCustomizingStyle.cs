/*
 * Holds the extra display settings one report element can carry: its text, a font, whether a
 * separator line is drawn and how wide it is, and three alignment flags. The constructor fills in
 * defaults: an XmlFont built from 8.25pt regular Tahoma, left alignment on, center and right off,
 * no separator, and separator width 1. The three alignment flags are independent booleans and
 * nothing here keeps them exclusive, so a caller that turns one on has to clear the other two
 * itself.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;



using MarketManager.Ui.Style;

namespace MarketManager.Ui.Reporting
{
    /// <summary>
    /// 리포트들의 추가적인 스타일을 저장할 구조 
    /// </summary>
    public class ReportCustomizingStyle
    {
        // Text
        private string text;
        /// <summary>
        /// Plain pass-through. The constructor never sets this value, so it starts as null and
        /// stays null until a caller assigns it.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        // Font
        private XmlFont m_font;
        public XmlFont Font 
        { 
            get 
            {
                return m_font; 
            }
            set
            {
               m_font = value; 
            }
        }


        // 구분선 표시
        private bool showSeparator;
        public bool ShowSeparator
        {
            get
            {
                return showSeparator;
            }
            set
            {
                showSeparator = value;
            }
        }

        // 구분선 폭
        private int separatorWidth;
        /// <summary>
        /// No range check is made, so zero or negative widths are stored as given.
        /// </summary>
        public int SeparatorWidth
        {
            get
            {
                return separatorWidth;
            }
            set
            {
                separatorWidth = value;
            }
        }

        // 정렬
        private bool textAlignLeft;
        public bool TextAlignLeft
        {
            get
            {
                return textAlignLeft;
            }
            set
            {
                textAlignLeft = value;
            }
        }

        private bool textAlignCenter;
        public bool TextAlignCenter
        {
            get
            {
                return textAlignCenter;
            }
            set
            {
                textAlignCenter = value;
            }
        }

        private bool textAlignRight;
        public bool TextAlignRight
        {
            get
            {
                return textAlignRight;
            }
            set
            {
                textAlignRight = value;
            }
        }

        public ReportCustomizingStyle()
        {
            // A new Font object is made for each instance, so two styles never start out sharing
            // one font object.
            m_font = new XmlFont(new Font("Tahoma", 8.25f, FontStyle.Regular));
            textAlignLeft = true;
            textAlignCenter = false;
            textAlignRight = false;
            showSeparator = false;
            separatorWidth = 1;
        }
    }
}
