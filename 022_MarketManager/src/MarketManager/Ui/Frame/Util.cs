using System.Windows.Forms;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// Window helpers of the main window.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Keeps the window above the application's main window (not above other programs) by
        /// making the main window its owner.
        /// </summary>
        public static void MakeFormTopMostForApplication(Form owner, Form form)
        {
            if (form.Owner != owner)
            {
                form.Owner = owner;
            }
        }
    }
}
