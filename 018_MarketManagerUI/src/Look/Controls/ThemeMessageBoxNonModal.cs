using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// The themed message box shown without blocking its owner: the message with the theme's icon
    /// for its kind and an OK button, which closes it. It disposes of itself when closed.
    /// </summary>
    public class ThemeMessageBoxNonModal : ThemeMessageBoxBase
    {
        public static void ShowError(IWin32Window owner, string message)
        {
            ThemeMessageBoxNonModal messageBox = new ThemeMessageBoxNonModal();
            messageBox.InitializeShow(message, System.Windows.Forms.Application.ProductName, ImageId.Misc_MessageBoxError);
            messageBox.buttonPanel.AddButtons(new[] { CustomButtonDefinition.Ok });
            messageBox.Show(owner);
        }

        internal override void buttonPanel_CustomButtonClicked(object sender, CustomButtonClickedEventArgs e)
        {
            base.buttonPanel_CustomButtonClicked(sender, e);
            // Shown without ShowDialog, the result alone does not close the box.
            this.Close();
        }
    }
}
