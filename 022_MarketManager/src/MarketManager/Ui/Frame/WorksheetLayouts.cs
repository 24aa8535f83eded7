/*
 * Loads every worksheet layout file with the wsl extension from the configured layouts directory
 * into an array, then lets callers index, count, enumerate and delete the layouts. Files that
 * WorksheetLayout.ReadXml returns null for are skipped. Delete removes the file from disk first
 * and only then drops the entry, raising Changed so views such as WorksheetLayoutsControl can
 * rebuild their previews.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MarketManager.Ui.Frame;
using System.IO;

namespace MarketManager.Ui.Frame
{

		#region WorksheetLayouts

	/// <summary>
	/// Liste aller verfügbaren Arbeitsmappenlayouts.
	/// </summary>
	internal class WorksheetLayouts : IEnumerable
	{
		#region Private Felder
		/// <summary>
		/// Delete replaces this array with a new one instead of changing it in place, so an
		/// enumeration already running keeps walking the old array.
		/// </summary>
		WorksheetLayout[] layouts;
		#endregion

		#region Konstruktion, Initialisierung und Disposition

		/// <summary>
		/// Neue Instanz der Layouts-Klasse. 
		/// </summary>
		public WorksheetLayouts ()
		{
			string extension = "wsl";
			string[] filenames = System.IO.Directory.GetFiles (LayoutFolder, "*." + extension);

			List<WorksheetLayout> layouts = new List<WorksheetLayout> ();

			foreach (string filename in filenames)
			{
				WorksheetLayout layout = WorksheetLayout.ReadXml (filename);
				if (layout != null)
				{
					layouts.Add (layout);
				}
			}

			this.layouts = layouts.ToArray ();
		}

		#endregion

		#region Ereignisse
		public event System.EventHandler Changed;
		private void OnChanged ()
		{
			if (Changed != null)
			{
				Changed (this, System.EventArgs.Empty);
			}
		}
		#endregion

		#region Öffentliche Eigenschaften
		public WorksheetLayout this [int index]
		{
			get { return layouts[index]; }
		}
		private string LayoutFolder
		{
			get 
			{
				if (MarketManager.Core.AppUtils.Settings != null)
				{
					return MarketManager.Core.AppUtils.Settings.GetDirectory(Core.Settings.Directory.Layouts);
				}
				return string.Empty;
			}
		}

		public int Count
		{
			get
			{
				return layouts.Length;
			}
		}

	/// <summary>
	/// Löscht ein einzelnes WSL Layout aus dem Ordner.
	/// </summary>
	/// <param name="layout">Das zu löschende Layout</param>
		/// <returns>Befehl ob Löschvorgang funktioniert hat oder nicht.</returns>
		public bool Delete (WorksheetLayout layout)
		{
			// Each entry is compared with == against the given layout. Nulls were skipped at load,
			// so a null argument matches nothing and returns false.
			for (int index = 0; index < layouts.Length; index++)
			{
				if (layouts [index] == layout)
				{
					if (!string.IsNullOrEmpty (layout.FileName) && File.Exists (layout.FileName))
					{
						try
						{
							File.Delete (layout.FileName);
						}
						catch (Exception ex) 
						{
							//ggf. wird die Datei gerade verwendet, man tut nichts, die Datei bleibt vorhanden
							MarketManager.Core.AppUtils.Logger.Info ("WorksheetLayouts: Fehler in Delete: " + ex.Message + ".");
						}
						// Success is judged by the file being gone, so a locked file that could
						// not be deleted leaves the entry in place and returns false.
						if (!File.Exists (layout.FileName))
						{
							List<WorksheetLayout> layoutList = new List<WorksheetLayout> (layouts);
							layoutList.RemoveAt (index);
							layouts = layoutList.ToArray ();
							OnChanged ();
							return true;
						}
					}
					// A layout with no file name, or whose file no longer exists, ends the search
					// here without being removed.
					break;
				}
			}
			return false;
		}
		

		#endregion

		#region IEnumerable Member

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return layouts.GetEnumerator ();
		}

		#endregion
	} 
	#endregion
}
