/*
 * Shows one search parameter inside a group box whose check box follows the parameter's Enabled
 * flag in both directions. When the inner box is expanded and the parameter is a
 * SearchParameterMultiSelect, a themed sort-menu icon is drawn at its top right. A click inside
 * that icon opens the metadata configuration dialog. The icon images come from the theme in the
 * SearchConfigAppearance, and their hit and draw rectangle is recomputed whenever the inner box is
 * resized. Dispose removes the handlers that tie this box to the parameter and to the inner group
 * box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Search.Controls.ParameterControls;
using MarketManager.Ui.Search.Parameters.Config.Controls;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Search.Controls {

	internal class RtsParameterBox: RtsGroupBoxBase, IParameterControl {
		public readonly SearchParameterBase Parameter;

		protected const int _IconMargin = 2;
		/// <summary>
		/// Uses the inner group box's coordinates. It is shared by painting and hit testing, so
		/// both always refer to the same area.
		/// </summary>
		protected Rectangle sortMenuIconRectangle;
		protected Image _SortMenuIcon;
		protected Image _SortMenuIconDisabled;
		/// <summary>
		/// Switches to the disabled image when the box is disabled. This is null when no theme was
		/// found.
		/// </summary>
		protected Image SortMenuIcon {
			get {
				if (Enabled) {
					return _SortMenuIcon;
				} else {
					return _SortMenuIconDisabled;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the configuration button is visible
		/// </summary>
		public bool SortMenuButtonVisible {
			// This also gates clicks, so a collapsed box ignores clicks in the icon area.
			get { return InnerGroupBox.Expanded && Parameter is SearchParameterMultiSelect; }
		}

		protected virtual int SortButtonXLocation {
			// Keeps 4 pixels of right margin; for example, a width of 200 with a 16-pixel icon
			// gives x = 180, and with no icon gives 196.
			get { return InnerGroupBox.Width - (SortMenuIcon != null ? SortMenuIcon.Width : 0) - 4; }
		}

		internal RtsParameterControlBase ParameterControl {
			get {
				// Looks only at the first child of the inner panel and returns null if that child
				// is not a parameter control.
				if (InnerGroupBox.Panel.Controls.Count > 0 &&
					InnerGroupBox.Panel.Controls[0] is RtsParameterControlBase) {
					return (RtsParameterControlBase)InnerGroupBox.Panel.Controls[0];
				} else return null;
			}
		}

		public RtsParameterBox(SearchParameterBase parameter, SearchConfigAppearance configAppearance):
			this(parameter, 3, configAppearance) {
		}

		private IContainer components = null;

		public RtsParameterBox(SearchParameterBase parameter, int controlsBeforeMoreLable, SearchConfigAppearance configAppearance):
			base(controlsBeforeMoreLable, configAppearance, false) {
			InitializeComponent();

			// Images are loaded first because InitSortMenuButton below sizes the rectangle from
			// the current icon.
			UpdateImages(configAppearance);

			Parameter=parameter;
			Checked=Parameter.Enabled;
			Parameter.EnabledChanged+=new EventHandler<EnabledChangedEventArgs>(Parameter_EnabledChanged);
			Parameter.VisibilityChanged+=new EventHandler(Parameter_VisibilityChanged);

			InnerGroupBox.Resize+=new EventHandler(InnerGroupBox_Resize);
			InnerGroupBox.Click+=new EventHandler(InnerGroupBox_Click);

			InitSortMenuButton();
		}

		protected override void checkBox_CheckedChanged(object sender, EventArgs e) {
			// base method changes the CheckState property to sync it with the property of the inner Group-Box
			// (this property is changed when clicking on the group box, but not when changing this propert
			// truly - don't ask why)
			base.checkBox_CheckedChanged(sender, e);

			// base method changes Checked and CheckState, also triggering CheckStateChanged events (eventually). 
			// But this doesn't really change the parameters!
			if (Checked!=Parameter.Enabled) {
				// Unhooks the own handler around SetEnabling so that an EnabledChanged raised by
				// that call does not write Checked back into the box while this change is running.
				// The handler is attached again right after.
				Parameter.EnabledChanged-=new EventHandler<EnabledChangedEventArgs>(Parameter_EnabledChanged);
				Parameter.SetEnabling(Checked, EnablingCause.byUserInput);
				Parameter.EnabledChanged+=new EventHandler<EnabledChangedEventArgs>(Parameter_EnabledChanged);
			}
		}

		private void Parameter_VisibilityChanged(object sender, EventArgs e) {
			RefreshVisibility();
		}

		private void Parameter_EnabledChanged(object sender, EventArgs e) {
			// This is the other direction: a change made on the parameter updates the check box.
			Checked=Parameter.Enabled;
		}

		protected override void Panel_ControlAdded(object sender, ControlEventArgs e) {
			base.Panel_ControlAdded(sender, e);
			if (e.Control is RtsParameterControlBase) {
				// A newly added parameter control brings its own parameter's Enabled state into
				// the check box.
				Checked=((RtsParameterControlBase)e.Control).Parameter.Enabled;
			}
		}

		/// <summary>
		/// Does not call the base handler; it only adds the icon, and only when it is visible and
		/// an image exists.
		/// </summary>
		protected override void InnerGroupBox_Paint(object sender, PaintEventArgs e) {
			if (SortMenuButtonVisible && SortMenuIcon != null) {
				e.Graphics.DrawImage(SortMenuIcon, sortMenuIconRectangle);
			}
		}

		protected virtual void InnerGroupBox_Resize(object sender, EventArgs e) {
			InitSortMenuButton();
		}

		protected virtual void InnerGroupBox_Click(object sender, EventArgs e) {
			// Gets the click position by casting to MouseEventArgs, in the same coordinates as
			// sortMenuIconRectangle.
			Point pos = ((MouseEventArgs)e).Location;
			if (SortMenuButtonVisible && sortMenuIconRectangle.Contains(pos)) {
				MetadataConfigForm mcf = new MetadataConfigForm();
				mcf.Initialize((ISearchParameterSelect)Parameter);
				ThemeDialog.ShowConfigControl(mcf, Translator.Translation("RTS.CONFIGFORM_METADATA_HEAD_LABEL"));
			}
		}

		protected void InitSortMenuButton() {
			// The icon sits on the top edge (y = 0). Its size is empty when there is no image, so
			// no click can hit it.
			sortMenuIconRectangle.Location=new Point(SortButtonXLocation, 0);
			sortMenuIconRectangle.Size=SortMenuIcon != null ? SortMenuIcon.Size : Size.Empty;
		}
		
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components!=null) {
					components.Dispose();
				}
				if (Parameter!=null) {
					// Removing with new delegate instances works because delegates that target the
					// same method on the same object compare equal.
					Parameter.EnabledChanged-=new EventHandler<EnabledChangedEventArgs>(Parameter_EnabledChanged);
					Parameter.VisibilityChanged-=new EventHandler(Parameter_VisibilityChanged);
				}
				if (InnerGroupBox!=null) {
					InnerGroupBox.Resize-=new EventHandler(InnerGroupBox_Resize);
					InnerGroupBox.Click-=new EventHandler(InnerGroupBox_Click);
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only swaps the images; the rectangle keeps its old size until the next resize or
		/// InitSortMenuButton call.
		/// </summary>
		public virtual void UpdateImages(SearchConfigAppearance configAppearance) {
			Theme theme;
			if (configAppearance.TryGetTheme(out theme)) {
				_SortMenuIcon=theme.GetImage(ImageId.SortMenuButton);
				_SortMenuIconDisabled=theme.GetImageDisabled(ImageId.SortMenuButton);
			} else {
				_SortMenuIcon=null;
				_SortMenuIconDisabled=null;
			}
		}

		SearchParameterBase IParameterControl.Parameter {
			get { return this.Parameter; }
		}

		private void InitializeComponent() {
			components=new Container();
			AutoScaleMode=AutoScaleMode.Font;
		}
	}
}
