namespace MarketManager.Ui.Settings.Classes
{
    using MarketManager.Core;

    /// <summary>
    /// Einstellungen zum Datenaustausch
    /// </summary>
    public class DataExchange : ISetting
    {
        /// <summary>
        /// The three exchange modes are derived from two keys, USE_OPEN_OFFICE and USE_RTD. Excel
        /// via DDE has no key of its own.
        /// </summary>
        private bool ddeEXCEL;
        private bool rtdExcelDAXL;
        private bool ddeOPEN_OFFICE;
        private int excelConnectionTimeout;

        public DataExchange()
        {
        }

        #region Views

        public bool RtdExcelDAXL
        {
            get { return this.rtdExcelDAXL; }
            set
            {
                if (value != this.rtdExcelDAXL)
                {
                    this.rtdExcelDAXL = value;
                }
            }
        }

        /// <summary>
        /// Datenaustausch mit Excel über DDE
        /// </summary>
        public bool DdeEXCEL
        {
            get { return this.ddeEXCEL; }
            set { this.ddeEXCEL = value; }
        }

        /// <summary>
        /// Datenaustausch mit Open Office über DDE
        /// </summary>
        public bool DdeOPEN_OFFICE
        {
            get { return this.ddeOPEN_OFFICE; }
            set { this.ddeOPEN_OFFICE = value; }
        }

        /// <summary>
        /// Bearbeitung des Datenaustausch mit Open Office kann vom Benutzer
        /// verändert werden?
        /// </summary>
        public bool CanEditOpenOffice
        {
            get
            {
                // Per Settings dürfen die Benutzereinstellungen zum Datenaustausch verändert werden?
                return AppUtils.Settings.ValueMayBeSet("USE_OPEN_OFFICE");
            }
        }

        /// <summary>
        /// Bearbeitung des Datenaustausch mit Excel über RTD kann vom Benutzer
        /// verändert werden?
        /// </summary>
        public bool CanEditRTDDaxl
        {
            get
            {
                // Per Settings dürfen die Benutzereinstellungen zum Datenaustausch verändert werden?
                return AppUtils.Settings.ValueMayBeSet("USE_RTD");
            }
        }

        /// <summary>
        /// Prüft DDE-Implantation gegen Permission für den Anwender
        /// </summary>
        public bool IsRTDDaxlPermissioned
        {
            get
            {
                // Unlike the Excel and Open Office checks, this one has no exception for
                // non-terminal mode.
                return MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.DDE_Verbindung_herstellen_mit_Excel_Livedaten);
            }
        }

        /// <summary>
        /// Prüft DDE-Implantation gegen Permission für den Anwender
        /// </summary>
        public bool IsOpenOfficePermissioned
        {
            get
            {
                // Im TerminalMode dürfen DDE-Einstellungen nicht editiert werden
                return MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.Datenaustausch_mit_Open_Office) || !MarketManager.Core.AppUtils.Settings.TerminalMode;
            }
        }

        /// <summary>
        /// Prüft DDE-Implantation gegen Permission für den Anwender
        /// </summary>
        public bool IsExcelPermissioned
        {
            get
            {
                // Im TerminalMode dürfen DDE-Einstellungen nicht editiert werden
                return MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.ImDDE_Format_exportieren_nach_MS_EXCEL) || !MarketManager.Core.AppUtils.Settings.TerminalMode;
            }
        }

        public int ExcelConnectionTimeout
        {
            get { return this.excelConnectionTimeout; }
            set
            {
                if (value != this.excelConnectionTimeout)
                {
                    this.excelConnectionTimeout = value;
                }
            }
        }

        #endregion Views

        #region ISetting Member

        public void ReadSettings()
        {
            if (AppUtils.Settings != null)
            {
                // OpenOFfice?
                bool openoffice = MarketManager.Core.AppUtils.Settings.GetBool("USE_OPEN_OFFICE", false);

                // RTD?
                bool rtd = MarketManager.Core.AppUtils.Settings.GetBool("USE_RTD", false);

                // Excel per DDE?
                this.ddeOPEN_OFFICE = openoffice;
                // Excel via DDE applies only when neither RTD nor Open Office is set. With
                // USE_RTD=True it is false; with both keys false it is true.
                this.ddeEXCEL = (!rtd && !openoffice);

                // Excel per DAXL-RTD
                this.rtdExcelDAXL = rtd;

                // Timeout
                this.ExcelConnectionTimeout = MarketManager.Core.AppUtils.Settings.GetInt("Excel_EXPORT_TIMEOUT", 60);
            }
        }

        public bool SaveSettings()
        {
            if (AppUtils.Settings != null)
            {
                // USE_OPEN_OFFICE is written only when the settings allow the key to be changed.
                if (this.CanEditOpenOffice)
                {
                    AppUtils.Settings["USE_OPEN_OFFICE"] = this.ddeOPEN_OFFICE.ToString();
                }

                // Excel via DDE first clears RTD. The next step overwrites this whenever RTD is
                // editable, so the RTD flag wins in that case.
                if (this.ddeEXCEL)
                {
                    AppUtils.Settings["USE_RTD"] = false.ToString();
                }

                if (this.CanEditRTDDaxl)
                {
                    AppUtils.Settings["USE_RTD"] = this.rtdExcelDAXL.ToString();
                }

                AppUtils.Settings.Save();

                return true;
            }

            // Returns false, with nothing written, when there are no settings.
            return false;
        }
        #endregion ISetting Member
    }
}
