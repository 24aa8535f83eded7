/*
 * A user control showing one centred, docked theme label that explains why a control is not shown:
 * it is either not permissioned or has been removed. Setting DisplayReason stores the reason and
 * replaces the label text with the matching translation. The constructor ends with Removed as the
 * reason. A ThemeManagerHelper created in the constructor is given ApplyAppearanceChange as its
 * callback, which applies the control-area content appearance to the whole panel. The designer
 * Dispose also disposes this helper.
 */
using System;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.Frame.Appearance;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Frame.Controls
{
    public partial class NoControlOverlayPanel : UserControl
    {
        /// <summary>
        /// Built in the constructor and disposed in the designer Dispose override when disposing is
        /// true.
        /// </summary>
        ThemeManagerHelper themeManagerHelper;
        private Reason reason;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NoControlOverlayPanel()
        {
            InitializeComponent();
            // Created after InitializeComponent, so themeLabel already exists when the callback
            // applies an appearance to the panel and its children.
            themeManagerHelper = new ThemeManagerHelper(this.ApplyAppearanceChange);
            // Goes through the property rather than the field so that the label text is set; the
            // field alone would leave the designer text "ultraLabel1" in place.
            DisplayReason = Reason.Removed;
        }


        public enum Reason
        {
            NotPermissioned,
            Removed
        }

        /// <summary>
        /// Each valid value maps to one translation key. For example, NotPermissioned sets the text
        /// from "FRAME.MAINFORM_Nicht permissioniert", and Removed sets it from
        /// "UNIVERSAL.ControlExistiertNichtMehr".
        /// </summary>
        public Reason DisplayReason
        {
            get
            {
                return reason;
            }
            set
            {
                // The field is assigned before the switch, so a value outside the two members is
                // already stored when the default branch throws.
                reason = value;

                switch (reason)
                {
                    case Reason.NotPermissioned:
                        {
                            themeLabel.Text =
                                AppUtils.Translations["FRAME.MAINFORM_Nicht permissioniert"];
                        }
                        break;

                    case Reason.Removed:
                        {
                            themeLabel.Text =
                                AppUtils.Translations["UNIVERSAL.ControlExistiertNichtMehr"];
                        }
                        break;

                    default:
                        {
                            // Reached only for an integer cast to Reason that matches neither
                            // member, because the two named members are both handled above.
                            throw new ArgumentException("DisplayReason unknown.");
                        }
                }
            }
        }

        /// <summary>
        /// Asks the helper's appearance manager for ControlAreaContentAppearance and applies it to
        /// this panel, so the overlay takes the control-area content colours and fonts.
        /// </summary>
        public void ApplyAppearanceChange(ThemeManagerHelper helper)
        {
            AppearanceUtil.ApplyAppearance(this,
                helper.AppearanceManager.GetAppearance<ControlAreaContentAppearance>(), true);
        }
    }
}
