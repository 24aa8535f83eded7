using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;

namespace MarketManager.Ui {
	/// <summary>
	/// Zeigt Tooltips für Zellen an, die nicht richtig als Text angezeigt wurden weil sie zu kurz sind.
	/// Wird über einen <see cref="ITooltipTableContainer"/> erstellt (z.b. im ResultGrid: <see cref="GridGridControl"/>)
	/// </summary>
	public class CellToolTip : UltraToolTipManager {
		private ITooltipCell cell = null;			
		
		private Control control; 
		private UltraToolTipInfo info = null;
		private Point mouseLocation = new Point(0,0);
		/// <summary>
		/// Wird aufgerufen, wenn ein Tooltip angezeigt wird, und ermöglicht es, den anzuzeigenden Text
		/// von außen zu verändern
		/// </summary>
		public event EventHandler<ToolTipShowedEventArgs> OnToolTipShowed;


		/// <summary>
		/// Zelle, für die der ToolTip angezeigt werden soll
		/// </summary>
		public ITooltipCell Cell {
			get { return cell; }
			set {
				if (cell != value) { // Zelle hat sich geändert
					// Closing first unlinks the old cell (ParentToolTip = null) while the field
					// still points at it; after the assignment the old cell would keep a reference
					// to this tooltip.
					CloseToolTip(); // der ToolTip gehört jetzt zu einer anderen Zelle -> schließen
					cell = value; // neue Zelle setzen
					if (cell != null && cell.IsToolTipSupported) // wenn neue Zelle nicht null und ToolTips unterstützt
						cell.ParentToolTip = this; // Zelle mit diesem ToolTip verknüpfen
					// The text is cleared before the new cell is checked, so a stale text from the
					// old cell is never shown for the new one.
					info.ToolTipText = "";
					CheckAndShowToolTip();
				}
			}
		}


		public Point MouseLocation {
			get {
				return mouseLocation;
			}
			set {
				mouseLocation = value;
			}
		}

		/// <summary>
		/// Erstellt einen neuen <see cref="CellToolTip"/> für das Control
		/// </summary>
		public CellToolTip(Control control) {
			this.control = control; // Control, in das der ToolTip eingebunden wird speichern 
			
			// The check comes after the field is assigned but before any handlers are attached, so
			// a rejected control is never subscribed to.
			if (!(control is ITooltipTableContainer)) // wenn Control kein ToolTipTableContainer -> Exception
				throw new Exception("CellToolTip kann nur mit einem ITooltipTableContainer erstellt werden");

			
			info = new UltraToolTipInfo(); // Infragistics ToolTip Info erstellen

			DisplayStyle = ToolTipDisplayStyle.Default;
			
			base.SetUltraToolTip(control, info); // ToolTip zum Control hinzufügen

			this.control.MouseDown += new MouseEventHandler(control_MouseDown);
			this.control.MouseUp += new MouseEventHandler(control_MouseUp);
			this.control.LostFocus += new EventHandler(control_LostFocus);
			// Click is needed because newer grids react to hover and may not raise the other mouse
			// events that would close the tooltip.
			this.control.Click += new EventHandler(control_Click); // immer Click hinzufügen, da ab Infragistics 2013.1 UltraGrid das Hovern unterstützt, und keine Click events mehr bekommt
			this.control.Leave += new EventHandler(control_Leave);
			this.control.ChangeUICues += new UICuesEventHandler(control_ChangeUICues);
			this.control.MouseLeave += new EventHandler(control_MouseLeave);
		}


		private void control_ChangeUICues(object sender, UICuesEventArgs e) {
			CloseToolTip();
		}
		private void control_Leave(object sender, EventArgs e) {
			CloseToolTip();
		}

		private void control_Click(object sender, EventArgs e) {
			CloseToolTip();
		}

		private void control_LostFocus(object sender, EventArgs e) {
			CloseToolTip();
		}


		private void control_MouseUp(object sender, MouseEventArgs e) {
			CloseToolTip();
		}

		private void control_MouseDown(object sender, MouseEventArgs e) {
			CloseToolTip();
		}

		private void control_MouseLeave(object sender, EventArgs e) {
			CloseToolTip();
		}
		
		/// <summary>
		/// Zeigt den ToolTip an
		/// </summary>
		public void ShowToolTip() {
			ITooltipTableContainer TableContainer = control as ITooltipTableContainer;
			// No null check on cell here; calling this public overload without a cell set will
			// fail.
			Size fittedSize = TableContainer.GetFittedSize(cell); // wie groß der Text sein müsste, damit er nirgends abgeschnitten ist
			Rectangle cellRect = new Rectangle(new Point(0, 0), fittedSize);
			// toolTipText ist der Inhalt der Zelle
			// cellRect stellt die Position und Größe der Zelle dar, und sorgt dafür, dass der ToolTip and der richtigen Stelle angezeigt wird
			ShowToolTip(cellRect);
		}
		private void ShowToolTip(Rectangle rect) {
			info.ToolTipText = cell.GetCellText(mouseLocation); // ToolTipText abhängig von der Mausposition setzen
			// Only the cell origin is converted to screen coordinates; rect is the size from
			// GetFittedSize, with its location at 0,0.
			Point point = control.PointToScreen(cell.Location); // Basis-Location des Tooltips ist Screen-Koordinate der Zelle
			base.ShowToolTip(control, rect, point); // ToolTip neu anzeigen
		}

		/// <summary>
		/// Zeigt einen ToolTip mit gegebenen Wert an.
		/// Kann auch von außerhalb als das <see cref="CellToolTip"/> genutzt werden, ohne die Tabellen-Logik zu nutzen
		/// </summary>
		/// <param name="text">Text für den Tooltip</param>
		/// <param name="mouseLocation">Location für den Tooltip</param>
		public void ShowToolTip(string text, Point mouseLocation) {
			info.ToolTipText = text;
			Point point = control.PointToScreen(mouseLocation);

			ShowToolTip(control, point);
		}
		public void ShowToolTip(string text) {
			ShowToolTip(text, mouseLocation);
		}

		/// <summary>
		/// Schließt den ToolTip, entkoppelt ihn von der zugehörigen Zelle
		/// </summary>
		private void CloseToolTip() {
			// Unlinking the cell first means a cell never keeps pointing at a tooltip that is
			// already hidden.
			if(cell != null)
				cell.ParentToolTip = null;
			HideToolTip();
		}


		/// <summary>
		/// Prüft, ob der ToolTip angezeigt werden soll, und zeigt ihn gegebenenfalls an
		/// <para>HINWEIS: Da diese Methode von außerhalb der Klasse benutzt wird, benötigt Sie in diesem Fall ein "Cell" ungleich null</para>
		/// </summary>
		public void CheckAndShowToolTip() {
			if (cell != null && cell.IsToolTipSupported) {
				// TableContainer = Grid
				if (control is ITooltipTableContainer) {
					ITooltipTableContainer TableContainer = control as ITooltipTableContainer;

					ToolTipShowedEventArgs eventArgs = new ToolTipShowedEventArgs(this.cell, false);
					// Subscribers may set Handled; then the fitted-size check below is skipped and
					// nothing is shown here, so the handler is expected to show the tooltip
					// itself.
					ToolTipShowed(eventArgs);
					// Wenn das Event von außen behandelt wird (QuotePages-Extension), soll hier nicht der Check laufen ob genug Platz ist,
					// sondern direkt der Tooltip angezeigt werden (QuoteDetails), da ggf. noch verändert werden muss und sonst die Größe des Textes nicht stimmt
					if (!eventArgs.Handled) {
                        Size fittedSize = TableContainer.GetFittedSize(cell); // wie groß der Text sein müsste, damit er nirgends abgeschnitten ist
                        // The tooltip appears only when the text needs more room than the cell in
                        // either direction, e.g. fitted width 120 against a cell width 80.
                        if (fittedSize.Width > cell.Width || fittedSize.Height > cell.Height) // Überprüfen ob der Text in das Feld passt
                            ShowToolTip();
                    }
				}
			}
		}

		/// <summary>
		/// Entfernt die Zelle vom <see cref="CellToolTip"/>
		/// </summary>
		public void ResetCell() {
			this.Cell = null;
		}
		/// <summary>
		/// Fügt eine neue Zelle dem <see cref="CellToolTip"/> hinzu
		/// </summary>
		public void SetCell(ITooltipCell cell) {
			this.Cell = cell;
		}

		/// <summary>
		/// The event is raised synchronously, so handlers can change eventArgs before the Handled
		/// check.
		/// </summary>
		private void ToolTipShowed(ToolTipShowedEventArgs eventArgs) {
			if (OnToolTipShowed != null) {
				OnToolTipShowed(this, eventArgs);
			}
		}



        protected override void Dispose(bool disposing) {
			// Setting Cell to null runs CloseToolTip, which touches info and the base hide, so
			// this must happen before base.Dispose.
			Cell = null;
			
			if (control == null) {
				MarketManager.Core.AppUtils.Logger.Info("Exception in CellToolTip: Fehler beim Dispose: das 'Control' ist gleich null. " +
					"Das könnte ein Hinweis dafür sein, dass ein übergeordnetes Element (QuotePanel, ResultGrid, MatrixControl usw.) nicht richtig weggeräumt ist. ");
			}
			else {
				// Every handler attached in the constructor is removed here; a new one added there
				// must also be removed here or the control keeps this object alive.
				control.MouseDown -= new MouseEventHandler(control_MouseDown);
				control.MouseUp -= new MouseEventHandler(control_MouseUp);
				control.LostFocus -= new EventHandler(control_LostFocus);
				control.Click -= new EventHandler(control_Click);
				control.Leave -= new EventHandler(control_Leave);
				control.ChangeUICues -= new UICuesEventHandler(control_ChangeUICues);
				control.MouseLeave -= new EventHandler(control_MouseLeave);
				control = null;
			}

			base.Dispose(disposing);
		}



		/// <summary>
		/// vor dem Ausblenden den Text zurücksetzen, damit der UltratoolTipManager nicht implizit beim nächsten Anzeigen die Position
		/// der letzten Zelle verwendet
		/// </summary>
		private void HideToolTip() {
			// Clearing the text before hiding keeps the manager from reusing the last cell's
			// position on the next show.
			info.ToolTipText = "";
			base.HideToolTip();
		}

	}

}
