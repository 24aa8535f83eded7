/*
 * Chooses which of several URLs to use by tracking a WebResourceStatus per URL. With two or more
 * URLs, each status is tagged with its array index and reports changes to status_StatusChanged.
 * Under a lock, that handler keeps firstAliveIndex pointing at the lowest-indexed resource
 * reported Alive and toggles the others' Enabled flags. Start updates every resource in index
 * order, and ActiveResource returns the URL at firstAliveIndex. With zero or one URL the class
 * stays in a simple mode that returns that single URL.
 */
using MarketManager.Core.Util.Text;
using System;

namespace MarketManager.Core.Util.Net
{
    public class WebResourceManager
    {
        #region constructor

        public WebResourceManager(string[] urls, string[] patterns, int updateInterval)
        {
            // Checked before anything else: each URL needs a pattern at the same index.
            if (urls.Length != patterns.Length)
                throw new ArgumentException("Urls und patterns length mismatch.");

            int urls_length = urls.Length;

            switch (urls_length)
            {
                // Zero or one URL selects simple mode: singleUrl becomes non-null (empty for
                // none), and no status objects or handlers are created, so Start and
                // UpdateActiveResource do nothing.
                case 0:
                    AppUtils.Logger.Info("WebResourceManager: Deaktiviert wegen fehlender Urls.");
                    singleUrl = "";
                    break;
                case 1:
                    AppUtils.Logger.Info("WebResourceManager: Deaktiviert wegen nur einem Url.");
                    singleUrl = urls[0];
                    break;
                default:
                    AppUtils.Logger.Info("WebResourceManager: Erstellt mit " + urls_length + " Urls.");

                    this.stati = new WebResourceStatus[urls.Length];

                    for (int index = 0; index < urls_length; index++)
                    {
                        WebResourceStatus status = new WebResourceStatus(urls[index], patterns[index], updateInterval);
                        status.StatusChanged += new EventHandler(status_StatusChanged);
                        // The Tag holds the array index; status_StatusChanged compares it with
                        // firstAliveIndex, so a lower index takes precedence.
                        status.Tag = index;
                        stati[index] = status;
                    }

                    break;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Any non-null singleUrl, including the empty string used for zero URLs, means simple
        /// mode.
        /// </summary>
        bool SimpleMode { get { return singleUrl != null; } }

        WebResourceStatus FirstAliveWebResource
        {
            get
            {
                if (firstAliveIndex > -1)
                {
                    return stati[firstAliveIndex];
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// In simple mode this returns the single URL or ""; otherwise it returns the URL of the
        /// lowest alive resource, or null until a notification has set one.
        /// </summary>
        public string ActiveResource
        {
            get
            {
                if (SimpleMode)
                    return singleUrl;
                else
                {
                    WebResourceStatus status = FirstAliveWebResource;

                    if (status != null)
                        return status.Url;
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Reads only stati, so it returns "" in simple mode even when one URL was given.
        /// </summary>
        public string DefaultUrl
        {
            get
            {
                if (stati != null && stati.Length > 0)
                {
                    return stati[0].Url;
                }
                else
                    return "";
            }
        }

        #endregion

        #region private instance fields

        WebResourceStatus[] stati;

        /// <summary>
        /// Index into stati of the active resource; -1 means none has been reported Alive.
        /// </summary>
        int firstAliveIndex = -1;

        string singleUrl = null;

        #endregion



        #region WebResourceManager Operations

        /// <summary>
        /// Updates resources in index order and tells each one whether an earlier one was already
        /// Alive; for example, with three URLs and index 0 Alive, indices 1 and 2 receive
        /// Update(true).
        /// </summary>
        public void Start()
        {
            if (!SimpleMode)
            {
                bool aliveFound = false;

                int length = stati.Length;

                for (int index = 0; index < length; index++)
                {
                    WebResourceStatus status = stati[index];

                    status.Update(aliveFound);

                    if (status.CurrentStatus.Status == WebResourceStatus.Status.Alive)
                    {
                        aliveFound = true;
                    }
                }
            }
        }

        /// <summary>
        /// In multi-URL mode this needs an alive resource, since FirstAliveWebResource is null
        /// while firstAliveIndex is -1.
        /// </summary>
        public void UpdateActiveResource()
        {
            if (!SimpleMode)
                FirstAliveWebResource.Update();
        }

        #endregion

        #region private Functions

        /// <summary>
        /// Serializes status_StatusChanged, so firstAliveIndex and the Enabled flags are changed by
        /// one notification at a time.
        /// </summary>
        object syncObject = new object();

        private void status_StatusChanged(object sender, EventArgs e)
        {
            lock (this.syncObject)
            {
                WebResourceStatus status = (WebResourceStatus)sender;

                AppUtils.Logger.Info("WebResourceManager: " + status.CurrentStatus.Status + " (" + status.Url + ").");

                if (status.CurrentStatus.Status == WebResourceStatus.Status.Alive)
                {
                    // A lower-indexed resource became Alive while another is active; Tag is never
                    // negative, so this branch needs firstAliveIndex > -1.
                    if (status.Tag < firstAliveIndex)
                    {
                        // The local copy keeps the previous index after the field is overwritten;
                        // for example, with an old index of 2 and Tag 0, firstAliveIndex becomes 0
                        // and entries 0, 1 and 2 get Enabled = false.
                        int firstAliveIndex = this.firstAliveIndex;

                        this.firstAliveIndex = status.Tag;

                        for (int i = status.Tag; i <= firstAliveIndex; i++)
                        {
                            WebResourceStatus webResourceStatus = stati[i];

                            if (webResourceStatus != null)
                                webResourceStatus.Enabled = false;
                        }
                    }
                    else
                        if (firstAliveIndex == -1)
                        {
                            // The first resource reported Alive becomes active; an Alive report
                            // from an index above the active one changes nothing.
                            firstAliveIndex = status.Tag;

                            AppUtils.Logger.Info("WebResourceManager: Aktive Resource ist:" + status.Url + ". Vorheriger CurrentStatus war alive.");
                        }
                }
                else
                    if (status.CurrentStatus.Status == WebResourceStatus.Status.Dead)
                    {
                        // The active resource died: lower-indexed entries are updated, this one is
                        // re-enabled, and the scan moves upward to the first Alive entry, enabling
                        // each non-alive entry it passes. If none above is Alive, firstAliveIndex
                        // keeps its value.
                        if (status.Tag == firstAliveIndex)
                        {
                            for (int j = 0; j < status.Tag; j++)
                            {
                                stati[j].Update();
                            }

                            status.Enabled = true;

                            for (int k = status.Tag + 1; k < stati.Length; k++)
                            {
                                WebResourceStatus webResourceStatus = stati[k];

                                if (webResourceStatus != null)
                                {
                                    if (webResourceStatus.CurrentStatus.Status == WebResourceStatus.Status.Alive)
                                    {
                                        firstAliveIndex = webResourceStatus.Tag;
                                        AppUtils.Logger.Info("WebResourceManager: Aktive Resource ist:" + webResourceStatus.Url + ". Vorheriger CurrentStatus war dead.");
                                        webResourceStatus.Update();

                                        break;
                                    }
                                    else
                                        webResourceStatus.Enabled = true;
                                }
                            }
                        }
                        else
                            if (firstAliveIndex == -1)
                            {
                                // Nothing is active yet, so the dead resource is re-enabled; a
                                // Dead report from any other non-active index changes nothing.
                                status.Enabled = true;
                            }
                    }
            }
        }

        #endregion
    }
}
