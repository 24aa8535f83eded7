/*
 * Holds the Menu entries read from Tools.xml and turns them into popup menu tools on an
 * UltraToolbarsManager. Add raises MenuAdded after each insertion. The name indexer finds a menu
 * while ignoring case. Both create methods build a ThemeImagePopupMenuTool per menu, translate its
 * caption through RootToolList.TranslateTool and register it only when no tool with that key
 * exists yet.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Ui.Look;

using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Tools {

	#region MenuList

	/// <summary>
	/// Liste aller MenuList in der Tools.xml
	/// </summary>
	[XmlInclude(typeof(Menu))]
	public class MenuList : List<Menu> {
		public delegate void MenuAddedHandler(Menu menu);
		public event MenuAddedHandler MenuAdded;

		#region Konstruktor
		public MenuList() {
		}
		#endregion

		#region Add
		/// <summary>
		/// Hides List.Add rather than overriding it, so the event fires only when the call goes
		/// through a MenuList reference; calls through List&lt;Menu&gt; or AddRange skip it.
		/// </summary>
		public new void Add(Menu item) {
			base.Add(item);
			if (MenuAdded != null) {
				MenuAdded(item);
			}
		}
		#endregion

		#region Item (indexer)

		#region this[string name]
		public Menu this[string name] {
			get {
				Menu item = null;

				foreach (Menu menu in this) {
					// Compares upper-cased names, so "Edit" finds a menu named "EDIT"; the first
					// match wins, and a null name on either side throws NullReferenceException.
					if (menu.Name.ToUpper().Equals(name.ToUpper())) {
						item = menu;
						break;
					}
				}

				// Null when no menu has the name.
				return item;
			}
		}
		#endregion
		#endregion

		#region CreateAndAddPopupMenus
		protected internal void CreateAndAddPopupMenus(UltraToolbarsManager manager) {
			foreach (Menu menu in this) {
				if (!manager.Tools.Exists(menu.Name)) {
					ThemeImagePopupMenuTool tool = new ThemeImagePopupMenuTool(menu.Name, menu.ImageId);
					tool.SharedProps.Caption = menu.Name;
					RootToolList.TranslateTool(tool);
					tool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
					// Prüfen ob der Menü im Style ImageOnly int eine Toolbar sein soll
					if (!string.IsNullOrEmpty(menu.DisplayStyleOnToolbar)) {
						// The value must be an exact, case-sensitive enum name such as
						// "ImageOnlyOnToolbars"; anything else is logged and the ImageAndText
						// default stays.
						try {
							tool.Settings.ToolDisplayStyle = (ToolDisplayStyle)Enum.Parse(typeof(ToolDisplayStyle), menu.DisplayStyleOnToolbar);
							tool.SharedProps.DisplayStyle = tool.Settings.ToolDisplayStyle;
						} catch (Exception exc) {
							AppUtils.Logger.Info(exc);
						}
					}
					// TranslateTool ran while the style was still ImageAndText and copied the
					// caption into the tooltip; for these two styles that tooltip is cleared again
					// here.
					if (tool.SharedProps.DisplayStyle == ToolDisplayStyle.ImageOnlyOnToolbars ||
							tool.SharedProps.DisplayStyle == ToolDisplayStyle.TextOnlyInMenus) {
						tool.SharedProps.ToolTipText = null;
					}
					manager.Tools.Add(tool);
				}
			}
		}
		#endregion

		#region CreateAndAddPopupMenu
		public ToolBase CreateAndAddPopupMenu(UltraToolbarsManager manager, string toolKey) {
			// Returns null both when the key is already a registered tool and when no menu has
			// that name.
			if (!manager.Tools.Exists(toolKey) && this[toolKey] != null) {
				Menu menu = this[toolKey];

				ThemeImagePopupMenuTool tool = new ThemeImagePopupMenuTool(menu.Name, menu.ImageId);
				tool.SharedProps.Caption = menu.Name;
				RootToolList.TranslateTool(tool);
				tool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;

				// Unlike CreateAndAddPopupMenus, the tooltip written by TranslateTool is kept
				// whatever display style is parsed here.
				if (!string.IsNullOrEmpty(menu.DisplayStyleOnToolbar)) {
					try {
						tool.Settings.ToolDisplayStyle = (ToolDisplayStyle)Enum.Parse(typeof(ToolDisplayStyle), menu.DisplayStyleOnToolbar);
						tool.SharedProps.DisplayStyle = tool.Settings.ToolDisplayStyle;
					} catch (Exception exc) {
						AppUtils.Logger.Info(exc);
					}
				}

				manager.Tools.Add(tool);
				return tool;
			} else {
				return null;
			}
		}
		#endregion
	}
	#endregion
}
