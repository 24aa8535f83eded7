using System;
using System.Text;
using MarketManager.Data.Metadata;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System.Windows.Forms;
using MarketManager.Ui.Reporting;
using MarketManager.Data;
using MarketManager.Ui.Search.Look.Appearance;
using System.Drawing;
using System.Text.RegularExpressions;

namespace MarketManager.Ui.Search
{
  /// <summary>
  /// Opens the analyst report window for one instrument and keeps the browser of the latest
  /// web-service request, so only one open report window at a time receives responses.
  /// </summary>
  public class AnalysisControlManager : IDisposable
  {
    #region Variables

    /// <summary>
    /// Additional informations for the general search
    /// </summary>
    private MainSearchControlProperties mainSearchControlProperties;
    DataCore dataCore = null;
    WebBrowser browserControl = null;
    private string id = null;
    bool isDispose = false;
    ThemeSubFormManager themeSubFormManager = null;
    bool bCancel = false; // User wants to stay on same site

    #endregion

    #region Konstructor

    public AnalysisControlManager(DataCore dataCore, ThemeSubFormManager themeSubFormManager)
    {
      this.dataCore = dataCore;
      this.themeSubFormManager = themeSubFormManager;
    }

    #endregion

    #region Methoden

    /// <summary>
    /// Empty or null instrument does nothing. The web-service permission is checked first, so a
    /// user with both permissions always gets the HTML view.
    /// </summary>
    public void OpenAnalysisDetailWindow(string instrument, SearchContentAppearance contentAppearance)
    {
      if (!String.IsNullOrEmpty(instrument))
      {
        if (dataCore.SearchServer.IsUserForAnalysisWebSimPermis)
        {
          browserControl = new WebBrowser();
          browserControl.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browserControl_DocumentCompleted);
          browserControl.Navigating += new WebBrowserNavigatingEventHandler(browserControl_Navingating);
          // The blank page is loaded first so the document can be cleared before the wait text is
          // shown.
          browserControl.Navigate("about:blank");           // To get an empty page to write in
          if (browserControl.Document != null)                    // For sure
          {
            browserControl.Document.Write(string.Empty);   // Clear the document just initialized
          }
          browserControl.DocumentText = Translator.Translation("RTS.PLS_WAIT");

          AnalysisDetailForm analysisDetailForm = new AnalysisDetailForm(mainSearchControlProperties);
          analysisDetailForm.ShowInTaskbar = false;
          analysisDetailForm.Controls.Add(browserControl);
          browserControl.Dock = DockStyle.Fill;
          analysisDetailForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
          analysisDetailForm.Size = new Size(600, 430);
          analysisDetailForm.Text = AppUtils.Translations["RTS.MAIN_SEARCH_CONTROL_EX_ANALYSIS_DETAIL_FORM_TITLE"];
          themeSubFormManager.AddThemeSubForm(analysisDetailForm);
          if (MainUi.Instance != null)
          {
            analysisDetailForm.Show(MainUi.Instance as IWin32Window);
          }
          // The request starts after the form is shown, so the wait text stays visible until a
          // callback replaces it.
          GetAnalysisWebSimData(instrument);
        }
        else if (dataCore.SearchServer.IsUserForAnalysisAktiencheckPermis)
        {
          // Only the ".AI.MMF" suffix is stripped, so "ABC123.AI.MMF" becomes "ABC123".
          string isin = instrument.Replace(".AI.MMF", "");
          // Prüfe auf gültige ISIN
          if (Regex.IsMatch(isin, "^[A-Za-z0-9]+$"))
          {
            Analysis.AnalysisDetailControl analysisDetailControl = new MarketManager.Ui.Search.Analysis.AnalysisDetailControl();
            AnalysisDetailForm analysisDetailForm = new AnalysisDetailForm(mainSearchControlProperties);
            analysisDetailForm.ShowInTaskbar = false;
            analysisDetailForm.AddAnalysisDetailControl(analysisDetailControl);
            analysisDetailControl.Dock = DockStyle.Fill;
            analysisDetailForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            analysisDetailForm.Size = new Size(600, 430);
            analysisDetailForm.Text = AppUtils.Translations["RTS.MAIN_SEARCH_CONTROL_EX_ANALYSIS_DETAIL_FORM_TITLE"];
            analysisDetailControl.SetData(isin);
            themeSubFormManager.AddThemeSubForm(analysisDetailForm);
            if (MainUi.Instance != null)
            {
              analysisDetailForm.Show(MainUi.Instance as IWin32Window);
            }
          }
        }
      }
    }

    /// <summary>
    /// Each call makes a new key and stores it in id, so responses to earlier requests are ignored
    /// by the callbacks.
    /// </summary>
    public void GetAnalysisWebSimData(string instrument)
    {
      string isin = instrument.Replace(".AI.MMF", "");
      id = SearchKeyGenerator.GetKey();
      XmlInterfaceRequest<string> request = new XmlInterfaceRequest<string>(new XmlInterfaceRequestBase<string>.XmlInterfaceSucceededCallbackDelegate(succeededCallbackFunction),
                                                new XmlInterfaceRequestBase<string>.XmlInterfaceFailedCallbackDelegate(failedCallbackFunction),
                                                id);
      RSCAnalysisParameters rscParameters = new RSCAnalysisParameters(id);
      rscParameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("analysisid", isin));
      rscParameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("useLongId", "true"));

      // The server may add one extra parameter to the request. A null result leaves the request as
      // it is.
      RequestedBlockTypeParameter askaUserParameter = dataCore.SearchServer.CreateAddtionalParametersForAnalysisSearch(rscParameters);
      if (askaUserParameter != null)
      {
        // fuer vollen Zugriff
        rscParameters.AdditionalParameters.Add(askaUserParameter);
      }
      request.Add(rscParameters);
      dataCore.WebRequestServer.BeginRequest(request);
    }

    /// <summary>
    /// Runs when the web service answers. It takes the result stored under the current key and
    /// shows it, or a not-found text when there is no result.
    /// </summary>
    void succeededCallbackFunction(XmlInterfaceRequestBase<string> obj)
    {
      // After Dispose the browser reference is null, so late answers must stop here.
      if (isDispose) return;
      RequestParametersBase parameter = null;
      RSCAnalysisParameters rscParameters = null;
      if (obj.UserData != null)
      {
        // neuer Request Event vor Eintreffen der Antwort
        if (id != obj.UserData.ToString())
          return;
      }
      if (obj.TryGetValue(id, out parameter))
      {
        rscParameters = (RSCAnalysisParameters)parameter;
      }
      if (rscParameters.Result != null)
      {
        if (rscParameters.Result.header != null)
        {
          // The form hosting the browser gets the report header as its title.
          browserControl.Parent.Text = rscParameters.Result.header;
        }
        if (rscParameters.Result.text != null)
        {
          browserControl.Navigate("about:blank");           // To get an empty page to write in
          if (browserControl.Document != null)                    // For sure
          {
            browserControl.Document.Write(string.Empty);   // Clear the document just initialized
          }
          // The base href lets relative image paths in the report resolve against the service
          // host.
          string text = SetImageUrl(rscParameters.Result.text);

          if (text != null)
          {
            browserControl.DocumentText = text;
          }
        }
      }
      else
      {
        browserControl.Navigate("about:blank");           // To get an empty page to write in
        if (browserControl.Document != null)                    // For sure
        {
          browserControl.Document.Write(string.Empty);   // Clear the document just initialized
        }
        browserControl.DocumentText = Translator.Translation("RTS.Keine Seite gefunden");
      }
    }


    /// <summary>
    /// Shows the no-answer text only when the failed request still carries the current key. The
    /// exception is written to the log.
    /// </summary>
    void failedCallbackFunction(XmlInterfaceRequestBase<string> obj, Exception exception)
    {
      if (isDispose) return;
      AppUtils.Logger.Info("AnalysisControlManager.failedCallbackFunction(): Error...");
      AppUtils.Logger.Info(exception.ToString());
      RequestParametersBase parameter = null;
      if (obj.TryGetValue(id, out parameter))
      {
        browserControl.Navigate("about:blank");           // To get an empty page to write in
        if (browserControl.Document != null)                    // For sure
        {
          browserControl.Document.Write(string.Empty);   // Clear the document just initialized
        }
        browserControl.DocumentText = Translator.Translation("RTS.Keine Antwort von der Schnittstelle");
      }
    }

    /// <summary>
    /// Only drops references and sets the flag that the callbacks check. The forms and the browser
    /// are not disposed here.
    /// </summary>
    public void Dispose()
    {
      this.dataCore = null;
      this.browserControl = null;
      this.themeSubFormManager = null;
      this.isDispose = true;
    }

    /// <summary>
    /// Wraps the report body in a head with a base element. When no URL is configured, the error is
    /// logged and the base href is written empty.
    /// </summary>
    private string SetImageUrl(string text)
    {
      string webHostUrl = AppUtils.UrlManager.GetUrl("XML_INTERFACE_BASE");
      if (webHostUrl == null)
      {
        AppUtils.Logger.Info("Fehler: Keine URL in UrlList.xml für XML_INTERFACE_BASE eingetragen.");
      }
      StringBuilder htmlBuilder = new StringBuilder();
      htmlBuilder.AppendLine("<head>");
      htmlBuilder.AppendLine("<base href=\"" + webHostUrl + "\">");
      htmlBuilder.AppendLine("</head>");
      htmlBuilder.AppendLine("<body>");
      htmlBuilder.AppendLine(text);
      htmlBuilder.AppendLine("</body>");
      return htmlBuilder.ToString();
    }

    /// <summary>
    /// Every link found once loading ends gets a click handler. Links that scripts add later get
    /// none and can still navigate.
    /// </summary>
    void browserControl_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
      // Suche alle Links, die im Dokument vorhanden sind. Eigentlich sollten diese
      // an dieser Stelle immer gefunden werden können. Je nach Webseite kann es
      // jedoch sein, dass die Links durch Scripting-Funktionen erst generiert werden
      // und daher hier etwas vorweggegriffen wird. In diesem Fall sollte das Event 
      // DocumentCompleted etwas verzögert ausgelöst werden um dem zu Rechnung zu tragen.
      // Innerhalb dieses Events kann das Navigieren dann unterbunden werden.
      for (int i = 0; i < browserControl.Document.Links.Count; i++)
      {
        // Jeden Link mit einem Eventhandler versehen, der darüber informiert,
        // dass der Benutzer einen interen Link angeklickt hat. Alle nicht objekt-internen
        // Links werden ignoriert und können somit angeklickt werden.
        browserControl.Document.Links[i].Click += new HtmlElementEventHandler(LinkClick);
      }
    }


    void LinkClick(object sender, System.EventArgs e)
    {
      // Marks that the next navigation comes from a clicked link, so the Navigating handler
      // cancels it.
      bCancel = true;
    }

    /// <summary>
    /// Cancels only the one navigation right after a link click, then clears the flag. Navigations
    /// made by code still go through.
    /// </summary>
    void browserControl_Navingating(object sender, WebBrowserNavigatingEventArgs e)
    {
      if (bCancel)
      {
        e.Cancel = true;
        bCancel = false;
      }
    }

    #endregion

    public MainSearchControlProperties MyMainSearchControlProperties
    {
      get { return this.mainSearchControlProperties; }
      set { this.mainSearchControlProperties = value; }
    }
  }
}
