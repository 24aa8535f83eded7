/*
 * Disposable advertisement helper holding a settable WinForms Panel and a write-only content
 * appearance.
 */
using System;
using MarketManager.Ui.Look;
using System.Windows.Forms;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Werbungsschnittstelle
    /// </summary>
    public interface IAdvertisementHelper : IDisposable
    {
        Panel Panel { get; set; }

        IContentAppearance ContentAppearance { set; }
    }
}
