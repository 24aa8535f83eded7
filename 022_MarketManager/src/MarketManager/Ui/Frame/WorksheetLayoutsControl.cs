using System;
using Infragistics.Win.Misc;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Frame
{
	/// <summary>
	/// Auflistung der Arbeitsmappenlayouts.
	/// </summary>
	internal class WorksheetLayoutsControl : System.Windows.Forms.UserControl
	{
		#region Private Felder

		private IConfigAppearance appearance;

		private WorksheetLayouts layouts = null;
		private WorksheetLayoutPreviewControl selectedControl = null;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Konstruktion, Initialisierung und Disposition

		/// <summary>
		/// Neue Instanz der WorksheetLayoutsControl-Klasse. 
		/// </summary>
		public WorksheetLayoutsControl ()
		{
			this.InitializeComponent ();
		}

		/// <summary>
		/// Neue Instanz der WorksheetLayoutsControl-Klasse. 
		/// </summary>
		public WorksheetLayoutsControl (IConfigAppearance appearance)
			: this ()
		{
			this.appearance = appearance;
		}

		#endregion

		#region Ereignisse

		public event System.EventHandler PreviewDoubleClick;
		private void OnPreviewDoubleClick ()
		{
			if (PreviewDoubleClick != null)
			{
				PreviewDoubleClick (this, System.EventArgs.Empty);
			}
		}
		#endregion

		#region Öffentliche Eigenschaften

		/// <summary>
		/// Liste der anzuzeigenden Arbeitsmappenlayouts.
		/// </summary>
		public WorksheetLayouts Layouts
		{
			get
			{
				return layouts;
			}
			set
			{
				if (value != layouts)
				{
					if (layouts != null)
					{
						// The old list is unhooked so that its Changed event no longer rebuilds
						// this control.
						layouts.Changed -= new System.EventHandler(layouts_Changed);
					}

					layouts = value;
					ArrangeControls ();

					if (layouts != null)
					{
						layouts.Changed += new System.EventHandler(layouts_Changed);
					}
				}
			}
		}

		/// <summary>
		/// Auswahl des Controls.
		/// </summary>
		WorksheetLayoutPreviewControl SelectedControl
		{
			get
			{
				return selectedControl;
			}
			set
			{
				if (value != selectedControl)
				{
					if (selectedControl != null)
					{
						selectedControl.IsSelected = false;
					}

					selectedControl = value;
						
					if (selectedControl != null)
					{
						selectedControl.IsSelected = true;
					}
				}
			}
		}

		/// <summary>
		/// Ausgewählte Arbeitsmappenlayout.
		/// </summary>
		public WorksheetLayout SelectedLayout
		{
			get
			{
				if (selectedControl != null)
				{
					return selectedControl.WorksheetLayout;
				}
				return null;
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
				// The value is only stored. Existing previews keep the old appearance until the
				// next rebuild.
				appearance = value;
			}
		}

		#endregion

		#region Private Eigenschaften und Methoden
#region Hilfsmethoden

		/// <summary>
		/// Gibt an, ob die Controls im Landscape- oder Portrait-Modus angeordnet werden sollen.
		/// </summary>
		/// <param name="clientSize">Zogröße des Clientbereichs.</param>
		/// <param name="factor">Faktor, den das Seitenverhältniss überschreiten muss, um im Landscape-Modus arrangiert zu werden.</param>
		private static bool IsLandscape (Size clientSize, double factor)
		{
			// The area counts as wide when height divided by width is below the factor, which is
			// 0.75 here. A zero width gives an infinite or undefined ratio and counts as tall.
			return ((double) clientSize.Height) / ((double) clientSize.Width) < factor;
		}

		/// <summary>
		/// Gibt die Größe eines Controls an.
		/// </summary>
		/// <param name="clientSize">Zogröße des Clientbereichs.</param>
		/// <param name="columns">Anzahl der Spalten in denen die Controls dargestellt werden sollen.</param>
		/// <param name="rows">Anzahl der Zeilen in denen die Controls dargestellt werden sollen.</param>
		/// <param name="factor">Faktor, den das Seitenverhältniss überschreiten muss, um im Landscape-Modus arrangiert zu werden.</param>
		private static Size GetSize (Size clientSize, int columns, int rows, double factor)
		{
			int width, height;
			// Tiles keep a 4:3 shape. In a wide area the width comes from the column count;
			// otherwise the height comes from the row count. Example: 1000 x 565 with 3 columns
			// gives 333 x 249.
			if (IsLandscape (clientSize, factor))
			{
				width = (int) System.Math.Floor ((double) clientSize.Width / (double) columns);
				height = (int) System.Math.Floor (width * factor);
			}
			else
			{
				height = (int) System.Math.Floor ((double) clientSize.Height / (double) rows);
				width = (int) System.Math.Floor (height / factor);
			}
			return new Size (width, height);
		}

		/// <summary>
		/// Ermittelt die Anzahl der Zeilen und Spalten der Controls-Anordnung.
		/// </summary>
		/// <param name="count">Anzahl der in dem Control verfügbaren Controls.</param>
		/// <param name="clientSize">Zogröße des Clientbereichs des Steuerlements.</param>
		/// <param name="columns">Out: Anzahl der Spalten.</param>
		/// <param name="rows">Out: Anzahl der Zeilen.</param>
		/// <param name="size">Größe der einzelnen Preview-Controls.</param>
		private static void GetArrangement (int count, Size clientSize, out int columns, out int rows, out Size size)
		{
			double factor = 3.0 / 4.0;

			columns = 1;
			rows = 1;
			size = GetSize (clientSize, columns, rows, factor);

			// The grid grows by one column at a time in a wide area, or by one row in a tall one.
			// It then fits as many of the other dimension as the tile size allows, until every
			// layout has a cell. Example: 5 layouts in 1000 x 565, which is wide. Two columns give
			// 500 x 375 tiles and 1 row. Three columns give 333 x 249 tiles and 2 rows, which is 6
			// cells, so the loop stops. A tile taller than the area gives 0 rows, and the loop
			// just adds more columns.
			while (rows * columns < count)
			{
				bool landscape = IsLandscape (clientSize, factor);
				if (landscape)
				{
					columns++;
				}
				else
				{
					rows++;
				}
				size = GetSize (clientSize, columns, rows, factor);
				// This prevents an endless loop when the area is too small, for example
				// zero-sized. The grid may then have fewer cells than there are layouts, and the
				// tiles have no area.
				if (size.Width <= 0 || size.Height <= 0)
				{
					break;
				}
				if (landscape)
				{
					rows = (int) System.Math.Floor ((double) clientSize.Height / (double) size.Height);
				}
				else
				{
					columns = (int) System.Math.Floor ((double) clientSize.Width / (double) size.Width);
				}
			}
		}
		#endregion

		/// <summary>
		/// Arrangiert die Vorschausteuerlemente neu.
		/// </summary>
		private void ArrangeControls ()
		{
			// The mouse handlers are unhooked before each preview is dropped.
			while (this.Controls.Count > 0)
			{
				Control control = this.Controls[0];
				control.MouseClick -= new System.Windows.Forms.MouseEventHandler(control_MouseClick);
				control.MouseDoubleClick -= new System.Windows.Forms.MouseEventHandler(control_MouseDoubleClick);
				this.Controls.RemoveAt (0);
				control.Dispose ();
			}

			// Every rebuild, whether from a resize or a list change, resets the selection to the
			// first layout. The field is cleared directly because the old previews are already
			// removed.
			selectedControl = null;
			if (layouts != null)
			{
				int columns, rows;
				Size size;
				WorksheetLayoutsControl.GetArrangement (layouts.Count, this.ClientSize, out columns, out rows, out size);

				int actualColumn = 0;
				int actualRow = 0;
				foreach (WorksheetLayout layout in layouts)
				{
					WorksheetLayoutPreviewControl control = new WorksheetLayoutPreviewControl (layout, appearance);
					this.Controls.Add (control);
					control.Location = new Point (actualColumn * size.Width, actualRow * size.Height);
					control.Size = size;
					control.MouseClick += new System.Windows.Forms.MouseEventHandler(control_MouseClick);
					control.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(control_MouseDoubleClick);
					// Previews take no keyboard focus, so selection is by mouse only.
					control.TabStop = false;

					if (this.SelectedControl == null)
					{
						this.SelectedControl = control;
					}
					// Previews fill row by row and wrap after the computed column count.
					if (actualColumn < columns - 1)
					{
						actualColumn++;
					}
					else
					{
						actualRow++;
						actualColumn = 0;
					}
				}
			}
		}
		#endregion

		#region Auf Ereignisse reagieren
		private void control_MouseClick(object sender, MouseEventArgs e)
		{
			if (sender is WorksheetLayoutPreviewControl)
			{
				this.SelectedControl = (WorksheetLayoutPreviewControl) sender;
			}
		}

		private void control_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (sender is WorksheetLayoutPreviewControl)
			{
				this.OnPreviewDoubleClick ();
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			this.ArrangeControls ();
		}

		private void layouts_Changed(object sender, EventArgs e)
		{
			this.ArrangeControls ();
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
			// WorksheetLayoutsControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion
	}
}
