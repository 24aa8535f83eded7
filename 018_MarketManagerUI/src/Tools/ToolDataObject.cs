namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// Entry of Tools.xml that tells which control a tool opens: the control type (as its enum
    /// name), an optional title (a translation key) and optional parameters.
    /// </summary>
    public class ToolDataObject
    {
        public string Name { get; set; }

        public string ControlType { get; set; }

        public string ControlTitle { get; set; }

        public string Parameters { get; set; }

        public bool ParametersHasValue
        {
            get { return Parameters != null; }
        }
    }
}
