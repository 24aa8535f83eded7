/*
 * Settings page for the option matrix, where the user orders exchange codes and exercise-type
 * codes in two reorderable lists and sets a percentage range. The constructor builds the controls.
 * initializeSettings then reads the OptionsMatrix section of the SettingsObject singleton and
 * caches it in optionMatrixSettingsObject. The three Init methods fill the lists and the numeric
 * editor from that cache, so they must run after it. Each list merges the stored order with the
 * codes currently found in application settings, or the built-in defaults, and Save turns each
 * list's item keys back into comma-separated order strings and persists them together with the
 * percentage.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings.Classes;
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Settings.Controls
{
    public class OptionMatrixSetting : ConfigurationBaseControl
    {
        #region Konstruktor
        /// <summary>
        /// Builds no child controls and loads no settings, so the designer fields stay null on an
        /// instance made this way.
        /// </summary>
        public OptionMatrixSetting()
        {
        }

        /// <summary>
        ///   Der Konstruktor.
        /// </summary>
        public OptionMatrixSetting(string configName, ConfigurationBaseForm owningForm) : base(configName, owningForm)
        {
            // The order matters: the controls must exist before initializeSettings sets their
            // texts, and the Init methods read the object that initializeSettings caches.
            InitializeComponent();
            initializeSettings();
            InitListView();
            InitExerciseTypeListView();
            InitRangePercent();
            groupBoxExchanges.UseAppStyling = false;
            // Runs last, so it sees the texts already set by initializeSettings and the Init
            // methods.
            Translator.TranslateTextControls(Controls, TranslationPrefix);
        }
        #endregion
        #region Felder
        /// <summary>
        /// Default comma-separated code lists, used by GetString when application settings hold no
        /// value under the matching key.
        /// </summary>
        private const string defaultExchangesEUREX = "DTB,XEQD,OED";
        private const string defaultExchangesOPRA = "XCBO,ARX,XASE,XBOX,XISX,XNDQ,XPHO";
        private const string defaultExerciseType = "AM,EU";

        /// <summary>
        /// Null when SettingsObject.Instance was null during initializeSettings; the Init methods
        /// then fill nothing, and Save writes nothing.
        /// </summary>
        private OptionMatrix optionMatrixSettingsObject = null;

        /*┏━━━━━━━━━━━━━━━━━━┓
          ┃ withDesignerFields ┃
          ┗━━━━━━━━━━━━━━━━━━┛*/
        private Look.Controls.ThemeGroupBox groupBoxExchanges;
        private Infragistics.Win.Misc.UltraLabel labelExchangeText;
        private Infragistics.Win.Misc.UltraLabel ExerciseTypeInfoLable;
        /// <summary>
        /// One list item per code: the item Key is the raw code that ExchangeDisplayOrder saves,
        /// and the item Value is only the displayed text.
        /// </summary>
        private ManualOrderListControl ExchangeList;
        private ManualOrderListControl ExerciseTypeList;
        private Infragistics.Win.Misc.UltraLabel RangePercentLable;
        private UltraNumericEditor RangePercentNumericBox;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Eigenschaften
        #region Settings
        /// <summary>
        /// Keys under which application settings may override the default code lists above.
        /// </summary>
        private string SettingsKeyExchangeNamesEurex
        {
            get { return "OptionMatrix_ExchangeNames_EUREX"; }
        }

        private string SettingsKeyExchangeNamesOpra
        {
            get { return "OptionMatrix_ExchangeNames_OPRA"; }
        }

        private string SettingsKeyExerciseType
        {
            get { return "OptionMatrix_ExerciseType"; }
        }
        #endregion
        #region Texte
        /// <summary>
        /// Prefix passed with an exercise-type code to Translator.Translation to get that type's
        /// display text.
        /// </summary>
        private string ExerciseTypePrefix { get { return "OPTIONMATRIX_EXERCISETYPE."; } }

        /// <summary>
        /// ControlType.OptionMatrix
        /// </summary>
        private string GroupBoxText { get { return Translator.Translation("ControlType.OptionMatrix"); } }

        /// <summary>
        /// SETTINGS.OPTIONMATRIX_EXCHANGE_TEXT
        /// </summary>
        private string ExchangeInfoText { get { return Translator.Translation("SETTINGS.OPTIONMATRIX_EXCHANGE_TEXT"); } }
        
        /// <summary>
        /// SETTINGS.OPTIONMATRIX_EXERCISETYPE_TEXT
        /// </summary>
        private string ExerciseTypeInfoText { get { return Translator.Translation("SETTINGS.OPTIONMATRIX_EXERCISETYPE_TEXT"); } }

        /// <summary>
        /// SETTINGS.OPTIONMATRIX_RANGEPERCENT_TEXT
        /// Optionenfilter
        /// </summary>
        private string RangePercentInfoText { get { return Translator.Translation("SETTINGS.OPTIONMATRIX_RANGEPERCENT_TEXT"); } }
        /// <summary>
        /// OPTIONMATRIX_TABTEXT_
        /// </summary>
        private string TranslationPrefixExchangeKey { get { return "OPTIONMATRIX_TABTEXT_"; } }
        #endregion
        #region SettingsObject
        /// <summary>
        /// Reads and writes through SettingsObject.Instance without a null check, so callers test
        /// Instance first, as initializeSettings does.
        /// </summary>
        protected virtual OptionMatrix MatrixSettingsObject
        {
            get { return SettingsObject.Instance.ApplicationSettings.OptionsMatrix; }
            set { SettingsObject.Instance.ApplicationSettings.OptionsMatrix = value; }
        }
        #endregion
        #region DisplayOrders
        /// <summary>
        /// Joins the item keys in their current list order with commas, so the user's reordering is
        /// what gets saved; for example, items DTB then OED give "DTB,OED", and an empty list gives
        /// an empty string.
        /// </summary>
        private string ExchangeDisplayOrder
        {
            get
            {
                string value = String.Empty;

                System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
                for (int i = 0; i < ExchangeList.ListView.Items.Count; i++)
                {
                    items.Add(ExchangeList.ListView.Items[i].Key);
                }

                value = String.Join(",", items.ToArray());
                return value;
            }
        }
        
        /// <summary>
        /// Same join as ExchangeDisplayOrder, applied to the exercise-type list.
        /// </summary>
        private string ExerciseTypeDisplayOrder
        {
            get
            {
                string value = String.Empty;

                System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
                for (int i = 0; i < ExerciseTypeList.ListView.Items.Count; i++)
                {
                    items.Add(ExerciseTypeList.ListView.Items[i].Key);
                }

                value = String.Join(",", items.ToArray());
                return value;
            }
        }
        #endregion
        #endregion
        #region Public Methoden
        /// <summary>
        /// Sets the label and group box texts from translations, then, when the singleton exists,
        /// runs ReadSettings and caches the section for the Init methods and Save.
        /// </summary>
        protected override void initializeSettings()
        {
            labelExchangeText.Text = ExchangeInfoText;
            this.groupBoxExchanges.Text = GroupBoxText;
            RangePercentLable.Text = RangePercentInfoText;
            ExerciseTypeInfoLable.Text = ExerciseTypeInfoText;

            if (SettingsObject.Instance != null)
            {
                MatrixSettingsObject.ReadSettings();
                optionMatrixSettingsObject = MatrixSettingsObject;
            }
        }
        #endregion
        #region Private Methoden
        /// <summary>
        /// Splits the comma list, trims each code and adds it once, skipping codes already present,
        /// so a code listed under both the EUREX and the OPRA keys appears only once. The value is
        /// the translation of "OPTIONMATRIX_MARKET." plus the code.
        /// </summary>
        private static void SetExchanges(string exchanges, Dictionary<string, string> exchangeDict)
        {
            string[] exchangesSpliced = exchanges.Split(',');
            foreach (string exchange in exchangesSpliced)
            {
                if (!exchangeDict.ContainsKey(exchange.Trim()))
                {
                    string tKey = String.Format("{0}{1}", "OPTIONMATRIX_MARKET.", exchange.Trim());
                    exchangeDict.Add(exchange.Trim(), AppUtils.Translations[tKey]);
                }
            }
        }

        /// <summary>
        /// Splits the comma list and adds each exercise type once, with its text translated under
        /// the exercise-type prefix.
        /// </summary>
        private static void SetExercisyTypes(string exerciseTypes, Dictionary<string, string> exercisyTypeDict)
        {
            string[] exSpliced = exerciseTypes.Split(',');
            foreach (string exType in exSpliced)
            {
                if (!exercisyTypeDict.ContainsKey(exType.Trim()))
                {
                    exercisyTypeDict.Add(exType, Translator.Translation(exType, "OPTIONMATRIX_EXERCISETYPE."));
                }
            }
        }

        /// <summary>
        /// Builds the exchange list. If nothing was stored yet, it uses the configured order.
        /// Otherwise stored codes come first in stored order, but only those still configured.
        /// Configured codes missing from the stored order are appended. For example, stored
        /// "OED,DTB" with configured "DTB,XEQD,OED" yields OED, DTB, XEQD, and a stored code no
        /// longer configured is dropped.
        /// </summary>
        private void InitListView()
        {
            // Clears the sub-item columns so the list shows only its main column.
            ExchangeList.ListView.SubItemColumns.Clear();
            Dictionary<string, string> exchangeDict = new Dictionary<string, string>();

            // Without a cached settings object the list stays empty, but the column header is
            // still set below.
            if (optionMatrixSettingsObject != null)
            {
                String itmExchangeDisplayOrder = optionMatrixSettingsObject.ExchangeDisplayOrder;

                if (String.IsNullOrEmpty(itmExchangeDisplayOrder))
                {
                    //Wenn itmExchangeDisplayOrder noch nie gesetzt wurde, dann wird  die Reihenfolge auf den Default Wert initialisert
                    SetExchanges(AppUtils.ApplicationSettings.GetString(SettingsKeyExchangeNamesEurex, defaultExchangesEUREX), exchangeDict);
                    SetExchanges(AppUtils.ApplicationSettings.GetString(SettingsKeyExchangeNamesOpra, defaultExchangesOPRA), exchangeDict);
                }
                else
                {
                    //Sonst muss wir gucken, ob sich seit dem speichern der itmExchangeDisplayOrder in der app.config etwas geändert 
                    //hat
                    string[] items = itmExchangeDisplayOrder.Split(",".ToCharArray());

                    //1. Schritt: wir erstellen ein Dictionary ini der Reihenfolge, in der es in der app.config steht
                    Dictionary<string, string> configExchangeDict = new Dictionary<string, string>();
                    // Both lists are read in the same order as in the never-saved case, so the
                    // configured order is EUREX codes first, then OPRA codes.
                    SetExchanges(AppUtils.ApplicationSettings.GetString(SettingsKeyExchangeNamesEurex, defaultExchangesEUREX), configExchangeDict);
                    SetExchanges(AppUtils.ApplicationSettings.GetString(SettingsKeyExchangeNamesOpra, defaultExchangesOPRA), configExchangeDict);

                    //2. Schritt: wir erstellen ein Dictionary anhand der itmExchangeDisplayOrder, um diese für später mit der
                    //bestehenden Liste zu pflegen
                    if (items != null)
                    {
                        foreach (string item in items)
                        {
                            //3. Schritt: Prüfen ob der Wert bereit im Dictionary ist
                            if (configExchangeDict.ContainsKey(item))
                            {
                                //Wenn der Key schon im Dict ist? dann fügen wir diesem den Wert aus dem configdict hinzu                       
                                exchangeDict.Add(item, configExchangeDict[item]);
                            }
                        }

                        //4. Schritt: wenn gibt noch Werte in der config gibt, dann hängen wir die an's Ende der neuen List hinzu
                        foreach (KeyValuePair<string, string> kvp in configExchangeDict)
                        {
                            // Appends configured codes that the stored order does not contain yet,
                            // in configured order.
                            if (!exchangeDict.ContainsKey(kvp.Key))
                            {
                                exchangeDict.Add(kvp.Key, kvp.Value);
                            }
                        }
                    }                    
                }


                //jetzt befüllen wir die Liste
                foreach (KeyValuePair<string, string> kvp in exchangeDict)
                {
                    // The raw code is kept as the item key, so Save writes back codes and not
                    // display text.
                    UltraListViewItem tlwItem = ExchangeList.ListView.Items.Add(kvp.Key);
                    // Shows the translated market name followed by the code's translation under
                    // "OPTIONMATRIX_TABTEXT_" in parentheses.
                    tlwItem.Value = kvp.Value + " (" + Translator.Translation(kvp.Key, TranslationPrefixExchangeKey) + ")";
                }                
            }

            // Falls back to a fixed German header when no translation table is loaded.
            ExchangeList.ListView.MainColumn.Text = AppUtils.Translations != null
                ? AppUtils.Translations["Exchanges"]
                : "Börsenplätze";
        }

        /// <summary>
        /// Same merge as InitListView, applied to the exercise types read from a single settings
        /// key, with the defaults "AM,EU".
        /// </summary>
        private void InitExerciseTypeListView()
        {
            ExerciseTypeList.ListView.SubItemColumns.Clear();
            Dictionary<string, string> exerciseTypeDict = new Dictionary<string, string>();

            if (optionMatrixSettingsObject != null)
            {
                String itmexDisplayOrder = optionMatrixSettingsObject.ExerciseTypeDisplayOrder;

                if (String.IsNullOrEmpty(itmexDisplayOrder))
                {
                    //Wenn itmExchangeDisplayOrder noch nie gesetzt wurde, dann wird  die Reihenfolge auf den Default Wert initialisert
                    SetExercisyTypes(AppUtils.ApplicationSettings.GetString(SettingsKeyExerciseType, defaultExerciseType), exerciseTypeDict);
                }
                else
                {
                    //Sonst muss wir gucken, ob sich seit dem speichern der itmExchangeDisplayOrder in der app.config etwas geändert 
                    //hat
                    string[] items = itmexDisplayOrder.Split(',');

                    //1. Schritt: wir erstellen ein Dictionary ini der Reihenfolge, in der es in der app.config steht
                    Dictionary<string, string> configExerciseTypeDict = new Dictionary<string, string>();
                    SetExercisyTypes(AppUtils.ApplicationSettings.GetString(SettingsKeyExerciseType, defaultExerciseType), configExerciseTypeDict);

                    //2. Schritt: wir erstellen ein Dictionary anhand der itmExchangeDisplayOrder, um diese für später mit der
                    //bestehenden Liste zu pflegen
                    if (items != null)
                    {
                        foreach (string item in items)
                        {
                            //3. Schritt: Prüfen ob der Wert bereit im Dictionary ist
                            if (configExerciseTypeDict.ContainsKey(item))
                            {
                                //Wenn der Key schon im Dict ist? dann fügen wir diesem den Wert aus dem configdict hinzu                       
                                exerciseTypeDict.Add(item, configExerciseTypeDict[item]);
                            }
                        }

                        //4. Schritt: wenn gibt noch Werte in der config gibt, dann hängen wir die an's Ende der neuen List hinzu
                        foreach (KeyValuePair<string, string> kvp in configExerciseTypeDict)
                        {
                            if (!exerciseTypeDict.ContainsKey(kvp.Key))
                            {
                                exerciseTypeDict.Add(kvp.Key, kvp.Value);
                            }
                        }
                    }
                }

                //jetzt befüllen wir die Liste
                foreach (KeyValuePair<string, string> kvp in exerciseTypeDict)
                {
                    // The item key is the exercise-type code that ExerciseTypeDisplayOrder saves.
                    UltraListViewItem tlwItem = ExerciseTypeList.ListView.Items.Add(kvp.Key);
                    tlwItem.Value = Translator.Translation(kvp.Key, ExerciseTypePrefix);
                }
            }

			// The header is set even when the list stayed empty because no settings object was
			// cached.
			ExerciseTypeList.ListView.MainColumn.Text = Translator.Translation("SETTINGS.OPTIONMATRIX_ExerciseTypes");
		}

        /// <summary>
        /// Leaves the designer's default of 100 in place when there is no cached settings object.
        /// </summary>
        private void InitRangePercent()
        {
            if (optionMatrixSettingsObject == null)
            {
                return;
            }

            //versuchen Value aus Settings zu holen. 
            try
            {
                // If this assignment throws, the exception is logged at Info level together with
                // the stored value, and the editor is set to 0.
                RangePercentNumericBox.Value = optionMatrixSettingsObject.RangePercent;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(String.Format("{0} : Ungültiger Wert für Prozentuale Abweichung ({1}): {2}", this.GetType().FullName, optionMatrixSettingsObject.RangePercent, ex.ToString()));
                RangePercentNumericBox.Value = 0d;
            }
        }
        #endregion
        #region Überschriebene Methoden
        /// <summary>
        /// Persists all three values together, and only when initializeSettings cached a settings
        /// object.
        /// </summary>
        public override void Save()
        {
            if (optionMatrixSettingsObject != null)
            {
                // Both order strings are rebuilt from the lists' current item order, not from what
                // was loaded.
                optionMatrixSettingsObject.ExchangeDisplayOrder = ExchangeDisplayOrder;
                optionMatrixSettingsObject.ExerciseTypeDisplayOrder = ExerciseTypeDisplayOrder;
                // The editor value is cast to double, the type used by its NumericType setting.
                optionMatrixSettingsObject.RangePercent = (double)this.RangePercentNumericBox.Value;
                optionMatrixSettingsObject.SaveSettings();
            }
        }
        #endregion
        #region WithDesignerCode
        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer container, then lets the base class free the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.groupBoxExchanges = new Look.Controls.ThemeGroupBox();
            this.RangePercentNumericBox = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.RangePercentLable = new Infragistics.Win.Misc.UltraLabel();
            this.ExerciseTypeList = new ManualOrderListControl();
            this.ExchangeList = new ManualOrderListControl();
            this.ExerciseTypeInfoLable = new Infragistics.Win.Misc.UltraLabel();
            this.labelExchangeText = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxExchanges)).BeginInit();
            this.groupBoxExchanges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RangePercentNumericBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxExchanges
            // 
            this.groupBoxExchanges.BodyHeight = 380;
            this.groupBoxExchanges.Border = Ui.Look.Controls.GroupBoxBorder.ThemeBorder_Normal;
            this.groupBoxExchanges.ContentPadding.Bottom = 17;
            this.groupBoxExchanges.ContentPadding.Left = 11;
            this.groupBoxExchanges.ContentPadding.Right = 11;
            this.groupBoxExchanges.ContentPadding.Top = 6;
            this.groupBoxExchanges.Controls.Add(this.RangePercentNumericBox);
            this.groupBoxExchanges.Controls.Add(this.RangePercentLable);
            this.groupBoxExchanges.Controls.Add(this.ExerciseTypeList);
            this.groupBoxExchanges.Controls.Add(this.ExchangeList);
            this.groupBoxExchanges.Controls.Add(this.ExerciseTypeInfoLable);
            this.groupBoxExchanges.Controls.Add(this.labelExchangeText);
            this.groupBoxExchanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxExchanges.Location = new System.Drawing.Point(5, 5);
            this.groupBoxExchanges.Margin = new System.Windows.Forms.Padding(0);
            this.groupBoxExchanges.Name = "groupBoxExchanges";
            this.groupBoxExchanges.Size = new System.Drawing.Size(604, 422);
            this.groupBoxExchanges.TabIndex = 2;
            this.groupBoxExchanges.Text = "Anzeige Börsenplätze in Optionen-Matrix";
            // 
            // RangePercentNumericBox
            // 
            this.RangePercentNumericBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.RangePercentNumericBox.FormatString = "";
            this.RangePercentNumericBox.Location = new System.Drawing.Point(18, 370);
            this.RangePercentNumericBox.Margin = new System.Windows.Forms.Padding(5);
            this.RangePercentNumericBox.MaskInput = "{double:3.2} %";
            this.RangePercentNumericBox.MaxValue = 999D;
            this.RangePercentNumericBox.MinValue = 0D;
            this.RangePercentNumericBox.Name = "RangePercentNumericBox";
            this.RangePercentNumericBox.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.RangePercentNumericBox.ShowInkButton = Infragistics.Win.ShowInkButton.Never;
            this.RangePercentNumericBox.Size = new System.Drawing.Size(69, 21);
            this.RangePercentNumericBox.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.RangePercentNumericBox.SpinIncrement = 1;
            this.RangePercentNumericBox.TabIndex = 8;
            this.RangePercentNumericBox.Value = 100D;
            // 
            // RangePercentLable
            // 
            this.RangePercentLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            appearance2.TextVAlignAsString = "Middle";
            this.RangePercentLable.Appearance = appearance2;
            this.RangePercentLable.Location = new System.Drawing.Point(19, 335);
            this.RangePercentLable.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.RangePercentLable.Name = "RangePercentLable";
            this.RangePercentLable.Size = new System.Drawing.Size(566, 30);
            this.RangePercentLable.TabIndex = 7;
            this.RangePercentLable.Text = "Optionenfilter";
            // 
            // ExerciseTypeList
            // 
            this.ExerciseTypeList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ExerciseTypeList.Location = new System.Drawing.Point(19, 269);
            this.ExerciseTypeList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ExerciseTypeList.Name = "ExerciseTypeList";
            this.ExerciseTypeList.Size = new System.Drawing.Size(566, 61);
            this.ExerciseTypeList.TabIndex = 6;
            // 
            // ExchangeList
            // 
            this.ExchangeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ExchangeList.Location = new System.Drawing.Point(19, 66);
            this.ExchangeList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ExchangeList.Name = "ExchangeList";
            this.ExchangeList.Size = new System.Drawing.Size(566, 168);
            this.ExchangeList.TabIndex = 5;
            // 
            // ExerciseTypeInfoLable
            // 
            this.ExerciseTypeInfoLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            appearance3.TextVAlignAsString = "Middle";
            this.ExerciseTypeInfoLable.Appearance = appearance3;
            this.ExerciseTypeInfoLable.Location = new System.Drawing.Point(18, 239);
            this.ExerciseTypeInfoLable.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ExerciseTypeInfoLable.Name = "ExerciseTypeInfoLable";
            this.ExerciseTypeInfoLable.Size = new System.Drawing.Size(567, 25);
            this.ExerciseTypeInfoLable.TabIndex = 4;
            this.ExerciseTypeInfoLable.Text = "Legen Sie die Reihenfolge fest, in der je nach Verfügbarkeit Ausübungsorte für di" +
    "e Optionen-Matrix angezeigt werden.";
            this.ExerciseTypeInfoLable.UseAppStyling = false;
            // 
            // labelExchangeText
            // 
            this.labelExchangeText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.TextVAlignAsString = "Middle";
            this.labelExchangeText.Appearance = appearance4;
            this.labelExchangeText.Location = new System.Drawing.Point(19, 27);
            this.labelExchangeText.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.labelExchangeText.Name = "labelExchangeText";
            this.labelExchangeText.Size = new System.Drawing.Size(566, 34);
            this.labelExchangeText.TabIndex = 4;
            this.labelExchangeText.Text = "Legen Sie die Reihenfolge fest, in der je nach Verfügbarkeit Börsenplätze für di" +
    "e Optionen-Matrix angezeigt werden.";
            this.labelExchangeText.UseAppStyling = false;
            // 
            // OptionMatrixSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxExchanges);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "OptionMatrixSetting";
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxExchanges)).EndInit();
            this.groupBoxExchanges.ResumeLayout(false);
            this.groupBoxExchanges.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RangePercentNumericBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
