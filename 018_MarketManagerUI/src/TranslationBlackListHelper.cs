using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolTip;

namespace MarketManager.Ui
{
    /// <summary>
    /// Prefix used to build translation keys for a control.
    /// </summary>
    public interface ITranslation
    {
        string TranslationPrefix { get; }
    }

    // es wird sicher gestellt, dass die Sprache in blacklisted Controls nicht geändert wird
    public interface ITranslationBlackListed : ITranslation
    {
        /// <summary>
        /// Controls in this list keep their language when the rest is translated.
        /// </summary>
        List<Control> TranslationBlackList { get; set; }
    }

    // Übersetzung der Tooltips eines Controls
    public interface ITranslationWithToolTips : ITranslation
    {
        /// <summary>
        /// Translates the tooltips of the given control in the given tooltip manager.
        /// </summary>
        void TranslateControlsToolTip(Control control, UltraToolTipManager ultraToolTipManager);
    }
}
