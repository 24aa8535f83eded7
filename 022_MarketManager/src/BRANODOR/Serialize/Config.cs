using System;

namespace BRANODOR.Serialize
{
    /// <summary>
    /// The main window's own settings of a user, kept in AppSettings.xml (MainForm reads and
    /// writes it with the XmlSerializer): its window properties and the five workspaces opened
    /// last (WORKSPACE1 the newest).
    /// </summary>
    [Serializable]
    public class Config
    {
        public Config()
        {
            AppWindowProperties = new AppWindowProperties();
        }

        public AppWindowProperties AppWindowProperties { get; set; }

        public string WORKSPACE1 { get; set; }

        public string WORKSPACE2 { get; set; }

        public string WORKSPACE3 { get; set; }

        public string WORKSPACE4 { get; set; }

        public string WORKSPACE5 { get; set; }
    }
}
