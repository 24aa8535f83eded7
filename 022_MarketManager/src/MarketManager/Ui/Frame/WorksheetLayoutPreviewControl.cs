using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Frame
{
	/// <summary>
	/// Vorschaucontrol für eine Arbeitsmappe.
	/// </summary>
	internal class WorksheetLayoutPreviewControl : System.Windows.Forms.UserControl
	{
		#region Private Felder

		private IConfigAppearance appearance;
		private ConfigPainter painter;

		private WorksheetLayout layout = null;

		private bool isSelected = false;
		private Color selectionColor = Color.Red;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Konstruktion, Initialisierung und Disposition

		/// <summary>
		/// Neue Instanz der WorksheetLayoutPreviewControl-Klasse. 
		/// </summary>
		public WorksheetLayoutPreviewControl ()
		{
			this.InitializeComponent ();
		}

		/// <summary>
		/// Neue Instanz der WorksheetLayoutPreviewControl-Klasse. 
		/// </summary>
		public WorksheetLayoutPreviewControl (WorksheetLayout layout, IConfigAppearance appearance)
			: this ()
		{
			this.WorksheetLayout = layout;
			this.Appearance = appearance;
		}

		#endregion

		#region Öffentliche Eigenschaften

		internal WorksheetLayout WorksheetLayout
		{
			get
			{
				return layout;
			}
			set
			{
				if (value != layout)
				{
					layout = value;
					this.Invalidate ();
				}
			}
		}

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				if (value != isSelected)
				{
					isSelected = value;
					this.Invalidate ();
				}
			}
		}

		public Color SelectionColor
		{
			get
			{
				return selectionColor;
			}
			set
			{
				if (value != selectionColor)
				{
					selectionColor = value;
					if (this.IsSelected)
					{
						this.Invalidate ();
					}
				}
			}
		}

		public IConfigAppearance Appearance
		{
			get
			{
				return appearance;
			}
			set
			{
				if (value != appearance)
				{
					appearance = value;

					// The painter stays null until an appearance other than null is first
					// assigned, because the field starts as null and an equal value is ignored.
					// Until then both paint methods draw only the default background. Each new
					// appearance disposes and replaces the old painter.
					if (painter != null)
					{
						painter.Dispose ();
					}
					painter = new ConfigPainter (appearance);
				}
			}
		}

		#endregion

		#region Zeichnen des Controls

		/// <summary>
		/// Zeichnet den Hintergrund des Steuerelements.
		/// </summary>
		/// <param name="e">Ein <see cref="T:System.Windows.Forms.PaintEventArgs" />, das die zu zeichnenden Informationen enthält.</param>
		protected override void OnPaintBackground (System.Windows.Forms.PaintEventArgs e)
		{
			// A selected preview fills its whole client area, margin included, in the form
			// background color. OnPaint covers the inner area, so only the 5-pixel margin shows as
			// the highlight.
			if (this.isSelected && painter != null)
			{
				using (GdiGraphics graphics = new GdiGraphics (e.Graphics, false))
				{
					painter.FillRectangle (graphics, this.ClientRectangle, PainterColors.FormBackground);
				}
			}
			else
			{
				base.OnPaintBackground (e);
			}
		}

		/// <summary>
		/// Erzingt das Paint-Ereignis.
		/// </summary>
		/// <param name="e">Ein <see cref="T:System.Windows.Forms.PaintEventArgs" />, das die zu zeichnenden Informationen enthält.</param>
		protected override void OnPaint (System.Windows.Forms.PaintEventArgs e)
		{
			if (layout != null && painter != null)
			{
				int offset = 5;
				// This keeps a 5-pixel margin on every side. A 200 x 150 client gives an area at
				// (5, 5) of 189 x 139, whose far edges end at 194 and 144.
				Rectangle client = new Rectangle (new Point (offset, offset), new Size (this.ClientSize.Width - 2 * offset - 1, this.ClientSize.Height - 2 * offset - 1));
				using (GdiGraphics graphics = new GdiGraphics (e.Graphics, false))
				{
					painter.FillRectangle (graphics, client, PainterColors.DetailBackground);
					// The rectangles are relative to an area of the given size with its origin at
					// zero, so each one is moved by the margin.
					foreach (Rectangle rect in layout.Preview.GetRectangles (client.Size))
					{
						Rectangle paintRect = new Rectangle (new Point (rect.X + offset, rect.Y + offset), rect.Size);
						painter.DrawRectangle (graphics, paintRect, PainterColors.BorderNormal);
					}
				}
			}
		}

		#endregion

		#region Disposition
		/// <summary>
		/// Gibt ggf. verwendete Ressourcen wieder frei.
		/// </summary>
		/// <param name="disposing"><see langword="true"/>, wenn verwaltete Ressourcen freigegeben werden sollen; andernfalls <see langword="false"/>.</param>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// The painter is owned by this control and is released with it.
				if (painter != null)
				{
					painter.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generierter Code 

		/// <summary>
		/// Die Objekterzeugung unterstützende Methode. Der Inhalt der Methode wird
		/// vom Code-Editor generiert. Gegebenenfalls wird diese Methode von Hand geändert.
		/// </summary>
		private void InitializeComponent ()
		{
			components = new System.ComponentModel.Container();
			// 
			// WorksheetLayoutPreviewControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion
	}
}
