/*
 * Wraps the Windows Forms DataObject with typed store, test and fetch methods for drag-and-drop
 * and clipboard payloads: chain and watchlist symbols, field lists, layout elements, field
 * metadata lists and a toolbar-origin flag. Each Set method stores the payload under the full name
 * of its runtime type, and the matching Contains and Get methods look up that same type name. The
 * static CopyToClipBoard puts any data object on the system clipboard and reports the outcome.
 */
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Style;
using System;
using MarketManager.Ui.DataObjects;

namespace MarketManager.Ui
{
	public class DataObject : System.Windows.Forms.DataObject
    {
		/// <summary>
		/// True when a FieldLists payload is present; it is virtual so a derived data object can
		/// apply a different test.
		/// </summary>
		public virtual bool HasValidCreateControlValue => this.ContainsFieldLists();
        

		#region IDataObject

		public bool ContainsChainSymbol()
		{
			return base.GetDataPresent(typeof(ChainSymbol));
		}

		public void SetChainSymbol(ChainSymbol chainSymbol)
		{
			if (chainSymbol == null) { throw new ArgumentNullException("chainSymbol"); }
			// Stored under the runtime type's name, which GetChainSymbol and ContainsChainSymbol
			// look up.
			SetData(chainSymbol);
		}

		public ChainSymbol GetChainSymbol()
		{
			// Returns null when no ChainSymbol was stored, because GetData yields null and the
			// as-cast passes it through.
			return GetData(typeof(ChainSymbol)) as ChainSymbol;
		}

		public bool ContainsWatchlistSymbol()
		{
			return GetDataPresent(typeof(WatchlistSymbol));
		}

		public void SetWatchlistSymbol(WatchlistSymbol watchlistSymbol)
		{
			if (watchlistSymbol == null) { throw new ArgumentNullException("watchlistSymbol"); }
			SetData(watchlistSymbol);
		}

		public WatchlistSymbol GetWatchlistSymbol()
		{
			return GetData(typeof(WatchlistSymbol)) as WatchlistSymbol;
		}

		public bool ContainsFieldLists()
		{
			return GetDataPresent(typeof(FieldLists));
		}

		public void SetFieldLists(FieldLists fieldLists)
		{
			if (fieldLists == null) { throw new ArgumentNullException("fieldLists"); }
			SetData(fieldLists);
		}

		public FieldLists GetFieldLists()
		{
			return GetData(typeof(FieldLists)) as FieldLists;
		}

		public bool ContainsLayoutElement()
		{
			return GetDataPresent(typeof(LayoutElement));
		}

		public void SetLayoutElement(LayoutElement layoutElement)
		{
			if (layoutElement == null) { throw new ArgumentNullException("layoutElement"); }
			SetData(layoutElement);
		}

		public LayoutElement GetLayoutElement()
		{
			return GetData(typeof(LayoutElement)) as LayoutElement;
		}

		public bool ContainsFieldMetaDataList()
		{
			return GetDataPresent(typeof(FieldMetaDataList));
		}

		public void SetFieldMetaDataList(FieldMetaDataList fieldMetaDataList)
		{
			if (fieldMetaDataList == null) {
			    throw new ArgumentNullException("fieldMetaData");
			}
			SetData(fieldMetaDataList);
		}

		public FieldMetaDataList GetFieldMetaDataList()
		{
			return GetData(typeof(FieldMetaDataList)) as FieldMetaDataList;
		}

		public bool ContainsInputFromToolbar()
		{
			return GetDataPresent(typeof(InputFromToolbar));
		}

		public void SetInputFromToolbar(bool inputFromToolbar)
		{
			// The bool is wrapped in an InputFromToolbar so the flag is stored under that type's
			// name rather than under the name of the Boolean type.
			SetData(new InputFromToolbar(inputFromToolbar));
		}

		public InputFromToolbar GetInputFromToolbar()
		{
			return GetData(typeof(InputFromToolbar)) as InputFromToolbar;
		}
		#endregion

		#region static methods
		/// <summary>
		/// The copy argument goes to Clipboard.SetDataObject, where true keeps the data on the
		/// clipboard after the application exits. Failures are not rethrown: the user sees an error
		/// box if translations exist, and the exception is logged at Info level.
		/// </summary>
		public static void CopyToClipBoard(object data, bool copy)
		{
			Translations translations = AppUtils.Translations;
			try
			{
				System.Windows.Forms.Clipboard.SetDataObject(data, copy);
				// When no translations are available, the status line is skipped and success is
				// silent.
				if (translations != null)
				{
					Core.Util.Status.Status.WriteLine(Core.Util.Status.StatusType.Default, translations["UI.DATAOBJECT_COPYTOCLIPBOARDSUCCEEDED"]);
				}
			}
			catch (Exception ex)
			{
				if (translations != null)
				{
					ThemeMessageBox.ShowError(null, translations["UI.DATAOBJECT_COPYTOCLIPBOARDFAILED"]);
				}
				AppUtils.Logger.Info("DataObject: Exception in CopyToClipBoard: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}
		#endregion

	}
}
