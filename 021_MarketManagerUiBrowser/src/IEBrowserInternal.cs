/*
 * Wraps the WinForms WebBrowser in a user control with an Infragistics toolbar (address combo,
 * navigation, print and bookmark buttons) and a status bar holding a text panel and a progress
 * panel. Toolbar clicks and key presses are routed to the browser. Browser events flow back: they
 * enable back and forward, fill the status panels and, on DocumentCompleted, write the loaded
 * address into the combo and currentURL. The visibility properties read and write the toolbar
 * tools' shared props, and print preview visibility is recomputed from a requested flag, print
 * visibility and whether the address ends in .pdf. GetReport downloads a report for an ISIN into a
 * configured directory and shows it as PDF or, without a Content-disposition header, as HTML.
 */
using Infragistics.Shared;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Ui;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Tools;
using Microsoft.ShDocVw;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
namespace MarketManager.Ui.Browser
{
  /// <summary>
  /// Dieses Control stellt einen Standard Internet Verweis dar. Die Aktualisierung der URL-Adresse in der ComboBox erfolgt
  /// hier nicht über die Link Leisten der Toolbar, da diese die URL umständlich zurückliefert. Es wird das DocumentCompleted Event
  /// des WebBrowsers abgehört.
  /// </summary>
  public partial class IEBrowserInternal : System.Windows.Forms.UserControl, IControlType, IBookmarkControl
  {
    #region Member Variables

    private WebBrowser_V1 activeXBrowser;
    /// <summary>
    /// Settings key read in the constructor; when application settings exist it decides whether new
    /// windows are blocked, with true passed as the fallback.
    /// </summary>
    internal const string BLOCKNEWWINDOW_KEY = "BROWSER_BLOCK_NEW_WINDOW";
    /// <summary>
    /// While true, WebBrowser_NewWindow cancels new windows and shows a status message instead.
    /// </summary>
    bool m_blockNewWindow = true;
    bool isContextMenuEnabled = true;
    /// <summary>
    /// Requested print preview visibility; the tool's actual visibility also depends on print
    /// visibility and on the address, see UpdatePrintPreviewVisbility.
    /// </summary>
    bool shouldShowPrintPreview = true;
    /// <summary>
    /// Keys of the two status panels created in InitializeComponent; the handlers look the panels
    /// up by these keys.
    /// </summary>
    private const string TEXTPANEL_KEY = "TextArea";
    private const string PROGRESSPANEL_KEY = "ProgressBar";
    /// <summary>
    /// Last address shown, set by GoToItem and by DocumentCompleted, and compared with the combo
    /// text on close-up so the same address is not loaded again.
    /// </summary>
    private string currentURL;
    protected ThemeManagerHelper themeManagerHelper;
    private IContentAppearance contentAppearance;

    #endregion


    /// <summary>
    /// Builds the control with fresh default browser settings, so b is set on this path.
    /// </summary>
    public IEBrowserInternal()
      : this(new BrowserElement())
    {
    }

    #region ISerializableControl Member


    /// <summary>
    /// Settings this control was built from; set only when the constructor receives a
    /// BrowserElement, and read by ApplyAppearanceChanges.
    /// </summary>
    protected BrowserElement b;


    /// <summary>
    /// Erstellt ein neues IE-Browser Control, welches aus den serilaisierbaren Properies
    /// der Datenbank genert wird
    /// </summary>
    /// <param name="serializableProperties"></param>
    public IEBrowserInternal(ISerializableProperties serializableProperties)
    {
      // Must run first: the theme helper, the toolbar setting and Initialize all use controls
      // created here.
      InitializeComponent();

      if (serializableProperties is BrowserElement)
      {
        this.b = (serializableProperties as BrowserElement);
      }

      // ApplyAppearanceChanges is handed over as callback and reads b.Appearances, so it relies on
      // b being set.
      themeManagerHelper = new ThemeManagerHelper(this.ApplyAppearanceChanges, this.b);
      UTM_BROWSER.ToolbarSettings.ToolSpacing = 0;
      this.Initialize();
      // Without application settings the field keeps its default of true, so new windows stay
      // blocked.
      if (AppUtils.ApplicationSettings != null)
        this.BlockNewWindow = AppUtils.ApplicationSettings.GetBool(BLOCKNEWWINDOW_KEY, true);
    }
    
    #endregion
    #region Public Properties


    //Neue Browser Eigenschaften von der Datenbank
    #region Eigenschaften
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsForwardVisible
    {
      get
      {
        // Reads the tool instance on the toolbar named Toolbar; instances share SharedProps with
        // the root tool of the same key, so a change applies to both.
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_FORWARD"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_FORWARD"].SharedProps.Visible = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsBackwardVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_BACK"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_BACK"].SharedProps.Visible = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsToolbarVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Visible = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsContextMenuEnabled
    {
      get
      {
        return isContextMenuEnabled;
      }
      set
      {
        isContextMenuEnabled = value;
        // Kept in the field as well, so the getter returns the last value set and new windows can
        // copy it.
        BrowserControl.IsWebBrowserContextMenuEnabled = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsUrlVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["CBT_LINK"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["CBT_LINK"].SharedProps.Visible = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsHomeVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_HOME"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_HOME"].SharedProps.Visible = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsPrintVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_PRINT"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_PRINT"].SharedProps.Visible = value;
        // Hiding print also clears the requested preview flag, so showing print again later leaves
        // preview hidden until IsPrintPreviewVisible is set to true.
        if (!value)
        {
          IsPrintPreviewVisible = value;
        }
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsPrintPreviewVisible
    {
      get
      {
        // Returns the tool's real visibility, which can be false while shouldShowPrintPreview is
        // true, for example on a .pdf address.
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_PRINTPREVIEW"].SharedProps.Visible;
      }
      set
      {
        shouldShowPrintPreview = value;
        // Recomputes against the address the browser shows now, or an empty string if it has none.
        UpdatePrintPreviewVisbility();
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsRefreshVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_REFRESH"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_REFRESH"].SharedProps.Visible = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsSearchVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_SEARCH"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_SEARCH"].SharedProps.Visible = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsStopVisible
    {
      get
      {
        return UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_STOP"].SharedProps.Visible;
      }
      set
      {
        UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_STOP"].SharedProps.Visible = value;
      }
    }
    #endregion

    #region public bool BlockNewWindow (property)

    public virtual bool BlockNewWindow
    {
      get
      {
        return m_blockNewWindow;
      }
      set
      {
        m_blockNewWindow = value;
      }
    }
    #endregion
    /// <summary>
    /// Die URL, die über den Browser angezeigt wird
    /// </summary>
    /// <value></value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string CurrentURL
    {
      get
      {
        return currentURL;
      }
      set
      {
        // Null or empty values are ignored, leaving the current page and address unchanged.
        if (!string.IsNullOrEmpty(value))
        {
          this.GoToItem(value);
          currentURL = value;
        }
      }
    }

    /// <summary>
    /// Set default Window size to 600x600
    /// </summary>
    protected virtual Size NewWindowSize
    {
      get
      {
        // Read by activeXBrowser_NewWindow to size a newly opened browser; subclasses may return
        // another size.
        return new Size(600, 600);
      }
    }

    protected virtual IContentAppearance ContentAppearance
    {
      get { return contentAppearance; }
      private set { contentAppearance = value; }
    }

    #endregion
    #region Private Methods

    /// <summary>
    /// Die ausgewählt URL aus der Toolbar navigieren
    /// </summary>
    /// <param name="newUrl">Die neue URL</param>
    private void GoToItem(string newUrl)
    {
      (UTM_BROWSER.Tools["CBT_LINK"] as ComboBoxTool).Text = newUrl;
      // The combo and currentURL are updated before navigating, so they show the requested address
      // even if Navigate throws; DocumentCompleted later replaces it with the address actually
      // loaded.
      currentURL = newUrl;
      try
      {
        AppUtils.Logger.Info("IEBrowserInternal: Navigation begonnen: " + newUrl);
        BrowserControl.Navigate(newUrl);
        // Uses the requested address because Navigate returns before loading, so
        // BrowserControl.Url may still hold the previous page.
        UpdatePrintPreviewVisbility(newUrl);
      }
      catch (Exception ex)
      {
        // Errors are only logged, so no exception reaches the caller.
        AppUtils.Logger.Info("IEBrowserInternal: Fehler bei Navigation: " + ex.Message);
      }
    }

    /// <summary>
    /// Joins the page control's events to this window's handlers: navigation, load progress,
    /// status text, the state of back and forward, and new windows (through the managed NewWindow
    /// event: Mono's WebBrowser gives no ActiveX instance). Back and forward start disabled.
    /// </summary>
    private void Initialize()
    {
      BrowserControl.Navigated += WebBrowser_Navigated;
      BrowserControl.DocumentCompleted += WebBrowser_DocumentCompleted;
      BrowserControl.NewWindow += WebBrowser_NewWindow;
      BrowserControl.ProgressChanged += WebBrowser_ProgressChanged;
      BrowserControl.CanGoBackChanged += WebBrowser_CanGoBackChanged;
      BrowserControl.CanGoForwardChanged += WebBrowser_CanGoForwardChanged;
      BrowserControl.StatusTextChanged += WebBrowser_StatusTextChanged;
      // Both start disabled until CanGoBackChanged or CanGoForwardChanged report history.
      UTM_BROWSER.Tools["BT_BACK"].SharedProps.Enabled = false;
      UTM_BROWSER.Tools["BT_FORWARD"].SharedProps.Enabled = false;
    }

    #endregion
    #region Public Methods

    public void Reload()
    {
      // Same as the refresh button: reloads the page the browser shows.
      BrowserControl.Refresh();
    }

    #region public void GetReport(string market, string currency, string isin)

    /// <summary>
    /// Holt ein THEScreener Report und zeigt es im Browser an
    /// </summary>
    /// <param name="market"></param>
    /// <param name="currency"></param>
    /// <param name="isin"></param>
    public void GetReport(string market, string currency, string isin)
    {
      WebClient wc = new WebClient();
      // The PDF and the HTML file both live in the TheScreenerPdf directory and are named after
      // the ISIN, so a later request for the same ISIN replaces them.
      string fileName = MainUi.Instance.ControlFileInfos[ControlType.TheScreenerPdf].Directory;
      fileName = Path.Combine(fileName, isin + ".PDF");

      string htmlName = MainUi.Instance.ControlFileInfos[ControlType.TheScreenerPdf].Directory;
      htmlName = Path.Combine(htmlName, isin + ".HTML");


      // The token is computed from the current day and month only, so every request made on the
      // same day sends the same value.
      long x = 328;
      int day = DateTime.Now.Day;
      int month = DateTime.Now.Month;
      x = x - day - month + 100;

      long a = 71 ^ x;
      long b = 86 ^ x;

      string token = a + "." + b; //"festgelegter Wert"
      // Panels[0] is the text panel, since it is added first in InitializeComponent.
      this.STATUS_BAR.Panels[0].Text = AppUtils.Translations["BROWSER.Report für ISIN"] + " "
        + isin + " " + AppUtils.Translations["BROWSER.wird angefordert"];

      // The query string is appended straight to this base URL and the values are appended without
      // encoding, so the base must already end where pMkt= can follow.
      string url = AppUtils.UrlManager.GetUrl("THESCREENER");

      //Current Locale
      string cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
      // An empty two-letter code falls back to German, so pLang is never empty.
      if (String.IsNullOrEmpty(cultureName))
      {
        cultureName = "de";
        AppUtils.Logger.Info("Could not determine the culture of current thread. Use ISO code 'de' for THEScreener PDF");
      }
      string switchUrl =
        url
        + "pMkt=" + market
        + "&pCcy=" + currency
        + "&pLang=" + cultureName
        + "&pISIN=" + isin
        + "&pToken=" + token;
      AppUtils.Logger.Info(switchUrl);
      // Built only for the log; the download uses switchUrl.
      string scaleUrl = "http://corp.thescreener.com/asp/partners/raldatorreports.asp?pMkt="
        + market + "&pCcy=" + currency + "&pLang=" + cultureName + "&pISIN=" + isin + "&pToken=" + token;
      AppUtils.Logger.Info("origin url(not for call): " + scaleUrl);

      byte[] s = new byte[0];
      try
      {
        // The whole response is buffered in memory; on any failure a message naming the ISIN is
        // shown and existing files are left untouched.
        s = wc.DownloadData(switchUrl);
      }
      catch (Exception x1)
      {
        ThemeMessageBox.ShowError(this, AppUtils.Translations[
          "BROWSER.Die PDFDatei für THEScreenerDaten ist für das Instrument"]
          + isin
          + AppUtils.Translations["BROWSER.momentan nicht verfügbar"]);
        AppUtils.Logger.Info(x1);
        return;
      }
      // An older file is deleted so the new download can be written; if deleting fails, the old
      // file stays and the new bytes are not saved.
      if (File.Exists(fileName))
      {
        try
        {
          File.Delete(fileName);
        }
        catch
        {
          // Der FS ist offensichtlich in Benutzung und lässt sich nicht löschen -> Nehmen wir halt die alte Datei.
        }
      }
      if (!File.Exists(fileName))
      {
        // The response's bytes are written unchanged, so the saved PDF is the download.
        File.WriteAllBytes(fileName, s);
      }
      // Headers of the last request made by wc, which is the download above.
      WebHeaderCollection headerCollection;
      headerCollection = wc.ResponseHeaders;
      // Without a Content-disposition header the file is renamed to .HTML and shown from there;
      // with the header the .PDF file is shown.
      if (headerCollection["Content-disposition"] == null)
      {
        AppUtils.Logger.Info("CONTENT: " + headerCollection["Content-disposition"]);
        // Any failure while deleting or moving is only logged, and nothing is shown.
        try
        {
          if (File.Exists(htmlName))
          {
             File.Delete(htmlName);
          }              
          File.Move(fileName, htmlName);
          this.GoToItem(htmlName);
        }
        catch (Exception exp)
        {
          AppUtils.Logger.Info(exp);
        }
      }
      else
      {
        this.STATUS_BAR.Panels[0].Text = AppUtils.Translations["BROWSER.Report wird zur Anzeige vorbereitet"] + "...";
        this.GoToItem(fileName);
      }
      // Clears the status text right after navigation starts; GoToItem does not wait for the page
      // to load.
      this.STATUS_BAR.Panels[0].Text = "";
    }
    #endregion

    #endregion

    #region Appearance properties

    protected virtual void ApplyAppearanceChanges(ThemeManagerHelper helper)
    {
      // Caches the content appearance from b and applies it to the status bar; the toolbar takes
      // the theme's appearance through the helper.
      this.ContentAppearance = b.Appearances.Content;

      AppearanceUtil.ApplyAppearance(this.STATUS_BAR, ContentAppearance);

      helper.AppearanceManager.ApplyAppearance(this.UTM_BROWSER);
    }

    #endregion

    #region Private helper methods

    protected virtual void UpdatePrintPreviewVisbility()
    {
      // Url is null before the first navigation; the empty string then counts as not a PDF.
      if (BrowserControl.Url != null)
      {
        UpdatePrintPreviewVisbility(BrowserControl.Url.ToString());
      }
      else
      {
        UpdatePrintPreviewVisbility(string.Empty);
      }
    }

    protected virtual void UpdatePrintPreviewVisbility(string url)
    {
      // Case-insensitive suffix test: "report.PDF" counts as a PDF, "report.pdf?x=1" does not.
      bool pdfDetected = url.EndsWith(".pdf", true, System.Globalization.CultureInfo.CurrentCulture);

      // Example: preview requested and print visible, but the address ends in .PDF, so the tool is
      // hidden.
      UTM_BROWSER.Toolbars["Toolbar"].Tools["BT_PRINTPREVIEW"].SharedProps.Visible = (shouldShowPrintPreview) && IsPrintVisible && !pdfDetected;
    }


    #endregion
    #region Private Event Handler

    /// <summary>
    /// Dieser Event Handler dient zum abfangen von (Windows Script) Fehlern auf der Seite
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
    {
      if (BrowserControl.Document != null)
      {
        // Removing before adding keeps a single Window_Error subscription when Navigated fires
        // again for the same window.
        BrowserControl.Document.Window.Error -= new HtmlElementErrorEventHandler(Window_Error);
        BrowserControl.Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);

        // Clears messages left from the previous page, such as the blocked-window notice.
        this.STATUS_BAR.Panels[IEBrowserInternal.TEXTPANEL_KEY].Text = String.Empty;
      }  
    }

    private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
      // Reads the browser's own Url, so after a redirect the combo and currentURL show the loaded
      // address instead of the typed one.
      string strUrl = BrowserControl.Url.ToString();
      (UTM_BROWSER.Tools["CBT_LINK"] as ComboBoxTool).Text = strUrl;
      currentURL = strUrl;
    }

    void WebBrowser_NewWindow(object sender, CancelEventArgs e)
    {
      if (BlockNewWindow == true)
      {
        this.STATUS_BAR.Panels[IEBrowserInternal.TEXTPANEL_KEY].Text = Translator.Translation("BROWSER.Neues Browserfenster kann nicht geöffnet werden");
        // Cancelling the managed NewWindow event stops the new window from opening; when not
        // blocking, the event is left alone.
        e.Cancel = BlockNewWindow;
      }
    }

    /// <summary>
    /// Dieser Event Handler dient als Alternative (AxWebBrowser.ActiveXInstance) um das NewWindow Event aufzufangen
    /// da die ActiveX Komponente die grössere Reichweite hat, wird dieses bevorzugt über das eingebaute WebBrowser Control verwendet
    /// </summary>
    /// <param name="URL"></param>
    /// <param name="Flags"></param>
    /// <param name="TargetFrameName"></param>
    /// <param name="PostData"></param>
    /// <param name="Headers"></param>
    /// <param name="Processed"></param>
    private void activeXBrowser_NewWindow(string URL, int Flags, string TargetFrameName
                                        , ref object PostData, string Headers, ref bool Processed)
    {
            // Marks the request as handled for the ActiveX browser; a control of the same
            // ControlType is opened through MainUi instead.
            Processed = true;
            IEBrowser ieControl = MainUi.Instance.ShowControl(ControlType, null) as IEBrowser;

            // With POST data the new browser navigates directly with data and headers, setting
            // only the field so the CurrentURL setter does not start a second navigation without
            // the data.
            if (PostData != null)
            {
              ieControl.currentURL = URL;
              ieControl.BrowserControl.Navigate(URL, null, (byte[])PostData, Headers);
            }
            else 
            {
              ieControl.CurrentURL = URL;
            }


            // Sizes the new control to NewWindowSize, 600x600 unless overridden.
            MainUi.Instance.AutoSizeRequest(ieControl, NewWindowSize);

      try
      {
        // Copies this browser's toolbar settings; IsPrintVisible comes before
        // IsPrintPreviewVisible because hiding print resets the preview flag.
        ieControl.IsBackwardVisible = IsBackwardVisible;
        ieControl.IsForwardVisible = IsForwardVisible;
        ieControl.IsHomeVisible = IsHomeVisible;
        ieControl.IsPrintVisible = IsPrintVisible;
        ieControl.IsPrintPreviewVisible = IsPrintPreviewVisible;
        ieControl.IsRefreshVisible = IsRefreshVisible;
        ieControl.IsSearchVisible = IsSearchVisible;
        ieControl.IsStopVisible = IsStopVisible;
        ieControl.IsUrlVisible = IsUrlVisible;
        ieControl.IsToolbarVisible = IsToolbarVisible;
        ieControl.IsContextMenuEnabled = IsContextMenuEnabled;
      }
      catch (Exception ex)
      {
        // A failure while copying is only logged; the new window stays open with its own settings.
        AppUtils.Logger.Info("IEBrowserInternal. Öffnen im neuen Browserfenster. " + ex.StackTrace);
      }
    }

    /// <summary>
    /// Updates the progress bar in the status bar
    /// </summary>
    private void WebBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
    {
      // Skips values outside 0..Maximum, such as a zero maximum or a negative current value, so
      // the bar keeps its last valid state.
      if (e.MaximumProgress > 0 && e.CurrentProgress >= 0 && e.CurrentProgress <= e.MaximumProgress)
      {
        // Maximum is set before Value so the new value lies within the range.
        this.STATUS_BAR.Panels[PROGRESSPANEL_KEY].ProgressBarInfo.Maximum = (int)e.MaximumProgress;
        this.STATUS_BAR.Panels[PROGRESSPANEL_KEY].ProgressBarInfo.Value = (int)e.CurrentProgress;
      }
    }

    /// <summary>
    /// Dieser Event Handler dient zum abfangen von (Windows Script) Fehlern auf der Seite
    /// </summary>
    /// <param name="sender">The object, that triggered the event</param>
    /// <param name="e">The event arguments</param>
    private void Window_Error(object sender, HtmlElementErrorEventArgs e)
    {
      if (e != null)
      {
        // Url may be null leading to exceptions when calling ToString().
        // In this case we display "an unknown web site" instead.
        // see: MEX-2279
        try
        {
          AppUtils.Logger.Info(string.Format("IEBrowserInternal: Die Webseite \"{0}\" hat einen Fehler verursacht.", e.Url.ToString()));
        }
        catch (Exception)
        {
          AppUtils.Logger.Info(string.Format("IEBrowserInternal: Eine unbekannte Website hat einen Fehler verursacht."));
        }

        // The description may be null and is logged only when present.
        if (e.Description != null)
        {
          AppUtils.Logger.Info(e.Description);
        }

        AppUtils.Logger.Info(e.LineNumber);

        // The user only sees this status text; the details go to the log.
        this.STATUS_BAR.Panels[IEBrowserInternal.TEXTPANEL_KEY].Text = Translator.Translation("BROWSER.Es ist ein Fehler auf der Seite aufgetreten");

        // Means that we handled the error and an error message box is not displayed. 
        e.Handled = true;
      }
    }




    private void WebBrowser_CanGoForwardChanged(object sender, EventArgs e)
    {
      // Follows the browser's history, so the button is enabled only while going forward is
      // possible.
      UTM_BROWSER.Tools["BT_FORWARD"].SharedProps.Enabled = BrowserControl.CanGoForward;
    }

    private void WebBrowser_CanGoBackChanged(object sender, EventArgs e)
    {
      UTM_BROWSER.Tools["BT_BACK"].SharedProps.Enabled = BrowserControl.CanGoBack;
    }

    private void WebBrowser_StatusTextChanged(object sender, EventArgs e)
    {
      this.STATUS_BAR.Panels[IEBrowserInternal.TEXTPANEL_KEY].Text = BrowserControl.StatusText;
    }

    private void UTM_BROWSER_ToolClick(object sender, ToolClickEventArgs e)
    {
      // Keys match the tool keys given in InitializeComponent; any other key is ignored.
      switch (e.Tool.Key)
      {
        case "BT_BACK":
          {
            BrowserControl.GoBack();
            break;
          }
        case "BT_FORWARD":
          {
            BrowserControl.GoForward();
            break;
          }
        case "BT_STOP":
          {
            BrowserControl.Stop();
            break;
          }
        case "BT_REFRESH":
          {
            BrowserControl.Refresh();
            break;
          }
        case "BT_HOME":
          {
            BrowserControl.GoHome();
            break;
          }
        case "BT_PRINT":
          {
            BrowserControl.ShowPrintDialog();
            break;
          }
        case "BT_PRINTPREVIEW":
          {
            BrowserControl.ShowPrintPreviewDialog();
            break;
          }
        case "BT_SEARCH":
          {
            BrowserControl.GoSearch();
            break;
          }
        // Navigation from the address combo is handled in ToolKeyDown and AfterToolCloseup, not on
        // click.
        case "CBT_LINK":
          {
            break;
          }
        case "BOOKMARK":
          {
            SaveAsBookMark();
            break;
          }
      }
    }

    /// <summary>
    /// Stores this browser as a bookmark. Only a browser whose settings can be saved (IEBrowser)
    /// does so; the others do nothing.
    /// </summary>
    public virtual void SaveAsBookMark()
    {
    }

    private void UTM_BROWSER_ToolKeyDown(object sender, ToolKeyEventArgs e)
    {
      if (e.Tool.Key.Equals("CBT_LINK"))
      {
        // Return submits the typed address: it is added to the drop-down list once, by exact
        // string match, and then navigated to.
        if (e.KeyCode == System.Windows.Forms.Keys.Return)
        {
          string str = (UTM_BROWSER.Tools["CBT_LINK"] as ComboBoxTool).Text;
          ComboBoxTool cbt_Link = UTM_BROWSER.Tools["CBT_LINK"] as ComboBoxTool;
          if (!cbt_Link.ValueList.ValueListItems.Contains(str))
          {
            cbt_Link.ValueList.ValueListItems.Add(str);
          }
          GoToItem(str);
        }
      }
    }

    /// <summary>
    /// Fängt das ComboBoxTool Closeup Event auf.
    /// Es navigiert in den Browser, wenn sich die URL geändert hat
    /// </summary>
    /// <param name="sender">The object, that raised the event</param>
    /// <param name="e">The ToolPropEventArgs</param>
    private void UTM_BROWSER_AfterToolCloseup(object sender, ToolDropdownEventArgs e)
    {
      AppUtils.Logger.Info("Tool: " + e.Tool.Key);

      ComboBoxTool cbt = UTM_BROWSER.Tools["CBT_LINK"] as ComboBoxTool;
      // Closing the list on the address already shown does not reload the page.
      if (cbt.Text != currentURL)
      {
        GoToItem(cbt.Text);
      }
    }

    #endregion
    #region IControlType Member

    /// <summary>
    /// Liefert den Kontroll Typ
    /// </summary>
    /// <value></value>
    public virtual  ControlType ControlType
    {
      // Subclasses override this; activeXBrowser_NewWindow uses it to open a browser of the same
      // kind.
      get { return ControlType.Browser; }
    } 
    #endregion

    #region IDisposable Member for common dispose pattern

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Each reference is set to null after disposal, so a second Dispose call skips it.
        if (this.themeManagerHelper != null)
        {
          this.themeManagerHelper.Dispose();
          this.themeManagerHelper = null;
        }
        if (this.UTM_BROWSER != null)
        {
          this.UTM_BROWSER.Dispose();
          this.UTM_BROWSER = null;
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Non user code

    /// <summary>
    /// Designer-built fields; the handlers find the tools on UTM_BROWSER and the panels on
    /// STATUS_BAR by string keys.
    /// </summary>
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager UTM_BROWSER;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _IEBrowser_Toolbars_Dock_Area_Left;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _IEBrowser_Toolbars_Dock_Area_Right;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _IEBrowser_Toolbars_Dock_Area_Top;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _IEBrowser_Toolbars_Dock_Area_Bottom;
    protected Infragistics.Win.UltraWinStatusBar.UltraStatusBar STATUS_BAR;
    private System.Windows.Forms.Panel browserContainer;
    /// <summary>
    /// Protected so derived browsers can navigate and read the page directly.
    /// </summary>
    protected System.Windows.Forms.WebBrowser BrowserControl;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Creates each tool twice under the same key: the root tools in UTM_BROWSER.Tools carry
    /// captions and settings, and the instances on the toolbar named Toolbar are matched to them by
    /// key. The status bar gets the text panel (spring sized) before the progress panel.
    /// browserContainer is added to Controls first, so its fill takes the space the dock areas and
    /// the status bar leave.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolBack = new ThemeImageButtonTool("BT_BACK", ImageId.Navigation_Browser_Back);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolForward = new ThemeImageButtonTool("BT_FORWARD", ImageId.Navigation_Browser_Forward);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolStop = new ThemeImageButtonTool("BT_STOP", ImageId.Command_StopNavigation);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolRefresh = new ThemeImageButtonTool("BT_REFRESH", ImageId.Command_Refresh);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolHome = new ThemeImageButtonTool("BT_HOME", ImageId.Command_Home);     
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolSearch = new ThemeImageButtonTool("BT_SEARCH", ImageId.Command_Search);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolPrint = new ThemeImageButtonTool("BT_PRINT", ImageId.Command_Print);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolBookmark = new ThemeImageButtonTool("BOOKMARK", ImageId.Command_Bookmark);
      Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Toolbar");
      Infragistics.Win.UltraWinToolbars.ComboBoxTool cbt_Link = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("CBT_LINK");
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolBackSmall = new ThemeImageButtonTool("BT_BACK", ImageId.Navigation_Browser_Back);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolForwardSmall = new ThemeImageButtonTool("BT_FORWARD", ImageId.Navigation_Browser_Forward);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolStopSmall = new ThemeImageButtonTool("BT_STOP", ImageId.Command_StopNavigation);
      Infragistics.Win.Appearance appearanceSmallImage2 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolRefreshSmall = new ThemeImageButtonTool("BT_REFRESH", ImageId.Command_Refresh);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolHomeSmall = new ThemeImageButtonTool("BT_HOME", ImageId.Command_Home);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolPrintSmall = new ThemeImageButtonTool("BT_PRINT", ImageId.Command_Print);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolSearchSmall = new ThemeImageButtonTool("BT_SEARCH", ImageId.Command_Search);
      Infragistics.Win.UltraWinToolbars.ComboBoxTool cbt_LinkSmall = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("CBT_LINK");
      Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolBookmarkSmall = new ThemeImageButtonTool("BOOKMARK", ImageId.Command_Bookmark);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolPrintPreview = new ThemeImageButtonTool("BT_PRINTPREVIEW", ImageId.Control_PrintPreview);
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolPrintPreviewSmall = new ThemeImageButtonTool("BT_PRINTPREVIEW", ImageId.Control_PrintPreview);
      Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanelStatusMessage = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
      Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanelStatusProgress = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
      this._IEBrowser_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this.UTM_BROWSER = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
      this._IEBrowser_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._IEBrowser_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._IEBrowser_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this.STATUS_BAR = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
      this.browserContainer = new System.Windows.Forms.Panel();
      this.BrowserControl = new System.Windows.Forms.WebBrowser();
      ((System.ComponentModel.ISupportInitialize)(this.UTM_BROWSER)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.STATUS_BAR)).BeginInit();
      this.browserContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // _IEBrowser_Toolbars_Dock_Area_Top
      // 
      this._IEBrowser_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._IEBrowser_Toolbars_Dock_Area_Top.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Optimized;
      this._IEBrowser_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
      this._IEBrowser_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
      this._IEBrowser_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
      this._IEBrowser_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
      this._IEBrowser_Toolbars_Dock_Area_Top.Name = "_IEBrowser_Toolbars_Dock_Area_Top";
      this._IEBrowser_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(865, 29);
      this._IEBrowser_Toolbars_Dock_Area_Top.ToolbarsManager = this.UTM_BROWSER;
      // 
      // UTM_BROWSER
      // 
      this.UTM_BROWSER.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Optimized;
      this.UTM_BROWSER.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
      this.UTM_BROWSER.DesignerFlags = 1;
      this.UTM_BROWSER.DockWithinContainer = this;
      this.UTM_BROWSER.ImageSizeLarge = new System.Drawing.Size(24, 24);
      this.UTM_BROWSER.ImageSizeSmall = new System.Drawing.Size(20, 20);
      this.UTM_BROWSER.ShowFullMenusDelay = 500;
      this.UTM_BROWSER.ShowShortcutsInToolTips = true;
      ultraToolbar1.DockedColumn = 0;
      ultraToolbar1.DockedRow = 0;
      ultraToolbar1.FloatingSize = new System.Drawing.Size(614, 32);
      cbt_Link.InstanceProps.Width = 392;
      buttonToolSearch.InstanceProps.IsFirstInGroup = true;
      buttonToolPrint.InstanceProps.IsFirstInGroup = true;
      ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            cbt_Link,
            buttonToolBack,
            buttonToolForward,
            buttonToolStop,
            buttonToolRefresh,
            buttonToolHome,
            buttonToolSearch,
            buttonToolPrint,
            buttonToolPrintPreviewSmall,
            buttonToolBookmark});
      ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
      ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
      ultraToolbar1.Text = "Toolbar";
      this.UTM_BROWSER.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
      buttonToolBackSmall.SharedPropsInternal.Caption = "BACK";
      buttonToolForwardSmall.SharedPropsInternal.Caption = "FORWARD";
      appearanceSmallImage2.Image = 8;
      buttonToolStopSmall.SharedPropsInternal.AppearancesSmall.Appearance = appearanceSmallImage2;
      buttonToolStopSmall.SharedPropsInternal.Caption = "STOP";
      buttonToolRefreshSmall.SharedPropsInternal.Caption = "REFRESH";
      buttonToolHomeSmall.SharedPropsInternal.Caption = "HOME";
      buttonToolPrintSmall.SharedPropsInternal.Caption = "UNIVERSAL.Drucken";
      buttonToolSearchSmall.SharedPropsInternal.Caption = "SEARCH";
      buttonToolPrintPreview.SharedPropsInternal.Caption = "PRINTPREVIEW";
      cbt_LinkSmall.AutoComplete = true;
      cbt_LinkSmall.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
      cbt_LinkSmall.SharedPropsInternal.Caption = "LINK";
      cbt_LinkSmall.SharedPropsInternal.Spring = true;
      cbt_LinkSmall.ValueList = valueList1;
      appearance11.Image = 1;
      buttonToolBookmarkSmall.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
      buttonToolBookmarkSmall.SharedPropsInternal.Caption = "BOOKMARK";
      this.UTM_BROWSER.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonToolBackSmall,
            buttonToolForwardSmall,
            buttonToolStopSmall,
            buttonToolRefreshSmall,
            buttonToolHomeSmall,
            buttonToolPrintSmall,
            buttonToolSearchSmall,
            buttonToolPrintPreview,
            cbt_LinkSmall,
            buttonToolBookmarkSmall});
      this.UTM_BROWSER.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(this.UTM_BROWSER_AfterToolCloseup);
      this.UTM_BROWSER.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.UTM_BROWSER_ToolClick);
      this.UTM_BROWSER.ToolKeyDown += new Infragistics.Win.UltraWinToolbars.ToolKeyEventHandler(this.UTM_BROWSER_ToolKeyDown);
      // 
      // _IEBrowser_Toolbars_Dock_Area_Bottom
      // 
      this._IEBrowser_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._IEBrowser_Toolbars_Dock_Area_Bottom.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Optimized;
      this._IEBrowser_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
      this._IEBrowser_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
      this._IEBrowser_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
      this._IEBrowser_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 556);
      this._IEBrowser_Toolbars_Dock_Area_Bottom.Name = "_IEBrowser_Toolbars_Dock_Area_Bottom";
      this._IEBrowser_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(865, 0);
      this._IEBrowser_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.UTM_BROWSER;
      // 
      // _IEBrowser_Toolbars_Dock_Area_Left
      // 
      this._IEBrowser_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._IEBrowser_Toolbars_Dock_Area_Left.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Optimized;
      this._IEBrowser_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
      this._IEBrowser_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
      this._IEBrowser_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
      this._IEBrowser_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 29);
      this._IEBrowser_Toolbars_Dock_Area_Left.Name = "_IEBrowser_Toolbars_Dock_Area_Left";
      this._IEBrowser_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 527);
      this._IEBrowser_Toolbars_Dock_Area_Left.ToolbarsManager = this.UTM_BROWSER;
      // 
      // _IEBrowser_Toolbars_Dock_Area_Right
      // 
      this._IEBrowser_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._IEBrowser_Toolbars_Dock_Area_Right.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Optimized;
      this._IEBrowser_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
      this._IEBrowser_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
      this._IEBrowser_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
      this._IEBrowser_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(865, 29);
      this._IEBrowser_Toolbars_Dock_Area_Right.Name = "_IEBrowser_Toolbars_Dock_Area_Right";
      this._IEBrowser_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 527);
      this._IEBrowser_Toolbars_Dock_Area_Right.ToolbarsManager = this.UTM_BROWSER;
      // 
      // STATUS_BAR
      // 
      this.STATUS_BAR.Location = new System.Drawing.Point(0, 556);
      this.STATUS_BAR.Name = "STATUS_BAR";
      statusBarPanelStatusMessage.Key = IEBrowserInternal.TEXTPANEL_KEY;
      statusBarPanelStatusMessage.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
      statusBarPanelStatusProgress.Key = IEBrowserInternal.PROGRESSPANEL_KEY;
      statusBarPanelStatusProgress.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
      statusBarPanelStatusProgress.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
      this.STATUS_BAR.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] { statusBarPanelStatusMessage, statusBarPanelStatusProgress });
      this.STATUS_BAR.Size = new System.Drawing.Size(865, 23);
      this.STATUS_BAR.TabIndex = 9;

      this.browserContainer.Controls.Add(this.BrowserControl);
      this.browserContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.browserContainer.Location = new System.Drawing.Point(0, 29);
      this.browserContainer.Name = "browserContainer";
      this.browserContainer.Size = new System.Drawing.Size(865, 527);
      this.browserContainer.TabIndex = 10;
      // 
      // BrowserControl
      // 
      this.BrowserControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.BrowserControl.Location = new System.Drawing.Point(0, 0);
      this.BrowserControl.Name = "BrowserControl";
      this.BrowserControl.Size = new System.Drawing.Size(865, 527);
      this.BrowserControl.TabIndex = 1;
      // 
      // IEBrowserInternal
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.browserContainer);
      this.Controls.Add(this._IEBrowser_Toolbars_Dock_Area_Left);
      this.Controls.Add(this._IEBrowser_Toolbars_Dock_Area_Right);
      this.Controls.Add(this._IEBrowser_Toolbars_Dock_Area_Bottom);
      this.Controls.Add(this.STATUS_BAR);
      this.Controls.Add(this._IEBrowser_Toolbars_Dock_Area_Top);
      this.Name = "IEBrowserInternal";

      this.Size = new System.Drawing.Size(865, 579);
      ((System.ComponentModel.ISupportInitialize)(this.UTM_BROWSER)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.STATUS_BAR)).EndInit();
      this.browserContainer.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
