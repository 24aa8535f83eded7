/*
 * A masked edit box that carries the theme error flag, a plain stored value that starts false and
 * that this class does not act on.
 */
using Infragistics.Win.UltraWinMaskedEdit;

using ThemeError = MarketManager.Ui.Look.Controls.IError;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeMaskedEdit : UltraMaskedEdit, ThemeError
    {
        public ThemeMaskedEdit()
            : base()
        {
        }

        #region Interface Implementation

        private bool isError = false;
        public bool IsError
        {
            get { return isError; }
            set { this.isError = value; }
        }
        #endregion        
    }
}
