/*
 * Shows a single-column list of languages with flag icons, which the user orders with the Up and
 * Down buttons, and returns that order as a comma-separated culture string. Subclasses supply the
 * header texts, the stored setting through GetUserLanguageSetting and the available languages
 * through an InitListView override. The base keeps only known cultures, appends the application
 * culture and may move it to the top. The constructor builds the controls, then initializeSettings
 * reads the Language object and subscribes to its AppAsSubLanguagesChanged event, and only then is
 * the list filled. DisposeInternal removes that subscription.
 */
using Infragistics.Win;
using System.Collections.Generic;
using System.IO;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Ui.Settings.Classes;

using Infragistics.Win.UltraWinListView;
using Infragistics.Win.Misc;
using MarketManager.Ui.Look.Controls;


namespace MarketManager.Ui.Settings.Controls.Application
{
    /// <summary>
    /// Basisklasse für Sprach-Auswahl-Steuerelemente.
    /// </summary>
    public class LanguageChooserBase : ConfigurationBaseControl
    {
        /// <summary>
        /// This settings key is read with a default of true wherever this class looks it up.
        /// </summary>
        internal static string USE_AS_SUBLANGUAGES_KEY = "USE_APP_AS_SUBLANGUAGES";

        private ThemeGroupBox groupBoxFondPorträt;
        private UltraLabel labelFondsporträtAdditionalText;
        private UltraListView listViewLanguages;
        private UltraButton butDown, butUp;

        /// <summary>
        /// Set in initializeSettings from SettingsObject; DisposeInternal uses it to unsubscribe
        /// from the Language object's event.
        /// </summary>
        protected Language languageObject = null;
        /// <summary>
        /// Mirrors the setting behind USE_AS_SUBLANGUAGES_KEY; InitListView itself reads
        /// UseAppAsSubLanguages from the Language object instead.
        /// </summary>
        protected bool useAppLanguageAsSubLanguage = true;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Bevorzugte Sprache für Fondsporträt
        /// </summary>
        public LanguageChooserBase(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            // The order matters. The controls must exist before initializeSettings sets their
            // texts, and the Language object must be read before InitListView compares cultures
            // against its Culture.
            InitializeComponent();
            initializeSettings();
            InitListView(); // materialising all the UserControl objects in between (settings dependencies!)

            this.groupBoxFondPorträt.UseAppStyling = false; // important if styles changed!!!

            // Alle steuerelemente übersetzen

            Translator.TranslateTextControls(this.Controls, this.TranslationPrefix);

            // Button captions are replaced only when translations are loaded; otherwise the
            // designer texts stay.
            if (MarketManager.Core.AppUtils.Translations != null)
            {
                this.butUp.Text = MarketManager.Core.AppUtils.Translations["UNIVERSAL.Up"];
                this.butDown.Text = MarketManager.Core.AppUtils.Translations["UNIVERSAL.Down"];
            }

            // Click handlers are attached once, here in the constructor.
            this.butUp.Click += new System.EventHandler(this.butUp_Click);
            this.butDown.Click += new System.EventHandler(this.butDown_Click);

        }

        /// <summary>
        /// Re-reads the flag from settings and rebuilds the list. Clearing the items first keeps
        /// InitListView from adding a second copy of every entry.
        /// </summary>
        private void LanguageChooserBase_SetAppLangtoSubLanguagesChanged(object sender, EventArgs e)
        {
            this.useAppLanguageAsSubLanguage = MarketManager.Core.AppUtils.Settings.GetBool(USE_AS_SUBLANGUAGES_KEY, true);

            this.listViewLanguages.Items.Clear();
            this.InitListView();
        }

        /// <summary>
        /// Legt fest ob der Benutzer die Anzeige-Sprache für Fondsporträts bearbeiten darf.
        /// <see cref="MarketManager.Ui.Settings.FondsSettings">MarketManager.Ui.Settings.FondsSettings</see>
        /// </summary>
        public static bool CanUserEditFondsLanguage
        {
            // Yields false when no MainUi instance exists; otherwise the additional permissions
            // decide for this function.
            get
            {
                bool retVal = false;

                if (MainUi.Instance != null)
                {
                    // Z.B. bei der Lizenzverwaltung wird uns diese Property um die Ohren gehauen - dann doch lieber
                    // eine Fehlermeldung schmeißen als einfach nichts zu tun!?
                    // => Bei der Lizenz-Erstellung sind keine Permissions bekannt...
                    retVal = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.Fondsportraet_Bevorzugte_Sprache_bearbeitbar);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Legt fest ob der Benutzer die Anzeige-Sprache für Daten von Convensys bearbeiten darf.
        /// <see cref="MarketManager.Ui.Settings.FondsSettings">MarketManager.Ui.Settings.ConvensysSettings</see>
        /// </summary>
        public static bool CanUserEditConvensysLanguage
        {
            // Same pattern as above, checking the Convensys priority list permission.
            get
            {
                bool retVal = false;

                if (MainUi.Instance != null)
                {
                    // Z.B. bei der Lizenzverwaltung wird uns diese Property um die Ohren gehauen - dann doch lieber
                    // eine Fehlermeldung schmeißen als einfach nichts zu tun!?
                    // => Bei der Lizenz-Erstellung sind keine Permissions bekannt...
                    retVal = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.Convensys_bEnglisch_PrioritiaetsListe);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Legt fest ob der Benutzer die Anzeige-Sprache für TheScreener-PDFs bearbeiten darf.
        /// </summary>
        public static bool CanUserEditTheScreenerPdfLanguage
        {
            // Same pattern again, checking the TheScreener PDF language permission.
            get
            {
                bool retVal = false;

                if (MainUi.Instance != null)
                {
                    // Z.B. bei der Lizenzverwaltung wird uns diese Property um die Ohren gehauen - dann doch lieber
                    // eine Fehlermeldung schmeißen als einfach nichts zu tun!?
                    // => Bei der Lizenz-Erstellung sind keine Permissions bekannt...
                    retVal = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.TheScreenerPDFIndizes_Bevorzugte_Sprache_bearbeitbar);
                }

                return retVal;
            }
        }

        #region UserLanguageSelection

        /// <summary>
        /// Liefert eine per "," getrennten Sprachen (cultures) - in der aktuell durch den Benuzter
        /// festgelegten Reihenfolge.
        /// </summary>
        public string UserLanguageSelection
        {
            get
            {
                List<string> retVal = new List<string>();

                // Item keys are culture codes, so three items give e.g. "nl,en,fr" in
                // top-to-bottom order; an empty list yields an empty string.
                for (int i = 0; i < this.listViewLanguages.Items.Count; i++)
                {
                    // Der Listeneintrag entspricht einem LanguageLinks - key == culture
                    retVal.Add(this.listViewLanguages.Items[i].Key);
                }

                return string.Join(",", retVal.ToArray());
            }
        }

        #endregion

        #region UI

        private void listViewFondsPorträtLanguages_ItemSelectionChanged(
            object sender,
            ItemSelectionChangedEventArgs e)
        {
            this.CheckEnableUpDownButtons();
        }

        private void butUp_Click(object sender, System.EventArgs e)
        {
            // Only the first selected item is moved; InitializeComponent sets the list to single
            // selection.
            if (this.listViewLanguages.SelectedItems.Count > 0)
            {
                int index = listViewLanguages.SelectedItems[0].Index;
                UltraListViewItem item = listViewLanguages.SelectedItems[0];

                // The first item cannot move up.
                if (index > 0)
                {
                    // The item is moved by removing it and reinserting it one position higher,
                    // e.g. from index 2 to 1. It is then selected again so
                    // CheckEnableUpDownButtons sees it.
                    this.listViewLanguages.Items.RemoveAt(index);

                    index--;
                    index = Math.Max(0, index);

                    this.listViewLanguages.Items.Insert(index, item);
                    this.listViewLanguages.SelectedItems.Add(item);
                }
            }

            this.CheckEnableUpDownButtons();
        }

        private void butDown_Click(object sender, System.EventArgs e)
        {
            if (this.listViewLanguages.SelectedItems.Count > 0)
            {
                int index = listViewLanguages.SelectedItems[0].Index;
                UltraListViewItem item = listViewLanguages.SelectedItems[0];

                // The last item cannot move down.
                if (index < this.listViewLanguages.Items.Count - 1)
                {
                    // After RemoveAt the list is one shorter. For items A,B,C with A at index 0,
                    // removing A gives B,C and inserting at index 1 gives B,A,C.
                    this.listViewLanguages.Items.RemoveAt(index);

                    index++;
                    index = Math.Min(index, this.listViewLanguages.Items.Count);

                    listViewLanguages.Items.Insert(index, item);
                    listViewLanguages.SelectedItems.Add(item);
                }
            }

            this.CheckEnableUpDownButtons();
        }

        /// <summary>
        /// Down is enabled unless the selection is last, and Up unless it is first. With nothing
        /// selected, both buttons keep their previous state.
        /// </summary>
        private void CheckEnableUpDownButtons()
        {
            if (this.listViewLanguages.SelectedItems.Count > 0)
            {
                int index = listViewLanguages.SelectedItems[0].Index;

                this.butDown.Enabled = (index < this.listViewLanguages.Items.Count - 1);
                this.butUp.Enabled = (index != 0);

                // Makes the selected item the active one, so the active item follows the moved
                // selection.
                this.listViewLanguages.ActiveItem = this.listViewLanguages.SelectedItems[0];
            }

        }

        #endregion

        /// <summary>
        /// Empty in the base class; subclasses override it and the next property to fill the group
        /// box title and the help label.
        /// </summary>
        protected virtual string LanguageHeader
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string LanguageHeaderAdditionalText
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Steuerelemente auf Basis der Settings initialisieren
        /// </summary>
        protected override void initializeSettings()
        {
            // The header texts are set before base.initializeSettings runs.
            this.groupBoxFondPorträt.Text = this.LanguageHeader;
            this.labelFondsporträtAdditionalText.Text = this.LanguageHeaderAdditionalText;

            base.initializeSettings();

            if (SettingsObject.Instance != null)
            {
                // A change of the sub-language option then rebuilds the list through
                // Language_AppAsSubLanguagesChanged; DisposeInternal detaches the handler.
                SettingsObject.Instance.ApplicationSettings.Language.AppAsSubLanguagesChanged += Language_AppAsSubLanguagesChanged;

                // The Language object is refreshed from the store before it is kept, so
                // InitListView compares against current values.
                SettingsObject.Instance.ApplicationSettings.Language.ReadSettings();
                this.languageObject = SettingsObject.Instance.ApplicationSettings.Language;
            }

            this.useAppLanguageAsSubLanguage = MarketManager.Core.AppUtils.Settings.GetBool(USE_AS_SUBLANGUAGES_KEY, true);
        }

        /// <summary>
        /// Lets the subclass take its selection from the Language object first, because the rebuild
        /// reads GetUserLanguageSetting.
        /// </summary>
        private void Language_AppAsSubLanguagesChanged(object sender, EventArgs e)
        {
            this.SetUserLanguageSelectionFomtLanguageObject();

            // Refresh der Anwendunsgsprache-Zeile
            this.listViewLanguages.Items.Clear();
            this.InitListView();
        }

        /// <summary>
        /// Hook for subclasses; it does nothing here.
        /// </summary>
        protected virtual void SetUserLanguageSelectionFomtLanguageObject()
        {
        }

        /// <summary>
        /// Returns the stored comma-separated culture list. An empty result means InitListView adds
        /// no items.
        /// </summary>
        protected virtual string GetUserLanguageSetting()
        {
            return string.Empty;
        }

        /// <summary>
        /// With no available languages, every configured culture is filtered out and the list stays
        /// empty.
        /// </summary>
        protected virtual void InitListView()
        {
            this.InitListView(new List<LanguageInfo>());
        }

        protected void InitListView(List<LanguageInfo> languageInfos)
        {
            this.listViewLanguages.View = UltraListViewStyle.SingleColumn;

            this.listViewLanguages.SubItemColumns.Clear();
            this.listViewLanguages.UseFlatMode = DefaultableBoolean.True;

            this.listViewLanguages.ViewSettingsDetails.AutoFitColumns = AutoFitColumns.ResizeAllColumns;

            this.listViewLanguages.View = UltraListViewStyle.SingleColumn;

            string languages = this.GetUserLanguageSetting();

            // A null or empty setting skips the filling entirely; only the column setup below
            // still runs.
            if (!string.IsNullOrEmpty(languages))
            {
                // The application culture is appended when the string does not contain it, e.g.
                // "nl,fr" with culture "en" becomes "nl,fr,en".
                if (!languages.Contains(SettingsObject.Instance.ApplicationSettings.Language.Culture))
                {
                    languages = languages + "," + SettingsObject.Instance.ApplicationSettings.Language.Culture;
                }

                string[] configLanguages = languages.Split(",".ToCharArray());

                // Configured cultures are kept in configured order if they equal a LanguageInfo
                // key exactly. For example, "en,xx,fr" leaves en and fr, and an entry with
                // surrounding spaces is dropped.
                List<string> existingLanguages = new List<string>();

                // Nur existierende Sprache hier rein ...
                foreach (string language in configLanguages)
                {
                    foreach (var languageInfo in languageInfos)
                    {
                        if (languageInfo.CultureKey == language)
                        {
                            existingLanguages.Add(language);
                            break;
                        }
                    }
                }

                configLanguages = existingLanguages.ToArray();

                UltraListViewItem appLanguage = null;

                if (configLanguages != null)
                {
                    foreach (string aLanguage in configLanguages)
                    {
                        // The lookup ignores case and surrounding spaces; since only exact key
                        // matches passed the filter above, a LanguageInfo is found.
                        LanguageInfo l = languageInfos.Find(lInfo => aLanguage.Trim().ToLower().Equals(lInfo.CultureKey.Trim().ToLower()));

                        if (aLanguage != null)
                        {
                            // Der key für die Listview muss "culture" sein,
                            // der Text für die Spalte der Langnamer...
                            var item = this.listViewLanguages.Items.Add(l.CultureKey);
                            item.Value = l.Name;

                            // Each flag is cached as a PNG named after the culture, e.g.
                            // enFlag.png, in the images directory. The file is written from the
                            // LanguageInfo image only when it does not exist yet.
                            string filename = Path.Combine(
                                MarketManager.Core.AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Images),
                                l.CultureKey + "Flag.png");

                            if (!File.Exists(filename))
                            {
                                l.Image.Save(filename);
                            }

                            // The file image is copied into a new Bitmap and disposed at once, so
                            // the list item does not keep the file open.
                            Image imageTemp = Image.FromFile(filename);

                            Bitmap image = new Bitmap(imageTemp, imageTemp.Size);

                            item.Appearance.Image = image;

                            imageTemp.Dispose();
                            imageTemp = null;

                            // App-Sprache über Config an die Spitze stellen
                            if (SettingsObject.Instance.ApplicationSettings.Language.UseAppAsSubLanguages &&
                                SettingsObject.Instance.ApplicationSettings.Language.Culture.Equals(item.Key))
                            {
                                // When the application language is to lead, its item is removed
                                // here and reinserted at index 0 after the loop.
                                appLanguage = item;
                                this.listViewLanguages.Items.Remove(item);
                            }
                        }
                    }

                    if (SettingsObject.Instance.ApplicationSettings.Language.UseAppAsSubLanguages)
                    {
                        if (appLanguage != null)
                        {
                            this.listViewLanguages.Items.Insert(0, appLanguage);
                        }
                    }
                }
            }

            // The column header uses the translated "Sprachen" when translations are loaded and
            // the literal otherwise.
            this.listViewLanguages.MainColumn.Text = MarketManager.Core.AppUtils.Translations != null ? MarketManager.Core.AppUtils.Translations["Sprachen"] : "Sprachen";

            this.listViewLanguages.ItemSelectionChanged +=
                new ItemSelectionChangedEventHandler(this.listViewFondsPorträtLanguages_ItemSelectionChanged);

            this.listViewLanguages.ViewSettingsDetails.AllowColumnSorting = false;
        }

        private void DisposeInternal()
        {
            // Unsubscribes from both the kept Language object and the current SettingsObject one.
            // Removing a handler that is not attached has no effect in C#, so doing both cannot
            // fail on that account.
            if (this.languageObject != null)
            {
                this.languageObject.AppAsSubLanguagesChanged -= Language_AppAsSubLanguagesChanged;
            }

            if (MarketManager.Ui.Settings.Classes.SettingsObject.Instance != null)
            {
                MarketManager.Ui.Settings.Classes.SettingsObject.Instance.ApplicationSettings.Language.AppAsSubLanguagesChanged -= Language_AppAsSubLanguagesChanged;
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // DisposeInternal runs whether or not disposing is true, and before the base class
            // disposes.
            this.DisposeInternal();

            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxFondPorträt = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.labelFondsporträtAdditionalText = new Infragistics.Win.Misc.UltraLabel();
            this.listViewLanguages = new Infragistics.Win.UltraWinListView.UltraListView();
            this.butDown = new Infragistics.Win.Misc.UltraButton();
            this.butUp = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFondPorträt)).BeginInit();
            this.groupBoxFondPorträt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewLanguages)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxFondPorträt
            // 
            this.groupBoxFondPorträt.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.RaisedSoft_NoRightBorder;
            this.groupBoxFondPorträt.ContentPadding.Bottom = 17;
            this.groupBoxFondPorträt.ContentPadding.Left = 11;
            this.groupBoxFondPorträt.ContentPadding.Right = 11;
            this.groupBoxFondPorträt.ContentPadding.Top = 6;
            this.groupBoxFondPorträt.Controls.Add(this.labelFondsporträtAdditionalText);
            this.groupBoxFondPorträt.Controls.Add(this.listViewLanguages);
            this.groupBoxFondPorträt.Controls.Add(this.butDown);
            this.groupBoxFondPorträt.Controls.Add(this.butUp);
            this.groupBoxFondPorträt.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxFondPorträt.Location = new System.Drawing.Point(5, 5);
            this.groupBoxFondPorträt.Name = "groupBoxFondPorträt";
            this.groupBoxFondPorträt.Size = new System.Drawing.Size(604, 419);
            this.groupBoxFondPorträt.TabIndex = 2;
            this.groupBoxFondPorträt.Text = "Bevorzugte Sprache für Fondsporträt";
            // 
            // labelFondsporträtAdditionalText
            // 
            this.labelFondsporträtAdditionalText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFondsporträtAdditionalText.Location = new System.Drawing.Point(17, 25);
            this.labelFondsporträtAdditionalText.Name = "labelFondsporträtAdditionalText";
            this.labelFondsporträtAdditionalText.Size = new System.Drawing.Size(556, 33);
            this.labelFondsporträtAdditionalText.TabIndex = 4;
            this.labelFondsporträtAdditionalText.Text = "Legen Sie die Reihenfolge fest, in der je nach Verfügbarkeit Daten für das Fondspo" +
    "rträt angezeigt werden.";
            // 
            // listViewLanguages
            // 
            this.listViewLanguages.ItemSettings.HideSelection = false;
            this.listViewLanguages.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.listViewLanguages.Location = new System.Drawing.Point(17, 64);
            this.listViewLanguages.Name = "listViewLanguages";
            this.listViewLanguages.Size = new System.Drawing.Size(256, 148);
            this.listViewLanguages.TabIndex = 3;
            this.listViewLanguages.Text = "ultraListView1";
            this.listViewLanguages.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.SingleColumn;
            // 
            // butDown
            // 
            this.butDown.Location = new System.Drawing.Point(290, 147);
            this.butDown.Name = "butDown";
            this.butDown.Size = new System.Drawing.Size(100, 24);
            this.butDown.TabIndex = 2;
            this.butDown.Text = "Nach unten";
            // 
            // butUp
            // 
            this.butUp.Location = new System.Drawing.Point(290, 101);
            this.butUp.Name = "butUp";
            this.butUp.Size = new System.Drawing.Size(100, 24);
            this.butUp.TabIndex = 1;
            this.butUp.Text = "Nach oben";
            // 
            // LanguageChooserBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxFondPorträt);
            this.Name = "LanguageChooserBase";
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFondPorträt)).EndInit();
            this.groupBoxFondPorträt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listViewLanguages)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
