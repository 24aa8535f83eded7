/*
 * Hosts a single field-list grid inside an explorer bar whose groups are an all-fields group plus
 * one group per security type. LoadFields builds those groups and stores each group's field ids in
 * a FieldmapNavigatorHelper on its container's Tag. When the selected group changes, the outgoing
 * group's search text and selection go back into its helper, and the same grid moves into the new
 * group's container. Mouse handlers on that grid show per-field tooltips, start copy drags, and
 * raise SelectedItemChanged. Column layout and sort order are read from settings at construction
 * and written back on Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Properties;
using Infragistics.Win.UltraWinScrollBar;

namespace MarketManager.Ui.Navigator
{
	public class FieldmapNavigator : UserControl, IToolTipManaged
	{
		/// <summary>
		/// Settings key for the grid's column list; the constructor falls back to "FIELDNAME;ID"
		/// when nothing is stored.
		/// </summary>
		private static string FIELDMAP_NAVIGATOR_COLUMNS = "FIELDMAP_NAVIGATOR_COLUMNS";
		/// <summary>
		/// Settings key for the grid's sort column; the fallback is "ID;1".
		/// </summary>
		private static string FIELDMAP_NAVIGATOR_SORT_COLUMN = "FIELDMAP_NAVIGATOR_SORT_COLUMN";
		private ThemeManagerHelper themeManagerHelper;
		private UltraToolTipManager ultraToolTipManager;
		private UltraExplorerBar FIELDMAP_BAR;
		private UltraExplorerBarContainerControl GROUP_ALL_FIELDS;
		private ImageList IL_NORMAL;
		private IContainer components;

		/// <summary>
		/// Grid point where the left button went down, used as the origin of the drag threshold;
		/// Point.Empty while no press is tracked.
		/// </summary>
		private Point m_mouseLocation = Point.Empty;
		private Point toolTipMouseLocation = Point.Empty;
		/// <summary>
		/// Text of the tooltip now shown, compared so that moving within one cell does not rebuild
		/// and re-show the tip.
		/// </summary>
		private string currentToolTipText = "";
		/// <summary>
		/// Cell found under the pointer when the last drag started.
		/// </summary>
		private UltraGridCell cell = null;

		public delegate void SelectedItemChangedDelegate(FieldMetaData selectedItem);

		public event SelectedItemChangedDelegate SelectedItemChanged;

		private FieldListCombo fieldListCombo;

		UltraToolTipManager IToolTipManaged.Manager
		{
			get { return this.ultraToolTipManager; }
		}

		/// <summary>
		/// Multi-selection from the combo; only a Ctrl drag carries it.
		/// </summary>
		protected internal FieldMetaDataList SelectedItems
		{
			get
			{
				return fieldListCombo.SelectedFieldMetaDatas;
			}
		}

		/// <summary>
		/// Groups[0] is the designer-made all-fields group, and its header is translated only when
		/// MainUi.Instance exists. The three Customizer calls empty library-wide tooltip strings,
		/// so they affect every explorer bar in the process.
		/// </summary>
		public FieldmapNavigator()
		{
			InitializeComponent();
			if (MainUi.Instance != null)
			{
				if (FIELDMAP_BAR != null && FIELDMAP_BAR.Groups[0] != null)
				{
					FIELDMAP_BAR.Groups[0].Text = AppUtils.Translations[FIELDMAP_BAR.Groups[0].Text];
				}
			}

			Infragistics.Win.UltraWinExplorerBar.Resources.Customizer.SetCustomizedString("NavigationPaneExpansionButton_ToolTipText_Collapse", string.Empty);
			Infragistics.Win.UltraWinExplorerBar.Resources.Customizer.SetCustomizedString("NavigationPaneExpansionButton_ToolTipText_Expand", string.Empty);
			Infragistics.Win.UltraWinExplorerBar.Resources.Customizer.SetCustomizedString("NavigationPaneCollapsedGroupArea_ToolTipText", string.Empty);
			fieldListCombo = new FieldListCombo(false, false, AppUtils.Settings.GetString(FIELDMAP_NAVIGATOR_COLUMNS, "FIELDNAME;ID"), AppUtils.Settings.GetString(FIELDMAP_NAVIGATOR_SORT_COLUMN, "ID;1"));
			fieldListCombo.Dock = DockStyle.Fill;
			this.ultraToolTipManager = new UltraToolTipManager(this.components);
			this.ultraToolTipManager.ContainingControl = fieldListCombo.GridControl;
			this.themeManagerHelper = new ThemeManagerHelper(this.ApplyThemeChanges);
			this.fieldListCombo.GridControl.MouseMove += this.GridControl_MouseMove;
			this.fieldListCombo.GridControl.MouseUp += new MouseEventHandler(this.GridControl_MouseUp);
			this.fieldListCombo.GridControl.MouseDown += new MouseEventHandler(this.GridControl_MouseDown);
			this.fieldListCombo.GridControl.MouseLeave += GridControl_MouseLeave;
			this.FIELDMAP_BAR.SelectedGroupChanging += new SelectedGroupChangingEventHandler(this.FIELDMAP_BAR_SelectedGroupChanging);
		}

		/// <summary>
		/// Records the press point that GridControl_MouseMove measures drag distance against.
		/// </summary>
		private void GridControl_MouseDown(object sender, MouseEventArgs e)
		{
			this.m_mouseLocation = e.Location;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

		}

		/// <summary>
		/// The combo's current column and sort layout are written under the same keys the
		/// constructor read, then saved. This runs whether or not disposing is true, and the grid
		/// handlers are removed before the combo is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			FIELDMAP_BAR.SelectedGroupChanging -= new SelectedGroupChangingEventHandler(FIELDMAP_BAR_SelectedGroupChanging);
			if (fieldListCombo != null)
			{
				fieldListCombo.InitSettings(FIELDMAP_NAVIGATOR_COLUMNS, FIELDMAP_NAVIGATOR_SORT_COLUMN);
				AppUtils.Settings.Save();
				// The combo lets go of its grid when it is disposed (or finalized) first.
				if (fieldListCombo.GridControl != null)
				{
					fieldListCombo.GridControl.MouseMove -= GridControl_MouseMove;
					fieldListCombo.GridControl.MouseDown -= GridControl_MouseDown;
					fieldListCombo.GridControl.MouseUp -= GridControl_MouseUp;
					fieldListCombo.GridControl.MouseLeave -= GridControl_MouseLeave;
				}
				fieldListCombo.Dispose();
				fieldListCombo = null;
			}
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The config appearance styles this control, and the content appearance styles both the
		/// grid and the tooltip manager, so tooltips match the grid.
		/// </summary>
		private void ApplyThemeChanges(ThemeManagerHelper helper)
		{
			var config = helper.AppearanceManager.GetAppearance<FieldMapConfigAppearance>();
			var content = helper.AppearanceManager.GetAppearance<FieldMapContentAppearance>();
			AppearanceUtil.ApplyAppearance(this, config);
			fieldListCombo.ApplyAppearance(content);
			AppearanceUtil.ApplyAppearance(((IToolTipManaged)this).Manager, content);
			((IToolTipManaged)this).Manager.DisplayStyle = ToolTipDisplayStyle.Office2007;
		}

		/// <summary>
		/// A null typeFilters means no filtering. With filters, the all-fields group keeps fields
		/// whose DataType is listed, while a security-type group also needs the field to exist and
		/// be VisibleToUser. A null secTypeFilters shows every security type. A failing field or
		/// type is logged and skipped, so one bad entry does not stop the load.
		/// </summary>
		public void LoadFields(List<FieldDataType> typeFilters, List<Int32> secTypeFilters)
		{
			FIELDMAP_BAR.BeginUpdate();

			List<string> allFieldIds = new List<string>();

			foreach (var fieldMetaData in MainUi.Instance.DataCore.GetFieldMetaData())
			{
				try
				{
					if (fieldMetaData.Id != null && fieldMetaData.Id.Length > 0)
					{
						if (typeFilters != null)
						{
							if (typeFilters.Contains(fieldMetaData.DataType))
							{
								allFieldIds.Add(fieldMetaData.Id);
							}
						}
						else
						{
							allFieldIds.Add(fieldMetaData.Id);
						}
					}
				}
				catch (System.Exception e)
				{
					AppUtils.Logger.Info(e);
				}
			}

			// The combo is placed in the all-fields group first, so it is visible before any group
			// change.
			GROUP_ALL_FIELDS.Tag = new FieldmapNavigatorHelper(allFieldIds);
			AddFieldListCombo(GROUP_ALL_FIELDS);
			foreach (var fieldMetaType in MainUi.Instance.DataCore.FieldServer.SecTypeInfos)
			{
				try
				{
					var showSecType = true;
					if (secTypeFilters != null)
					{
						showSecType = secTypeFilters.Contains(fieldMetaType.Id);
					}
					if (showSecType)
					{
						// The group key is the security type id as a string.
						var ultraExplorerBarGroup = FIELDMAP_BAR.Groups.Add(fieldMetaType.Id.ToString(), fieldMetaType.DisplayName);
						System.Drawing.Image image = null;
						if (image != null)
						{
							ultraExplorerBarGroup.Settings.AppearancesSmall.HeaderAppearance.Image = image;
						}
						var ultraExplorerBarContainerControl = ultraExplorerBarGroup.Container;
						var fieldIds = fieldMetaType.FieldIds;
						List<string> viewFieldIds = new List<string>();
						if (fieldIds != null)
						{
							foreach (var fieldId in fieldIds)
							{
								if (typeFilters != null)
								{
									var field = MainUi.Instance.DataCore.GetFieldMetaData(fieldId);
									if (field != null && typeFilters.Contains(field.DataType) && field.VisibleToUser)
									{
										viewFieldIds.Add(fieldId);
									}
								}
								else
								{
									viewFieldIds.Add(fieldId);
								}
							}
						}
						ultraExplorerBarContainerControl.Tag = new FieldmapNavigatorHelper(viewFieldIds);
					}
				}
				catch (System.Exception e)
				{
					AppUtils.Logger.Info(e);
				}
			}

			this.FIELDMAP_BAR.EndUpdate();

			// The theme is applied again after layout so the groups added here take the current
			// appearance.
			this.FIELDMAP_BAR.Groups.ExpandAll();
			this.FIELDMAP_BAR.PerformLayout();
			ApplyThemeChanges(this.themeManagerHelper);
		}

		/// <summary>
		/// Only one combo exists, so its state must be saved into the outgoing group's helper
		/// before AddFieldListCombo reloads it with the incoming group's fields, text and
		/// selection.
		/// </summary>
		private void FIELDMAP_BAR_SelectedGroupChanging(object sender, CancelableGroupEventArgs e)
		{
			if (FIELDMAP_BAR.SelectedGroup != null)
			{
				FieldmapNavigatorHelper helper = FIELDMAP_BAR.SelectedGroup.Container.Tag as FieldmapNavigatorHelper;

				helper.SearchText = fieldListCombo.Text;
				helper.SelectedFieldId = fieldListCombo.GridControl.SelectedValue;
			}

			AddFieldListCombo(e.Group.Container);
		}

		/// <summary>
		/// The field list and data source must be set before SelectField, because the saved id can
		/// only be found in rows that are already bound. Adding the combo to the new container
		/// moves it out of its old parent.
		/// </summary>
		private void AddFieldListCombo(UltraExplorerBarContainerControl container)
		{
			FieldmapNavigatorHelper helper = container.Tag as FieldmapNavigatorHelper;

			this.fieldListCombo.SetFieldList(helper.Fields);
			fieldListCombo.Text = helper.SearchText;
			this.fieldListCombo.SetDataSource();

			container.Controls.Add(this.fieldListCombo);

			this.fieldListCombo.SelectField(helper.SelectedFieldId);
		}

		/// <summary>
		/// The tip text is "Id, Description" from the row's MAPITEM value. The tip is rebuilt and
		/// shown only when that text changes, and the old tip is hidden first.
		/// </summary>
		private void SetToolTip(UltraGridCell cell)
		{
			if (cell != null)
			{
				var item = cell.Row.Cells["MAPITEM"].Value;
				if (item is FieldMetaData)
				{
					string tipText = (item as FieldMetaData).Id + ", " + (item as FieldMetaData).Description;
					if (currentToolTipText.Equals(tipText) == false)
					{
						currentToolTipText = tipText;
						ultraToolTipManager.HideToolTip();
						this.ultraToolTipManager.SetUltraToolTip(this.fieldListCombo.GridControl, new UltraToolTipInfo(currentToolTipText, ToolTipImage.Info, "", DefaultableBoolean.True));
						this.ultraToolTipManager.ShowToolTip(this.fieldListCombo.GridControl);
					}
				}
			}
		}

		/// <summary>
		/// Clears the press point so a later move without a press starts no drag.
		/// </summary>
		private void GridControl_MouseUp(object sender, MouseEventArgs e)
		{
			this.m_mouseLocation = Point.Empty;
		}

		/// <summary>
		/// A drag starts when the left button is down and the pointer has moved more than 3 pixels
		/// on either axis from the press point. For example, a press at (10,10) followed by a move
		/// to (14,10) gives 4 &gt; 3, so a drag starts. The press point then moves to the current
		/// position, so a further drag needs another 3 pixels.
		/// </summary>
		private void GridControl_MouseMove(object sender, MouseEventArgs e)
		{
			toolTipMouseLocation = new Point(e.X, e.Y);

			UltraGridCell cell = fieldListCombo.GetCellFromPoint(toolTipMouseLocation);

			SetToolTip(cell);
			// Leaving all cells clears the cached text, so re-entering the same cell shows its tip
			// again.
			if (cell == null)
			{
				ultraToolTipManager.HideToolTip();
				this.cell = null;
				currentToolTipText = "";
			}

			if (e.Button == MouseButtons.Left)
			{
				if (this.cell != null)
				{
					ultraToolTipManager.HideToolTip();
				}

				if (Math.Abs(this.m_mouseLocation.X - e.X) > 3 || Math.Abs(this.m_mouseLocation.Y - e.Y) > 3)
				{
					this.cell = fieldListCombo.GetCellFromPoint(e.Location);

					if (cell != null)
					{
						var item = cell.Row.Cells["MAPITEM"].Value;
						if (item is FieldMetaData)
						{
							this.m_mouseLocation = new Point(e.X, e.Y);
							if (SelectedItemChanged != null)
								SelectedItemChanged((FieldMetaData)item);

							DataObject dataObject = new DataObject();
							// The test is for Control alone; Ctrl+Shift takes the single-field
							// branch. The Ctrl drag carries the whole selection as objects plus
							// one "Name<tab>Id" text line per field.
							if (ModifierKeys == Keys.Control)
							{
								dataObject.SetData(typeof(FieldMetaDataList), SelectedItems);
								StringBuilder sb = new StringBuilder();
								foreach (FieldMetaData f in (List<FieldMetaData>)SelectedItems)
								{
									sb.Append(f.Name + "\t" + f.Id);
									sb.Append("\n");
								}
								dataObject.SetData(DataFormats.Text, sb.ToString());
							}
							else
							{
								dataObject.SetData(typeof(FieldMetaData), (FieldMetaData)item);
								dataObject.SetData(DataFormats.Text, ((FieldMetaData)item).Name + "\t" + ((FieldMetaData)item).Id);
							}
							// The copy drag runs until the drop completes or is cancelled.
							fieldListCombo.DoDragDrop(dataObject, DragDropEffects.Copy);
						}
					}
					else
					{
						// Pressing over empty grid space clears the press point.
						this.m_mouseLocation = Point.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Hides any tooltip when focus leaves the navigator.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			if (ultraToolTipManager != null)
			{
				ultraToolTipManager.HideToolTip();
			}
			base.OnLeave(e);
		}

		private void GridControl_MouseLeave(object sender, EventArgs e)
		{
			if (ultraToolTipManager != null)
				ultraToolTipManager.HideToolTip();
		}

		/// <summary>
		/// Builds the bar with one designer group whose container is GROUP_ALL_FIELDS. That group
		/// is the Groups[0] translated in the constructor and the one LoadFields fills first.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldmapNavigator));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			this.GROUP_ALL_FIELDS = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.FIELDMAP_BAR = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
			this.IL_NORMAL = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.FIELDMAP_BAR)).BeginInit();
			this.FIELDMAP_BAR.SuspendLayout();
			this.SuspendLayout();
			// 
			// GROUP_ALL_FIELDS
			// 
			resources.ApplyResources(this.GROUP_ALL_FIELDS, "GROUP_ALL_FIELDS");
			this.GROUP_ALL_FIELDS.Name = "GROUP_ALL_FIELDS";
			this.FIELDMAP_BAR.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
			this.FIELDMAP_BAR.AnimationEnabled = false;
			this.FIELDMAP_BAR.AnimationSpeed = Infragistics.Win.UltraWinExplorerBar.AnimationSpeed.Fastest;
			appearance1.FontData.Name = resources.GetString("resource.Name");
			appearance1.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
			this.FIELDMAP_BAR.Appearance = appearance1;
			this.FIELDMAP_BAR.CausesValidation = false;
			this.FIELDMAP_BAR.ColumnSpacing = 1;
			this.FIELDMAP_BAR.Controls.Add(this.GROUP_ALL_FIELDS);
			resources.ApplyResources(this.FIELDMAP_BAR, "FIELDMAP_BAR");
			ultraExplorerBarGroup1.Container = this.GROUP_ALL_FIELDS;
			appearance2.Image = 0;
			ultraExplorerBarGroup1.ItemSettings.AppearancesLarge.ActiveAppearance = appearance2;
			appearance3.Image = 0;
			ultraExplorerBarGroup1.ItemSettings.AppearancesLarge.Appearance = appearance3;
			appearance4.Image = 0;
			ultraExplorerBarGroup1.ItemSettings.AppearancesSmall.Appearance = appearance4;
			ultraExplorerBarGroup1.ItemSettings.ReserveImageSpace = Infragistics.Win.DefaultableBoolean.True;
			ultraExplorerBarGroup1.ItemSettings.UseDefaultImage = Infragistics.Win.DefaultableBoolean.False;
			appearance5.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString");
			appearance5.FontData.Name = resources.GetString("resource.Name1");
			appearance5.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints1")));
			ultraExplorerBarGroup1.Settings.AppearancesLarge.Appearance = appearance5;
			appearance6.FontData.Name = resources.GetString("resource.Name2");
			appearance6.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints2")));
			ultraExplorerBarGroup1.Settings.AppearancesSmall.ActiveAppearance = appearance6;
			appearance7.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString1");
			appearance7.FontData.Name = resources.GetString("resource.Name3");
			appearance7.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints3")));
			appearance7.FontData.StrikeoutAsString = resources.GetString("resource.StrikeoutAsString");
			ultraExplorerBarGroup1.Settings.AppearancesSmall.Appearance = appearance7;
			ultraExplorerBarGroup1.Settings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
			ultraExplorerBarGroup1.Settings.ItemSort = Infragistics.Win.UltraWinExplorerBar.ItemSortType.None;
			ultraExplorerBarGroup1.Settings.NavigationAllowHide = Infragistics.Win.DefaultableBoolean.True;
			ultraExplorerBarGroup1.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			resources.ApplyResources(ultraExplorerBarGroup1, "ultraExplorerBarGroup1");
			this.FIELDMAP_BAR.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1});
			appearance8.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance8.BackColor2 = System.Drawing.Color.White;
			appearance8.FontData.Name = resources.GetString("resource.Name4");
			appearance8.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints4")));
			appearance8.ForeColor = System.Drawing.Color.Black;
			this.FIELDMAP_BAR.GroupSettings.AppearancesLarge.ActiveHeaderAppearance = appearance8;
			appearance9.BackColor = System.Drawing.Color.SteelBlue;
			appearance9.BackColor2 = System.Drawing.Color.SteelBlue;
			appearance9.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString2");
			appearance9.ForeColor = System.Drawing.Color.White;
			this.FIELDMAP_BAR.GroupSettings.AppearancesLarge.Appearance = appearance9;
			appearance10.BackColor = System.Drawing.Color.SteelBlue;
			appearance10.BackColor2 = System.Drawing.Color.SteelBlue;
			appearance10.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
			appearance10.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString3");
			appearance10.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints5")));
			appearance10.FontData.StrikeoutAsString = resources.GetString("resource.StrikeoutAsString1");
			appearance10.ForeColor = System.Drawing.Color.White;
			this.FIELDMAP_BAR.GroupSettings.AppearancesLarge.HeaderAppearance = appearance10;
			appearance11.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
			this.FIELDMAP_BAR.GroupSettings.AppearancesLarge.SelectedAppearance = appearance11;
			appearance12.BackColor = System.Drawing.Color.SteelBlue;
			appearance12.BackColor2 = System.Drawing.Color.SteelBlue;
			appearance12.ForeColor = System.Drawing.Color.White;
			this.FIELDMAP_BAR.GroupSettings.AppearancesLarge.SelectedHeaderAppearance = appearance12;
			appearance13.BackColor = System.Drawing.Color.LightSteelBlue;
			this.FIELDMAP_BAR.GroupSettings.AppearancesSmall.ActiveHeaderAppearance = appearance13;
			appearance14.FontData.BoldAsString = resources.GetString("resource.BoldAsString2");
			appearance14.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString4");
			this.FIELDMAP_BAR.GroupSettings.AppearancesSmall.Appearance = appearance14;
			appearance15.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance15.BackColor2 = System.Drawing.Color.LightSteelBlue;
			appearance15.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString5");
			this.FIELDMAP_BAR.GroupSettings.AppearancesSmall.HeaderAppearance = appearance15;
			this.FIELDMAP_BAR.GroupSettings.ItemSort = Infragistics.Win.UltraWinExplorerBar.ItemSortType.None;
			this.FIELDMAP_BAR.GroupSettings.NavigationAllowHide = Infragistics.Win.DefaultableBoolean.True;
			this.FIELDMAP_BAR.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			this.FIELDMAP_BAR.ImageListLarge = this.IL_NORMAL;
			this.FIELDMAP_BAR.ImageListSmall = this.IL_NORMAL;
			this.FIELDMAP_BAR.Name = "FIELDMAP_BAR";
			appearance16.BackColor = System.Drawing.Color.LightSteelBlue;
			this.FIELDMAP_BAR.NavigationOverflowButtonAreaAppearance = appearance16;
			appearance17.BackColor = System.Drawing.Color.SteelBlue;
			appearance17.BackColor2 = System.Drawing.Color.SteelBlue;
			this.FIELDMAP_BAR.NavigationSplitterAppearance = appearance17;
			appearance18.BackColor = System.Drawing.Color.LightSteelBlue;
			scrollBarLook1.Appearance = appearance18;
			scrollBarLook1.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.True;
			this.FIELDMAP_BAR.ScrollBarLook = scrollBarLook1;
			this.FIELDMAP_BAR.ShowDefaultContextMenu = false;
			this.FIELDMAP_BAR.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.OutlookNavigationPane;
			this.FIELDMAP_BAR.UseLargeGroupHeaderImages = Infragistics.Win.DefaultableBoolean.False;
			this.FIELDMAP_BAR.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.FIELDMAP_BAR.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.UltraToolbars;
			this.IL_NORMAL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_NORMAL.ImageStream")));
			this.IL_NORMAL.TransparentColor = System.Drawing.Color.Transparent;
			this.IL_NORMAL.Images.SetKeyName(0, "");
			this.IL_NORMAL.Images.SetKeyName(1, "");
			this.IL_NORMAL.Images.SetKeyName(2, "");
			this.IL_NORMAL.Images.SetKeyName(3, "");
			this.IL_NORMAL.Images.SetKeyName(4, "");
			this.IL_NORMAL.Images.SetKeyName(5, "");
			this.IL_NORMAL.Images.SetKeyName(6, "");
			this.IL_NORMAL.Images.SetKeyName(7, "");
			this.IL_NORMAL.Images.SetKeyName(8, "");
			this.IL_NORMAL.Images.SetKeyName(9, "");
			this.IL_NORMAL.Images.SetKeyName(10, "");
			this.IL_NORMAL.Images.SetKeyName(11, "");
			this.IL_NORMAL.Images.SetKeyName(12, "");
			this.Controls.Add(this.FIELDMAP_BAR);
			this.Name = "FieldmapNavigator";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.FIELDMAP_BAR)).EndInit();
			this.FIELDMAP_BAR.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}

	/// <summary>
	/// Per-group state kept on a group container's Tag: the group's field ids and the search text
	/// and selection to restore when the group is selected again.
	/// </summary>
	public class FieldmapNavigatorHelper
	{
		/// <summary>
		/// Field ids shown when this group holds the combo.
		/// </summary>
		public List<string> Fields { get; set; }

		/// <summary>
		/// Get the last text in the GridControl search box of this panel
		/// </summary>
		public string SearchText { get; set; } = "";

		/// <summary>
		/// Get the last selected field stored in the group panel
		/// </summary>
		public string SelectedFieldId { get; set; } = "";

		/// <summary>
		/// Stores the given list as it is, without copying it.
		/// </summary>
		public FieldmapNavigatorHelper(List<string> fields)
		{
			this.Fields = fields;
		}		
	}
}
