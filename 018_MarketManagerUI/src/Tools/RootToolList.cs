/*
 * Holds the RootTool descriptions deserialized from Tools.xml and builds the matching Infragistics
 * tools into an UltraToolbarsManager. CreateAndAddTool picks a factory by the description's
 * runtime type. Each factory makes a theme-image tool and runs SetToolProperties for caption,
 * display style, image and HTML tooltip. TranslateTool then swaps the caption for its translation
 * and copies it into the tooltip before the tool is registered under its key. CreateAndAddTools
 * does this once for the whole list, while the string overload builds a single tool on demand.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using System.Resources;
using MarketManager.Ui.Look;
using Infragistics.Win;

namespace MarketManager.Ui.Tools {
	#region RootToolList
	/// <summary>
	/// Liste aller Werkzeuge in der Tools.xml
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(ButtonRootTool))]
	[XmlInclude(typeof(ComboBoxRootTool))]
	[XmlInclude(typeof(DateTimeEditorRootTool))]
	[XmlInclude(typeof(CalendarComboRootTool))]
	[XmlInclude(typeof(StateButtonRootTool))]
	[XmlInclude(typeof(PopupColorPickerRootTool))]
	[XmlInclude(typeof(TextBoxRootTool))]
	[XmlInclude(typeof(LabelRootTool))]
	[XmlInclude(typeof(RootTool))]
	public class RootToolList : List<RootTool> {

		#region Members
		/// <summary>
		/// Set after the first full CreateAndAddTools run; every later call returns at once, even
		/// when a different manager is passed.
		/// </summary>
		bool toolsCreated = false;

		#region Konstruktor
		public RootToolList() {
		}
		#endregion

		#region Add
		public new void Add(RootTool rootTool) {
			// Silently ignores a description with an empty name or with a name already in the
			// list, so the first entry with a given name wins.
			if (!string.IsNullOrEmpty(rootTool.Name) && !Contains(rootTool)) {
				base.Add(rootTool);
			}
		}
		#endregion

		#region Contains
		public bool Contains(RootTool rootTool) {
			bool contains = false;
			
			// Key sollte auch nicht leer sein, sonst kommt es zu Exception unten
			if (!string.IsNullOrEmpty(rootTool.Name)) {
				foreach (RootTool tool in this) {
					// Case-sensitive match on Name, unlike the case-insensitive MenuList indexer.
					if (tool.Name.Equals(rootTool.Name)) {
						contains = true;
						break;
					}
				}
			}

			return contains;
		}
		#endregion
		#endregion

		#region CreateAndAddTools
		protected internal void CreateAndAddTools(UltraToolbarsManager manager) {

			if (toolsCreated) {
				return;
			}
			
			foreach (RootTool menuItem in this) {
				CreateAndAddTool(manager, menuItem);
			}

			toolsCreated = true;
		}
		#endregion

		#region CreateAndAddTool
		
		#region CreateAndAddTool(UltraToolbarsManager manager, ToolBase tool)
		protected internal ToolBase CreateAndAddTool(UltraToolbarsManager manager, RootTool rootTool) {
			ToolBase tool = null;

			if (manager != null && rootTool != null) {
				// The first matching is-check wins; a plain RootTool or any other type matches no
				// branch, leaves tool null and yields null with nothing added.
				if (rootTool is ButtonRootTool) {
					tool = CreateButtonTool(rootTool as ButtonRootTool);
				} else if (rootTool is TextBoxRootTool) {
					tool = CreateTextBoxTool(rootTool as TextBoxRootTool);
				} else if (rootTool is StateButtonRootTool) {
					tool = CreateStateButtonTool(rootTool as StateButtonRootTool);
				} else if (rootTool is ComboBoxRootTool) {
					tool = CreateComboBoxTool(rootTool as ComboBoxRootTool);
				} else if (rootTool is PopupColorPickerRootTool) {
					tool = CreatePopupColorPickerTool(rootTool as PopupColorPickerRootTool);
				} else if (rootTool is LabelRootTool) {
					tool = CreateLabelTool(rootTool as LabelRootTool);
				} else if (rootTool is DateTimeEditorRootTool) {
					tool = CreateDateTimeEditor(rootTool as DateTimeEditorRootTool);
				} else if (rootTool is CalendarComboRootTool) {
					tool = CreateCalendarCombo(rootTool as CalendarComboRootTool);				
				// Falls ein "Tool" vom Typ "Separator" ist, muss es leer bleiben,
				// damit es nicht in die Toolbars gelangt. Ein Separator kann über
				// AddTool in einer ToolbarBox nachträglich hinzugefügt werden.
				}

				if (tool != null) {
					TranslateTool(tool);
				}

				// When the key is already registered, the existing tool stays; the freshly built
				// one is still returned but not added.
				if (tool != null
						&& !manager.Tools.Exists(tool.Key)) {
					manager.Tools.Add(tool);
				}
			}
			return tool;
		}
		#endregion
		
		#region CreateAndAddTool(UltraToolbarsManager manager, string toolKey)
		protected internal ToolBase CreateAndAddTool(UltraToolbarsManager manager, string key) {

			// Returns null both when the key is already registered and when no description carries
			// that name; names are compared case-sensitively with ==.
			if (!manager.Tools.Exists(key)) {
				foreach (RootTool item in this) {
					if (item.Name == key) {
						return CreateAndAddTool(manager, item);
					}
				}
			}

			return null;
		}
		#endregion
		#endregion

		#region TranslateTool
		/// <summary>
		/// Also used by MenuList. A null caption falls back to the key, so a tool keyed "Grid"
		/// without a caption ends up with the translation of "Grid".
		/// </summary>
		protected internal static void TranslateTool(ToolBase tool) {
			if (tool.SharedProps.Caption == null) {
				tool.SharedProps.Caption = tool.Key;
			}
			
			// Holt das Original in der Sprache.
			// Hier wird das Label vom Control geholt, da dort die Hotkeys verwendet werden.
			// Beispiel: "Gitter" -> "Gitter", "&Gitter" -> "&Gitter"
			tool.SharedProps.Caption = AppUtils.Translations[tool.SharedProps.Caption];
			
			// For image-only-on-toolbar and text-only-in-menu tools the tooltip is left as it was.
			if (tool.SharedProps.DisplayStyle != ToolDisplayStyle.ImageOnlyOnToolbars
					&& tool.SharedProps.DisplayStyle != ToolDisplayStyle.TextOnlyInMenus) {
				tool.SharedProps.ToolTipText = tool.SharedProps.Caption;
				
				// Entfernt & (doppelte &, & ist Hotkey Trennzeichen)
				tool.SharedProps.ToolTipText = tool.SharedProps.ToolTipText.Replace("&&", "&");
			}
		}
		#endregion

		#region Create Tools
		#region SetToolProperties
		/// <summary>
		/// The caption comes straight from InstanceCaption and may be null; TranslateTool later
		/// replaces a null caption with the key.
		/// </summary>
		private static void SetToolProperties(ToolBase tool, RootTool rootTool) {
			tool.SharedProps.Caption = rootTool.InstanceCaption;
			tool.SharedProps.DisplayStyle = rootTool.DisplayStyleOnToolbar;

			// Returning here skips both the theme image and the HTML tooltip for these two styles.
			if (tool.SharedProps.DisplayStyle == ToolDisplayStyle.ImageOnlyOnToolbars
					|| tool.SharedProps.DisplayStyle == ToolDisplayStyle.TextOnlyInMenus) {
				return;
			}

			if (rootTool.ImageId != ImageId.None && tool is IImageTool) {
				// Requires MainUi.Instance and its active theme to exist at the time tools are
				// built.
				System.Drawing.Image img = MainUi.Instance.ThemeManager.ActiveTheme.GetImage(rootTool.ImageId);
				((IImageTool)tool).SetImage(img);
			}

			// Hat ein Tool einen HTML-Tooltip?
			if (!string.IsNullOrEmpty(rootTool.HtmlToolTip)) {
				tool.SharedProps.ToolTipTextFormatted = rootTool.HtmlToolTip;
			}
		}
		#endregion

		#region CreateButtonTool
		private ButtonTool CreateButtonTool(ButtonRootTool tool) {
			ControlType controlType = ControlType.Unknown;

			// A ControlType string that is not an exact enum name is logged, and the button keeps
			// ControlType.Unknown.
			if (!String.IsNullOrEmpty(tool.ControlType)) {
				try {
					controlType = (ControlType)Enum.Parse(typeof(ControlType), tool.ControlType);
				} catch {
					AppUtils.Logger.Info("RootToolList: Unbekannter ControlType '" + tool.ControlType + "' in ButtonTool.");
				}
			}

			ThemeImageButtonTool button =
				new ControlTypeThemeImageButtonTool(tool.Name, controlType, tool.ImageId);

			SetToolProperties(button, tool);
			return button;
		}
		#endregion

		#region CreateTextBoxTool
		private TextBoxTool CreateTextBoxTool(TextBoxRootTool menuItem) {
			ThemeImageTextBoxTool tool = new ThemeImageTextBoxTool(menuItem.Name, menuItem.ImageId);
			// Copied from the description; a TextBoxRootTool built by its constructors starts with
			// upper-case casing and length 0 until XML values replace them.
			tool.CharacterCasing = menuItem.CharacterCasing;
			tool.MaxLength = menuItem.MaxLength;
			SetToolProperties(tool, menuItem);
			return tool;
		}
		#endregion

		#region CreateStateButtonTool
		private StateButtonTool CreateStateButtonTool(StateButtonRootTool menuItem) {
			ThemeImageStateButtonTool tool = new ThemeImageStateButtonTool(menuItem.Name, menuItem.ImageId);
			SetToolProperties(tool, menuItem);

			// With DisplayCheckmark false, the menu entry shows the tool image instead of a check
			// mark for the pressed state.
			if (menuItem.DisplayCheckmark) {
				tool.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayCheckmark;
			} else {
				tool.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayToolImage;
			}

			return tool;
		}
		#endregion

		#region CreateComboBoxTool
		private ComboBoxTool CreateComboBoxTool(ComboBoxRootTool menuItem) {
			ThemeImageComboBoxTool tool = new ThemeImageComboBoxTool(menuItem.Name, menuItem.ImageId);
			SetToolProperties(tool, menuItem);

			// A value list is created only when the description has items; entries with an empty
			// Value are dropped, and a DisplayText that is set goes through the translations.
			if (menuItem.ValueList.Count > 0) {
				tool.ValueList = new Infragistics.Win.ValueList(0);
				foreach (ComboBoxValueListItem valueItem in menuItem.ValueList) {
					if (!string.IsNullOrEmpty(valueItem.Value)) {
						Infragistics.Win.ValueListItem newItem = new Infragistics.Win.ValueListItem();
						newItem.DataValue = valueItem.Value;

						if (!string.IsNullOrEmpty(valueItem.DisplayText)) {
							newItem.DisplayText = AppUtils.Translations[valueItem.DisplayText];
						}
						tool.ValueList.ValueListItems.Add(newItem);
					}
				}
			}

			// Enum.IsDefined with a string accepts only exact member names, so an unknown name
			// keeps the tool's default style instead of making Enum.Parse throw.
			if (Enum.IsDefined(typeof(DropDownStyle), menuItem.DropDownStyle)) {
				tool.DropDownStyle = (DropDownStyle)Enum.Parse(typeof(DropDownStyle), menuItem.DropDownStyle);
			}

			return tool;
		}
		#endregion

		#region CreatePopupColorPickerTool
		private PopupColorPickerTool CreatePopupColorPickerTool(PopupColorPickerRootTool menuItem) {
			ThemeImagePopupColorPickerTool tool = new ThemeImagePopupColorPickerTool(menuItem.Name, menuItem.ImageId);
			SetToolProperties(tool, menuItem);
			return tool;
		}
		#endregion

		#region CreateLabelTool
		private LabelTool CreateLabelTool(LabelRootTool menuItem) {
			ThemeImageLabelTool tool = new ThemeImageLabelTool(menuItem.Name, menuItem.ImageId);
			SetToolProperties(tool, menuItem);
			return tool;
		}
		#endregion

		#region CreateDateTimeEditor
		private ControlContainerTool CreateDateTimeEditor(DateTimeEditorRootTool menuItem) {
			ThemeDateTimeEditorTool tool = new ThemeDateTimeEditorTool(menuItem.Name, menuItem.ImageId);
			SetToolProperties(tool, menuItem);
			return tool;
		}
		#endregion

		#region CreateCalendarCombo
		private ControlContainerTool CreateCalendarCombo(CalendarComboRootTool menuItem) {
			ThemeCalendarComboTool tool = new ThemeCalendarComboTool(menuItem.Name, menuItem.ImageId);
			SetToolProperties(tool, menuItem);
			return tool; 
		}
		#endregion

		#region bitmapDict
		static Dictionary<string, System.Drawing.Bitmap> bitmapDict = new Dictionary<string, System.Drawing.Bitmap>();
		#endregion
		#endregion
	}
	#endregion
}
