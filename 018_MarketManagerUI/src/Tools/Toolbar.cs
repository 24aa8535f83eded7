/*
 * Describes a toolbar as data: its name, docked row and column, whether it is the main menu,
 * whether the main form uses it, and its item list. All constructors funnel into the four-argument
 * one, which always creates a new ToolbarItemList, so ItemList is non-null until a caller assigns
 * otherwise.
 */
using System;
using System.Xml.Serialization;

namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// Lets XmlSerializer recognise ToolbarItemList when writing or reading a Toolbar.
    /// </summary>
    [XmlInclude(typeof(ToolbarItemList))]
    public class Toolbar
    {
        // 劀 MainMenu
        bool isMainMenu = false;

        /// <summary>
        /// 撾澯, UI.Win Release驅 Default揵?False物 揣袅
        /// </summary>
        bool isUsedInMainForm = true;

        // 鞨欐搓朝 鞐鞐涮 棺擣 氍供與擠
        int dockedRow = 0;

        // 鞨欐搓朝 鞐鞐涮 棺擣 氍供與擠
        int dockedColumn = 0;

        String name;                            // Toolbar Name
        ToolbarItemList itemList;


        public bool IsMainMenu
        {
            get { return isMainMenu; }
            set { isMainMenu = value; }
        }

        public int DockedRow
        {
            get { return dockedRow; }
            set { dockedRow = value; }
        }

        public int DockedColumn
        {
            get { return dockedColumn; }
            set { dockedColumn = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// No constructor sets this, so it stays true unless assigned through this property.
        /// </summary>
        public bool IsUsedInMainForm
        {
            get { return isUsedInMainForm; }
            set { isUsedInMainForm = value; }
        }

        public ToolbarItemList ItemList
        {
            get { return itemList; }
            set { itemList = value; }
        }

        public Toolbar()
            : this("", 0, 0, false)
        {
            // Toolbar 栋 MainMenu 橈

        }

        /// <summary>
        /// Leaves isMainMenu false; only the four-argument constructor can set it true.
        /// </summary>
        public Toolbar(String name, int dockedRow, int dockedColumn)
            : this(name, dockedRow, dockedColumn, false)
        {
        }

        public Toolbar(String name, int dockedRow, int dockedColumn, bool isMainMenu)
        {
            this.name = name;
            this.dockedRow = dockedRow;
            this.dockedColumn = dockedColumn;
            this.isMainMenu = isMainMenu;

            itemList = new ToolbarItemList();
        }
    }
}
