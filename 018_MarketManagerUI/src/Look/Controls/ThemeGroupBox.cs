using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using MarketManager.Core;
using MarketManager.Data.FieldCache;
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
    /// Group box with a stored border style and helpers that compute heights from the display
    /// rectangle.
    /// </summary>
    public class ThemeGroupBox : UltraGroupBox
    {
        #region Constructors
        public ThemeGroupBox()
            : base()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Only stored here; nothing in this class uses it to draw.
        /// </summary>
        private GroupBoxBorder border = GroupBoxBorder.Rectangular;
        /// <summary>
        /// Gets/Sets the border drawstyle of the control
        /// </summary>
        public GroupBoxBorder Border
        {
            get { return this.border; }
            set { this.border = value; }
        }

        public int HeaderHeight
        {
            get
            {
                return DisplayRectangle.Top;
            }
        }

        /// <summary>
        /// Space below the display rectangle, for example a height of 100 with a bottom of 94 gives
        /// 6.
        /// </summary>
        public int BottomBorderHeight
        {
            get
            {
                return Height - DisplayRectangle.Bottom;
            }
        }

        public int BodyHeight
        {
            get
            {
                return DisplayRectangle.Height;
            }
            // Only applied while the group is visible; use SetBodyHeight for hidden groups.
            set
            {
                if (Visible)
                    SetBodyHeight(value);
            }
        }

        // Setter funktioniert auch für nicht sichtbare Gruppen
        public void SetBodyHeight(int newBodyHeight)
        {
            // Example: header 20 and bottom border 6 with body 100 give a height of 126.
            int headerHeight = HeaderHeight + BottomBorderHeight;
            Height = headerHeight + newBodyHeight;
        }
        #endregion
    }
}
