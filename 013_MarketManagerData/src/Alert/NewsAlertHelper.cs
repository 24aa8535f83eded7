using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using MarketManager.Core;
using MarketManager.Data.Alert.EventArgs;
using MarketManager.Data.Alerts.EventArgs;
using MarketManager.Data.News;
using static MarketManager.Data.News.SearchCache;

namespace MarketManager.Data.Alert
{
    /// <summary>
    /// stellt eine wiederkehrende Nachrichtensuche (NewsAlert) über den NewsHelper dar.
    /// Bei Gefallen von beliebig vielen Nachrichten wird ein Event gefeuert.
    /// </summary>
    public class NewsAlertHelper
    {
        #region Internal Events

        internal event EventHandler<NewsAlertNotificationEventArgs> NewsReceived;
        private void OnNewsReceived(List<NewsId> newsIds, NewsAlertItem item)
        {
            if (NewsReceived != null)
            {
                NewsReceived(this, new NewsAlertNotificationEventArgs(newsIds, item));
            }
        }

        #endregion Internal Events

        #region Events

        /// <summary>
        /// Wird geworfen, sollte ein NewsAlert hinzugefügt worden sein.
        /// </summary>
        public event EventHandler<NewsAlertModifiedEventArgs> NewsAlertAdded;
        private void OnNewsAlertAdded(NewsAlertItem alertItem)
        {
            if (NewsAlertAdded != null)
            {
                NewsAlertAdded(this, new NewsAlertModifiedEventArgs(alertItem));
            }
        }

        /// <summary>
        /// Wird geworfen, sollte ein NewsAlert aktualisiert worden sein.
        /// </summary>
        public event EventHandler<NewsAlertModifiedEventArgs> NewsAlertUpdated;
        private void OnNewsAlertUpdated(NewsAlertItem alertItem)
        {
            if (NewsAlertUpdated != null)
            {
                NewsAlertUpdated(this, new NewsAlertModifiedEventArgs(alertItem));
            }
        }

        /// <summary>
        /// Wird geworfen, sollte ein NewsAlert gelöscht worden sein.
        /// </summary>
        public event EventHandler<NewsAlertModifiedEventArgs> NewsAlertDeleted;
        private void OnNewsAlertDeleted(NewsAlertItem alertItem)
        {
            if (NewsAlertDeleted != null)
            {
                NewsAlertDeleted(this, new NewsAlertModifiedEventArgs(alertItem));
            }
        }

        #endregion Events

        #region Private Fields

        // Xml Dateiname
        private const string NewsAlertsXmlFileName = "NewsAlerts.xml";

        private readonly DataCore DataCore;

        private NewsAlerts newsAlerts = new NewsAlerts();

        private List<NewsHelper> newsAlertsHelperList = new List<NewsHelper>();

        private bool isNewsAlertsXmlInitialized = false;

        private bool isNewsAlertsXmlReadFailed = false;

        #region Fields for the XmlSchemaAnnotation

        private const uint FieldIdUser = 0;
        private const uint FieldIdType = 1;
        private const uint FieldIdAlertId = 2;
        private const uint FieldIdTime = 3;

        #endregion Fields for the XmlSchemaAnnotation

        #endregion Private Fields

        #region Properties

        public List<NewsAlertItem> Items
        {
            get
            {
                return newsAlerts.Items;
            }
        }

        #endregion Properties

        #region Private contructor
        /// <summary>
        /// Interner Konstruktor. 
        /// </summary>
        /// <param name="dataCore"></param>
        internal NewsAlertHelper(DataCore dataCore)
        {
            DataCore = dataCore;
        }

        #endregion Private Constructors

        #region Public Instance Methods

        /// <summary>
        /// Methode um Nachrichten abzufragen.
        /// </summary>
        /// <param name="newsParameter">
        /// NewsSearchParameters die für die Nachrichten abfrage verwendet werden sollen.
        /// </param>
        /// <param name="caption">Name des NewsAlert. (Name wird auf der Oberfläche angezeigt)</param>
        public NewsAlertItem InsertAlert(NewsSearchParameters newsParameter, string caption)
        {
            try
            {
                // NewsAlertItem wird anhand der übergebenen Parameter erzeugt.
                NewsAlertItem alertItem = NewsAlertItem.CreateNewsAlertItem(caption, newsParameter);
                // Das Item anhinzufügen
                newsAlerts.Items.Add(alertItem);

                // gesamte Liste speichern.
                SaveNewsAlerts();

                // NewsAlert Request erstellen
                NewsAlertRequest(alertItem);

                OnNewsAlertAdded(alertItem);

                return alertItem;
            }
            catch (System.Exception ex)
            {
                AppUtils.Logger.Info("NewsAlertHelper: " + ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Methode um Nachrichten abzufragen.
        /// </summary>
        /// <param name="identifier">Die Guid des NewsAlertItems.</param>
        /// <param name="newsParameter">
        /// NewsSearchParameters die für die Nachrichten abfrage verwendet werden sollen.
        /// </param>
        /// <param name="caption">Name des NewsAlert. (Name wird auf der Oberfläche angezeigt)</param>
        public NewsAlertItem UpdateAlert(Guid identifier, NewsSearchParameters newsParameter, string caption)
        {
            NewsAlertItem newsAlertItem = newsAlerts.Items.FirstOrDefault(p => p.NewsAlertId == identifier);
            return UpdateAlert(newsAlertItem, newsParameter, caption);
        }

        /// <summary>
        /// Methode um Nachrichten abzufragen.
        /// </summary>
        /// <param name="item">Ein NewsAlert Item, dass aktualisiert werden soll.</param>
        /// <param name="newsParameter">
        /// NewsSearchParameters die für die Nachrichten abfrage verwendet werden sollen.
        /// </param>
        /// <param name="caption">Name des NewsAlert. (Name wird auf der Oberfläche angezeigt)</param>
        public NewsAlertItem UpdateAlert(NewsAlertItem item, NewsSearchParameters newsParameter, string caption)
        {
            try
            {
                if (item != null)
                {
                    NewsAlertDispose(item);
                    // Parameter überschreiben
                    item.Description = caption;
                    item.NewsSearchParameters = newsParameter;
                    item.NewsSearchParameters.NewsAlertId = item.NewsAlertId;
                    // Das Item anhinzufügen
                    newsAlerts.Items.Add(item);

                    // gesamte Liste speichern.
                    SaveNewsAlerts();

                    // NewsAlert Request erstellen
                    NewsAlertRequest(item);

                    OnNewsAlertUpdated(item);

                    return item;
                }

                AppUtils.Logger.Info("NewsAlertHelper: UpdateAlert wurde für eine unbekannte ID aufgerufen.");

            }
            catch (System.Exception ex)
            {
                AppUtils.Logger.Info("NewsAlertHelper: " + ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Löscht einen NewsAlert.
        /// </summary>
        /// <param name="identifier">Die Guid des NewsAlertItems.</param>
        public bool DeleteAlert(Guid identifier)
        {
            NewsAlertItem newsAlertItem = newsAlerts.Items.FirstOrDefault(p => p.NewsAlertId == identifier);
            return DeleteAlert(newsAlertItem);
        }

        /// <summary>
        /// Löscht einen NewsAlert.
        /// </summary>
        /// <param name="item">Ein NewsAlert Item, dass gelöscht werden soll.</param>
        public bool DeleteAlert(NewsAlertItem item)
        {
            try
            {
                // falls eine Id im param übergeben wurde.
                if (item != null)
                {
                    // NewsAlertItem löschen
                    newsAlerts.Items.Remove(item);

                    // gesamte Liste speichern.
                    SaveNewsAlerts();

                    // NewsAlert aus der nachrichtenabfragenliste werden.
                    NewsAlertDispose(item);

                    OnNewsAlertDeleted(item);

                    return true;
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("NewsAlertHelper: " + ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);
            }

            return false;
        }

        #endregion Public Instance Methods

        #region Private Instance Methods

        private void NewsAlertsRequest()
        {
            // alle Newshelper disposen
            NewsAletsDispose();

            foreach (var item in newsAlerts.Items)
            {
                NewsAlertRequest(item);
            }
        }

        private void NewsAlertRequest(NewsAlertItem item)
        {
            NewsHelper helper = new NewsHelper(
                item.NewsAlertId.ToString(),
                DataCore,
                item.NewsSearchParameters);
            helper.Change += new EventHandler<SearchCacheChangedEventArgs>(newsHelper_Change);
            newsAlertsHelperList.Add(helper);
        }

        public NewsAlertItem GetNewsAlert(Guid alertId)
        {
            if (alertId.Equals(Guid.Empty))
                return null;

            NewsAlertItem item = newsAlerts.Items.FirstOrDefault(p => p.NewsAlertId.Equals(alertId));
            return item;
        }

        private void newsHelper_Change(object sender, SearchCacheChangedEventArgs e)
        {
            foreach (var newsHelper in newsAlertsHelperList.Where(p => p.GetNewsSearchParameters.SearchId == e.SearchId))
            {
                // NewsAlertItem holen
                NewsAlertItem item = newsAlerts.Items.FirstOrDefault(p => p.NewsAlertId == newsHelper.GetNewsSearchParameters.NewsAlertId);
                if (item != null)
                {
                    // Event feuern
                    OnNewsReceived(new List<NewsId>(e.NewsIds), item);
                }
            }
        }

        #region Helpers

        private void NewsAletsDispose()
        {
            if (newsAlertsHelperList != null)
            {
                foreach (var helper in newsAlertsHelperList.ToList())
                {
                    DisposeHelper(helper);
                }
            }
        }

        private void NewsAlertDispose(NewsAlertItem newsAlertItem)
        {
            if (newsAlertsHelperList != null)
            {
                NewsHelper helper = newsAlertsHelperList.First(p => p.GetId == newsAlertItem.NewsAlertId.ToString());
                DisposeHelper(helper);
            }

            // NewsAlertItem aus der aktuellen Liste löschen.
            newsAlerts.Items.Remove(newsAlertItem);
        }

        private void DisposeHelper(NewsHelper helper)
        {
            helper.Change -= new EventHandler<SearchCacheChangedEventArgs>(newsHelper_Change);
            helper.Dispose();
            newsAlertsHelperList.Remove(helper);
        }

        #endregion Helpers

        #region Xml handling

        /// <summary>
        /// Speichert die Gesamte NewsAlertListe in die
        /// </summary>
        private void SaveNewsAlerts()
        {
            if (isNewsAlertsXmlReadFailed)
            {
                AppUtils.Logger.Info("NewsAlert. Die NewsAlerts.xml wurde nicht gelesen und wird daher nicht überschrieben.");
                return;
            }

            XmlWriter writer = null;
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Cache), NewsAlertsXmlFileName), FileMode.Create, FileAccess.Write);
                XmlSerializer serializer = new XmlSerializer(typeof(NewsAlerts));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = System.Text.Encoding.UTF8;
                writer = XmlWriter.Create(fileStream, settings);
                serializer.Serialize(writer, newsAlerts);

            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("NewsAlert. Speichern der Alerts in die NewsAlerts.xml ist fehlgeschlagen. " + ex.StackTrace);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Flush();
                    fileStream.Dispose();
                    fileStream = null;
                }
            }
        }

        /// <summary>
        /// Liest die NewsAlerts aus der NewsAlerts.xml-Datei.
        /// </summary>
        public void ReadNewsLimits()
        {
            try
            {
                if (isNewsAlertsXmlInitialized)
                {
                    AppUtils.Logger.Info("MM.Data.NewsAlertHelper -> Fehler: News wurden schon aus der NewsAlerts.xml geladen!");
                    throw new InvalidOperationException("Doppeltes Laden der NewsAlerts.xml");
                }
                isNewsAlertsXmlInitialized = true;
                isNewsAlertsXmlReadFailed = true;

                var fileName = Path.Combine(
                    AppUtils.Settings.GetDirectory(Core.Settings.Directory.Cache),
                    NewsAlertsXmlFileName);

                if (File.Exists(fileName))
                {
                    var serializer = new XmlSerializer(typeof(NewsAlerts));
                    var stream = new FileStream(fileName, FileMode.Open);
                    newsAlerts = (NewsAlerts)serializer.Deserialize(stream);
                    stream.Flush();
                    stream.Dispose();
                    stream = null;
                    serializer = null;
                }
                else
                {
                    newsAlerts = new NewsAlerts();
                    newsAlerts.Items = new List<NewsAlertItem>();
                }

                isNewsAlertsXmlReadFailed = false;
                NewsAlertsRequest();
            }
            catch (Exception ex)
            {
                isNewsAlertsXmlInitialized = false;
                AppUtils.Logger.Info("MM.Data.NewsAlertHelper -> Die NewsAlerts.xml konnte nicht gelesen werden.");
                AppUtils.Logger.Info(ex.ToString());
            }
        }

        #endregion Xml handling

        #endregion Private Instance Methods
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class NewsAlerts
    {
        private System.Collections.Generic.List<NewsAlertItem> itemsField = new System.Collections.Generic.List<NewsAlertItem>();

        [System.Xml.Serialization.XmlElementAttribute("NewsAlertItem", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<NewsAlertItem> Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class NewsAlertItem
    {
        private System.Guid newsAlertIdField;

        private System.DateTime dateTimeCreatedField;

        private string descriptionField;

        private News.NewsSearchParameters newsSearchParametersField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Guid NewsAlertId
        {
            get
            {
                return this.newsAlertIdField;
            }
            set
            {
                this.newsAlertIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime DateTimeCreated
        {
            get
            {
                return this.dateTimeCreatedField;
            }
            set
            {
                this.dateTimeCreatedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public News.NewsSearchParameters NewsSearchParameters
        {
            get
            {
                return this.newsSearchParametersField;
            }
            set
            {
                this.newsSearchParametersField = value;
            }
        }

        public static NewsAlertItem CreateNewsAlertItem(string description, NewsSearchParameters newsSearchParameters)
        {
            NewsAlertItem alertItem = new NewsAlertItem();
            alertItem.NewsAlertId = Guid.NewGuid();
            alertItem.DateTimeCreated = DateTime.Now;
            alertItem.Description = description;
            alertItem.NewsSearchParameters = newsSearchParameters;
            newsSearchParameters.NewsAlertId = alertItem.NewsAlertId;

            return alertItem;
        }
    }
}
