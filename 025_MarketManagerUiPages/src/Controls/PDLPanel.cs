/*
 * Shows a PDL page as a grid of monospaced text cells, live data fields and page links, and lets
 * the user navigate, select, drag and copy them. A page number, or a "MMF_PS:" search string, is
 * requested from the page server; the PDL text that comes back goes through SetPage, which parses
 * it and lets ProcessPDL turn the items into PDLControlItem entries with character-grid locations
 * and pixel bounds. Field updates arrive through OnFieldChanged, repaint only the items indexed
 * under that field, and set a two-second change highlight that timer_Tick clears. Painting uses a
 * cached GdiGraphics buffer that is dropped on resize, on hiding and on disposal, and mouse
 * handlers keep the selection rectangle that copy, drag and field queries read.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Data.Pages;
using MarketManager.Ui.Look;
using MarketManager.Ui.Pages.Appearance;
using MarketManager.Ui.Pages.Events;
using MarketManager.Ui.Pages.Util;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using Raldator.Gdi;
using Raldator.Gdi.Text;
using Raldator.Util;

#endregion

namespace MarketManager.Ui.Pages.Controls
{
	/// <summary>
	/// PDL-Fenster zum Darstellen von PDL-Seiten.
	/// </summary>
	public class PDLPanel : FieldsControl, ISerializableControl, IToolEventHandler, IControlType,
		IPageControl, IReportControl, IReportOwner, IBufferedGraphicsControl, IToolFieldDataCopy, INotifyDisplay
	{
		#region Fields

		/// <summary>
		/// Also used as the control's Name in InitializeComponent.
		/// </summary>
		private const string traceClassId = "PDLPanel";
		/// <summary>
		/// ProcessPDL subscribes this field id once per instrument on the page; a change to it
		/// makes OnFieldChanged reprocess every field of that instrument, and PaintNews underlines
		/// a field when this value is 1 and the underline setting is on.
		/// </summary>
		private const string hasNewsFieldId = "106101";

		/// <summary>
		/// Holds the state that is saved and restored: PageNumber is written each time a page is
		/// applied and Deserialize replaces the whole object. It stays null when the panel is built
		/// without a MainUi instance.
		/// </summary>
		private PDLWindowElement serializableProperties;
		/// <summary>
		/// Created in OnLoad with a 100 ms interval; SetTimer enables it only while the content
		/// painter reports RepaintEnabled, and each tick clears change highlights whose time has
		/// run out.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		/// <summary>
		/// Extra text item that ProcessPDL appends below the lowest page row; it shows
		/// pageUpdateTimeStamp and is repainted by UpdatePageUpdateTime.
		/// </summary>
		private PDLControlItem lUpdateTime;
		/// <summary>
		/// True from a left mouse down until the mouse up; OnMouseMove and PaintPage draw the
		/// rubber-band frame only while it is set.
		/// </summary>
		private bool bHaveMouse;
		/// <summary>
		/// Built once in the constructor so the same delegate instance is handed to
		/// RequestPageSearch on every search.
		/// </summary>
		private PageSearchContainer.PageSearchReceiveDelegate myPageReceivedDelegate;

		/// <summary>
		/// Maps a decimal-place count from 0 to 6 to a numeric format string; PaintFieldControl
		/// uses entry 2 for any count outside that range.
		/// </summary>
		internal static Dictionary<int, string> numberFormats;
		private static TextOptions textOptions;
		/// <summary>
		/// The painter option sets are shared by all panels and only read after the static
		/// constructor; selected wins over inverted, which wins over the per-type default.
		/// </summary>
		private static PainterOptions optionsTextDefault;
		private static PainterOptions optionsTextInverted;
		private static PainterOptions optionsFieldDefault;
		private static PainterOptions optionsFieldInverted;
		private static PainterOptions optionsSelected;
		private static PainterOptions optionsLink;

		/// <summary>
		/// Created on demand by the GdiGraphics property from the window handle and the current
		/// ClientSize; set back to null on size change, on disposal and after a rebuild while
		/// hidden, so the next paint builds a buffer of the right size.
		/// </summary>
		private GdiGraphics gdiGraphics;
		private PageContentAppearance contentAppearance;
		/// <summary>
		/// Raised by OnMouseMove while it draws the reversible frame; timer_Tick does nothing while
		/// it is set.
		/// </summary>
		private bool timerEventHandlersDisabled;
		/// <summary>
		/// Set through DisplayChanged; while false PrePaintControl draws nothing and ProcessPDL
		/// releases the GDI buffer after a rebuild.
		/// </summary>
		private bool isDisplayed;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Guards paintUpdateList and the news-field bookkeeping, which the field-change path, the
		/// timer and the page rebuild all touch.
		/// </summary>
		private object lockObject = new object();
		private PDLPARSER pdlParser = new PDLPARSER();
		/// <summary>
		/// Parser output for the page being built; it is only filled between SetPDL and the end of
		/// SetPage.
		/// </summary>
		private ArrayList pdlItems = new ArrayList();
		/// <summary>
		/// Every item of the current page in parse order, with the update-time label last; hit
		/// tests, selection, painting, sizing and GetPageData all walk this list.
		/// </summary>
		private List<PDLControlItem> controlList = new List<PDLControlItem>();
		private string ID = "";
		/// <summary>
		/// Index from a field to each item that shows it, so one field update repaints only those
		/// items; the same field can appear several times on a page.
		/// </summary>
		private Dictionary<Field, List<PDLControlItem>> fieldControlList = new Dictionary<Field, List<PDLControlItem>>();
		/// <summary>
		/// Items with an active change highlight and the moment it expires, read and written under
		/// lockObject.
		/// </summary>
		private Dictionary<PDLControlItem, DateTime> paintUpdateList = new Dictionary<PDLControlItem, DateTime>();
		private bool disableIntercation = false;
		private bool hasSelectionFrame = false;
		/// <summary>
		/// Current page number or search string, exposed through PageNumber; it is set before a
		/// request so incoming page events can be matched against it.
		/// </summary>
		private string selectedPage = "";
		/// <summary>
		/// Last PDL text applied; SetPage ignores a text equal to it, and it is reset to "" before
		/// each new request so the next page always rebuilds.
		/// </summary>
		private string pageText = "";
		/// <summary>
		/// Selection area in client pixels; after a mouse up it is shrunk to the union of the
		/// bounds of the items it touched.
		/// </summary>
		private Rectangle selectionRect = Rectangle.Empty;
		/// <summary>
		/// Anchor of the rubber band; -1 in X marks that no drag is in progress.
		/// </summary>
		private Point ptOriginal = new Point();
		/// <summary>
		/// Corner of the frame drawn last; -1 means nothing is drawn yet, so the XOR frame is not
		/// erased a second time.
		/// </summary>
		private Point ptLast = new Point();
		private Point selectionStart = new Point();
		/// <summary>
		/// Newest time known for the page content; it starts at the page's own timestamp and
		/// UpdatePageUpdateTime only ever moves it forward.
		/// </summary>
		private DateTime pageUpdateTimeStamp = DateTime.MinValue;
		private bool galsatoPagesUnderlineNews = false;
		/// <summary>
		/// Instrument key to all fields shown for it; the keys also decide which news fields
		/// ProcessPDL subscribes and later removes.
		/// </summary>
		private Dictionary<string, List<Field>> hasNewsDict = new Dictionary<string, List<Field>>();
		private bool useBufferedGdiGraphics = true;
		/// <summary>
		/// Pixel size of one character cell, measured lazily by CharacterSize; Size.Empty means not
		/// measured yet, and a new ContentAppearance resets it.
		/// </summary>
		private Size characterSize = Size.Empty;
		private ContentPainter contentPainter = null;
		/// <summary>
		/// Items that get an outline: pointers always, and text items only when attribute bit 8 set
		/// DrawBox, because &amp;&amp; binds tighter than ||.
		/// </summary>
		private Func<PDLControlItem, bool> controlsWithBorder =
			c => c.FieldItemType == PDLControlItem.ItemType.POINTER || c.FieldItemType == PDLControlItem.ItemType.TEXT && c.DrawBox;
		/// <summary>
		/// Makes Dispose run its cleanup once and stops painting, timer work and field handling
		/// afterwards.
		/// </summary>
		private bool isDisposed = false;
		/// <summary>
		/// True from a page request until the first matching PageChanged event, which then applies
		/// the page without comparing texts first.
		/// </summary>
		private bool isProcessingPageRequest = false;

		#endregion

		/// <summary>
		/// Initialisiert die statischen Zeichenoptionen und Zahlenformate.
		/// </summary>
		static PDLPanel()
		{
			// Runs once per process before the first panel exists, so every panel shares these
			// option objects and formats.
			numberFormats = new Dictionary<int, string>();
			textOptions = TextOptions.NearNear;
			optionsTextDefault = new PainterOptions(PainterFont.Monospaced, PainterColors.Default);
			optionsTextInverted = new PainterOptions(PainterFont.Monospaced, PainterColors.Inverted);
			optionsFieldDefault = new PainterOptions(PainterFont.Monospaced, PainterColors.Default, true, true);
			optionsFieldInverted = new PainterOptions(PainterFont.Monospaced, PainterColors.Inverted, true, true);
			optionsSelected = new PainterOptions(PainterFont.Monospaced, PainterColors.Selected, true, true);
			optionsLink = new PainterOptions(PainterFont.Monospaced, PainterColors.Default);

			// Nine leading # and a 0 before the point keep a leading zero and a fixed number of
			// decimals; with 2 places 0.5 becomes "0.50" and 1234.567 becomes "1234.57".
			numberFormats.Add(0, "########0");
			numberFormats.Add(1, "########0.0");
			numberFormats.Add(2, "########0.00");
			numberFormats.Add(3, "########0.000");
			numberFormats.Add(4, "########0.0000");
			numberFormats.Add(5, "########0.00000");
			numberFormats.Add(6, "########0.000000");
		}

		/// <summary>
		/// Erzeuge eine neue Instanz von PDLWindow.
		/// </summary>
		public PDLPanel()
		{
			// Wraps SearchPageReceived so page-search results are routed into the same SetPage
			// path as normal pages.
			this.myPageReceivedDelegate = new PageSearchContainer.PageSearchReceiveDelegate(this.SearchPageReceived);

			// Falls die Klasse im Formular-Designer läuft, DataCore.Instance nicht aufgreifen,
			// da sonst das Formular-Designer abstürzt.
			if (MainUi.Instance != null)
			{
				base.UseFieldChanged = true;

				// PageObject des Windows erstellen, das alle Propertys des Windows enthält.
				// Durch diese Serialisierung können diese Propertys gespeichert und wiederhergestellt werden
				this.serializableProperties = new PDLWindowElement();

				// Initialisierung aller Komponenten.
				this.InitializeComponent();
			}
		}

		/// <summary>
		/// Recap received.
		/// </summary>
		protected override void OnRecapReceived()
		{
			// A full synchronous repaint redraws every item from the cached field values.
			this.Refresh();
		}

		/// <summary>
		/// Walks up the parent chain and returns the first ancestor that implements
		/// IPageFrameNavigation, or null when none does; navigation, history and completion notices
		/// all go through it.
		/// </summary>
		private IPageFrameNavigation GetPageFrameParent()
		{
			Control parent = this;
			while (parent.Parent != null)
			{
				if (parent.Parent is IPageFrameNavigation)
				{
					return parent.Parent as IPageFrameNavigation;
				}
				parent = parent.Parent;
			}
			return null;
		}

		/// <summary>
		/// Release all objects
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Everything is wrapped so a failing cleanup step is logged rather than thrown out of
			// Dispose; the isDisposed check turns later calls into no-ops.
			try
			{
				if (!this.isDisposed)
				{
					DataCore dataCore = DataCore;
					if (dataCore != null)
					{
						// Unsubscribes with the same page number and handler pair used for
						// Request, so no more page events reach this panel.
						dataCore.PageServer.Release(this, this.PageNumber, this.PageServer_PageChanged, this.PageServer_Unavailable);
					}

					// Clears field subscriptions, items, the field index and pending highlights
					// before the timer and painters go away.
					this.RemoveAllPageElements();

					if (this.timer != null)
					{
						this.timer.Tick -= this.timer_Tick;
						this.timer.Stop();
						this.timer.Dispose();
						this.timer = null;
					}

					// Empties each per-field item list so any other holder of these lists no
					// longer reaches the items.
					foreach (var controllist in this.fieldControlList.Values)
					{
						controllist.Clear();
					}

					// Dispose Backup Content Painting
					this.DisposeContentPainter();

					// Frees the cached GDI buffer; a later paint would not happen because
					// isDisposed is set below.
					DisposeHelper.Dispose(ref this.gdiGraphics);

					if (disposing)
					{
						if (this.components != null)
						{
							this.components.Dispose();
						}
					}
					// The flag is set only after base.Dispose returns, so an exception before it
					// leaves the panel marked as not disposed.
					base.Dispose(disposing);
					this.isDisposed = true;
					AppUtils.Logger.Info("PDLPanel: Disposed");
				}
			}
			catch (Exception e)
			{
				AppUtils.Logger.Info("PDLPanel: Exception in Dispose: " + Environment.NewLine + e);
			}
		}

		/// <summary>
		/// Applies the replacement page carried in the event arguments when the server reports the
		/// current page as unavailable.
		/// </summary>
		private void PageServer_Unavailable(object sender, PageServer.UnavailableEventArgs e)
		{
			if (e.PageId.Equals(this.PageNumber))
			{
				this.selectedPage = e.PageId;
				this.pageUpdateTimeStamp = e.GetPage.TimeStamp;

				this.SetPage(this.PageNumber, e.GetPage.Pdl);
				this.serializableProperties.PageNumber = e.PageId;
			}
		}

		/// <summary>
		/// Handles both the first answer to a request and later pushes for the page already shown,
		/// matched by page id.
		/// </summary>
		private void PageServer_PageChanged(object sender, PageServer.PageChangedEventArgs e)
		{
			if (e.PageId.Equals(this.PageNumber))
			{
				if (this.isProcessingPageRequest)
				{
					// Always sets the flag to false, so only the first event after a request takes
					// this path.
					this.isProcessingPageRequest = !this.isProcessingPageRequest;

					// Aktualisiert ankommende Seite auf Buttons Demand oder PageSearch
					this.selectedPage = e.PageId;
					this.pageUpdateTimeStamp = e.Page.TimeStamp;

					this.SetPage(this.PageNumber, e.Page.Pdl);
					this.serializableProperties.PageNumber = e.PageId;
				}
				else
				{
					// Later pushes rebuild only when the PDL text differs; the old items and the
					// selection are dropped first so the new page starts clean.
					if (!this.pageText.Equals(e.Page.Pdl))
					{
						// Löscht die alten PDL-Objekte aus dem Fenster
						this.ClearPage();
						this.hasSelectionFrame = false;
						Invalidate();
						this.bHaveMouse = false;


						this.selectedPage = e.PageId;
						this.pageUpdateTimeStamp = e.Page.TimeStamp;

						this.SetPage(this.PageNumber, e.Page.Pdl);
						this.serializableProperties.PageNumber = e.PageId;
					}
				}
			}
		}

		/// <summary>
		/// Builds the prefix "MMF_PS:" plus the received search key and applies the page when the
		/// current page number starts with it; for example page number "MMF_PS:ab:1" matches key
		/// "ab".
		/// </summary>
		private void SearchPageReceived(Page page, string pageNumber)
		{
			String result = "MMF_PS:";
			result += pageNumber;
			// The error page from CreateWrongPageSearchTyping arrives under this fixed id and is
			// applied directly as the current page.
			if (pageNumber.Equals("MMF_PS_ERROR"))
			{
				this.selectedPage = pageNumber;
				this.pageUpdateTimeStamp = page.TimeStamp;

				this.SetPage(this.PageNumber, page.Pdl);
				this.serializableProperties.PageNumber = pageNumber;
			}

			if (this.PageNumber.StartsWith(result))
			{
				this.selectedPage = this.PageNumber;
				this.pageUpdateTimeStamp = page.TimeStamp;

				this.SetPage(this.PageNumber, page.Pdl);
				this.serializableProperties.PageNumber = this.PageNumber;
			}
		}

		/// <summary>
		/// Is raised when a field of this fieldcontrol was changed.
		/// </summary>
		/// <param name="field"></param>
		protected override void OnFieldChanged(Field field)
		{
			// The base handling runs first, then the redraw for the changed field.
			base.OnFieldChanged(field);

			// A news-field change belongs to a whole instrument, so every field of that instrument
			// is redrawn to update its underline.
			if (field.MetaData.Id == hasNewsFieldId)
			{
				foreach (Field hasNewsField in this.hasNewsDict[field.Instrument])
				{
					this.ProcessFieldContentChanged(hasNewsField);
				}
			}
			else
			{
				this.ProcessFieldContentChanged(field);
			}
		}

		/// <summary>
		/// Flag, verhindert Interaktionen mit der Seite nachdem Sie 
		/// unter den Tools markiert worden ist.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisableIntercation
		{
			get { return this.disableIntercation; }
			set { this.disableIntercation = value; }
		}

		/// <summary>
		/// Liefert die PageID des aktuellen PDL-Fensters. Sie ist 
		/// identisch mit der Seiten-Nummer im PageServer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string PageNumber
		{
			get { return this.selectedPage; }
		}

		/// <summary>
		/// Legt die Startseite im PDL-Fenster fest und setzt die Daten-Ticket ab.
		/// </summary>
		/// <param name="pageNumber"> Seitennummer als Text.</param>
		public void SetPageNumber(string pageNumber)
		{
			// Search strings go through SetPageSearch; other numbers release the current
			// subscription, reset the view and request the new page.
			if (pageNumber.StartsWith("MMF_PS:"))
			{
				this.SetPageSearch(pageNumber);
				this.GetPageFrameParent().AddPageNumberToHistory(pageNumber);
			}
			else
			{
				if (this.PageNumber.Length > 0)
				{
					// Releasing and removing the old items happens only when a page was shown
					// before, since "" was never requested.
					this.DataCore.PageServer.Release(this, this.PageNumber, this.PageServer_PageChanged, this.PageServer_Unavailable);
					this.RemoveAllPageElements();
				}

				// The history entry is added only when a listener is attached to
				// OnPagenumberChanged.
				if (this.OnPagenumberChanged != null)
				{
					this.OnPagenumberChanged(this, pageNumber);
					this.GetPageFrameParent().AddPageNumberToHistory(pageNumber);
				}

				// Clearing pageText ensures SetPage treats the next text as new, and selectedPage
				// is set before Request so the handlers match the new number.
				this.pageText = "";
				this.hasSelectionFrame = false;
				Invalidate();
				this.bHaveMouse = false;
				this.selectedPage = pageNumber;
				this.isProcessingPageRequest = true;

				this.DataCore.PageServer.Request(this, pageNumber, this.PageServer_PageChanged, this.PageServer_Unavailable);
			}
		}

		/// <summary>
		/// Legt die Startseite im PDL-Fenster fest und setzt die Daten-Ticket ab.
		/// </summary>
		/// <param name="pageSearchString"> Seitensuche als Text.</param>
		public void SetPageSearch(string pageSearchString)
		{
			// Same reset sequence as SetPageNumber, but the request goes to the page-search
			// service with the results delivered to SearchPageReceived.
			if (this.PageNumber.Length > 0)
			{
				this.DataCore.PageServer.Release(this, this.PageNumber, this.PageServer_PageChanged, this.PageServer_Unavailable);
				this.RemoveAllPageElements();
			}

			if (this.OnPagenumberChanged != null)
			{
				this.OnPagenumberChanged(this, pageSearchString);
				this.GetPageFrameParent().AddPageNumberToHistory(pageSearchString);
			}

			this.pageText = "";
			this.hasSelectionFrame = false;
			Invalidate();
			this.bHaveMouse = false;
			this.selectedPage = pageSearchString;
			this.isProcessingPageRequest = true;

			// Remove(0, 7) cuts the seven characters of "MMF_PS:", so "MMF_PS:abc" sends "abc";
			// callers must pass the prefixed form.
			this.DataCore.PageServer.RequestPageSearch(this, pageSearchString.Remove(0, 7), this.myPageReceivedDelegate);
		}

		/// <summary>
		/// Zeigt das PDLTextWindow mit der Anzeige für den Text, der gerade in diesem PDLWindow dargestellt wird.
		/// </summary>
		public void ShowPageText()
		{
			// Shows the raw PDL text only for users with the administrator text-page permission.
			if (this.selectedPage != null && this.DataContext.IsPermissioned(DataCore.Permissions.PermissionableFunction.AdministratorTextPage))
			{
				// Erstellt das PDLTextWindow und trägt in die Textbox den zu druckenden Text ein
				PDLTextWindow frm = new PDLTextWindow();
				frm.SetText(this.pageText);
				frm.Show();
			}
		}

		/// <summary>
		/// Entfernt alle PDL-Elemente und Felder aus dem PDL-Fenster.
		/// </summary>
		private void RemoveAllPageElements()
		{
			// Only the highlight list is locked, because timer_Tick enumerates it under the same
			// lock.
			lock (this.lockObject)
				this.paintUpdateList.Clear();

			this.Fields.Clear();

			if (this.controlList != null)
			{
				// Drops the border lookup closure ProcessPDL attached, which captures this panel
				// and its list.
				this.controlList.ForEach(i => i.GetControlsWithBorderPaints = null);
				this.controlList.Clear();
			}

			this.fieldControlList.Clear();
		}

		/// <summary>
		/// Initialisiert die Komponenten des Fensters.
		/// </summary>
		private void InitializeComponent()
		{
#pragma warning disable 612
			this.SuspendLayout();

			this.AllowDrop = true;
			this.BackColor = Color.Navy;
			this.Name = traceClassId;
			this.Size = new System.Drawing.Size(757, 565);

			this.Resize += this.F_PDL_WINDOW_Resize;

			this.ResumeLayout(false);
#pragma warning restore 612
		}

		/// <summary>
		/// Returns the Raw-Data for the V-File.
		/// </summary>
		/// <returns></returns>
		public string GetPageData()
		{
			// Copies the items, orders them by row and then column with an exchange sort, and lays
			// their formatted text out as plain lines.
			PDLControlItem[] items = new PDLControlItem[this.controlList.Count];
			for (int i = 0; i < this.controlList.Count; i++)
			{
				items[i] = this.controlList[i];
			}

			// Compares every pair and swaps when the earlier one sits lower or further right on
			// the same row, which yields reading order.
			for (int i = 0; i < items.Length - 1; i++)
			{
				for (int j = i + 1; j < items.Length; j++)
				{
					int y1 = items[i].Location.Y;
					int x1 = items[i].Location.X;
					int x2 = items[j].Location.X;
					int y2 = items[j].Location.Y;
					if (y1 > y2 || y1 == y2 && x1 > x2)
					{
						PDLControlItem tmp = items[i];
						items[i] = items[j];
						items[j] = tmp;
					}
				}
			}

			// Each row step adds CRLF and each column gap adds spaces; items at (2,0) "AB" and
			// (1,1) "C" give "  AB" CRLF " C". An item overlapping the previous text is appended
			// right after it.
			string result = "";
			int leftPos = 0;
			int lastYPos = 0;
			foreach (PDLControlItem controlItem in items)
			{
				int x = controlItem.Location.X;
				int y = controlItem.Location.Y;

				// Zeilenvorschub
				if (lastYPos < y)
				{
					for (int i = 0; i < y - lastYPos; i++)
					{
						result += "\r\n";
						leftPos = 0;
					}
				}

				// Leerzeichen anhängen
				if (leftPos < x)
				{
					for (int i = 0; i < x - leftPos; i++)
						result += " ";
				}

				// Text hinzufügen
				String text = controlItem.FormattedText;
				result += text;

				// Positionen anpassen
				leftPos = x + text.Length;
				lastYPos = y;
			}

			this.pdlItems.Clear();

			return result;
		}

		/// <summary>
		/// Turns the parsed items into positioned controls, subscribes their fields and the news
		/// fields, adds the update-time label, then sizes the panel and wires border lookups.
		/// </summary>
		private void ProcessPDL()
		{
			try
			{
				// The panel is hidden while items are rebuilt and shown again at the end, even
				// when the build fails.
				if (base.Visible)
				{
					base.Visible = false;
				}
				// Removes the news-field subscriptions of the previous page in one batch and
				// clears pending highlights under the lock shared with the timer.
				lock (this.lockObject)
				{
					base.Fields.SuspendAddRemove();
					foreach (string fieldNo in this.hasNewsDict.Keys)
					{
						base.Fields.Remove(fieldNo, hasNewsFieldId);
					}
					base.Fields.ResumeAddRemove();
					this.hasNewsDict.Clear();
					this.paintUpdateList.Clear();
				}

				// Items are appended to controlList; the previous page's items are removed by the
				// callers through RemoveAllPageElements or ClearPage.
				this.lUpdateTime = new PDLControlItem();

				// Measuring the cell size can create the GDI buffer from the window handle.
				Size size = CharacterSize;
				int yMax = 0;
				List<Field> allFields = new List<Field>();
				for (int i = 0; i < this.pdlItems.Count; i++)
				{
					PDLObjectItem item = (PDLObjectItem)this.pdlItems[i];
					// process Text
					if (item.objectType.Equals("T"))
					{
						PDLControlItem pdlControl = new PDLControlItem();

						// Keeps the first three colon-separated parts of the current page number,
						// for example "MMF_PS:a:b:c" gives "MMF_PS:a:b"; with at most two colons
						// the whole number is used.
						String[] tmpAddress = PageNumber.Split(new char[] { ':' });;
						String pageAddressWithoutLastInt = this.PageNumber;
						if (tmpAddress.Length > 2)
						{
							pageAddressWithoutLastInt = tmpAddress[0] + ":" + tmpAddress[1] + ":" + tmpAddress[2];
						}
						// A value whose "MMF_PS:" form starts with that prefix is a link into the
						// current search: it must have exactly five parts, the fifth becomes the
						// label, otherwise the item is skipped. Value "a:b:x:y:Go" on page
						// "MMF_PS:a:b:z" shows "Go".
						if (("MMF_PS:" + item.wert).StartsWith(pageAddressWithoutLastInt) && !item.wert.Equals("") && !item.pageTitle.Equals(Translator.Translation("PAGE_UNAVAILABLE_HEADLINE")))//in PDLC Variablen, die nicht gefunden wurden haben sie als Wert pagetitle
						{
							String[] address = item.wert.Split(new Char[] { ':' });
							item.wert = "MMF_PS:" + item.wert;
							if (address.Length == 5)
							{
								String text = address[4];
								pdlControl.PageNumber = item.wert;
								pdlControl.Text = text;
							}
							else
							{
								continue;
							}
						}
						else
						{
							// Any other text is shown as it is and its value is kept as the item's
							// page number.
							pdlControl.Text = item.wert;
							pdlControl.PageNumber = String.Copy(item.wert);
						}
						pdlControl.FieldItemType = PDLControlItem.ItemType.TEXT;
						pdlControl = this.AssignAttributes(pdlControl, item);

						// Location and widths must be set before SetControlBounds, which computes
						// pixel bounds from them.
						SetLocation(item, pdlControl, ref yMax);
						SetDisplayWidth(item, pdlControl);
						SetDisplayHeight(item, pdlControl);
						SetControlBounds(pdlControl, size);

						this.controlList.Add(pdlControl);
					}
					// process data
					if (item.objectType.Equals("D"))
					{
						// The item key is the instrument; every "/D" in it is removed by Replace,
						// so "/DABC" becomes "ABC".
						string instrument = item.key;
						// Field numbers unknown to the metadata cache are logged and the item is
						// skipped.
						FieldMetaData metaData = this.FieldServer.FieldCache.MetaData[item.fieldNumber];
						if (metaData == null)
						{
							AppUtils.Logger.Info("PDLPanel: PDL field object does contain a field number which doesn't exists in MetData. Field number is: " + item.fieldNumber);
							continue;
						}
						if (instrument.StartsWith("/D"))
						{
							instrument = instrument.Replace("/D", "");
						}
						Field field = null;
						try
						{
							// A failing cache lookup is logged and leaves field null, which skips
							// the item below.
							field = this.FieldServer.FieldCache[instrument, metaData.Id];
						}
						catch (Exception fieldCacheException)
						{
							AppUtils.Logger.Info("PDLPanel: " + Environment.NewLine + fieldCacheException);
							//Do nothing. Field is null
						}
						if (field == null)
						{
							continue;
						}
						PDLControlItem control = new PDLControlItem();
						// A non-numeric decimal count throws here; the outer catch then ends the
						// whole build, keeping only the items added so far and no update-time
						// label.
						int nachkomma = int.Parse(item.nachkomma);
						control.Nachkomma = nachkomma;
						control.FieldItemType = PDLControlItem.ItemType.FIELD;
						control.Field = field;
						control = this.AssignAttributes(control, item);

						SetLocation(item, control, ref yMax);
						SetDisplayWidth(item, control);
						SetControlBounds(control, size);

						this.controlList.Add(control);

						// Items whose cache lookup failed were skipped above, so field is not null
						// here.
						if (!this.fieldControlList.ContainsKey(field))
						{
							List<PDLControlItem> controlItemList = new List<PDLControlItem>();
							controlItemList.Add(control);
							this.fieldControlList.Add(field, controlItemList);
						}
						else
						{
							List<PDLControlItem> controlItemList = this.fieldControlList[field];
							controlItemList.Add(control);
						}

						// Collected fields are subscribed together after the loop, and the
						// instrument grouping feeds the news fan-out in OnFieldChanged.
						allFields.Add(field);

						if (this.hasNewsDict.ContainsKey(instrument))
						{
							this.hasNewsDict[instrument].Add(field);
						}
						else
						{
							List<Field> fieldList = new List<Field>();
							fieldList.Add(field);
							this.hasNewsDict.Add(instrument, fieldList);
						}
					}
					// process pointer
					if (item.objectType.Equals("P"))
					{
						// Pointer items follow the text rules for search links, without the
						// unavailable-headline check, and are always drawn centered.
						PDLControlItem pdlControl = new PDLControlItem();

						String[] tmpAddress = this.PageNumber.Split(new char[] { ':' });
						String pageAddressWithoutLastInt = this.PageNumber;
						if (tmpAddress.Length > 2)
						{
							pageAddressWithoutLastInt = tmpAddress[0] + ":" + tmpAddress[1] + ":" + tmpAddress[2];
						}

						if (("MMF_PS:" + item.wert).StartsWith(pageAddressWithoutLastInt) && !item.wert.Equals(""))
						{
							String[] address = item.wert.Split(new Char[] { ':' });
							item.wert = "MMF_PS:" + item.wert;
							if (address.Length == 5)
							{
								String text = address[4];
								pdlControl.PageNumber = item.wert;
								pdlControl.Text = text;
							}
							else
							{
								continue;
							}
						}
						else
						{
							pdlControl.Text = item.wert;
							pdlControl.PageNumber = String.Copy(item.wert);
						}
						pdlControl.FieldItemType = PDLControlItem.ItemType.POINTER;
						pdlControl = this.AssignAttributes(pdlControl, item);

						SetLocation(item, pdlControl, ref yMax);
						SetDisplayWidth(item, pdlControl);
						SetControlBounds(pdlControl, size);
						// Set after AssignAttributes, so this overrides any alignment bits of the
						// item.
						pdlControl.StringAlignment = StringAlignment.Center;

						this.controlList.Add(pdlControl);
					}
				}
				// Adds the news field of each instrument on the page so its changes reach
				// OnFieldChanged.
				foreach (string instrument in this.hasNewsDict.Keys)
				{
					allFields.Add(this.FieldServer.FieldCache[instrument, PDLPanel.hasNewsFieldId]);
				}

				base.Fields.Add(allFields);

				// The label goes on the row after the lowest item at column 1; with the lowest
				// item on row 23 it lands on row 24.
				++yMax;
				this.lUpdateTime.Location = new System.Drawing.Point(1, yMax);
				this.lUpdateTime.FieldItemType = PDLControlItem.ItemType.TEXT;
				SetPageUpdateTimeToLabel();
				SetControlBounds(this.lUpdateTime, size);
				this.controlList.Add(this.lUpdateTime);
			}
			catch (Exception exc)
			{
				AppUtils.Logger.Info("PDLPanel: " + Environment.NewLine + exc);
			}

			// Runs even after a failed build so the panel size matches what was added.
			UpdateSize();

			foreach (PDLControlItem item in this.controlList)
			{
				// Each item gets a lookup of the other bordered items whose bounds touch its own
				// bounds grown by one pixel; PrePaintControl uses it to redraw outlines that a
				// repaint of this item covers. It is evaluated on every call.
				item.GetControlsWithBorderPaints =
					c =>
						{
							var controlBounds = c.Bounds;
							controlBounds.Inflate(1, 1);
							return
								this.controlList.Where(
									x => x != c && x.Bounds.IntersectsWith(controlBounds) && this.controlsWithBorder(x));
						};
			}

			if (!base.Visible)
			{
				base.Visible = true;
			}

			// Listeners receive the client size already updated by UpdateSize.
			if (this.PageProcessed != null)
			{
				this.PageProcessed(this, this.Size);
			}

			// A hidden panel frees its GDI buffer; the next paint builds a new one.
			if (!this.isDisplayed)
			{
				this.ClearGdiObjects();
			}
		}

		/// <summary>
		/// Reads the attribute as a bit set: 1 centers, 2 right-aligns and wins over 1, 4 inverts,
		/// 8 draws a box. Attribute 13 is 8+4+1, giving a centered, inverted, boxed item;
		/// unparsable text acts as 0, left-aligned and plain.
		/// </summary>
		private PDLControlItem AssignAttributes(PDLControlItem pdlControl, PDLObjectItem item)
		{
			int attr = 0;
			try
			{
				attr = int.Parse(item.attribute);
			}
			catch (Exception e)
			{
				AppUtils.Logger.Info("PDLPanel: " + Environment.NewLine + e);
				AppUtils.Logger.Info(item.wert + " : " + item.attribute);
			}

			pdlControl.StringAlignment = StringAlignment.Near;
			if ((attr & 1) == 1)
			{
				pdlControl.StringAlignment = StringAlignment.Center;
			}
			if ((attr & 2) == 2)
			{
				pdlControl.StringAlignment = StringAlignment.Far;
			}
			if ((attr & 4) == 4)
			{
				pdlControl.Inverse = true;
			}
			if ((attr & 8) == 8)
			{
				pdlControl.DrawBox = true;
			}

			return pdlControl;
		}

		/// <summary>
		/// Every resize repaints the whole page at once.
		/// </summary>
		private void F_PDL_WINDOW_Resize(object sender, EventArgs e)
		{
			this.Refresh();
		}

		/// <summary>
		/// Redraws a single item straight into the buffer, redraws the outlines it may have covered
		/// and flushes only that area, grown by one pixel when an outline was drawn. Nothing
		/// happens while the panel is not displayed.
		/// </summary>
		private void PrePaintControl(PDLControlItem control)
		{
			if (this.isDisplayed)
			{
				GdiGraphics graphics = this.GdiGraphics;
				try
				{
					bool hasBoarders = false;
					Rectangle repaintRectangle = control.Bounds;

					this.PaintControl(graphics, control);
					foreach (PDLControlItem borderControl in control.ControlsWithBorderPaint)
					{
						this.PaintBorder(graphics, borderControl);
						hasBoarders = true;
					}

					if (hasBoarders)
					{
						repaintRectangle.Inflate(1, 1);
					}

					graphics.Flush(new GdiRectangle(repaintRectangle.Left, repaintRectangle.Top, repaintRectangle.Right, repaintRectangle.Bottom),
						(GdiPoint)repaintRectangle.Location, false);
				}
				catch (Exception exc)
				{
					AppUtils.Logger.Info("PDLPanel: Exception in PrePaintControl." + Environment.NewLine + exc);
				}
			}
		}

		/// <summary>
		/// Under the lock, collects every item whose highlight time has passed, clears its change
		/// flag and repaints it; removal waits until after the loop because a Dictionary cannot
		/// change while it is enumerated.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			if (!this.isDisposed
				&& !this.timerEventHandlersDisabled
				&& this.contentPainter.RepaintEnabled)
			{
				lock (this.lockObject)
				{
					List<PDLControlItem> removeList = new List<PDLControlItem>();
					foreach (PDLControlItem item in this.paintUpdateList.Keys)
					{
						DateTime timestamp = this.paintUpdateList[item];
						if (timestamp <= DateTime.Now)
						{
							removeList.Add(item);
							// clear highlighting
							item.DrawChange = false;
							if (this.isDisplayed)
							{
								this.PrePaintControl(item);
							}
						}
					}
					foreach (PDLControlItem item in removeList)
					{
						this.paintUpdateList.Remove(item);
					}
				}
			}
		}

		/// <summary>
		/// Setzt die komplette Seite.
		/// </summary>
		public void SetPage(string pageNumber, string pageText)
		{
			// Identical text is ignored; otherwise the text is parsed, the window title updated,
			// the items built and the frame told that processing is done.
			if (!this.pageText.Equals(pageText))
			{
				this.pageText = pageText;

				// Seite neu bauen.
				this.pdlItems = this.pdlParser.SetPDL(pageNumber, pageText);

				// Setzt den Titel des PageFrameFenster je nach Titelangabe der Seite.
				if (this.pdlParser.PageTitle != null && this.pdlParser.PageTitle.Length > 0)
				{
					MainUi.Instance.SetWindowTitle(this, this.pdlParser.PageTitle);
				}

				this.selectedPage = pageNumber;
				this.ProcessPDL();
				// The parsed items are only needed during ProcessPDL, so they are dropped right
				// after it.
				this.pdlItems.Clear();

				if (this.GetPageFrameParent() != null)
				{
					this.GetPageFrameParent().PageProcessingCompleted(this);
				}
				else
				{
					AppUtils.Logger.Info("PDLPanel: Page Frame Parent is null");
				}
			}
		}

		/// <summary>
		/// Erfragt den Titel der Seite.
		/// </summary>
		/// <returns> Seiten-Titel. </returns>
		public string getTitle()
		{
			// Returns "" when the parser has no title for the current page.
			if (this.pdlParser.PageTitle != null && this.pdlParser.PageTitle.Length > 0)
			{
				return this.pdlParser.PageTitle;
			}

			return "";
		}

		/// <summary>
		/// Handles key down events.
		/// </summary>
		/// <param name="e">The key event arguments.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Space makes the instrument of the first selected field item the composite
			// instrument; the break stops at that first field.
			if (e.KeyCode == Keys.Space)
			{
				var c = this.GetSelectedControls();

				foreach (PDLControlItem selectedControl in c)
				{
					if (selectedControl.FieldItemType == PDLControlItem.ItemType.FIELD)
					{
						// Setze Instrument als Composite- Instrument
						MainUi.Instance.SetCompositeInstrument(selectedControl.Field.Instrument);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Verarbeitet Doppel-Klicks auf die PDL-Seite.
		/// </summary>
		private void PDLPanel_DoubleClick()
		{
			// Acts on the first item under the cursor: the selection is cleared, then the action
			// depends on the item type and on whether Ctrl is held.
			if (DisableIntercation) return;

			Point p = this.PointToClient(Control.MousePosition);

			// A 1x1 rectangle at the cursor is used for the hit test against item bounds.
			RectangleF pRect = new Rectangle(p, new Size(1, 1));
			foreach (PDLControlItem item in this.controlList)
			{
				if (pRect.IntersectsWith(item.Bounds))
				{
					item.IsSelected = false;
					this.controlList.ForEach(controlltem => controlltem.IsSelected = false);
					this.Invalidate();
					this.hasSelectionFrame = false;
					this.bHaveMouse = false;

					// A link inside the current search runs a new search instead of a normal page
					// change.
					if (this.PageNumber.StartsWith("MMF_PS:") && item.FieldItemType == PDLControlItem.ItemType.POINTER && item.PageNumber.StartsWith(this.PageNumber))
					{
						this.SetPageSearch(item.PageNumber);
						this.GetPageFrameParent().AddPageNumberToPageFlow(item.PageNumber);
						return;
					}
					else if (item.FieldItemType == PDLControlItem.ItemType.POINTER && (Control.ModifierKeys != Keys.Control))
					{
						string unterseite = item.PageNumber;
						item.Inverse = true;
						this.PrePaintControl(item);

						this.GetPageFrameParent().PageNumber = unterseite;
						this.GetPageFrameParent().AddPageNumberToPageFlow(unterseite);

						break;
					}
					else if (item.FieldItemType == PDLControlItem.ItemType.POINTER && (Control.ModifierKeys == Keys.Control))
					{
						string galsatoPageUrl = item.PageNumber;
						item.Inverse = true;
						GalsatoPageDataObject galsatoDataObject = new GalsatoPageDataObject();
						galsatoDataObject.PageToOpen = galsatoPageUrl;
						MainUi.Instance.ShowControl(ControlType.PDL_WINDOW, galsatoDataObject);
						break;
					}
					else if (item.FieldItemType == PDLControlItem.ItemType.FIELD && (Control.ModifierKeys != Keys.Control))
					{
						DataObject dataObject = new DataObject();
						FieldLists fieldLists = new FieldLists();
						fieldLists.Add(item.Field);
						if (fieldLists != null)
						{
							dataObject.SetFieldLists(fieldLists);
						}
						if (ChainUtils.IsChainInstrument(item.Field.Instrument))
						{
							dataObject.SetChainSymbol((ChainSymbol)item.Field.Instrument);
							MainUi.Instance.ShowControl(ControlType.OverviewChains, dataObject);
						}
						else
						{
							MainUi.Instance.ShowControl(ControlType.Detail, dataObject);
						}
						break;
					}
					else if (item.FieldItemType == PDLControlItem.ItemType.FIELD && (Control.ModifierKeys == Keys.Control))
					{
						DataObject dataObject = new DataObject();
						FieldLists fieldLists = new FieldLists();
						fieldLists.Add(item.Field);
						if (fieldLists != null)
						{
							dataObject.SetFieldLists(fieldLists);
						}
						MainUi.Instance.ShowControl(ControlType.DiagramType, dataObject);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Liefert das PDLControl unter einer bestimmten Mausposition oder null.
		/// </summary>
		/// <param name="mouseLocation"> Mausposition. </param>
		/// <returns> Bei Erfolg ein PDLControl oder null. </returns>
		public PDLControlItem GetPDLControlUnderMouse(Point mouseLocation)
		{
			// Returns the first item in list order whose bounds contain the point, or null when
			// none does.
			PDLControlItem selectedItem = null;
			Rectangle pRect = new Rectangle(mouseLocation, new Size(1, 1));

			foreach (PDLControlItem item in this.controlList)
			{
				if (pRect.IntersectsWith(item.Bounds))
				{
					selectedItem = item;
					break;
				}
			}

			return selectedItem;
		}

		/// <summary>
		/// Verarbeitet klicks auf die PDL-Seite mit der Linken Maustaste.
		/// </summary>
		/// <param name="e"> EventArgs </param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button counts; a double click goes to PDLPanel_DoubleClick, a click
			// inside an existing selection starts a copy drag, any other click clears the
			// selection and anchors a new rubber band.
			base.OnMouseDown(e);

			if (DisableIntercation) return;
			if (e.Button != MouseButtons.Left) return;
			if (e.Button == MouseButtons.Left && e.Clicks == 2)
			{
				this.PDLPanel_DoubleClick();
			}
			else
			{
				// Momentane Mausposition relativ zum Panel ermitteln
				Point p = this.PointToClient(Control.MousePosition);

				if (this.hasSelectionFrame)
				{
					if (this.selectionRect.Contains(new Point((int)p.X, (int)p.Y)))
					{
						DataObject dragData = new DataObject();
						this.FillDataObject(dragData);
						this.ProcessDoDragDrop(dragData);
						return;
					}

					this.controlList.ForEach(item => item.IsSelected = false);
					this.hasSelectionFrame = false;
					Invalidate();
				}

				this.bHaveMouse = true;
				this.ptOriginal.X = (int)e.X;
				this.ptOriginal.Y = (int)e.Y;
				this.selectionStart = new Point(e.X, e.Y);
				// -1 marks that no frame has been drawn yet for this drag.
				this.ptLast.X = -1;
				this.ptLast.Y = -1;
			}
		}

		/// <summary>
		/// Zeigt das für das PDLWindow definierte Kontextmenü an.
		/// </summary>
		internal void ShowPopup()
		{
			// Menü via Datenstruktur anzeigen
			MainUi.Instance.ShowPopupMenu("PM_PDL", this);
		}

		/// <summary>
		/// Holt die ausgewählten PDL-Elemente.
		/// </summary>
		/// <param name="objects">ausgewählte PDL-Elemente</param>
		/// <param name="fieldLists">ausgewählte Felder</param>
		protected override void GetSelectedData(out object[,] objects, out FieldLists fieldLists)
		{
			// Builds a compact table of the selection: distinct x positions become columns and
			// distinct y positions rows in sorted order. Items at x 2, 10, 2 on y 0, 0, 1 give
			// columns {2:0, 10:1}, rows {0:0, 1:1} and a 2x2 table whose empty cell stays null.
			objects = null;
			fieldLists = null;

			ArrayList controls = this.GetSelectedControls();
			if (null == controls)
				return;

			// Fallunterscheidung: Sollten keine Felder/keine andere Inhalte vorhanden sein,
			// so muss die Funktion abbrechen und die Felder & Objekte auf null setzen
			List<int> xs = new List<int>();
			List<int> ys = new List<int>();
			foreach (PDLControlItem control in controls)
			{
				Point pt = control.Location;
				if (!xs.Contains(pt.X))
					xs.Add(pt.X);
				if (!ys.Contains(pt.Y))
					ys.Add(pt.Y);
			}
			xs.Sort();
			ys.Sort();

			Dictionary<int, int> xMap = new Dictionary<int, int>();
			Dictionary<int, int> yMap = new Dictionary<int, int>();
			int i = 0;
			foreach (int x in xs)
			{
				xMap.Add(x, i);
				++i;
			}
			int j = 0;
			foreach (int y in ys)
			{
				yMap.Add(y, j);
				++j;
			}

			// create table with maximum extensions
			Hashtable htInstruments = new Hashtable();
			objects = new object[j, i];
			fieldLists = new FieldLists();
			foreach (PDLControlItem control in controls)
			{
				Point pt = control.Location;
				int x = xMap[pt.X];
				int y = yMap[pt.Y];
				if (control.Field != null)
				{
					// Field cells hold the field fetched from the cache by instrument and metadata
					// id; other cells hold the item's text.
					Field f = this.FieldServer.FieldCache[control.Field.Instrument, control.Field.MetaData.Id];
					if (null == htInstruments[control.Field.Instrument])
					{
						htInstruments.Add(control.Field.Instrument, control.Field.Instrument);
					}
					objects[y, x] = f;
					fieldLists.Add(f);
				}
				else
				{
					objects[y, x] = control.Text;
				}
			}
			// An empty selection yields null objects and an empty field list instead of a
			// zero-sized table.
			if (controls.Count == 0)
			{
				objects = null;
				fieldLists = new FieldLists();
			}

		}

		/// <summary>
		/// Liefert die Liste der Felder des aktuellen PDL-Fensters.
		/// </summary>
		/// <returns></returns>
		public FieldLists GetSelectedFields()
		{
			// Returns the fields of the items touching the selection frame; the list is empty when
			// no frame exists.
			FieldLists result = new FieldLists();
			Point p = this.PointToClient(Control.MousePosition);

			// bestimme alle Controls, die im Rectangle liegen
			if (this.hasSelectionFrame)
			{
				ArrayList selectedControls = new ArrayList();
				foreach (PDLControlItem item in this.controlList)
				{
					if (item.Bounds.IntersectsWith(this.selectionRect))
					{
						selectedControls.Add(item);
					}
				}

				// frage Felder der enthaltenen Controls ab
				foreach (PDLControlItem item in selectedControls)
				{
					if (item.Field != null)
					{
						result.Add(item.Field);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Bereitet die Daten des Datenobjekts dragData und startet den Systemweiten Drag&Drop-Vorgang.
		/// </summary>
		/// <remarks>Den Drag'n'Drop- Vorgang für PagesWindow extrahiert.</remarks>
		private void ProcessDoDragDrop(DataObject dataObject)
		{
			this.DoDragDrop(dataObject, DragDropEffects.Copy);
		}

		/// <summary>
		/// Holt die ausgewählten PDL-Elemente.
		/// </summary>
		/// <returns></returns>
		public ArrayList GetSelectedControls()
		{
			// Returns the items touching the selection frame in list order, or an empty list when
			// no frame exists.
			ArrayList selectedControls = new ArrayList();
			if (this.hasSelectionFrame)
			{
				SortedList xList = new SortedList();
				SortedList yList = new SortedList();
				foreach (PDLControlItem item in this.controlList)
				{
					if (item.Bounds.IntersectsWith(this.selectionRect))
					{
						selectedControls.Add(item);
					}
				}
			}
			return selectedControls;
		}

		/// <summary>
		/// Verarbeitet die Klicks mit der linken Maustaste auf die PDL-Seite.
		/// </summary>
		/// <param name="e"> EventArgs </param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The right button opens the context menu even while interaction is disabled, since
			// that check comes after it.
			if (e.Button == MouseButtons.Right)
			{
				this.ShowPopup();
			}

			if (this.DisableIntercation) return;
			if (e.Button != MouseButtons.Left) return;

			this.bHaveMouse = false;
			// A click without dragging on an item sets the end point to the click, so a selection
			// forms around that item.
			if (this.ptLast.X == -1 && this.GetPDLControlUnderMouse(new Point(e.X, e.Y)) != null)
			{
				this.ptLast.X = e.X;
				this.ptLast.Y = e.Y;
			}
			if (this.ptLast.X != -1 && this.ptOriginal.X != -1)
			{
				// Drawing the reversible frame a second time erases it from the screen.
				this.MyDrawReversibleRectangle(this.ptOriginal, this.ptLast);
				int x1 = 0,
					y1 = 0,
					x2 = 0,
					y2 = 0;
				// The dragged rectangle is normalised so it works in any drag direction.
				x1 = Math.Min(this.selectionStart.X, e.X);
				y1 = Math.Min(this.selectionStart.Y, e.Y);
				x2 = Math.Max(this.selectionStart.X, e.X);
				y2 = Math.Max(this.selectionStart.Y, e.Y);

				this.selectionRect = new Rectangle(x1, y1, x2 - x1, y2 - y1);
				// Shrinks the selection to the union of the touched items; when none is touched,
				// selectionRect keeps the dragged rectangle.
				int xMin = 9999999, yMin = 9999999, xMax = 0, yMax = 0;
				foreach (PDLControlItem item in this.controlList)
				{
					if (item.Bounds.IntersectsWith(this.selectionRect))
					{
						item.IsSelected = true;
						xMin = Math.Min(xMin, item.Bounds.X);
						yMin = Math.Min(yMin, item.Bounds.Y);
						xMax = Math.Max(xMax, item.Bounds.X + item.Bounds.Width);
						yMax = Math.Max(yMax, item.Bounds.Y + item.Bounds.Height);
					}
				}
				if (xMax > 0 && yMax > 0)
				{
					this.hasSelectionFrame = true;
					this.selectionRect = new Rectangle(xMin, yMin, xMax - xMin, yMax - yMin);
				}

				// Items touching the shrunk rectangle are marked too, which can include neighbours
				// that only border the union.
				foreach (PDLControlItem text in this.controlList.Where(c => c.Bounds.IntersectsWith(this.selectionRect)))
				{
					text.IsSelected = true;
				}

				this.selectionStart = Point.Round(new PointF(xMin, yMin));
				Invalidate();
			}
			// Resets the sentinels so the next move or paint does not draw a stale frame.
			this.ptLast.X = -1;
			this.ptLast.Y = -1;
			this.ptOriginal.X = -1;
			this.ptOriginal.Y = -1;
		}

		/// <summary>
		/// Verarbeitet Mausbewegungen auf der PDL-Seite.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Momentane Mausposition relativ zum Panel ermitteln
			Point p = new Point(e.X, e.Y);

			if (this.bHaveMouse)
			{
				// Timer work is paused while the old frame is erased and the new one drawn, then
				// resumed.
				this.timerEventHandlersDisabled = true;
				if (this.ptLast.X != -1)
				{
					this.MyDrawReversibleRectangle(this.ptOriginal, this.ptLast);
				}
				this.ptLast = p;
				this.MyDrawReversibleRectangle(this.ptOriginal, p);
				this.hasSelectionFrame = true;
				this.timerEventHandlersDisabled = false;
			}
		}

		/// <summary>
		/// Markiert den ausgewählten Bereich.
		/// </summary>
		/// <param name="p1">Startpunkt</param>
		/// <param name="p2">Endpunkt</param>
		private void MyDrawReversibleRectangle(Point p1, Point p2)
		{
			// Converts both corners to screen coordinates, as DrawReversibleFrame expects, and
			// normalises them so any drag direction yields a positive size.
			Rectangle rect = new Rectangle();
			p1 = this.PointToScreen(p1);
			p2 = this.PointToScreen(p2);

			// Bestimme left, width, top, height.
			if (p1.X < p2.X)
			{
				rect.X = p1.X;
				rect.Width = p2.X - p1.X;
			}
			else
			{
				rect.X = p2.X;
				rect.Width = p1.X - p2.X;
			}

			if (p1.Y < p2.Y)
			{
				rect.Y = p1.Y;
				rect.Height = p2.Y - p1.Y;
			}
			else
			{
				rect.Y = p2.Y;
				rect.Height = p1.Y - p2.Y;
			}

			ControlPaint.DrawReversibleFrame(rect, this.BackColor, System.Windows.Forms.FrameStyle.Dashed);
		}

		/// <summary>
		/// Aktualisiert das Label auf dem Panel mit dem Datum aus <see cref="pageUpdateTimeStamp"/>.
		/// </summary>
		private void SetPageUpdateTimeToLabel()
		{
			if (this.lUpdateTime != null)
			{
				// The display width equals the text length, so the label bounds fit the text
				// exactly.
				this.lUpdateTime.Text = this.pageUpdateTimeStamp.ToShortDateString() + " " + this.pageUpdateTimeStamp.ToLongTimeString();
				this.lUpdateTime.DisplayWidth = this.lUpdateTime.Text.Length;
			}
		}

		/// <summary>
		/// Aktualisiert den Zeitstempel der Seite.
		/// </summary>
		/// <param name="field"></param>
		private void UpdatePageUpdateTime(Field field)
		{
			// Builds a timestamp from the instrument's field "213" for the date and "212" for
			// hours, minutes and seconds; without a valid time the date's midnight is used, and
			// without a valid date the value stays MinValue and never wins.
			try
			{
				Field timeField = this.FieldServer.FieldCache[field.Instrument, "212"];
				Field dateField = this.FieldServer.FieldCache[field.Instrument, "213"];
				DateTime timeStamp = DateTime.MinValue;
				if (dateField.HasValidValue)
				{
					DateTime date = dateField.DateTimeValue;
					if (timeField.HasValidValue)
					{
						DateTime time = timeField.DateTimeValue;
						timeStamp = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
					}
					else
					{
						timeStamp = dateField.DateTimeValue.Date;
					}
				}
				// Only a newer time updates and repaints the label, so older field updates cannot
				// move it back.
				if (timeStamp > this.pageUpdateTimeStamp)
				{
					this.pageUpdateTimeStamp = timeStamp;
					this.SetPageUpdateTimeToLabel();
					PrePaintControl(this.lUpdateTime);
				}
			}
			catch (Exception exc)
			{
				AppUtils.Logger.Info("PdlPanel: Fehler in UpdatePageUpdateTime: " + exc.Message + ".");
			}
		}

		/// <summary>
		/// Verarbeitet das Aktualisieren bestimmter Inhalte.
		/// </summary>
		/// <param name="field"></param>
		private void ProcessFieldContentChanged(Field field)
		{
			// Marks every item showing the field as changed and repaints it; for double values
			// with repaint enabled it sets a highlight expiry two seconds ahead, replacing an
			// existing one so the two seconds restart.
			if (!this.isDisposed)
			{
				List<PDLControlItem> list;
				if (this.fieldControlList.TryGetValue(field, out list))
				{
					foreach (PDLControlItem item in list)
					{
						item.DrawChange = true;

						this.PrePaintControl(item);

						// clear highlighting after some seconds
						if (this.contentPainter.RepaintEnabled && item.Field.IsDoubleValue)
						{
							lock (lockObject)
							{
								if (this.paintUpdateList.ContainsKey(item))
								{
									this.paintUpdateList.Remove(item);
								}
								this.paintUpdateList.Add(item, DateTime.Now.AddSeconds(2));
							}
						}
					}
					// Update Time
					this.UpdatePageUpdateTime(field);
				}
			}
		}

		/// <summary>
		/// Notifies the control when the size of the control changes. Implement this method to be notified anytime the size of the control changes.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// The buffer was built for the old ClientSize, so it is dropped and rebuilt by the
			// next paint.
			if (this.gdiGraphics != null)
			{
				this.gdiGraphics.Dispose();
				this.gdiGraphics = null;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Die Deserialisierungsmethode wird bei jedem Start der Software und bei ObjectLinking ausgerufen
		/// und stellt alle Properties dieses und des darüberliegenden Windows wieder her.
		/// </summary>
		/// <param name="serializableProperties">Profileintrag dieses PageWindow</param>
		protected internal void Deserialize(PDLWindowElement serializableProperties)
		{
			// Replaces the saved properties and restores the stored page through the frame, which
			// also adds it to the page flow; failures are logged.
			if (serializableProperties != null)
			{
				this.serializableProperties = serializableProperties;

				try
				{
					// Setzt PageNumber / Seite wieder
					if (!string.IsNullOrEmpty(this.serializableProperties.PageNumber))
					{
						var framparent = this.GetPageFrameParent();
						if (framparent != null)
						{
							framparent.PageNumber = this.serializableProperties.PageNumber;
							framparent.AddPageNumberToPageFlow(this.serializableProperties.PageNumber);
						}
						else
						{
							AppUtils.Logger.Info("PDLPanel: PageFrameParent is null in Deserialize.");
						}
					}
				}
				catch (Exception exc)
				{
					AppUtils.Logger.Info("PDLPanel: Fehler in Deserialize." + Environment.NewLine + exc);
				}
			}
		}

		#region IControlType-Members
		/// <summary>
		/// Returns the type of the control.
		/// </summary>
		public ControlType ControlType
		{
			get { return ControlType.PDL_WINDOW; }
		}
		#endregion

		#region IToolEventHandler-Members
		/// <summary>
		/// Verarbeitet Klicks auf die Tools.
		/// </summary>
		/// <param name="e">Tool-Informationen.</param>
		public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
		{
			// Unknown tool keys are left unhandled; SHOW_TOOLBAR raises the event and stores the
			// state only when a listener is attached, and never sets Handled.
			switch (e.Tool.Key)
			{
				case "CLIPBOARD":
					this.CopyPageDataToClipBoard();
					e.Handled = true;
					break;
				case "PREVIOUS_PAGE":
					// Durchläuft PageHistory rübärts
					this.GetPageFrameParent().DecrementCurrentFlowPosition();
					e.Handled = true;
					break;
				case "NEXT_PAGE":
					// Durchläuft PageHistory vorwärts
					this.GetPageFrameParent().IncrementCurrentFlowPosition();
					e.Handled = true;
					break;
				case "SHOW_TOOLBAR":
					if (this.ToolbarVisibleChanged != null)
					{
						this.ToolbarVisibleChanged(this, new ToolbarVisibleChangedEvent(this, (e.Tool as StateButtonTool).Checked, e.Tool));
						this.serializableProperties.ShowToolbar = (e.Tool as StateButtonTool).Checked;
					}
					break;
				case "PRINT":
					if (MainUi.Instance != null)
					{
						MainUi.Instance.PrintControl(this);
						e.Handled = true;
					}
					else
					{
						e.Handled = false;
					}
					break;
			}
		}

		/// <summary>
		/// Kopiert den Inhalt der aktuell geöffneten Seite, indem der Roh-Text der PDL-Seite
		/// erfragt und anschließend in die Zwischenablage kopiert wird.
		/// </summary>
		public void CopyPageDataToClipBoard()
		{
			// Copies the text built by GetPageData, in reading order with spaces and line breaks.
			string rawData = this.GetPageData();
			DataObject.CopyToClipBoard(rawData, true);
		}

		/// <summary>
		/// Setzt vor dem Öffnen des PagePopupMenu den Zustand des MenuItems "SHOW_TOOLBAR"
		/// und trägt die aktuelle Seitennummer in das Seitenfeld ein.
		/// </summary>
		/// <param name="e"></param>
		public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{
			// Before the panel menu opens, syncs the toolbar check box with the frame and writes
			// the current page number into the page text box.
			try
			{
				if (e.Tool.Key.Equals("PM_PDL"))
				{
					PopupMenuTool menuTool = e.Tool as PopupMenuTool;
					if (menuTool.Tools.Exists("SHOW_TOOLBAR"))
					{
						StateButtonTool showToolbar = menuTool.Tools["SHOW_TOOLBAR"] as StateButtonTool;
						if (this.GetPageFrameParent().ToolbarVisible)
						{
							showToolbar.Checked = true;
						}
						else
						{
							showToolbar.Checked = false;
						}
					}
				}
				if ((e.Tool.ToolbarsManager.Tools).Exists("TB_PAGE"))
				{
					(e.Tool.ToolbarsManager.Tools["TB_PAGE"] as TextBoxTool).Text = this.PageNumber;
				}
			}
			catch (Exception exc)
			{
				AppUtils.Logger.Info("PDLPanel: " + Environment.NewLine + exc);
			}
		}

		/// <summary>
		/// After the menu closes, navigates the frame to the text typed into the page box, only
		/// when it differs from the current page.
		/// </summary>
		public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
		{
			try
			{
				if (e.Tool.Key.Equals("PM_PDL") && (e.Tool.ToolbarsManager.Tools).Exists("TB_PAGE"))
				{
					String tbText = (e.Tool.ToolbarsManager.Tools["TB_PAGE"] as TextBoxTool).Text;
					if (!this.GetPageFrameParent().PageNumber.Equals(tbText))
					{
						this.GetPageFrameParent().PageNumber = tbText;
						this.GetPageFrameParent().AddPageNumberToPageFlow(tbText);
					}
				}
			}
			catch (Exception exc)
			{
				AppUtils.Logger.Info("PDLPanel: " + Environment.NewLine + exc);
			}

		}

		/// <summary>
		/// Reagiert auf einen Wertewechsel für Toolbar-Felder
		/// </summary>
		public void HandleToolValueChanged(ToolEventArgs e)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Ein Propertyset für dieses Fenster
		/// </summary>
		public PDLWindowElement SerializableProperties
		{
			get { return this.serializableProperties; }
		}

		ISerializableProperties ISerializableControl.SerializableProperties
		{
			get { return this.SerializableProperties; }
		}
		#endregion

		#region IPageControl-Members
		/// <summary>
		/// Löscht die Seite.
		/// </summary>
		public void ClearPage()
		{
			this.RemoveAllPageElements();
		}

		/// <summary>
		/// Liefert den Titel des PDLWindow.
		/// </summary>
		public string Title
		{
			get { return this.getTitle(); }
		}
		#endregion

		/// <summary>
		/// Override of CreateParams.
		/// See MSDN documentation for details on how to use this method.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				// The window creation parameters are adjusted through GdiGraphics before the
				// handle exists, since the buffer is later built from that handle.
				var createParams = base.CreateParams;

				GdiGraphics.ModifyCreateParamsForPersistentGdiDc(createParams);

				return createParams;
			}
		}

		#region IReportObject

		/// <summary>
		/// Returns all report objects of the control.
		/// </summary>
		public IReportObject[] GetReportObjects()
		{
			// The report holds one metafile picture of the whole control, inserted at the bottom
			// and fitted to the page.
			List<IReportObject> result = new List<IReportObject>();
			Metafile contentMetafile = ReportHelper.PaintControl(this, true);
			ReportImage contentText = new ReportImage(
				contentMetafile,
				ReportControlInsertType.ToBottomFitToPage,
				false,
				false);
			result.Add(contentText);
			return result.ToArray();
		}

		public Field GetFieldData()
		{
			// Returns the field of the first item under the mouse, or null for text, links or
			// empty space.
			Point ptCurrent = this.PointToClient(Control.MousePosition);
			var selectedControl = this.controlList.FirstOrDefault(c => c.Bounds.Contains(ptCurrent));
			return (null != selectedControl) ? selectedControl.Field : null;
		}

		/// <summary>
		/// Teilt dem Control mit, ob es gerade angezeigt wird.
		/// </summary>
		/// <param name="isDisplayed"><c>true</c>, wenn das Control angezeigt wird.</param>
		public void DisplayChanged(bool isDisplayed)
		{
			this.isDisplayed = isDisplayed;
		}

		private void ClearGdiObjects()
		{
			if (this.gdiGraphics != null)
			{
				this.gdiGraphics.Dispose();
				this.gdiGraphics = null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the report is fitted horizontally.
		/// </summary>
		public bool FitX
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the report is printed in landscape orientation.
		/// </summary>
		public bool Landscape
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the paper kind of the report.
		/// </summary>
		public PaperKind ReportPaperKind
		{
			get { return PaperKind.A4; }
		}

		bool IToolEventHandler.IsDisposed
		{
			get
			{
				return base.IsDisposed;
			}
		}
		#endregion

		public delegate void PagenumberChangedHandler(PDLPanel sender, string newPagenumber);
		public delegate void PageSizeChangedHandler(PDLPanel sender, Size newSize);
		public delegate void PageProcessedHandler(PDLPanel sender, Size newSize);

		public event PagenumberChangedHandler OnPagenumberChanged;
		public event PageSizeChangedHandler PageSizeChanged;
		public event PageProcessedHandler PageProcessed;

		/// <summary>
		/// Occurs when [toolbar visible changed].
		/// </summary>
		public event EventHandler<ToolbarVisibleChangedEvent> ToolbarVisibleChanged;

		/// <summary>
		/// Fires the toolbar visible changed event.	
		/// </summary>
		/// <param name="toolbarVisible">if set to <c>true</c> [toolbar visible].</param>
		private void OnToolbarVisibleChanged(bool toolbarVisible)
		{
			if (this.ToolbarVisibleChanged != null)
			{
				this.ToolbarVisibleChanged(this, new ToolbarVisibleChangedEvent(this, toolbarVisible, null));
			}
		}

		/// <summary>
		/// Called when page size changed.
		/// </summary>
		/// <param name="size">The size.</param>
		private void OnPageSizeChanged(Size size)
		{
			if (this.PageSizeChanged != null)
			{
				this.PageSizeChanged(this, size);
			}
		}

		#region Buffered GDI

		/// <summary>
		/// Gets or sets a value indicating whether [use buffered GDI graphics].
		/// </summary>
		/// <value>
		/// <c>true</c> if [use buffered GDI graphics]; otherwise, <c>false</c>.
		/// </value>
		public bool UseBufferedGdiGraphics
		{
			get
			{
				return this.useBufferedGdiGraphics;
			}
			set
			{
				this.useBufferedGdiGraphics = value;
			}
		}

		/// <summary>
		/// Builds the buffer from the window handle at the current client size on first use after
		/// any reset.
		/// </summary>
		private GdiGraphics GdiGraphics
		{
			get
			{
				if (this.gdiGraphics == null)
				{
					this.gdiGraphics = new GdiGraphics(Graphics.FromHwnd(this.Handle), true, this.ClientSize);
				}
				return this.gdiGraphics;
			}
		}

		#endregion

		#region Character Size

		/// <summary>
		/// A cell is the monospaced font's average character width wide and its height plus one
		/// pixel high; a width of 7 and height of 14 give a 7x15 cell.
		/// </summary>
		private Size CharacterSize
		{
			get
			{
				if (this.characterSize.IsEmpty)
				{
					TextMetric textMetric = this.contentPainter.GetTextMetric(GdiGraphics, PainterFont.Monospaced);
					characterSize = new Size(textMetric.AveCharWidth, textMetric.Height + 1);
				}
				return this.characterSize;
			}
		}

		#endregion

		#region Content Appearance

		/// <summary>
		/// Gets or sets the content appearance.
		/// </summary>
		public PageContentAppearance ContentAppearance
		{
			get
			{
				return this.contentAppearance;
			}
			set
			{
				// A new appearance resets the cell size, rebuilds the painter, resets the timer
				// and repaints; bounds and panel size are recomputed only when the monospaced font
				// changed.
				var oldMonospacedFont = this.contentAppearance.MonospacedFont;

				this.contentAppearance = value;

				this.characterSize = Size.Empty;

				this.DisposeContentPainter();
				this.contentPainter = new ContentPainter(this.contentAppearance);

				// Set/reset timer
				this.contentPainter.RepaintEnabledChanged += this.contentPainter_RepaintEnabledChanged;
				this.SetTimer();

				if (this.contentAppearance.MonospacedFont != oldMonospacedFont)
				{
					this.UpdateControlBounds();
					this.UpdateSize();
				}

				// Repaint
				base.Invalidate();
			}
		}

		private void DisposeContentPainter()
		{
			if (this.contentPainter != null)
			{
				// The handler is detached before disposal so the old painter keeps no reference to
				// this panel.
				this.contentPainter.RepaintEnabledChanged -= this.contentPainter_RepaintEnabledChanged;
				DisposeHelper.Dispose(ref this.contentPainter);
			}
		}

		/// <summary>
		/// Switching repaint on or off starts or stops the highlight timer and repaints the page.
		/// </summary>
		private void contentPainter_RepaintEnabledChanged(PainterBase sender, bool args)
		{
			// Set/reset timer
			this.SetTimer();

			base.Invalidate();
		}

		private void SetTimer()
		{
			// The timer runs only while the painter allows repaints, so highlights are never
			// cleared by the timer otherwise.
			if (this.contentPainter != null && this.contentPainter.RepaintEnabled)
			{
				this.timer.Enabled = true;
				AppUtils.Logger.Info("PDLPanel SetTimer: PDL REPAINT IS ENABLED");
			}
			else
			{
				this.timer.Enabled = false;
				AppUtils.Logger.Info("PDLPanel SetTimer:PDL REPAINT IS DISABLED");
			}
		}

		#endregion

		#region Utilities for ProcessPDL

		/// <summary>
		/// Reads the item's column and row; if either does not parse both become 0, and yMax keeps
		/// the lowest row seen.
		/// </summary>
		private static void SetLocation(PDLObjectItem item, PDLControlItem control, ref int yMax)
		{
			int x;
			int y;
			if (!Int32.TryParse(item.x, out x) || !Int32.TryParse(item.y, out y))
			{
				AppUtils.Logger.Info("PDLPanel: Invalid x and/or y '" + item.x + ", " + item.y + "'.");
				x = 0;
				y = 0;
			}
			control.Location = new System.Drawing.Point(x, y);
			yMax = Math.Max(yMax, y);
		}

		/// <summary>
		/// A display width that does not parse becomes 0, which gives the item zero width so it is
		/// not painted.
		/// </summary>
		private static void SetDisplayWidth(PDLObjectItem item, PDLControlItem control)
		{
			int dw;
			if (!Int32.TryParse(item.displayWidth, out dw))
			{
				AppUtils.Logger.Info("PDLPanel: Invalid display width '" + item.displayWidth + "'.");
				dw = 0;
			}
			control.DisplayWidth = dw;
		}

		/// <summary>
		/// A display height that does not parse becomes 0, which SetControlBounds treats as one
		/// row.
		/// </summary>
		private static void SetDisplayHeight(PDLObjectItem item, PDLControlItem control)
		{
			int dh;
			if (!Int32.TryParse(item.displayHeight, out dh))
			{
				AppUtils.Logger.Info("PDLPanel: Invalid display height'" + item.displayHeight + "'.");
				dh = 0;
			}
			control.DisplayHeight = dh;
		}

		/// <summary>
		/// Converts grid units to pixels with the column shifted by one cell; location (4,2), width
		/// 10 and a 7x15 cell give x 35, y 30, width 70 and height 15.
		/// </summary>
		private static void SetControlBounds(PDLControlItem pdlControl, Size characterSize)
		{
			Point location = pdlControl.Location;
			int width = pdlControl.DisplayWidth * characterSize.Width;
			int height = (pdlControl.DisplayHeight > 0) ? pdlControl.DisplayHeight * characterSize.Height : characterSize.Height;
			pdlControl.Bounds = new Rectangle(
				(location.X + 1) * characterSize.Width,
				location.Y * characterSize.Height,
				width,
				height);
		}

		private void UpdateControlBounds()
		{
			var size = this.CharacterSize;
			foreach (var control in this.controlList)
			{
				SetControlBounds(control, size);
			}
		}

		/// <summary>
		/// The client size is the furthest item edge plus 10 pixels; PageSizeChanged fires only
		/// when the size actually changes.
		/// </summary>
		private void UpdateSize()
		{
			if (this.controlList.Count > 0)
			{
				int xMax = 0;
				int yMax = 0;
				foreach (var control in this.controlList)
				{
					xMax = Math.Max(xMax, control.Bounds.Right);
					yMax = Math.Max(yMax, control.Bounds.Bottom);
				}
				Size newClientSize = new Size(xMax + 10, yMax + 10);
				if (newClientSize != base.ClientSize)
				{
					this.ClientSize = newClientSize;
					this.OnPageSizeChanged(base.ClientSize);
				}
			}
		}
		#endregion

		/// <summary>
		/// The background is not erased here because PaintPage fills the whole display area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		#region Value adjustments

		/// <summary>
		/// Fits text to the display width: Far keeps the end, Near the start and Center the middle,
		/// so "ABCDEFG" at width 3 centered gives "CDE". Shorter text is padded on the left only,
		/// "AB" at width 6 centered becomes "  AB"; Near leaves it unchanged.
		/// </summary>
		internal static void AdjustText(ref string text, int displayWidth, StringAlignment alignment)
		{
			if (text.Length > displayWidth)
			{
				switch (alignment)
				{
					case StringAlignment.Far:
						{
							text = text.Substring(text.Length - displayWidth);
							break;
						}
					case StringAlignment.Near:
						{
							text = text.Substring(0, displayWidth);
							break;
						}
					case StringAlignment.Center:
						{
							text = text.Substring((text.Length - displayWidth) / 2, displayWidth);
							break;
						}
				}
			}
			else if (text.Length < displayWidth)
			{
				switch (alignment)
				{
					case StringAlignment.Far:
						{
							text = new string(' ', displayWidth - text.Length) + text;
							break;
						}
					case StringAlignment.Center:
						{
							text = new string(' ', (displayWidth - text.Length) / 2) + text;
							break;
						}
				}
			}
		}
		#endregion

		#region Painting

		#region Static Paint Utilities

		private void PaintBorder(GdiGraphics graphics, PDLControlItem pdlControl)
		{
			// The outline is drawn on the item's own bounds in the overlay line color.
			Rectangle controlBounds = new Rectangle(pdlControl.Bounds.Location, new System.Drawing.Size(pdlControl.Bounds.Width, pdlControl.Bounds.Height));
			this.contentPainter.DrawRectangle(graphics, controlBounds, PainterColors.OverlayLine);
		}

		private void PaintTextControl(GdiGraphics graphics, PDLControlItem pdlControl)
		{
			try
			{
				string text = pdlControl.Text;
				AdjustText(ref text, pdlControl.DisplayWidth, pdlControl.StringAlignment);

				PainterOptions options;
				// Selection wins over inversion; inverted text uses the inverted field option set.
				if (pdlControl.IsSelected)
				{
					options = optionsSelected;
				}
				else if (pdlControl.Inverse)
				{
					options = optionsFieldInverted;
				}
				else
				{
					options = optionsTextDefault;
				}

				this.contentPainter.PaintDefault(graphics, text, Field.DataQuality.None, pdlControl.Bounds, 0, 0, textOptions, options);
			}
			catch (Exception exc)
			{
				AppUtils.Logger.Info("PDLPanel: Exception in PaintTextControl." + Environment.NewLine + exc);
			}
		}

		/// <summary>
		/// Draws a line along the bottom pixel row of the field when its instrument's news field is
		/// 1 and the underline setting is on, in the color that matches the item's state.
		/// </summary>
		private void PaintNews(GdiGraphics graphics, PDLControlItem pdlControl)
		{
			// underline news
			Field hasNewsField = base.Fields.GetField(pdlControl.Field.Instrument, PDLPanel.hasNewsFieldId);
			if (null != hasNewsField && hasNewsField.IntegerValue == 1L && this.galsatoPagesUnderlineNews)
			{
				int y = pdlControl.Bounds.Bottom - 1;
				Point start = new Point(pdlControl.Bounds.Left, y);
				Point end = new Point(pdlControl.Bounds.Right - 1, y);
				if (pdlControl.IsSelected)
				{
					this.contentPainter.DrawLine(graphics, start, end, PainterColors.Selected);
				}
				else if (pdlControl.Inverse)
				{
					this.contentPainter.DrawLine(graphics, start, end, PainterColors.Inverted);
				}
				else
				{
					this.contentPainter.DrawLine(graphics, start, end, PainterColors.Default);
				}
			}
		}

		private void PaintFieldControl(GdiGraphics graphics, PDLControlItem pdlControl)
		{
			Field field = pdlControl.Field;
			if (field != null)
			{
				try
				{
					string text;
					StringAlignment alignment = pdlControl.StringAlignment;
					// A field without a valid value shows a centered "-"; numeric fields are
					// formatted with the item's decimal count.
					if (field.HasValidValue)
					{
						var numField = (field as NumericField);
						if (numField != null)
						{
							string format;
							if (!numberFormats.TryGetValue(pdlControl.Nachkomma, out format))
							{
								format = numberFormats[2];
							}
							text = numField.ToString(format);
						}
						else
						{
							text = field.ToString();
						}
					}
					else
					{
						text = "-";
						alignment = StringAlignment.Center;
					}

					AdjustText(ref text, pdlControl.DisplayWidth, alignment);

					PainterOptions options;
					if (pdlControl.IsSelected)
					{
						options = optionsSelected;
					}
					else if (pdlControl.Inverse)
					{
						options = optionsFieldInverted;
					}
					else
					{
						options = optionsFieldDefault;
					}

					// The change coloring is used only while the highlight is active, for double
					// values whose change direction is not None; otherwise the value is drawn with
					// its data quality.
					if (pdlControl.DrawChange && field.IsDoubleValue && ((Field.ChangeDirection)field.Change) != Field.ChangeDirection.None)
					{
						this.contentPainter.PaintFieldChange(graphics, text, (FieldChange)field.Change, pdlControl.Bounds, 0, 0, textOptions, options);
					}
					else
					{
						this.contentPainter.PaintDefault(graphics, text, (Field.DataQuality)field.Quality, pdlControl.Bounds, 0, 0, textOptions, options);
					}

					this.PaintNews(graphics, pdlControl);
				}
				catch (Exception exc)
				{
					AppUtils.Logger.Info("PDLPanel: Exception in PaintFieldControl." + Environment.NewLine + exc);
				}
			}
			else
			{
				AppUtils.Logger.Info("PDLPanel: PaintFieldControl - No Field available.");
			}
		}

		private void PaintLinkControl(GdiGraphics graphics, PDLControlItem pdlControl)
		{
			try
			{
				string text = pdlControl.Text;
				AdjustText(ref text, pdlControl.DisplayWidth, pdlControl.StringAlignment);

				PainterOptions options;
				if (pdlControl.IsSelected)
				{
					options = optionsSelected;
				}
				else if (pdlControl.Inverse)
				{
					options = optionsFieldInverted;
				}
				else
				{
					// Links fall back to the link option set when neither selected nor inverted.
					options = optionsLink;
				}

				this.contentPainter.PaintDefault(graphics, text, Field.DataQuality.None, pdlControl.Bounds, 0, 0, textOptions, options);
			}
			catch (Exception exc)
			{
				AppUtils.Logger.Info("PDLPanel: Exception in PaintLinkControl." + Environment.NewLine + exc);
			}
		}

		private void PaintControl(GdiGraphics graphics, PDLControlItem pdlControl)
		{
			if (!this.isDisposed)
			{
				// Items with zero width or height are logged and skipped.
				if (pdlControl.Bounds.Width > 0 && pdlControl.Bounds.Height > 0)
				{
					switch (pdlControl.FieldItemType)
					{
						case PDLControlItem.ItemType.TEXT:
							this.PaintTextControl(graphics, pdlControl);
							break;
						case PDLControlItem.ItemType.FIELD:
							this.PaintFieldControl(graphics, pdlControl);
							break;
						case PDLControlItem.ItemType.POINTER:
							this.PaintLinkControl(graphics, pdlControl);
							break;
						default:
							AppUtils.Logger.Info("PDLPanel: PaintControl - No FieldItemType available.");
							break;
					}
				}
				else
				{
					AppUtils.Logger.Info("PDLPanel: PaintControl - No Paint, because of empty rectanle.");
				}
			}
		}

		/// <summary>
		/// Fills the page background, draws every item with a width, draws all outlines over them,
		/// redraws the rubber band during a drag and flushes the buffer once.
		/// </summary>
		private void PaintPage(GdiGraphics graphics)
		{
			if (this.contentPainter != null)
			{
				// Fill background with background color
				this.contentPainter.FillRectangle(graphics, DisplayRectangle, PainterColors.Default);

				// Draw Controls
				foreach (PDLControlItem item in this.controlList)
				{
					if (item.Bounds.Width > 0)
					{
						// The item's repaint flag is reset atomically before the item is drawn.
						Interlocked.Exchange(ref item.mustRepaint, 0);
						this.PaintControl(graphics, item);
					}
				}
				// Paint Borders
				foreach (PDLControlItem controlWithBorder in this.controlList.Where(this.controlsWithBorder))
				{
					this.PaintBorder(graphics, controlWithBorder);
				}


				// During a drag the old frame is erased and redrawn at the current mouse position
				// so it stays on top of the fresh page.
				if (this.bHaveMouse)
				{
					Point ptMouse = this.PointToClient(Control.MousePosition);
					if (this.ptLast.X != -1 && this.ptOriginal.X != -1)
					{
						// draw rectangle
						this.MyDrawReversibleRectangle(this.ptOriginal, this.ptLast);

						//update last point
						this.ptLast = ptMouse;

						//draw new
						this.MyDrawReversibleRectangle(this.ptOriginal, ptMouse);
					}
				}

				// Flush Graphics
				graphics.Flush(false);
			}
		}

		/// <summary>
		/// Handles the Paint event.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Buffered mode draws into the cached buffer; otherwise a temporary wrapper around the
			// event's Graphics is used and disposed after the paint.
			if (this.useBufferedGdiGraphics)
			{
				this.PaintPage(this.GdiGraphics);
			}
			else
			{
				using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
				{
					this.PaintPage(graphics);
				}
			}
		}
		#endregion

		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Setup runs only when a MainUi instance exists; the timer is created here, so
			// SetTimer needs OnLoad to have run first.
			if (MainUi.Instance != null)
			{
				this.bHaveMouse = false;

				this.RightToLeft = RightToLeft.No;
				// The window handle number is kept as the panel's ID string.
				this.ID = this.Handle.ToInt64().ToString();
				this.SetStyle(ControlStyles.Selectable, true);
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.StandardClick, true);
				this.SetStyle(ControlStyles.StandardDoubleClick, true);

				this.timer = new System.Windows.Forms.Timer();
				this.timer.Enabled = false;
				this.timer.Interval = 100;
				this.timer.Tick += this.timer_Tick;

				// Setting GALSATO_PAGES_UNDERLINE_NEWS
				this.galsatoPagesUnderlineNews = AppUtils.Settings.GetBool("VWDPAGES_UNDERLINE_NEWS", false);

				// Set/reset timer
				this.SetTimer();
			}
		}

		#region Wrong PageSearch Typing
		/// <summary>
		/// Clears the page and feeds a generated message page through SearchPageReceived under the
		/// fixed error id.
		/// </summary>
		public void CreateWrongPageSearchTyping()
		{
			this.ClearPage();
			this.SearchPageReceived(this.GetWrongPageSearchPage, "MMF_PS_ERROR");
		}

		private Page GetWrongPageSearchPage
		{
			get
			{
				// The translated message is split at periods; with two or more parts the first two
				// sentences are placed on rows 5 and 6, otherwise the whole text on row 5. An
				// empty text item and the current time complete the page.
				String resultmsg = Translator.Translation("PAGE_SEARCH_WRONG_TEXTBOX_USE");
				string[] messages = resultmsg.Split(new char[] { '.' });
				PDLPageBuilder temp = new PDLPageBuilder(70, 130, "Search Result");
				//Anzeige der Fehlermeldung
				if (messages.Length > 1)
				{
					temp.Append('T', 5, 5, 70, 2, 70, 2, 1, messages[0].Trim() + ".");
					temp.Append('T', 5, 6, 70, 3, 70, 2, 1, messages[1].Trim() + ".");
				}
				else
				{
					temp.Append('T', 5, 5, 70, 2, 70, 2, 1, messages[0] + ".");
				}
				temp.Append('T', 10, 20, 70, 2, 70, 2, 1, "");

				Page resultPage = new Page(temp.ToString(), DateTime.Now);
				return resultPage;
			}
		}

		#endregion
	}
}
