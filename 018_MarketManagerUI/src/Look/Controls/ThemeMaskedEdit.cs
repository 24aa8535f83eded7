using Infragistics.Win.UltraWinMaskedEdit;

using ThemeBase = MarketManager.Ui.Look.Controls.IThemeMyself;
using ThemeHighlight = MarketManager.Ui.Look.Controls.IHighlight;
using ThemeError = MarketManager.Ui.Look.Controls.IError;
using ThemeUtils = MarketManager.Ui.Look.Controls.ThemeUtils;
using ThemeControlType = MarketManager.Ui.Look.Controls.ThemeControlType;
using ThemeControlState = MarketManager.Ui.Look.Controls.ThemeControlState;
using ThemeControlOptions = MarketManager.Ui.Look.Controls.ThemeControlOptions;
using ThemeColorId = MarketManager.Ui.Look.Controls.ColorId;
using ThemeImageId = MarketManager.Ui.Look.Controls.ImageId;
using ThemePaintImageDelegate = MarketManager.Ui.Look.Controls.PaintImageDelegate;
using ThemeBaseAppearance = MarketManager.Ui.Look.Controls.ThemeControlAppearance;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Masked edit that carries the error flag for theming; the flag is stored only.
    /// </summary>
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
