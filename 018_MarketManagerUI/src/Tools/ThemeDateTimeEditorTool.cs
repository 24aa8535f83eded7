/*
 * Toolbar tool that embeds a themed date-time editor with a title inside a container control,
 * shown with its drop-down button always visible. User edits raise OnToolClick, while SetValue
 * writes a date without doing so. Caption changes on the shared props are mirrored to the title,
 * and Dispose detaches the handler, unparents the container and disposes it.
 */
using System;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Tools
{
	public class ThemeDateTimeEditorTool : ControlContainerTool, IImageTool
	{
		private Look.ImageId imageId;
		private TitleEditorControl<Look.Controls.ThemeDateTimeEditor> titleControl;

		public Look.Controls.ThemeDateTimeEditor EditorControl
		{
			get { return titleControl.Control; }
		}

		public ThemeDateTimeEditorTool(string key, Look.ImageId imageId)
			: base(key)
		{
			this.imageId = imageId;
			titleControl = new TitleEditorControl<Look.Controls.ThemeDateTimeEditor>();
			EditorControl.DropDownButtonDisplayStyle = ButtonDisplayStyle.Always;
			titleControl.Visible = false;
			MainUi.Instance.ApplicationForm.Controls.Add(titleControl);
			Control = titleControl;
			SharedProps.AllowMultipleInstances = false;

			EditorControl.ValueChanged += new EventHandler(Editor_ValueChanged);
		}

		public void SetValue(DateTime value)
		{
			// Removing and re-adding works because a new delegate for the same instance and method
			// compares equal; without it the programmatic assignment would be reported as a tool
			// click.
			EditorControl.ValueChanged -= new EventHandler(Editor_ValueChanged);
			EditorControl.Value = value;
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
			if (propChange.PropId.ToString() == "Caption")
				(this.Control as TitleEditorControl<Look.Controls.ThemeDateTimeEditor>).Caption = (propChange.Source as SharedProps).Caption;
		}

		#endregion

		#region Dispose
		public override void Dispose()
		{
			// The null check lets Dispose run a second time without touching a released editor.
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
