/*
 * Disposable advertisement user configuration that can be shown with a WinForms owner window.
 */
using System;

using System.Windows.Forms;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Werbungsschnittstelle: User-Config
    /// </summary>
    public interface IAdvertisementHelperConfig : IDisposable
    {
        void Show(IWin32Window owner);
    }
}
