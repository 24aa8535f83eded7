/*
 * Shows a modal, themed message box whose caption is the application's product name. Each public
 * method picks an icon and a button set and calls Show, which builds the box, fills its button
 * panel and returns the result of ShowDialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// The themed message box: shows a message with the theme's icon for its kind and the given
    /// buttons, modally, and returns the result of the button clicked.
    /// </summary>
    public class ThemeMessageBox : ThemeMessageBoxBase
    {
        public static DialogResult ShowError(IWin32Window owner, string message)
        {
            // A single OK button, which also becomes the form's AcceptButton.
            return Show(owner, message, ImageId.Misc_MessageBoxError, new[] { CustomButtonDefinition.Ok });
        }

        public static DialogResult ShowWarning(IWin32Window owner, string message)
        {
            return Show(owner, message, ImageId.Misc_MessageBoxWarning, new[] { CustomButtonDefinition.Ok });
        }

        public static DialogResult ShowInformation(IWin32Window owner, string message)
        {
            return Show(owner, message, ImageId.Misc_MessageBoxInfo, new[] { CustomButtonDefinition.Ok });
        }

        /// <summary>
        /// A null collection shows no buttons, since AddButtons ignores it.
        /// </summary>
        public static DialogResult ShowQuery(IWin32Window owner, string message, ICollection<CustomButtonDefinition> buttons)
        {
            return Show(owner, message, ImageId.Misc_MessageBoxQuery, buttons);
        }

        public static DialogResult ShowQuery(IWin32Window owner, string message)
        {
            return ShowQuery(owner, message, CustomButtonDefinition.Sets.YesNo);
        }

        private static DialogResult Show(IWin32Window owner, string message, ImageId imageId, ICollection<CustomButtonDefinition> buttons)
        {
            // A modal form is not disposed when it closes, so the using block releases it after
            // ShowDialog returns.
            using (ThemeMessageBox messageBox = new ThemeMessageBox())
            {
                messageBox.InitializeShow(message, System.Windows.Forms.Application.ProductName, imageId);
                messageBox.buttonPanel.AddButtons(buttons);
                return messageBox.ShowDialog(owner);
            }
        }
    }
}
