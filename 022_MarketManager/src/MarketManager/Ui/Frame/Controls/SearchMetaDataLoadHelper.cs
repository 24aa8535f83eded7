using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Controls;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// The program's loader of the search metadata (the selection lists of the finders), which
    /// MainForm calls once the user is logged on: one request over the data core's web request
    /// server; the search windows wait for SearchParameterMetadata.Initialized.
    /// </summary>
    internal class SearchMetaDataLoadHelper : ISearchMetaDataLoadHelper
    {
        public void InitializeMetaData()
        {
            DataCore dataCore = MainUi.Instance.DataCore;
            SearchParameterMetadata.Initialize(dataCore.WebRequestServer, dataCore);
        }
    }
}
