/*
 * Holds one toolbar item as a single name, which the parameterless constructor sets to the empty
 * string.
 */
namespace MarketManager.Ui.Tools
{
    public class ToolbarItem
    {
        string name;                            // Cap Name

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ToolbarItem(string name)
        {
            this.name = name;
        }

        public ToolbarItem()
            : this("")
        {
        }
    }
}
