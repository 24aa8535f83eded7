/*
 * Wraps one name string, set once by the constructor and exposed read-only.
 */
namespace MarketManager.Ui.DragDrop
{
    public class WebFileName
    {
        private string name;

        public string Name => name;

        public WebFileName(string name)
        {
            this.name = name;
        }
    }
}
