using System.Collections.Generic;

namespace MarketManager.Ui
{
    /// <summary>
    /// Schnittstelle für Controls, bei denen im Falle einer Sprachänderung, diese direkt (im Gegensatz z.B. zu
    /// einer ControlReInitialisierung) übersetzt werden sollen
    /// </summary>
    public interface ILiveTranslator
    {
        /// <summary>
        /// Prepares live translation; the cache pairs objects with their texts.
        /// </summary>
        void InitializeLiveTranslation();

        List<KeyValuePair<object, string>> TranslationCacheInfo { get; }
    }
}
