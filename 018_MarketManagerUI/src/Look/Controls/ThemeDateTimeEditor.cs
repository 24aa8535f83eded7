/*
 * A date-time editor that carries the theme's highlight and error flags, plus two theme strings
 * for the input mask and the display format. All four are plain stored values that this class
 * never reads itself.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinTree;
using MarketManager.Core;
using System.Windows.Forms;
using ThemeHighlight = MarketManager.Ui.Look.Controls.IHighlight;
using ThemeError = MarketManager.Ui.Look.Controls.IError;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeDateTimeEditor : UltraDateTimeEditor, ThemeError, ThemeHighlight
    {
        public ThemeDateTimeEditor()
            : base()
        {
        }

        #region Interface Implementation
        private bool isHighlighted = false;
        public bool IsHighlighted
        {
            get { return this.isHighlighted; }
            set { this.isHighlighted = value; }
        }

        private bool isError = false;
        public bool IsError
        {
            get { return isError; }
            set { this.isError = value; }
        }

        /// <summary>
        /// Both theme strings start empty rather than null; the setters store whatever they are
        /// given, including null.
        /// </summary>
        private string themeMaskInput = "";
        public string ThemeMaskInput
        {
            get { return this.themeMaskInput; }
            set { this.themeMaskInput = value; }
        }

        private string themeFormatString = "";
        public string ThemeFormatString
        {
            get { return this.themeFormatString; }
            set { this.themeFormatString = value; }
        }
        #endregion

    }
}
