using System;

namespace BRANODOR.Serialize
{
    /// <summary>
    /// The main window's own settings of a user, kept in AppSettings.xml (MainForm reads and
    /// writes it with the XmlSerializer): its window properties and the five workspaces opened
    /// last (WORKSPACE1 the newest), empty while there are none.
    /// </summary>
    [Serializable]
    public class Config
    {
        public Config()
        {
            AppWindowProperties = new AppWindowProperties();
            WORKSPACE1 = WORKSPACE2 = WORKSPACE3 = WORKSPACE4 = WORKSPACE5 = string.Empty;
        }

        public AppWindowProperties AppWindowProperties { get; set; }

        public string WORKSPACE1 { get; set; }

        public string WORKSPACE2 { get; set; }

        public string WORKSPACE3 { get; set; }

        public string WORKSPACE4 { get; set; }

        public string WORKSPACE5 { get; set; }
    }
}
