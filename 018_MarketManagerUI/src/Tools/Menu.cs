/*
 * Describes a menu as plain data: a Menu carries a name, an image id, a toolbar display style
 * string and an ordered list of MenuItem entries, and each MenuItem carries a name, caption,
 * group-start flag and image file name. Constructors chain toward the fullest overload, so every
 * Menu starts with an empty, non-null item list, and Add appends to it in call order. Both types
 * have parameterless constructors, which XmlSerializer needs to rebuild objects when reading them
 * back.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// XmlInclude lets XmlSerializer recognise MenuItem objects inside a Menu, such as the elements
    /// of ItemList.
    /// </summary>
    [XmlInclude(typeof(MenuItem))]
    public class Menu
    {
        string name;                                // 摜摦揟撙
        ImageId imageId;                            // 揨揟
        string m_displayStyleOnToolbar;                            // 摜摦揟撙摦 撾兯撲揟揱摣 摜搿搿摣 わ摣拈
        List<MenuItem> itemList;                    // Menu-Item List

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ImageId ImageId
        {
            get { return imageId; }
            set { imageId = value; }
        }

        public string DisplayStyleOnToolbar
        {
            get { return m_displayStyleOnToolbar; }
            set { m_displayStyleOnToolbar = value; }
        }

        public List<MenuItem> ItemList
        {
            get { return itemList; }
            // Assigning null here makes a later Add throw NullReferenceException.
            set { itemList = value; }
        }
                
        /// <summary>
        /// Names an unnamed menu with the literal text "NULL", not a null reference.
        /// </summary>
        public Menu()
            : this("NULL")
        {
        }

        public Menu(string _name)
            : this(_name, ImageId.None)
        {
        }

        public Menu(string _name, ImageId imageId)
        {
            name = _name;
            this.imageId = imageId;
            itemList = new List<MenuItem>();
        }

        public void Add(MenuItem item)
        {
            itemList.Add(item);
        }
    }

    public class MenuItem
    {
        string name;                        // Name
        string instanceCaption;             // Instance 段摜搿

        bool isFirstInGroup = false;        // Separator Line
        /// <summary>
        /// Read-only, so only the four-argument constructor sets it and every other constructor
        /// leaves it null.
        /// </summary>
        public string ImageRelativeFileName { get; }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string InstanceCaption
        {
            get { return instanceCaption; }
            set { instanceCaption = value; }
        }

        public bool IsFirstInGroup
        {
            get { return isFirstInGroup; }
            set { isFirstInGroup = value; }
        }

        public MenuItem()
            : this("NULL")
        {
        }

        public MenuItem(string name)
        {
            this.name = name;
        }

        public MenuItem(string name, bool isFirstInGroup)
            : this(name)
        {
            this.isFirstInGroup = isFirstInGroup;
        }

        public MenuItem(string name, bool isFirstInGroup, string instanceCaption)
            : this(name, isFirstInGroup)
        {
            this.instanceCaption = instanceCaption;
        }

        public MenuItem(string name, bool isFirstInGroup, string instanceCaption, string imageRelativeFileName)
            : this(name, isFirstInGroup, instanceCaption)
        {
            this.ImageRelativeFileName = imageRelativeFileName;
        }
    }
}
