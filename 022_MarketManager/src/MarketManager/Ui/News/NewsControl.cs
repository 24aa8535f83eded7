using System.Windows.Forms;
using MarketManager.Data.News;
using MarketManager.Ui.News.Serialization;

namespace MarketManager.Ui.News
{
    /// <summary>
    /// Stand-in: the news window of the larger program, which no file of the first commit holds.
    /// An empty window with the members MainForm and the worksheet call: it keeps its search
    /// parameters (the news alert they belong to) and shows no stories; its search dialog is
    /// never confirmed, so a news search opens no window.
    /// </summary>
    public class NewsControl : UserControl, INewsWindow
    {
        private readonly NewsSerializableProperties serializableProperties;

        public NewsControl() : this(new NewsSerializableProperties())
        {
        }

        public NewsControl(NewsSerializableProperties serializableProperties)
        {
            this.serializableProperties = serializableProperties;
            if (this.serializableProperties.SearchParameters == null)
            {
                this.serializableProperties.SearchParameters = new NewsSearchParameters();
            }
        }

        public NewsSerializableProperties SerializableProperties
        {
            get { return this.serializableProperties; }
        }

        public bool CompositeInstrumentEnabled { get; set; }

        public bool DisplayAutoStory { get; set; }

        public void Request(NewsSearchParameters searchParameters)
        {
            this.serializableProperties.SearchParameters = searchParameters;
        }

        public void GetMainIndex()
        {
        }

        public DialogResult ShowNewsParameterDialog()
        {
            return ShowNewsParameterDialog(null);
        }

        public DialogResult ShowNewsParameterDialog(string symbol)
        {
            return DialogResult.Cancel;
        }
    }
}
