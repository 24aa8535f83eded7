/*
 * Toolbar tool that hosts a themed calendar combo inside a captioned container control and reports
 * every user change of its date as a tool click. The constructor builds the container, parks it
 * hidden on the main application form, and hooks the editor's ValueChanged; SetValue changes the
 * date from code without raising that click. Caption changes made on the shared props are copied
 * into the container's caption, and Dispose unhooks and releases the container.
 */
using System;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Tools
{
	public class ThemeCalendarComboTool : ControlContainerTool, IImageTool
	{
		private Look.ImageId imageId;
		private TitleEditorControl<Look.Controls.ThemeCalendarCombo> titleControl;

		public Look.Controls.ThemeCalendarCombo EditorControl
		{
			get { return titleControl.Control; }
		}

		public ThemeCalendarComboTool(string key, Look.ImageId imageId)
			: base(key)
		{
			this.imageId = imageId;
			titleControl = new TitleEditorControl<Look.Controls.ThemeCalendarCombo>();
			titleControl.Visible = false;
			// Adding the container to the main form gives it a parent before the toolbar shows it;
			// Dispose later sets Parent back to null.
			MainUi.Instance.ApplicationForm.Controls.Add(titleControl);
			Control = titleControl;
			SharedProps.AllowMultipleInstances = false;

			EditorControl.ValueChanged += new EventHandler(Editor_ValueChanged);
		}

		public void SetValue(DateTime? value)
		{
			EditorControl.ValueChanged -= new EventHandler(Editor_ValueChanged);
			// Null is passed as DBNull.Value; the handler is detached around this assignment so
			// setting a value from code does not fire OnToolClick.
			EditorControl.Value = value.HasValue? (object)value.Value : DBNull.Value;
			EditorControl.ValueChanged += new EventHandler(Editor_ValueChanged);
		}
		#region event-handler
		private void Editor_ValueChanged(object sender, EventArgs e)
		{
			OnToolClick();
		}
		#endregion

		#region Public Properties
		//---- Public Properties ----//

		#region IImageTool Members
		public Look.ImageId ImageId
		{
			get { return imageId; }
		}

		public void SetImage(System.Drawing.Image image)
		{
			SharedProps.AppearancesSmall.Appearance.Image = image;
		}
		#endregion
		#endregion

		#region Overrides
		//---- Overrides ----//
		#region OnSubObjectPropChanged

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			base.OnSubObjectPropChanged(propChange);

			// 05.04.2010: der HandleLocalization() aus dem UnicManager ändert auch für die ToolsCollection die Captions, dies führte aber jetzt bei der 
			// Suche-Drop-Down-Box dazu, dass die alle Begriffe die vom User eingegeben wurden auf den Wert des eigentlichen letzten gesetzten Values überschrieben wurde...

			if (propChange.PropId.ToString() == "Caption")
			{
				(this.Control as TitleEditorControl<Look.Controls.ThemeCalendarCombo>).Caption = (propChange.Source as SharedProps).Caption;
			}
		}

		#endregion

		#region Dispose
		public override void Dispose()
		{
			if (titleControl != null)
			{
				EditorControl.ValueChanged -= new EventHandler(Editor_ValueChanged);
				titleControl.Parent = null;
				titleControl.Dispose();
				titleControl = null;
			}
			base.Dispose();
		}
		#endregion

		#endregion
	}
}
