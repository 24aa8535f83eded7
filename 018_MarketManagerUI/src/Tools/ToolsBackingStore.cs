using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using System.IO;

namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// This backing store class is used to store related information for the toolbar and menus/ popup menu
    /// that is managed by the UltraToolbarsManager.  The tools that are displayed in the toolbars and
    /// the menus are defined here along with their related appearance and behavioural properties.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(RootToolList))]
    [XmlInclude(typeof(ToolPermissionList))]
    [XmlInclude(typeof(ToolbarList))]
    [XmlInclude(typeof(MenuList))]
    [XmlInclude(typeof(ToolbarsManagerProperties))]
    [XmlInclude(typeof(ToolDataObjectList))]
    public class ToolsBackingStore
    {
        public ToolsBackingStore()
        {
            managerProperties = new ToolbarsManagerProperties();
            rootToolList = new RootToolList();
            toolPermissionList = new ToolPermissionList();
            toolbarList = new ToolbarList();
            popupMenuItems = new MenuList();
            toolDataObjectList = new ToolDataObjectList();
        }

        #region Private Data memebers

        private ToolbarsManagerProperties managerProperties;
        private RootToolList rootToolList;
        private ToolPermissionList toolPermissionList;
        private ToolbarList toolbarList;
        private MenuList popupMenuItems;
        private ToolDataObjectList toolDataObjectList;

        #endregion
        
        #region Public properties

        /// <summary>
        /// Gets or sets the <see cref="ManagerProperties"/>.
        /// </summary>
        public ToolbarsManagerProperties ManagerProperties
        {
            get { return managerProperties; }
            set { managerProperties = value; }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="RootToolList"/>.
        /// </summary>
        public RootToolList RootToolList
        {
            get { return rootToolList; }
            set { rootToolList = value; }
        }

       /// <summary>
        /// Gets or sets the <see cref="ToolPermissionList"/> which is a list of the tools and its permission
       /// This is used to know which permissions are applicable for which tools.
        /// </summary>
        public ToolPermissionList ToolPermissionList
        {
            get { return toolPermissionList; }
            set { toolPermissionList = value; }
        }
        
        /// <summary>
        /// Gets or sets the <see cref="ToolbarList"/>.
        /// </summary>
        public ToolbarList ToolbarList
        {
            get { return toolbarList; }
            set { toolbarList = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="PopupMenuItems"/>.
        /// </summary>
        public MenuList PopupMenuItems
        {
            get { return popupMenuItems; }
            set { popupMenuItems = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ToolDataObjectList"/>.
        /// </summary>
        public ToolDataObjectList ToolDataObjectList
        {
            get { return toolDataObjectList; }
            set { toolDataObjectList = value; }
        }
        
        #endregion

        /// <summary>
        /// The file that will be used for to serialize the toolbar and popup menu definitions.
        /// </summary>
        static string FileName = "Tools.xml";

        /// <summary>
        /// Created ToolsBackingStore from the tools configuration file.
        /// </summary>
        /// <returns>The created ToolsBackingStore instance.</returns>
        static public ToolsBackingStore DeserializeAndCreateTools(UltraToolbarsManager manager)
        {
            // The XML serializer needs the public setters and the parameterless constructor on
            // this class and its lists.
            ToolsBackingStore backingStore = null;
            
            XmlSerializer serializer = new XmlSerializer(typeof(ToolsBackingStore));

            string directoryPath = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Config);
            string filePath = Path.Combine(directoryPath, FileName);
            // The reader is opened outside the try block, so a missing Tools.xml throws to the
            // caller rather than being logged.
            StreamReader reader = new StreamReader(filePath);
            
            try
            {
                backingStore = (serializer.Deserialize(reader) as ToolsBackingStore);
                // Creation order matters. Root tools come first, then popup menus that refer to
                // them, then toolbars that refer to both. The calls sit between BeginInit and
                // EndInit.
                manager.BeginInit();
                backingStore.RootToolList.CreateAndAddTools(manager);
                backingStore.PopupMenuItems.CreateAndAddPopupMenus(manager);
                backingStore.ToolbarList.CreateAndAddToolbars(manager);
                manager.EndInit();
            }
            catch (Exception e)
            {
                // If any step fails, the error is logged and the partly built store is returned.
                // If deserialization fails, the result is null.
                AppUtils.Logger.Info(e);
            }
            finally
            {
                reader.Close();
            }
            return backingStore;
        }
        
        /// <summary>
        /// Serialize this item to file.
        /// </summary>
        public void Serialize()
        {
            // Overwrites Tools.xml in the config directory. Failures are logged but not raised.
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ToolsBackingStore));
                string directoryPath = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Config);
                string filePath = Path.Combine(directoryPath, FileName);
                StreamWriter writer = new StreamWriter(filePath);
                serializer.Serialize(writer, this);
                writer.Flush();
                writer.Close();
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }
        }
    }
}
