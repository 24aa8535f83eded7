/*
 * Holds the chart options as plain properties and moves them between its fields and the shared
 * AppUtils.Settings store. ReadSettings fills each property from a key with a fallback default.
 * SaveSettings writes each property back under the same key as its ToString text and then calls
 * Save. When AppUtils.Settings is null, neither method touches the store, and the properties keep
 * what they held, which for a fresh instance is 0 or false.
 */
namespace MarketManager.Ui.Settings.Classes
{
    using MarketManager.Core;

    public class Chart : ISetting
    {
        /// <summary>
        /// These fields mirror the CHART_* keys read below and stay 0 or false until ReadSettings
        /// runs against a non-null store.
        /// </summary>
        private int updateInterval;
        private int maxPaperCount;
        private int maxVisibleDataPoints;
        private bool useCompactConfig;
        private bool chartPrintFitToPage;
        private bool chartPrintFitToPageAsk;
        private bool preventOverlapping;

        /// <summary>
        /// Print scaling is held as two separate flags; nothing in this class keeps PrintScale and
        /// PrintNoScale opposite to each other.
        /// </summary>
        private bool chartPrintNoScale;
        private bool chartPrintScale;

        /// <summary>
        /// The export image size falls back to ChartControl constants in ReadSettings, not to
        /// literals in this class.
        /// </summary>
        private int standartExportImageHeight;
        private int standartExportImageWidth;
        private bool useNeedsRepaintOptimization;

        public Chart()
        {
        }

        #region views

        public int MaxPaperCount
        {
            get { return this.maxPaperCount; }
            set
            {
                // The equality check only skips a redundant assignment; no event or other side
                // effect follows a change.
                if (value != this.maxPaperCount)
                {
                    this.maxPaperCount = value;
                }
            }
        }

        /// <summary>
        /// Überlappungsvermeidung aktiv?
        /// </summary>
        public bool PreventOverlapping
        {
            get { return this.preventOverlapping; }
            set
            {
                if (value != this.preventOverlapping)
                {
                    this.preventOverlapping = value;
                }
            }
        }

        public int UpdateInterval
        {
            get { return this.updateInterval; }
            set
            {
                if (value != this.updateInterval)
                {
                    this.updateInterval = value;
                }
            }
        }

        public int MaxVisibleDataPoints
        {
            get { return this.maxVisibleDataPoints; }
            set
            {
                if (value != this.maxVisibleDataPoints)
                {
                    this.maxVisibleDataPoints = value;
                }
            }
        }

        /// <summary>
        /// Compakte Konfiguration?
        /// </summary>
        public bool UseCompactConfig
        {
            get { return this.useCompactConfig; }
            set { this.useCompactConfig = value; }
        }

        public bool PrintFitToPageAsk
        {
            get { return this.chartPrintFitToPageAsk; }
            set { this.chartPrintFitToPageAsk = value; }
        }


        public bool PrintFitToPage
        {
            get { return this.chartPrintFitToPage; }
            set { this.chartPrintFitToPage = value; }
        }

        public bool PrintScale
        {
            get { return this.chartPrintScale; }
            set { this.chartPrintScale = value; }
        }

        public bool PrintNoScale
        {
            get { return this.chartPrintNoScale; }
            set { this.chartPrintNoScale = value; }
        }

        /// <summary>
        /// Höhe des auszugebenden Bildes
        /// </summary>
        public int StandartExportImageHeight
        {
            get { return this.standartExportImageHeight; }
            set { this.standartExportImageHeight = value; }
        }

        /// <summary>
        /// Breite des auszugebenden Bildes
        /// </summary>
        public int StandartExportImageWidth
        {
            get { return this.standartExportImageWidth; }
            set { this.standartExportImageWidth = value; }
        }

        public bool UseNeedsRepaintOptimization
        {
            get { return this.useNeedsRepaintOptimization; }
            set { this.useNeedsRepaintOptimization = value; }
        }

        #endregion views

        #region ISetting Member

        /// <summary>
        /// lade die Einstellungen des Charts
        /// </summary>
        public void ReadSettings()
        {
            // With no settings store, reading is skipped entirely and every property keeps its
            // current value.
            if (AppUtils.Settings != null)
            {
                // Each GetInt call names a fallback, e.g. an UpdateInterval of 300 and a limit of
                // 1200 visible points.
                this.MaxPaperCount = AppUtils.Settings.GetInt("CHART_MAX_PAPER_COUNT", 5);
                this.UpdateInterval = AppUtils.Settings.GetInt("CHART_UPDATE_INTERVAL", 300);
                this.MaxVisibleDataPoints = AppUtils.Settings.GetInt("CHART_MAX_VISIBLE_POINTS", 1200);

                // USE_COMPACT_CONFIG carries no CHART_ prefix, unlike the other keys this class
                // reads and writes.
                this.UseCompactConfig = AppUtils.Settings.GetBool("USE_COMPACT_CONFIG", true);

                this.PrintFitToPageAsk = AppUtils.Settings.GetBool("CHART_PRINT_FIT_TO_PAGE_ASK", true);
                this.PrintFitToPage = AppUtils.Settings.GetBool("CHART_PRINT_FIT_TO_PAGE", false);
                this.PrintNoScale = AppUtils.Settings.GetBool("CHART_PRINT_NO_SCALE", false);
                this.PrintScale = AppUtils.Settings.GetBool("CHART_PRINT_SCALE", true);

                // PreventOverlapping is stored under CHART_ARRANGELASTVALUES, so the property name
                // and the key differ; SaveSettings uses the same key.
                this.PreventOverlapping = AppUtils.Settings.GetBool("CHART_ARRANGELASTVALUES", true);

                // Taking the default from ChartControl means a change there alters the value used
                // by anyone with no stored entry.
                this.StandartExportImageHeight = AppUtils.Settings.GetInt("CHART_STANDARDEXPORTIMAGEHEIGHT",
                    ChartControl.StandardExportImageHeightDefault);

                this.StandartExportImageWidth = AppUtils.Settings.GetInt("CHART_STANDARDEXPORTIMAGEWIDTH",
                    ChartControl.StandardExportImageWidthDefault);

                this.UseNeedsRepaintOptimization = AppUtils.Settings.GetBool("CHART_USE_NEEDSREPAINT_OPTIMIZATION", true);
            }
        }

        /// <summary>
        /// speichere die Einstellungen des Charts
        /// </summary>
        public bool SaveSettings()
        {
            // Values are stored as text, e.g. an UpdateInterval of 300 becomes "300" and a true
            // flag becomes "True".
            if (AppUtils.Settings != null)
            {
                AppUtils.Settings["CHART_MAX_PAPER_COUNT"] = this.MaxPaperCount.ToString();
                AppUtils.Settings["CHART_UPDATE_INTERVAL"] = this.UpdateInterval.ToString();
                AppUtils.Settings["CHART_MAX_VISIBLE_POINTS"] = this.MaxVisibleDataPoints.ToString();

                AppUtils.Settings["USE_COMPACT_CONFIG"] = this.UseCompactConfig.ToString();

                AppUtils.Settings["CHART_PRINT_FIT_TO_PAGE_ASK"] = this.PrintFitToPageAsk.ToString();
                AppUtils.Settings["CHART_PRINT_FIT_TO_PAGE"] = this.PrintFitToPage.ToString();
                AppUtils.Settings["CHART_PRINT_NO_SCALE"] = this.PrintNoScale.ToString();
                AppUtils.Settings["CHART_PRINT_SCALE"] = this.PrintScale.ToString();

                AppUtils.Settings["CHART_STANDARDEXPORTIMAGEHEIGHT"] = this.StandartExportImageHeight.ToString();
                AppUtils.Settings["CHART_STANDARDEXPORTIMAGEWIDTH"] = this.StandartExportImageWidth.ToString();

                AppUtils.Settings["CHART_ARRANGELASTVALUES"] = this.PreventOverlapping.ToString();
                AppUtils.Settings["CHART_USE_NEEDSREPAINT_OPTIMIZATION"] = this.UseNeedsRepaintOptimization.ToString();

                // Save is called once, after all entries above have been assigned.
                AppUtils.Settings.Save();
            }

            // The result is true in both branches, including when no store exists and nothing was
            // written.
            return true;
        }

        #endregion ISetting Member
    }
}
