/*
 * A group box that measures its frame from DisplayRectangle, so a wanted body height can be turned
 * into a full control height.
 */
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using MarketManager.Core;
using static MarketManager.Data.Fields.FieldCache;
using System.Windows.Forms;


namespace MarketManager.Ui.Look.Controls
{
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
        /// Only stored here; this class itself draws nothing with it.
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

        /// <summary>
        /// The header is the space above the display rectangle, and the bottom border is the space
        /// below it.
        /// </summary>
        public int HeaderHeight
        {
            get
            {
                return DisplayRectangle.Top;
            }
        }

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
            set
            {
                // Assignments made while the group box is hidden are dropped.
                if (Visible)
                    SetBodyHeight(value);
            }
        }

        // Setter funktioniert auch für nicht sichtbare Gruppen
        public void SetBodyHeight(int newBodyHeight)
        {
            // Example: with a DisplayRectangle top of 20 and bottom of 96 in a 100-pixel box, the
            // frame takes 20 + 4 = 24, so a body of 150 sets Height to 174.
            int headerHeight = HeaderHeight + BottomBorderHeight;
            Height = headerHeight + newBodyHeight;
        }
        #endregion
    }
}
