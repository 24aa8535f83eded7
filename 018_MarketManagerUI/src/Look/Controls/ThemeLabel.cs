using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using System.Windows.Forms;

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
    /// Label that carries bold and enlarged flags for theming; it stores them only and draws
    /// nothing itself.
    /// </summary>
    public class ThemeLabel : UltraLabel
    {
        private bool isBold = false;
        private bool isEnlarged = false;

        public ThemeLabel()
            : base()
        {
        }

        /// <summary>
        /// Hidden from the designer and not serialized, so it must be set in code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsBold
        {
            get { return this.isBold; }
            set { this.isBold = value; }
        }

        [DefaultValue(false)]
        public bool IsEnlarged
        {
            get { return isEnlarged; }
            set { isEnlarged = value; }
        }
    }
}
