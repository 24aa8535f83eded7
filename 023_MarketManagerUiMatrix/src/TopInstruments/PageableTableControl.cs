/*
 * Builds a paged table for one top-instruments type and fills it page by page from the web request
 * server. Each page change, and the first page at construction, looks up the type's request in a
 * file that is read once for all tabs. It sends that request asynchronously with the row offset
 * and the page size. The success callback hands the answer to the table on the UI thread and
 * updates the pager's total row count, while failures are only logged.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Matrix.Controls;

namespace MarketManager.Ui.Matrix.TopInstruments
{
    /// <summary>
    /// One tab of the top-instruments window: a TopInstrumentsTableControl with a pager. Each page
    /// asks the XML interface for the ranked instruments of its type (MSC_BestTool), with the
    /// filters of the type's request in the program's Xml/TopInstrumentRequestsByKeys.xml, and shows the answer.
    /// </summary>
    public class PageableTableControl : PageableTableControlBase<TableGrid>
    {
        private const string requestsFileName = "TopInstrumentRequestsByKeys.xml";
        /// <summary>
        /// Name under which the parameters are put into the request and read back from the answer;
        /// answers without it are ignored.
        /// </summary>
        private const string requestId = "TopInstruments";
        /// <summary>
        /// Page size; it is given to the base pager and used as the row count of every request.
        /// </summary>
        private const int countRowForPage = 25;

        /// <summary>
        /// Static, so all tabs share one copy of the file.
        /// </summary>
        private static TopInstrumentRequestsByKeys topInstrumentRequestsByKey;

        private TopInstrumentsType type;
        private TopInstrumentsTableControl topInstrumentsTableControl;

        /// <summary>
        /// The requests of all types, read once from the program's Xml directory; empty when the file is
        /// missing.
        /// </summary>
        internal static TopInstrumentRequestsByKeys TopInstrumentRequestsByKey
        {
            get
            {
                // Once set, even to the empty fallback, the file is not read again while the
                // program runs. If Deserialize throws, the field stays null and the next read
                // tries again.
                if (topInstrumentRequestsByKey == null)
                {
                    string path = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Xml), requestsFileName);
                    if (File.Exists(path))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(TopInstrumentRequestsByKeys));
                        using (StreamReader sr = new StreamReader(path))
                        using (XmlReader xmlReader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        {
                            topInstrumentRequestsByKey = (TopInstrumentRequestsByKeys)xmlSerializer.Deserialize(xmlReader);
                        }
                    }
                    else
                    {
                        AppUtils.Logger.Info("PageableTableControl: " + path + " nicht gefunden.");
                        // With the empty set, GetRequest finds nothing and no page is ever
                        // requested.
                        topInstrumentRequestsByKey = new TopInstrumentRequestsByKeys();
                    }
                }
                return topInstrumentRequestsByKey;
            }
        }

        /// <summary>
        /// Chains to the private constructor so that the one table control is both handed to the
        /// base class and kept in a field.
        /// </summary>
        public PageableTableControl(TopInstrumentsProperties serializableProperties, Painters painterCollection, TopInstrumentsType type)
            : this(serializableProperties, painterCollection, type, new TopInstrumentsTableControl(serializableProperties, type))
        {
        }

        private PageableTableControl(TopInstrumentsProperties serializableProperties, Painters painterCollection, TopInstrumentsType type, TopInstrumentsTableControl tableControl)
            : base(serializableProperties.Appearances.Content, painterCollection, tableControl, countRowForPage)
        {
            this.type = type;
            this.topInstrumentsTableControl = tableControl;
            OnPageNumberChanged += new PageNumberChangedHandler(RequestPage);
            // The base constructor computed the first page before this handler was attached.
            RequestPage(CurrentPage, Offset, countRowForPage);
        }

        private TopInstrumentRequestByKey GetRequest()
        {
            // Matches the request's Key against the enum member name. The first match wins, and
            // null means the file has no entry for this type.
            foreach (TopInstrumentRequestByKey request in TopInstrumentRequestsByKey.ListSearchRequestsByKey)
            {
                if (request.Key == type.ToString())
                    return request;
            }
            return null;
        }

        private void RequestPage(int newPageNumber, int minRowNumber, int countRows)
        {
            TopInstrumentRequestByKey request = GetRequest();
            // Without a request or a main window, nothing is sent and the table stays as it is.
            if (request == null || MainUi.Instance == null)
                return;
            XmlInterfaceRequest<object> xmlInterfaceRequest = new XmlInterfaceRequest<object>(SucceededCallback, FailedCallback, newPageNumber);
            xmlInterfaceRequest.Add(new TopInstrumentsParameters(requestId, minRowNumber, countRows, request.Type, request.GetQuery(),
                request.PrimaryField, request.SecondaryField, request.SecondaryOperator, request.SecondaryInterval, countRows,
                request.SortField, request.Factor, type));
            // Returns at once; the answer arrives later in SucceededCallback or FailedCallback.
            MainUi.Instance.DataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
        }

        private void SucceededCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
        {
            // BeginInvoke needs a window handle, so a closed control, or one not yet shown, drops
            // the answer here.
            if (IsDisposed || !IsHandleCreated || !xmlInterfaceRequest.Contains(requestId))
                return;
            TopInstrumentsParameters parameters = (TopInstrumentsParameters)xmlInterfaceRequest[requestId];
            // The answer comes on the request server's thread; the table is built on the window's.
            BeginInvoke(new Action(delegate
            {
                // The table may be disposed between the moment this delegate is queued and the
                // moment it runs.
                if (topInstrumentsTableControl.IsDisposed)
                    return;
                // A negative count leaves the pager's total unchanged.
                if (parameters.TotalCount >= 0)
                    TotalRowCount = parameters.TotalCount;
                topInstrumentsTableControl.InitParameters(parameters);
            }));
        }

        private void FailedCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
        {
            // The table keeps the page it showed before.
            AppUtils.Logger.Info(ex);
        }
    }
}
