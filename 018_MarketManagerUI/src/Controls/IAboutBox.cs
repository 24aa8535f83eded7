/*
 * An about dialog with settable title and version text, disposable.
 */
namespace MarketManager.Ui.Controls
{
    internal interface IAboutBox
    {
        string Title { set; get; }

        string Version { set; get; }

        void Dispose();
    }
}
