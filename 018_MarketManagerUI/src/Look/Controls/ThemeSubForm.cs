/*
 * A themed form whose two virtual methods do nothing here; subclasses override them to react to
 * appearance or serializable property changes.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;

namespace MarketManager.Ui.Look.Controls
{
	public class ThemeSubForm : ThemeForm
	{
		private System.ComponentModel.IContainer components = null;

		public ThemeSubForm()
		{
			this.InitializeComponent();
		}

		public virtual void ApplyAppearanceChanges(ThemeManagerHelper helper)
		{ }

		public virtual void ApplySerializablePropertiesChanges()
		{ }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows

		#region Windows Form Designer generated code
		/// <summary>
		/// Creates the container that Dispose releases and sets font autoscaling and the default
		/// caption.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "ThemeSubForm";
		}
		#endregion

		#endregion
	}
}
