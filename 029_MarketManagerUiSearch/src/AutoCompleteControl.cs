/*
 * Shows a borderless pop-up of instrument suggestions under a registered text editor or toolbar
 * text box. Typing in a watched box calls GetInstrumentSuggestion, which starts an asynchronous
 * search. Its completion handler fills suggestionList only if the box still holds the queried
 * text, then repaints. OnPaint draws the suggestions, then matching entries from a static history
 * queue, records each row's bounds in paintedSuggestionElements and resizes the form to fit. An
 * application-wide message filter hides the pop-up on outside clicks and on size or move messages,
 * and turns Up, Down and Enter into selection changes and ItemKeyPressed. A row click raises
 * ItemMouseClicked, and both events add the chosen instrument to the history.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

using Application = System.Windows.Forms.Application;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;
using PointF = System.Drawing.PointF;
using System.Drawing.Text;
using Infragistics.Win.UltraWinEditors;
using Raldator.Gdi;
using Raldator.Util;

namespace MarketManager.Ui.Search
{
	/// <summary>
	/// Implements IMessageFilter so that PreFilterMessage sees the messages of the whole
	/// application's message loop, not only those addressed to this form; the filter is added in
	/// the constructor.
	/// </summary>
	public class AutoCompleteControl : Form, IMessageFilter
	{
		
		/// <summary>
		/// Standard Windows message identifiers compared against Message.Msg in PreFilterMessage;
		/// the private constructor keeps the class from being instantiated.
		/// </summary>
		public class Win32Messages
		{
			public const int WM_PARENTNOTIFY = 528;
			public const int WM_RBUTTONDBLCLK = 518;
			public const int WM_RBUTTONDOWN = 516;
			public const int WM_RBUTTONUP = 517;
			public const int WM_LBUTTONDBLCLK = 515;
			public const int WM_LBUTTONDOWN = 513;
			public const int WM_LBUTTONUP = 514;
			public const int WM_MBUTTONDBLCLK = 521;
			public const int WM_MBUTTONDOWN = 519;
			public const int WM_MBUTTONUP = 520;
			public const int WM_NCLBUTTONDOWN = 161; // 0x00A1
			public const int WM_NCLBUTTONUP = 162; // 0x00A2
			public const int WM_NCLBUTTONDBLCLK = 163; // 0x00A3
			public const int WM_NCRBUTTONDOWN = 164; // 0x00A4
			public const int WM_NCRBUTTONUP = 165; // 0x00A5
			public const int WM_NCRBUTTONDBLCLK = 166;// 0x00A6
			public const int WM_NCMBUTTONDOWN = 167;  // 0x00A7
			public const int WM_NCMBUTTONUP = 168; //0x00A8
			public const int WM_NCMBUTTONDBLCLK = 169; // 0x00A9
			public const int WM_SIZE = 0x0005;
			public const int WM_MOVE = 0x0003;
			public const int WM_KEYDOWN = 0x0100;
			public const int WM_SYSKEYDOWN = 0x0104;
			public const int WM_MOUSEMOVE = 0x0200;

			private Win32Messages()
			{
			}
		}

		/// <summary>
		/// Handlers receive the control the user typed into (instrumentSuggestionRefControl) as
		/// sender and the chosen instrument, already added to the history.
		/// </summary>
		public delegate void ItemClickedHandler(object sender, SearchInstrumentObject eventArgs);
		/// <summary>
		/// Raised from PreFilterMessage when Enter is pressed while a row is selected and the
		/// pop-up is visible.
		/// </summary>
		public event ItemClickedHandler ItemKeyPressed;
		/// <summary>
		/// Raised from OnMouseDown when the left button goes down on a painted row.
		/// </summary>
		public event ItemClickedHandler ItemMouseClicked;


		#region Variables
		/// <summary>
		/// Default options for the three-argument PaintText, used for headings and for rows drawn
		/// without text splitting.
		/// </summary>
		private PainterOptions painterOptions = new PainterOptions(PainterFont.Regular, PainterColors.Regular);
		/// <summary>
		/// Shared by every paint and measure call so that measured widths match the painted text.
		/// </summary>
		private TextOptions textOptions = new TextOptions(TextAlignment.NearNear, true, false); 

		/// <summary>
		/// Rebuilt by ApplyTheme on every theme change; the previous instance is disposed first.
		/// </summary>
		private ConfigPainter painter;

		/// <summary>
		/// A 16x16 square one pixel below the top edge and one pixel from the right edge,
		/// recomputed whenever Width changes; with Width 200 it starts at x 183.
		/// </summary>
		private Rectangle closeButtonRect = Rectangle.Empty;

		/// <summary>
		/// Rebuilt on every paint; a row's position in this list is the index that selectedIndex
		/// and both hit tests use.
		/// </summary>
		private List<DrawableSuggestionElement> paintedSuggestionElements = new List<DrawableSuggestionElement>();

		/// <summary>
		/// Filled only by searchClient_SearchCompleted and cleared at the start of each query;
		/// historyList is rebuilt from the history queue on every paint.
		/// </summary>
		private List<InstrumentData> suggestionList = new List<InstrumentData>();
		private List<InstrumentData> historyList = new List<InstrumentData>();

		/// <summary>
		/// -1 means no row is selected; it is reset to -1 whenever a new search starts.
		/// </summary>
		private int selectedIndex = -1;

		/// <summary>
		/// The control the pop-up currently follows; Hide clears it, so it stays null until a
		/// Register, a text change or the toolbar text box sets it again.
		/// </summary>
		private Control monitoredControl;
		/// <summary>
		/// Editors registered through Register(UltraTextEditor), each stored once; ShowPopup only
		/// hands focus back to a sender found here.
		/// </summary>
		private List<Control> monitoredTextBoxes = new List<Control>();

		/// <summary>
		/// Static, so Instance and MainFormInstance share one history; it holds at most
		/// MAX_CACHE_SIZE entries and drops the oldest first.
		/// </summary>
		private static Queue<SearchInstrumentObject> searchHistoryCache = new Queue<SearchInstrumentObject>();

		private UltraCheckEditor hideCheckEditor = null;

		private const int MAX_CACHE_SIZE = 100;

		/// <summary>
		/// Reset at the start of OnPaint, grown while the rows are measured, then applied to the
		/// form's size.
		/// </summary>
		private int optimalHeight;
		private int optimalWidth;

		/// <summary>
		/// The embedded text box found inside the toolbar dock area. Once found, it stays set and
		/// PreFilterMessage substitutes it for monitoredControl on messages aimed at the dock area.
		/// </summary>
		private EmbeddableTextBox textBoxOnToolBar;

		/// <summary>
		/// The sender of the last query, an UltraTextEditor or a TextBoxTool. Its current text
		/// drives the staleness check, the history filter and the bold highlighting, and it is
		/// passed as sender to both item events.
		/// </summary>
		private object instrumentSuggestionRefControl = null;

		/// <summary>
		/// Two independent, lazily created pop-ups with separate state apart from the shared static
		/// history.
		/// </summary>
		private static AutoCompleteControl instance = null;
		private static AutoCompleteControl mainFormInstance = null;

		/// <summary>
		/// Read once from the SEARCH_MAX_SUGGESTIONS setting (default 10); it caps only the number
		/// of history rows painted.
		/// </summary>
		private int max_suggestion_count;
		#endregion

		#region Font-Styles
		private System.Drawing.Font regularFont;
		private System.Drawing.Font boldFont;
		#endregion

		#region IgnoredKeys
		/// <summary>
		/// Key codes for which a toolbar key-up does not start a new query: function keys, arrows,
		/// modifiers and a few system keys, so navigating or pressing modifiers leaves the current
		/// suggestions alone.
		/// </summary>
		private static HashSet<Keys> ignoredKeys;
		#endregion

		#region Constructor
		/// <summary>
		/// Runs once, before the first instance is created, so the key set is ready before any
		/// key-up handler can fire.
		/// </summary>
		static AutoCompleteControl()
		{
			ignoredKeys = new HashSet<Keys>();
			ignoredKeys.Add(Keys.None);
			ignoredKeys.Add(Keys.F1);
			ignoredKeys.Add(Keys.F2);
			ignoredKeys.Add(Keys.F3);
			ignoredKeys.Add(Keys.F4);
			ignoredKeys.Add(Keys.F5);
			ignoredKeys.Add(Keys.F6);
			ignoredKeys.Add(Keys.F7);
			ignoredKeys.Add(Keys.F8);
			ignoredKeys.Add(Keys.F9);
			ignoredKeys.Add(Keys.F10);
			ignoredKeys.Add(Keys.F11);
			ignoredKeys.Add(Keys.F12);
			ignoredKeys.Add(Keys.F13);
			ignoredKeys.Add(Keys.F14);
			ignoredKeys.Add(Keys.F15);
			ignoredKeys.Add(Keys.F16);
			ignoredKeys.Add(Keys.F17);
			ignoredKeys.Add(Keys.F18);
			ignoredKeys.Add(Keys.F19);
			ignoredKeys.Add(Keys.F20);
			ignoredKeys.Add(Keys.F21);
			ignoredKeys.Add(Keys.F22);
			ignoredKeys.Add(Keys.F23);
			ignoredKeys.Add(Keys.F24);
			ignoredKeys.Add(Keys.Left);
			ignoredKeys.Add(Keys.Right);
			ignoredKeys.Add(Keys.Up);
			ignoredKeys.Add(Keys.Down);
			ignoredKeys.Add(Keys.Shift);
			ignoredKeys.Add(Keys.ShiftKey);
			ignoredKeys.Add(Keys.LShiftKey);
			ignoredKeys.Add(Keys.RShiftKey);
			ignoredKeys.Add(Keys.Control);
			ignoredKeys.Add(Keys.ControlKey);
			ignoredKeys.Add(Keys.LControlKey);
			ignoredKeys.Add(Keys.RControlKey);
			ignoredKeys.Add(Keys.Apps);
			ignoredKeys.Add(Keys.Print);
			ignoredKeys.Add(Keys.Snapshot);
			ignoredKeys.Add(Keys.Scroll);
			ignoredKeys.Add(Keys.Pause);
		}
		/// <summary>
		/// Private, so instances come only from Instance and MainFormInstance. ApplyTheme runs here
		/// because OnPaint needs the painter to exist.
		/// </summary>
		private AutoCompleteControl()
		{
			InitializeComponent();

			BackColor = Color.LightYellow;
			Width = 200;
			Height = 20;
			closeButtonRect = new Rectangle(Width - 17, 1, 16, 16);
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.None;
			// Falls back to 10 when the setting is absent.
			max_suggestion_count = AppUtils.Settings.GetInt("SEARCH_MAX_SUGGESTIONS", 10);

			Application.AddMessageFilter(this);

			regularFont = this.Font;
			boldFont = new System.Drawing.Font(Font.Name, Font.SizeInPoints, FontStyle.Bold);

			// UserPaint with double buffering lets OnPaint draw the whole surface without flicker,
			// since rows and the close button are custom-drawn.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			hideCheckEditor = new UltraCheckEditor();
			hideCheckEditor.Height = 20;
			hideCheckEditor.Text = Translator.Translation("RTS_HIDE_AUTOCOMPLETE");
			// This checkbox is the only control on the form; checking it switches autocomplete off
			// (see hideCheckEditor_CheckedChanged).
			hideCheckEditor.CheckedChanged += hideCheckEditor_CheckedChanged;

			MainUi.Instance.ThemeManager.ActiveThemeChanged += ThemeManager_ActiveThemeChanged;
			ApplyTheme();

			this.Controls.Add(hideCheckEditor);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Created on first access and reused afterwards.
		/// </summary>
		public static AutoCompleteControl Instance
		{
			get {
				if (instance == null) {
					instance = new AutoCompleteControl();
				}
				return instance;
			}
		}

		public static AutoCompleteControl MainFormInstance
		{
			get {
				if (mainFormInstance == null) {
					mainFormInstance = new AutoCompleteControl();
				}
				return mainFormInstance;
			}
        }
		#endregion

		#region Theme Settings
		private void ThemeManager_ActiveThemeChanged(MarketManager.Ui.Look.ThemeManager sender, MarketManager.Ui.Look.Theme args)
		{
			ApplyTheme();
		}

		/// <summary>
		/// Applies the search appearance to the form, then replaces the painter so later paints use
		/// the new theme's colours and fonts.
		/// </summary>
		private void ApplyTheme()
		{
			MarketManager.Ui.Search.Look.Appearance.SearchConfigAppearance searchConfig = MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<MarketManager.Ui.Search.Look.Appearance.SearchConfigAppearance>();
			AppearanceUtil.ApplyAppearance(this, searchConfig);
			if (painter != null)
			{
				painter.Dispose();
			}
			painter = new ConfigPainter(searchConfig);

		}
		#endregion

		#region OnLostFocus
		/// <summary>
		/// Hides only when focus has really moved away. In the toolbar case this means the embedded
		/// box is not focused. Otherwise the monitored control must be unfocused and the mouse must
		/// be outside the pop-up, so a press on a row does not hide the form before OnMouseDown
		/// sees it. Exceptions are logged, not rethrown.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			try
			{
				if (monitoredControl != null &&
						!IsDisposed && !Disposing && AutoCompleteInQuickSearch)
				{
					if ((textBoxOnToolBar != null && monitoredControl is UltraTextEditor))
					{
						if (!textBoxOnToolBar.Focused)
						{
							this.Hide();
						}
					}
					else
					{
						if (!monitoredControl.Focused &&
							!this.ClientRectangle.Contains(this.PointToClient(MousePosition)))
						{
							this.Hide();
						}
					}
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("MM.Ui.Search.AutoCompleteControl: Fehler beim OnLostFocus.");
				AppUtils.Logger.Info(ex.ToString());
			}
		}
		#endregion

		#region OnVisibleChanged
		/// <summary>
		/// A disposed monitoredControl is forgotten. When the pop-up becomes visible for an editor,
		/// it moves to just below that editor. When autocomplete is switched off, it hides instead.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (AutoCompleteInQuickSearch)
			{
				if (monitoredControl != null && monitoredControl.IsDisposed)
				{
					monitoredControl = null;
				}
				else
				{
					if ((monitoredControl == null || !this.Visible) ||
						monitoredControl as UltraToolbarsDockArea != null)
					{
						return;
					}

					if (monitoredControl is UltraTextEditor)
					{
						Point origin = GetDropDownOriginInScreenCoords(monitoredControl);
						this.Location = origin;
					}
				}
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// Declared with new rather than override, so only calls made through this type also clear
		/// monitoredControl.
		/// </summary>
		public new void Hide()
		{
			base.Hide();
			monitoredControl = null;
		}
		#endregion

		#region FindElement(...)
		/// <summary>
		/// Returns the stored instance that Equals the given control, or null if none matches.
		/// </summary>
		private Control Find(Control control, List<Control> listofControls)
		{
			foreach (Control aControl in listofControls)
			{
				if (aControl.Equals(control))
				{
					return aControl;
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Forgets an editor once it is disposed, so the list does not keep it and the pop-up stops
		/// following it.
		/// </summary>
		private void monitoredControl_Disposed(object sender, EventArgs e)
		{
			Control textBoxFound = Find(sender as Control, monitoredTextBoxes);
			if (textBoxFound != null)
			{
				monitoredTextBoxes.Remove(textBoxFound);
			}
			monitoredControl = null;
		}

		/// <summary>
		/// Works as a one-shot button. Checking writes "false" to QUICKSEARCH_AUTOCOMPLETE_V2.0,
		/// which both branches of AutoCompleteInQuickSearch read when it is set. The box is then
		/// unchecked with the handler detached, so the change does not re-enter this method.
		/// </summary>
		private void hideCheckEditor_CheckedChanged(object sender, EventArgs e)
		{
			if (hideCheckEditor.Checked)
			{
				AppUtils.Settings["QUICKSEARCH_AUTOCOMPLETE_V2.0"] = "false";
				hideCheckEditor.CheckedChanged -= hideCheckEditor_CheckedChanged;
				hideCheckEditor.Checked = false;
				hideCheckEditor.CheckedChanged += hideCheckEditor_CheckedChanged;
				Hide();
			}
		}

		#region Register(UltraTextEditor control)
		/// <summary>
		/// Makes the editor the followed control, hooks its text, key, focus and dispose events,
		/// and matches the pop-up width to the editor.
		/// </summary>
		public void Register(UltraTextEditor control)
		{
			if (control != null && !control.IsDisposed)
			{
				monitoredControl = control;

				monitoredControl.TextChanged += new EventHandler(monitoredControl_TextChanged);
				monitoredControl.KeyDown += new KeyEventHandler(monitoredControl_KeyDown);
				monitoredControl.LostFocus += new EventHandler(monitoredControl_LostFocus);
				monitoredControl.Disposed += new EventHandler(monitoredControl_Disposed);

				Width = control.Width;
				closeButtonRect = new Rectangle(Width - 17, 1, 16, 16);
				// Keeps monitoredTextBoxes free of duplicates when the same editor is registered
				// again.
				Control textBoxFound = Find(control, monitoredTextBoxes);
				if (textBoxFound == null)
				{
					monitoredTextBoxes.Add(control);
				}
			}
		}
		#endregion

		#region UnRegister(UltraTextEditor control)
		/// <summary>
		/// Removing freshly created delegates works because delegate equality compares target and
		/// method.
		/// </summary>
		public void UnRegister(UltraTextEditor control)
		{
			if (control != null && !control.IsDisposed)
			{
				control.TextChanged -= new EventHandler(monitoredControl_TextChanged);
				control.KeyDown -= new KeyEventHandler(monitoredControl_KeyDown);
				control.LostFocus -= new EventHandler(monitoredControl_LostFocus);
				control.Disposed -= new EventHandler(monitoredControl_Disposed);
			}
		}
		#endregion

		#region Register(TextBoxTool control)
		/// <summary>
		/// Toolbar boxes are watched through key-up rather than TextChanged; the width never drops
		/// below 200.
		/// </summary>
		public void Register(TextBoxTool control)
		{
			if (control != null && !control.Disposed)
			{
				monitoredControl = control.Control;

				control.ToolKeyUp += new ToolKeyEventHandler(textBoxToolKeyUp);

				Width = Math.Max(200, control.Bounds.Width);
				closeButtonRect = new Rectangle(Width - 17, 1, 16, 16);
			}
		}
		#endregion

		#region UnRegister(TextBoxTool control)
		public void UnRegister(TextBoxTool control)
		{
			if (control != null && !control.Disposed)
			{
				control.ToolKeyUp -= new ToolKeyEventHandler(textBoxToolKeyUp);
			}
		}
		#endregion

		#region monitoredControl_LostFocus
		private void monitoredControl_LostFocus(object sender, EventArgs e)
		{
			OnLostFocus(e);
		}
		#endregion

		#region textBoxToolKeyUp(...)
		/// <summary>
		/// Each key-up that is not in ignoredKeys re-queries with the box's full text and shows the
		/// pop-up.
		/// </summary>
		private void textBoxToolKeyUp(object sender, ToolKeyEventArgs e)
		{
			if (sender is TextBoxTool && 
				(!ignoredKeys.Contains(e.KeyCode)))
			{
				if (AutoCompleteInQuickSearch)
				{
					//Query Search for search results
					GetInstrumentSuggestion(sender, ((TextBoxTool)(sender)).Text);
					ShowPopup(sender);
				}
			}
		}
		#endregion

		#region ShowPopup()
		/// <summary>
		/// For a toolbar box, finds the first embedded text box in the dock area, places the pop-up
		/// under it and gives that box focus back so typing continues. For an editor, shows the
		/// pop-up and then restores focus together with the caret and selection, which Show would
		/// otherwise take away.
		/// </summary>
		private void ShowPopup(object sender)
		{
			if (IsDisposed || !AutoCompleteInQuickSearch)
			{
				return;
			}
			if (sender is TextBoxTool)
			{
				UIElement elem = (sender as TextBoxTool).UIElement;
				if (elem != null)
				{
					Control control = elem.Control;
					Point location = Point.Empty;
					if (control is UltraToolbarsDockArea)
					{
						Control.ControlCollection controls = (control as UltraToolbarsDockArea).Controls;
						foreach (Control ctrl in controls)
						{
							if (ctrl is EmbeddableTextBox)
							{
								textBoxOnToolBar = (EmbeddableTextBox)ctrl;
								location = GetToolBarDropDownOriginInScreenCoords(location);
								break;
							}
						}
					}
					this.Location = location;
					this.Show();
					if (textBoxOnToolBar != null)
					{
						textBoxOnToolBar.Focus();
					}
				}
			}
			else
			{
				this.Show();
				this.BringToFront();
				Control textBoxFound = Find(sender as Control, monitoredTextBoxes);
				if (textBoxFound != null)
				{
					// Focus is returned only when the sender has the same runtime type as the
					// followed control.
					if (monitoredControl != null && (sender.GetType().Equals(monitoredControl.GetType())))
					{
						if (monitoredControl is UltraTextEditor)
						{
							UltraTextEditor monitoredTextBox = (UltraTextEditor)monitoredControl;
							int selStart = monitoredTextBox.SelectionStart;
							int selectLength = monitoredTextBox.SelectionLength;
							monitoredControl.Focus();
							monitoredTextBox.SelectionStart = selStart;
							monitoredTextBox.SelectionLength = selectLength;
						}
						else
						{
							monitoredControl.Focus();
						}
					}
				}
			}
		}
		#endregion

		#region AutoCompleteInQuickSearch
		/// <summary>
		/// Read from the settings on every access. When the flag to consider the old setting is on,
		/// the V2.0 key wins if it exists, and otherwise the old key is read. The default comes
		/// from the application settings (true if absent).
		/// </summary>
		protected bool AutoCompleteInQuickSearch
		{
			get
			{
				bool defaultState = AppUtils.ApplicationSettings.GetBool("QUICKSEARCH_AUTOCOMPLETE_DEFAULT",true);
				bool takeIntoAccount_old_settingValue = AppUtils.ApplicationSettings.GetBool("QUICK_SEARCH_AUTOCOMPLETE_CONSIDER_OLD_SETTING",false);
				if (takeIntoAccount_old_settingValue)
				{
					if (AppUtils.Settings["QUICKSEARCH_AUTOCOMPLETE_V2.0"] != null)
					{
						return AppUtils.Settings.GetBool("QUICKSEARCH_AUTOCOMPLETE_V2.0", defaultState);
					}
					else
					{
						return AppUtils.Settings.GetBool("QUICKSEARCH_AUTOCOMPLETE", defaultState);
					}
				}
				else
				{
					return AppUtils.Settings.GetBool("QUICKSEARCH_AUTOCOMPLETE_V2.0",defaultState);
				}
			}
		}
		#endregion
		/// <summary>
		/// When true (the default), history rows are limited to entries whose name starts with the
		/// reference control's text, ignoring case.
		/// </summary>
		protected bool FilterSearchHistory
		{
			get
			{
				return AppUtils.Settings.GetBool("QUICKSEARCH_FILTERHISTORY", true);
			}
		}

		/// <summary>
		/// Clears Owner and then shows the pop-up only while the reference control has text. The
		/// owner is the editor's form or the main UI, which keeps the pop-up above it. With no
		/// reference control, it shows without an owner.
		/// </summary>
		public new void Show()
		{
			this.Owner = null;
			if (AutoCompleteInQuickSearch)
			{
				if (MainUi.Instance != null && instrumentSuggestionRefControl != null)
				{
					if (instrumentSuggestionRefControl is UltraTextEditor)
					{
						this.Visible = false;
						Form mainForm = ((Control)(instrumentSuggestionRefControl as UltraTextEditor)).FindForm();
						if (!String.IsNullOrEmpty(((Control)(instrumentSuggestionRefControl as UltraTextEditor)).Text))
						{
							this.Owner = mainForm;
							base.Show();
							this.BringToFront();
							this.Visible = true;
						}
					}
					else if (instrumentSuggestionRefControl is TextBoxTool)
					{
						this.Visible = false;
						Form mainForm = (MainUi.Instance as Form);
						if (!String.IsNullOrEmpty(((TextBoxTool)(instrumentSuggestionRefControl)).Text))
						{
							this.Owner = mainForm;
							base.Show();
							this.BringToFront();
							this.Visible = true;
						}
					}
				}
				else
				{
					base.Show();
					this.BringToFront(); 
				}
			}
			else
			{
				Hide();
			}
		}

		#region GetToolBarDropDownOriginInScreenCoords()
		/// <summary>
		/// The incoming location is ignored and replaced by the embedded box's screen position,
		/// moved 4 pixels left and to 2 pixels below the box; without a box it returns Point.Empty.
		/// </summary>
		private Point GetToolBarDropDownOriginInScreenCoords(Point location)
		{
			if (textBoxOnToolBar != null)
			{
				location = textBoxOnToolBar.PointToScreen(textBoxOnToolBar.ClientRectangle.Location);
				location.Offset(-4, textBoxOnToolBar.Height + 2);
				return location;
			}
			else
			{
				return Point.Empty;
			}
		}
		#endregion

		#region GetDropDownOriginInScreenCoords
		/// <summary>
		/// Screen position of the control's client top-left, moved down by monitoredControl's
		/// height, so monitoredControl must be non-null here.
		/// </summary>
		public Point GetDropDownOriginInScreenCoords(Control control)
		{
			Point location = control.PointToScreen(control.ClientRectangle.Location);
			location.Offset(0, monitoredControl.Height);
			return location;
		}
		#endregion

		#region monitoredControl_KeyDown
		/// <summary>
		/// Escape hides the pop-up; a KeyCode of None toggles it between shown and hidden.
		/// </summary>
		private void monitoredControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (!AutoCompleteInQuickSearch)
				return;

			if (e.KeyCode == Keys.Escape)
			{
				Hide();
			}

			if (e.KeyCode == Keys.None)
			{
				if (!this.Visible)
				{
					ShowPopup(sender);
				}
				else
				{
					Hide();
				}
			}
		}
		#endregion

		#region monitoredControl_TextChanged
		/// <summary>
		/// Queries with the trimmed text and re-assigns monitoredControl, because an earlier Hide
		/// may have cleared it.
		/// </summary>
		private void monitoredControl_TextChanged(object sender, EventArgs e)
		{
			if (!AutoCompleteInQuickSearch)
				return;

			if (sender != null)
			{
				if ((sender) is UltraTextEditor)
				{
					GetInstrumentSuggestion(sender, (sender as UltraTextEditor).Text.Trim());
					monitoredControl = (sender) as UltraTextEditor;
					ShowPopup(sender);
				}
			}
		}
		#endregion

		#region SelectedIndex
		/// <summary>
		/// Out-of-range values are ignored, so Down on the last row and Up from row 0 leave the
		/// selection unchanged; from -1, Down gives 0.
		/// </summary>
		public int SelectedIndex 
		{
			get { return selectedIndex; }
			protected set
			{
				if (paintedSuggestionElements.Count > 0)
				{
					if (value >= 0 && value < paintedSuggestionElements.Count)
					{
						selectedIndex = value;
						Invalidate();
					}
				}
			}
		}
		#endregion

		#region AddToHistory(SearchInstrumentObject entry)
		/// <summary>
		/// Skips entries whose name matches an existing one, ignoring case. Stored names are
		/// trimmed before the comparison but the new name is not. A full queue drops its oldest
		/// entry before the new one is added.
		/// </summary>
		public void AddToHistory(SearchInstrumentObject entry)
		{
			List<SearchInstrumentObject> search = new List<SearchInstrumentObject>(searchHistoryCache.ToArray());
			int elements = search.FindAll(
			instrObject =>
			{
				return instrObject.Name.ToLower().Trim().Equals(entry.Name.ToLower());
			}
		 ).Count;
			if (elements <= 0)
			{
				if (searchHistoryCache.Count >= MAX_CACHE_SIZE)
				{
					searchHistoryCache.Dequeue();
				}
				searchHistoryCache.Enqueue(entry);
			}
		}
		#endregion

		#region PaintText(...)
		private void PaintText(GdiGraphics gdiGraphics, string text, Rectangle rectange)
		{
			PaintText(gdiGraphics, text, rectange, painterOptions);
		}

		/// <summary>
		/// Every string is drawn through the current theme painter with the shared textOptions.
		/// </summary>
		private void PaintText(GdiGraphics gdiGraphics, string text, Rectangle rectange, PainterOptions painterOptions)
		{
			painter.PaintDefault(gdiGraphics, text, 0, rectange, 0, 0,
				textOptions,
				painterOptions);
		}
		#endregion

		#region OnPaint(PaintEventArgs e)
		/// <summary>
		/// Rows start at y 22, below the heading that is drawn afterwards at y 2. After
		/// PaintSuggestion has advanced y, the form is resized to the measured extent, the checkbox
		/// is placed under the rows, and the close button and a border are drawn on top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);	
			optimalHeight = 22;
			optimalWidth = 200;
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				PaintSuggestion(graphics, ref optimalHeight);
				this.Height = optimalHeight + hideCheckEditor.Height;
				this.Width = optimalWidth;
				hideCheckEditor.Width = optimalWidth - 5;
				hideCheckEditor.Location = new Point(3, optimalHeight - 1);
				closeButtonRect = new Rectangle(Width - 17, 1, 16, 16);
				PaintText(graphics, AppUtils.Translations["RTS.AUTOCOMPLETE_SUGGESTION"], new Rectangle(new Point(2, 2), new Size(Width, 20)));
				painter.PaintImage(graphics, ImageId.ActionClose, closeButtonRect);
				painter.DrawRectangle(graphics, new Rectangle(0, 0, optimalWidth - 1, Height - 1), PainterColors.Suggestion);
			}
		}
		#endregion

		#region PaintSuggestion(GdiGraphics graphics, ref int y)
		/// <summary>
		/// A single running index spans both lists, so suggestions come first and history rows
		/// continue the numbering that paintedSuggestionElements and selectedIndex use.
		/// </summary>
		private void PaintSuggestion(GdiGraphics graphics, ref int y)
		{
			paintedSuggestionElements.Clear();
			historyList.Clear();
			int index = 0;
			PaintFromList(graphics, ref y, ref index, suggestionList);
			List<SearchInstrumentObject> searchHistory = new List<SearchInstrumentObject>(searchHistoryCache.ToArray());
			var suggestionsFromHistory = searchHistory;
			if (FilterSearchHistory )
			{
				suggestionsFromHistory = searchHistory.FindAll(item =>
				{
					if (instrumentSuggestionRefControl != null)
					{
						if ((instrumentSuggestionRefControl is UltraTextEditor) && 
							(!(String.IsNullOrEmpty((instrumentSuggestionRefControl as UltraTextEditor).Text))))
						{
							return item.Name.ToUpper().StartsWith((instrumentSuggestionRefControl as UltraTextEditor).Text.ToUpper());
						}
						else if ((instrumentSuggestionRefControl is TextBoxTool) &&
							(!(String.IsNullOrEmpty((instrumentSuggestionRefControl as TextBoxTool).Text))))
						{
							return item.Name.ToUpper().StartsWith((instrumentSuggestionRefControl as TextBoxTool).Text.ToUpper());
						}
						else
						{
							return false;
						}
					}
					else return false;
				});
			}
			// Adds 5 pixels of gap, a heading, then 20 pixels for that heading before the history
			// rows.
			if (suggestionsFromHistory.Count > 0)
			{
				y = y + 5;
				PaintText(graphics, AppUtils.Translations["RTS.AUTOCOMPLETE_HISTORY"], new Rectangle(new Point(2, y), new Size(Width, 20)));
				int start = 0;
				int end = suggestionsFromHistory.Count;
				// Only the newest entries are kept, taken from the end of the queue. With 15
				// matches and a limit of 10, rows 5 to 14 are shown.
				if (suggestionsFromHistory.Count > max_suggestion_count)
				{
					start = suggestionsFromHistory.Count - max_suggestion_count;
					end = start + max_suggestion_count;
				}
				for (int runFrom = start; runFrom < end && runFrom < suggestionsFromHistory.Count; runFrom++)
				{
					var obj = suggestionsFromHistory[runFrom];
					historyList.Add(new InstrumentData()
					{
						name = obj.Name,
						iid = obj.Iid,
						isin = obj.Isin,
						type = obj.Typ,
						wkn = obj.Wkn
					});
				}
				
				y = y + 20;
				PaintFromList(graphics, ref y, ref index, historyList);
			}
			// Bottom margin before the checkbox.
			y = y + 10;
		}
		#endregion

		#region PaintFromList(GdiGraphics graphics, ref int y, ref int index, List<InstrumentData> suggestionList)
		/// <summary>
		/// The list parameter shadows the field of the same name. Each row reads "name | wkn |
		/// isin" with empty parts omitted, and optimalWidth grows to the widest measured row plus
		/// 5. The row is split by the reference control's text and drawn piece by piece, bold where
		/// TextPart marks it. The selected row is drawn in the highlight colour. Each row moves y
		/// down by its height plus 3.
		/// </summary>
		private void PaintFromList(GdiGraphics graphics, ref int y, ref int index, List<InstrumentData> suggestionList)
		{
			optimalWidth = Math.Max(optimalWidth, 200);
			foreach(var item in suggestionList)
			{
				string text = item.name;
				text += String.IsNullOrEmpty(item.wkn) ? "" : " | " + item.wkn;
				text += String.IsNullOrEmpty(item.isin) ? "" : " | " + item.isin;
				System.Drawing.Size size = painter.MeasureString(graphics, text, new Rectangle(0, 0, 10000, 10000), 0, 0, 
                                                                            textOptions, PainterFont.Regular);
				optimalWidth = Math.Max(optimalWidth, size.Width + 5);
				// Recorded as the row's hit area; its width is the optimalWidth at the time the
				// row is painted.
				var drawable = new Rectangle(2, y, optimalWidth, size.Height);

				int x = drawable.X;
				List<TextPart> textSplit = null;
				if (instrumentSuggestionRefControl != null)
				{
					//Aktuellen Text holen
					if (instrumentSuggestionRefControl is UltraTextEditor)
					{
						textSplit = TextPart.Split(text, (instrumentSuggestionRefControl as UltraTextEditor).Text);
					}
					else if (instrumentSuggestionRefControl is TextBoxTool)
					{
						textSplit = TextPart.Split(text, (instrumentSuggestionRefControl as TextBoxTool).Text);
					}
				
					foreach (var textPart in textSplit)
					{
						PainterOptions pt=new PainterOptions();
						pt.Font = textPart.Bold ? PainterFont.Bold : PainterFont.Regular;
						if (index == selectedIndex)
						{
							pt.Colors = PainterColors.SuggestionHighlight;
						}
						else
						{
							pt.Colors = textPart.Bold ? PainterColors.SuggestionBold : PainterColors.Regular;
						}
						PaintText(graphics, textPart.Text, new Rectangle(new Point(x, y), drawable.Size),pt);
						// Advances x by the measured width of each piece so the next piece starts
						// right after it.
						x += painter.MeasureString(graphics, textPart.Text, new Rectangle(0, 0, 10000, 10000), 0, 0, 
                                                                                    textOptions, pt.Font).Width;
					}
				}
				else
				{
					PaintText(graphics, text, drawable);
				}

				paintedSuggestionElements.Add(new DrawableSuggestionElement(drawable, item));
				y = y + (size.Height + 3);
				index++;
			}
		}
		#endregion

		#region OnMouseMove(MouseEventArgs e)
		/// <summary>
		/// The first row under the pointer becomes selected; moving off every row keeps the last
		/// selection.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = 0;
			foreach (DrawableSuggestionElement element in paintedSuggestionElements)
			{
				if (element.Bounds.Contains(e.Location))
				{
					SelectedIndex = index;
					break;
				}
				index++;
			}
		}
		#endregion

		#region OnMouseDown(MouseEventArgs e)
		/// <summary>
		/// The close button is tested before the rows; a row press raises ItemMouseClicked and then
		/// hides the pop-up.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				if (closeButtonRect.Contains(e.Location))
				{
					Hide();
				}
				else
				{
					foreach (DrawableSuggestionElement element in paintedSuggestionElements)
					{
						if (element.Bounds.Contains(e.Location))
						{
							OnItemMouseClicked(element.InstrumentData);
							Hide();
							break;
						}
					}
				}
			}
		}
		#endregion

		#region GetInstrumentSuggestion(object referenceControl ,string query)
		/// <summary>
		/// Records the sender, clears the old suggestions and hides on blank input. Otherwise it
		/// sends a lower-cased query limited to 10 results. Each call creates its own client, so
		/// several searches can be pending; the completion handler drops stale ones.
		/// </summary>
		private void GetInstrumentSuggestion(object referenceControl, string query)
		{
			instrumentSuggestionRefControl = referenceControl;
			suggestionList.Clear();
			if (String.IsNullOrEmpty(query.Trim()))
			{
				this.Refresh();
				Hide();
			}
			else
			{
				WrapperBase<MSC_InstrumentSuggestion> client = new WrapperBase<MSC_InstrumentSuggestion>(
											MainUi.Instance.DataCore,
											new InputData("instrumentSugestionSearch",
															query.ToLower(),
															0, 10, String.Empty, true));
				client.AdditionalParameters.Add(new RequestedBlockTypeParameter("limit", "10"));
                client.SearchCompleted += new EventHandler<SearchCompletedEventArgs<MSC_InstrumentSuggestion>>(searchClient_SearchCompleted);
				selectedIndex = -1;
				client.PerformSearch();
			}
		}

		/// <summary>
		/// Results are kept only if the reference control still holds the queried text, ignoring
		/// case and surrounding spaces. For example, a reply for "ab" that arrives after the user
		/// typed "abc" is discarded. Errors are logged and the form is repainted in every case.
		/// </summary>
		private void searchClient_SearchCompleted(object sender, SearchCompletedEventArgs<MSC_InstrumentSuggestion> e)
		{
			switch (e.State)
			{
				case SearchState.CompletedSuccessfully :
					suggestionList.Clear();
					if (e.SearchParameters != null && e.SearchParameters.Result != null && e.SearchParameters.Result.instrumentdata != null)
					{
						bool matchFound = false;
						if (instrumentSuggestionRefControl != null)
						{
							if (instrumentSuggestionRefControl is TextBoxTool)
							{
								matchFound = (instrumentSuggestionRefControl as TextBoxTool).Text.ToUpper().Trim().Equals(e.SearchParameters.Query.ToUpper().Trim());
							}
							if (instrumentSuggestionRefControl is UltraTextEditor)
							{
								matchFound = (((instrumentSuggestionRefControl as UltraTextEditor).Text).ToUpper().Trim().Equals(e.SearchParameters.Query.ToUpper().Trim()));
							}
							if (matchFound)
							{
								foreach (var item in e.SearchParameters.Result.instrumentdata)
								{
									suggestionList.Add(item);
								}
							}
						}
					}
					break;
				case SearchState.ErrorOccured:
					AppUtils.Logger.Info("Exception in GetInstrumentSuggestion:: " + e.Error.ToString());
					break;
			}
			this.Refresh();
		}
		#endregion 

		#region PreFilterMessage

		/// <summary>
		/// Screen position of the last mouse press, used to decide whether the press landed outside
		/// both the followed control and the pop-up.
		/// </summary>
		private Point lastDownLocation;
		/// <summary>
		/// Always returns false, so every message is still dispatched normally; the method only
		/// observes messages. Any exception is logged.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			try
			{
				if (!AutoCompleteInQuickSearch || !this.IsHandleCreated)
					return false;
				if (m.Msg == Win32Messages.WM_NCLBUTTONDOWN || m.Msg == Win32Messages.WM_NCRBUTTONDOWN ||
					m.Msg == Win32Messages.WM_NCMBUTTONDOWN || m.Msg == Win32Messages.WM_LBUTTONDOWN ||
					m.Msg == Win32Messages.WM_LBUTTONDBLCLK || m.Msg == Win32Messages.WM_RBUTTONDOWN ||
					m.Msg == Win32Messages.WM_RBUTTONDBLCLK || m.Msg == Win32Messages.WM_MBUTTONDOWN ||
					m.Msg == Win32Messages.WM_MBUTTONDBLCLK)
				{
					Control downTarget = Control.FromHandle(m.HWnd);
					// LParam packs x in the low word and y in the high word; non-client messages
					// give screen coordinates and client messages give coordinates relative to the
					// target window, which are converted next.
					Point downPoint = new Point((int)m.LParam);
					bool nonClientDown = m.Msg == Win32Messages.WM_NCLBUTTONDOWN || m.Msg == Win32Messages.WM_NCRBUTTONDOWN ||
						m.Msg == Win32Messages.WM_NCMBUTTONDOWN;
					lastDownLocation = (nonClientDown || downTarget == null) ? downPoint : downTarget.PointToScreen(downPoint);
					Rectangle monitoredControlBounds = Rectangle.Empty;
					string currentControlName = String.Empty; 
					if (Control.FromHandle(m.HWnd) != null)
					{
						currentControlName = Control.FromHandle(m.HWnd).GetType().FullName;	
					}
					// Presses inside the toolbar dock area are attributed to the embedded text
					// box.
					if (monitoredControl == null ||
						currentControlName.Equals("Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea"))
					{
						if (textBoxOnToolBar != null)
						{
							monitoredControl = textBoxOnToolBar;
						}
					}

					if (monitoredControl == null || monitoredControl.IsDisposed)
						return false;
					
					monitoredControlBounds = new Rectangle(monitoredControl.PointToScreen(monitoredControl.ClientRectangle.Location), monitoredControl.Size);

					if (textBoxOnToolBar != null && monitoredControl is UltraTextEditor)
					{
						if (!textBoxOnToolBar.Focused)
						{
							this.Hide();
						}
						this.OnVisibleChanged(EventArgs.Empty);
					}
					else
					{
						// Presses on the checkbox never hide the pop-up; any other press outside
						// both rectangles does.
						if (!hideCheckEditor.Focused)
						{
							if (!monitoredControlBounds.Contains(lastDownLocation) && !new Rectangle(Location, Size).Contains(lastDownLocation))
							{
								Hide();
							}
						}
					}
				}
				else if (m.Msg == Win32Messages.WM_SIZE || m.Msg == Win32Messages.WM_MOVE)
				{
					// A size or move message from any window hides the pop-up, so it never floats
					// away from the control it belongs to.
					Hide();
				}
				else if (m.Msg == Win32Messages.WM_KEYDOWN || m.Msg == Win32Messages.WM_SYSKEYDOWN)
				{
					// Masks off the modifier bits and keeps only the key code.
					Keys e = (Keys)(int)m.WParam & Keys.KeyCode;
					if (monitoredControl == null || Control.FromHandle(m.HWnd).GetType().FullName.Equals("Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea"))
					{ 
						if (textBoxOnToolBar != null)
						{
							monitoredControl = textBoxOnToolBar;
						}
					}
					switch (e)
					{
						case Keys.Down:
							// Goes through the property, so its range checks apply to arrow
							// navigation.
							SelectedIndex++;
							break;
						case Keys.Up:
							SelectedIndex--;
							break;
						case Keys.Enter:
							if (selectedIndex >= 0 && selectedIndex < paintedSuggestionElements.Count && this.Visible)
							{
								InstrumentData instrData = paintedSuggestionElements[selectedIndex].InstrumentData;
								OnItemKeyPressed(instrData);
								Hide();
							}
							break;
					}
				}
			}
			catch (Exception exc)
			{
				AppUtils.Logger.Info("AutoCompleteControl: Fehler in PreFilterMessage aufgetreten: "+exc.ToString());
			}
			return false;
		}

		#region OnKeyPressed()
		/// <summary>
		/// The history is only extended when a handler is attached and a reference control exists;
		/// the same holds for OnItemMouseClicked.
		/// </summary>
		private void OnItemKeyPressed(InstrumentData instrData)
		{
			if (ItemKeyPressed != null)
			{
				if (instrumentSuggestionRefControl != null)
				{
					SearchInstrumentObject item = new SearchInstrumentObject(instrData.iid, instrData.isin, instrData.name, instrData.type, instrData.wkn);
					AddToHistory(item);
					ItemKeyPressed(instrumentSuggestionRefControl, item);
				}
			}
		}
		#endregion

		#region OnMouseClicked
		private void OnItemMouseClicked(InstrumentData instrData)
		{
			if (ItemMouseClicked != null)
			{
				if (instrumentSuggestionRefControl != null)
				{
					SearchInstrumentObject item = new SearchInstrumentObject(instrData.iid, instrData.isin, instrData.name, instrData.type, instrData.wkn);
					AddToHistory(item);
					ItemMouseClicked(instrumentSuggestionRefControl, item);
				}
			}
		}
		#endregion

		#endregion
		#region Dispose()
		protected override void Dispose(bool disposing)
		{
			
		}

		#endregion
		#region InitializeComponent()
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
		
		#region DrawableSuggestionElement
		/// <summary>
		/// Pairs a painted row's rectangle with its instrument, for hit testing and for raising the
		/// item events; the Rectangle passed in converts implicitly to RectangleF.
		/// </summary>
		public class DrawableSuggestionElement
		{
			private RectangleF bounds;
			private InstrumentData instrumentData;
			public DrawableSuggestionElement(RectangleF bounds, InstrumentData instrumentData)
			{
				this.bounds = bounds;
				this.instrumentData = instrumentData;
			}
			public RectangleF Bounds
			{
				get { return bounds; }
			}
			public InstrumentData InstrumentData
			{
				get { return instrumentData; }
			}
		}
		#endregion

		private System.ComponentModel.IContainer components = null;
	}
}
