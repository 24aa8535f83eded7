using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Scrolling;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Basisklasse für dieAnzeige der Einstellungen für die About-Seiten.
    /// </summary>
    public class AboutBoxBase : UserControl, IAboutBox, ITranslation, IConfigDialogControl, IThemeMyself
    {
        #region Controls
        /// <summary>
        /// Designer fields stay protected so derived about boxes can reach and rearrange the tabs
        /// and labels.
        /// </summary>
        protected ThemeTabControl utcMain;
        protected UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        protected UltraTabPageControl ultraTabPageControl1;
        protected UltraTabPageControl ultraTabPageControl2;
        protected UltraTabPageControl ultraTabPageControl3;
        protected UltraTabPageControl ultraTabPageControl4;
        protected Panel panel1;
        protected TableLayoutPanel tlpUser;
        protected UltraLabel ulVersion;
        protected UltraLabel ulUser;
        protected UltraLabel ulInstitute;
        protected UltraLabel ulTerminalId;
        protected UltraLabel ulInstituteDesc;
        protected UltraLabel ulTerminalIdDesc;
        protected UltraLabel ulVersionDesc;
        protected UltraLabel ulUserDesc;
        protected ThemeGroupBox gbKis;
        protected ThemeGroupBox gbCopyright;
        protected UltraLabel ulCopyright;
        protected UltraLabel ulCopyrightPicture;
        protected Panel pnlTabControl;
        protected ScrollableUltraPanel scKis;
        protected UltraTree utKis;
        protected PictureBox picLogo;
        protected UltraFormattedLinkLabel ulSources;
        protected UltraTab ultraTab1;
        protected UltraTab ultraTab2;
        protected UltraTab ultraTab3;
        protected UltraTab ultraTab4;
        /// <summary>
        /// Holds components created by the designer; Dispose releases them together with the
        /// control.
        /// </summary>
        private IContainer components = null;
        #endregion

        #region CTor / Dispose
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public AboutBoxBase()
        {
            // Must come first: every step below works on controls created here.
            InitializeComponent();

            // Reset here; only the link click sets it to true.
            ShowPageSources = false;

            // Without translations none of the following runs, so tab captions and labels keep the
            // raw keys set in the designer.
            if (AppUtils.Translations != null)
            {
                TranslateTabCaptions(utcMain);
                utcMain.Style = UltraTabControlStyle.VisioOffice2007;

                // Null from the base property leaves the picture box empty; derived classes supply
                // their own image.
                picLogo.Image = AboutBoxLogo;
                ulVersionDesc.Text = AppUtils.Translations["UI.ABOUT_BOX_APP_VERSION"] + ":";
                ulUserDesc.Text = AppUtils.Translations["UI.ABOUT_BOX_APP_USER"] + ":";
                // The designer text of this label is itself the translation key, so the lookup
                // replaces the key with its text.
                ulInstituteDesc.Text = AppUtils.Translations[ulInstituteDesc.Text];

                // Daten aus dem Master einlesen.
                ReadUserData();
                
                // The year comes from today's date, so the notice always shows the current year;
                // the picture tab's label gets the same text on the next line.
                ulCopyright.Text = string.Format("© {0} galsato GmbH. {1}", DateTime.Today.Year.ToString(), AppUtils.Translations["UI.ABOUT_BOX_Alle Rechte vorbehalten"]);
                ulCopyrightPicture.Text = ulCopyright.Text;
                // Replaces the designer value of the link label with its translated text.
                ulSources.Text = AppUtils.Translations["UI.ABOUT_BOX_AufrufSeite10"];

                // Hintergründe und Schrift
                ApplyAppearance();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gibt die AboutBox-Grafik zurück.
        /// </summary>
        protected virtual Image AboutBoxLogo
        {
            get
            {
                // The base class has no logo; overrides return the image shown on the first tab.
                return null;
            }
        }

        /// <summary>
        /// Setzt oder erfragt den Benutzernamen des aktuellen Benutzers.
        /// </summary>
        protected string User
        {
            get
            {
                return ulUser.Text;
            }
            set
            {
                // A null value is ignored and keeps the current text, while an empty string clears
                // the label; TerminalId and Institute below behave the same way.
                if (value != null)
                {
                    ulUser.Text = value;
                }
            }
        }

        /// <summary>
        /// Setzt oder erfragt die Terminal-ID des aktuellen Benutzers.
        /// </summary>
        protected string TerminalId
        {
            get
            {
                return ulTerminalId.Text;
            }
            set
            {
                if (value != null)
                {
                    ulTerminalId.Text = value;
                }
            }
        }

        /// <summary>
        /// Setzt oder erfragt den Institut-Wert des aktuellen Benutzers.
        /// </summary>
        protected string Institute
        {
            get
            {
                return ulInstitute.Text;
            }
            set
            {
                if (value != null)
                {
                    ulInstitute.Text = value;
                }
            }
        }

        /// <summary>
        /// Setzt oder erfragt die Geno-ID.
        /// </summary>
        protected virtual string GenoId
        {
            // The base class neither stores nor shows this value, so ReadUserData passing it in
            // has no effect unless a subclass overrides the property.
            get
            {
                return null;
            }
            set
            {
                // no implementation
            }
        }

        /// <summary>
        /// Setzt oder erfragt die Kundennummer.
        /// </summary>
        protected virtual string Kundennummer
        {
            // Same as GenoId: the base ignores the value and returns null until a subclass
            // overrides it.
            get
            {
                return null;
            }
            set
            {
                // no implementation
            }
        }

        /// <summary>
        /// Both the link and the Close button end the dialog with OK, so this flag is what tells
        /// the two apart afterwards.
        /// </summary>
        public virtual bool ShowPageSources
        {
            get;
            set;
        }

        #endregion

        #region Private Methods

        #region Appearance
        /// <summary>
        /// Setzt die Controles proundo auf den persönlich angegebenen Hintergrund.
        /// </summary>
        protected virtual void ApplyAppearance()
        {
            // First themes the whole control tree, then gives the logo, the user labels and their
            // table the theme's default background explicitly.
            AppearanceUtil.ApplyAppearance(this, ThemeDialog.ConfigAppearance, true);
            // ulCopyright and ulCopyrightPicture share one Appearance object from
            // InitializeComponent, so setting the color on either affects both.
            Color clr = ThemeDialog.ConfigAppearance.DefaultBackground;
            picLogo.BackColor = clr;
            ulCopyright.Appearance.BackColor = clr;
            ulInstitute.Appearance.BackColor = clr;
            ulInstituteDesc.Appearance.BackColor = clr;
            ulTerminalId.Appearance.BackColor = clr;
            ulTerminalIdDesc.Appearance.BackColor = clr;
            ulUser.Appearance.BackColor = clr;
            ulUserDesc.Appearance.BackColor = clr;
            ulVersion.Appearance.BackColor = clr;
            ulVersionDesc.Appearance.BackColor = clr;
            ulCopyrightPicture.Appearance.BackColor = clr;
            tlpUser.BackColor = clr;
        }
        #endregion
        #region Helper
        /// <summary>
        /// Erstellt einen Tree mit den übergebenen Daten.
        /// </summary>
        /// <param name="treeview"></param>
        /// <param name="data"></param>
        private static bool BindTreeView(UltraTree treeview, Dictionary<string, List<string>> data)
        {
            // BeginUpdate and EndUpdate enclose all additions so the tree redraws once; nodes are
            // appended to any already present.
            treeview.BeginUpdate();
            if (null != data)
            {
                foreach (var rootKey in data.Keys)
                {
                    // Root-Element.
                    var rootNode = treeview.Nodes.Add(rootKey);
                    // Each dictionary key becomes a root node keyed by the raw string but showing
                    // its translation; the list entries become its child nodes.
                    rootNode.Text = AppUtils.Translations[rootKey];

                    // Chidren-Elements
                    var children = data[rootKey];
                    foreach (string childKey in children)
                    {
                        UltraTreeNode node = rootNode.Nodes.Add(childKey);
                    }
                }

                // Expanding runs only when data exists; a null dictionary leaves the tree
                // unchanged and the result then depends on existing nodes.
                treeview.ExpandAll();
            }

            treeview.EndUpdate();
            // True when at least one root exists, even if its child list is empty; a null or empty
            // dictionary on an empty tree gives false.
            return treeview.Nodes.Count > 0;
        }
        /// <summary>
        /// Gibt den Tab zurück, der die angegebene Kontrolle enthält.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="tab"></param>
        /// <returns></returns>
        private bool TryGetTab(Control control, out UltraTab tab)
        {
            // Walks up the parent chain from the control until it meets the tab page that hosts
            // it, then takes that page's tab.
            tab = null;

            // Reaching a control with no parent ends the loop with tab null, so the method returns
            // false.
            while (control != null)
            {
                UltraTabPageControl page = control as UltraTabPageControl;
                if (page != null)
                {
                    tab = page.Tab;
                    break;
                }

                control = control.Parent;
            }

            return tab != null;
        }

        #endregion

        #endregion

        #region Protected Methods

        #region Userdata
        /// <summary>
        /// Liest die Userdaten in die Controls ein.
        /// </summary>
        protected void ReadUserData()
        {
            // Userdaten
            if (!MainUi.Instance.DataCore.GalsatoMasterData.IsEmpty)
            {
                // The name is only set when the surname is valid; a valid first name A and surname
                // B give "A B", otherwise only B.
                if (MainUi.Instance.DataCore.GalsatoMasterData.HasValidUserName)
                {
                    // Starting empty means no leading space is added when the first name is
                    // invalid.
                    string firstName = "";
                    if (MainUi.Instance.DataCore.GalsatoMasterData.HasValidFirstName)
                    {
                        firstName = MainUi.Instance.DataCore.GalsatoMasterData.UserFirstName + " ";
                    }
                    User = firstName + MainUi.Instance.DataCore.GalsatoMasterData.UserName;
                }

                // Empty or null master values are skipped, so the labels keep their designer text,
                // which is empty for these value labels.
                if (!string.IsNullOrEmpty(MainUi.Instance.DataCore.GalsatoMasterData.Institut))
                {
                    Institute = MainUi.Instance.DataCore.GalsatoMasterData.Institut;
                }

                if (!string.IsNullOrEmpty(MainUi.Instance.DataCore.GalsatoMasterData.TerminalUserId))
                {
                    TerminalId = MainUi.Instance.DataCore.GalsatoMasterData.TerminalUserId;
                }

                if (!string.IsNullOrEmpty(MainUi.Instance.DataCore.GalsatoMasterData.CitrixUser))
                {
                    GenoId = MainUi.Instance.DataCore.GalsatoMasterData.CitrixUser;
                }

                if (!string.IsNullOrEmpty(MainUi.Instance.DataCore.GalsatoMasterData.CustomerNumber))
                {
                    Kundennummer = MainUi.Instance.DataCore.GalsatoMasterData.CustomerNumber;
                }
            }

            // Runs even when the master data is empty; if that leaves the services tree without
            // nodes, its tab is removed.
            if (!BindTreeView(utKis, MainUi.Instance.DataCore.GalsatoMasterData.Services))
            {
                UltraTab tab;
                // utKis sits inside the scroll panel and group box, so TryGetTab climbs to the
                // second tab page to find the tab to remove.
                if (TryGetTab(utKis, out tab))
                {
                    if (utcMain.Tabs.Contains(tab))
                    {
                        utcMain.Tabs.Remove(tab);
                    }
                }
            }
        }
        #endregion

        #region Multiuser
        /// <summary>
        /// Blendet die Quellen-Seite aus.
        /// </summary>
        public void RemoveSourceTab()
        {
            // The Contains check makes repeated calls harmless once the tab is gone.
            if (utcMain.Tabs.Contains(ultraTab3))
            {
                utcMain.Tabs.Remove(ultraTab3);
            }
        }
        #endregion

        #endregion

        #region IAboutBox
        /// <summary>
        /// Setzt oder erfragt den Titeltext der Seite.
        /// </summary>
        public string Title
        {
            get
            {
                return Text;
            }
            set
            {
                // Null or empty titles are ignored and the previous text stays; Version below
                // follows the same rule.
                if (!string.IsNullOrEmpty(value))
                {
                    Text = value;
                }
            }
        }

        /// <summary>
        /// Setzt oder erfragt die Versionsnummer.
        /// </summary>
        public string Version
        {
            get
            {
                return ulVersion.Text;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    ulVersion.Text = value;
                }
            }
        }

        /// <summary>
        /// Gibt das Prefix der AboutBox für Übersetzungen zurück.
        /// </summary>
        public string TranslationPrefix
        {
            get
            {
                // Passed together with each tab caption to the translator in TranslateTabCaptions.
                return "ABOUT_BOX_";
            }
        }

        private void TranslateTabCaptions(UltraTabControl ultraTabControl)
        {
            foreach (UltraTab tab in ultraTabControl.Tabs)
            {
                // The caption text doubles as the translation input; tab keys stay as set in the
                // designer.
                tab.Text = Translator.Translation(tab.Text, TranslationPrefix);
            }
        }
        #endregion

        #region IConfigControl
        /// <summary>
        /// Informiert darüber, dass ein Button im Parentfenster geklickt wurde.
        /// </summary>
        public void ButtonClicked(string buttonId)
        {
        }

        /// <summary>
        /// Informiert über den Wert der Checkbox (falls vorhanden) im Parentfenster.
        /// </summary>
        /// <param name="isChecked"></param>
        public void CheckChanged(bool isChecked)
        {
            // Dieser Dialog hat keine Checkbox.
        }

        /// <summary>
        /// Spezialliste der angezeigten Buttons.
        /// </summary>
        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get
            {
                // A new array is built on every read, holding one Close button that returns OK and
                // is the default accept action.
                var btnOk = new CustomButtonDefinition("close", Translator.Translation("UNIVERSAL.Schliessen"), DialogResult.OK, DefaultAction.Accept);

                return new[] { btnOk };
            }
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// "Seite aufrufen" wurde geklickt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ulSources_Click(object sender, EventArgs e)
        {
            // The flag is set before the result so it is already true when the parent form closes.
            ShowPageSources = true;
            this.ParentForm.DialogResult = DialogResult.OK;

        }
        #endregion

        #region IDisposable Member
        /// <summary>
        /// Releases designer components only on explicit disposal, then lets the base class dispose
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.ultraTab1 = new UltraTab();
            this.ultraTab2 = new UltraTab();
            this.ultraTab3 = new UltraTab();
            this.ultraTab4 = new UltraTab();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl1 = new UltraTabPageControl();
            this.panel1 = new Panel();
            this.ulCopyrightPicture = new UltraLabel();
            this.tlpUser = new TableLayoutPanel();
            this.ulUser = new UltraLabel();
            this.ulVersion = new UltraLabel();
            this.ulVersionDesc = new UltraLabel();
            this.ulUserDesc = new UltraLabel();
            this.ulTerminalIdDesc = new UltraLabel();
            this.ulInstituteDesc = new UltraLabel();
            this.ulInstitute = new UltraLabel();
            this.ulTerminalId = new UltraLabel();
            this.picLogo = new PictureBox();
            this.ultraTabPageControl2 = new UltraTabPageControl();
            this.ultraTabPageControl3 = new UltraTabPageControl();
            this.ulSources = new UltraFormattedLinkLabel();
            this.ultraTabPageControl4 = new UltraTabPageControl();
            this.utcMain = new ThemeTabControl();
            this.ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            this.pnlTabControl = new Panel();
            this.gbKis = new ThemeGroupBox();
            this.scKis = new ScrollableUltraPanel();
            this.utKis = new UltraTree();
            this.gbCopyright = new ThemeGroupBox();
            this.ulCopyright = new UltraLabel();
            this.ultraTabPageControl1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tlpUser.SuspendLayout();
            ((ISupportInitialize)(this.picLogo)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            ((ISupportInitialize)(this.utcMain)).BeginInit();
            this.utcMain.SuspendLayout();
            this.pnlTabControl.SuspendLayout();
            ((ISupportInitialize)(this.gbKis)).BeginInit();
            this.gbKis.SuspendLayout();
            this.scKis.ClientArea.SuspendLayout();
            this.scKis.SuspendLayout();
            ((ISupportInitialize)(this.utKis)).BeginInit();
            ((ISupportInitialize)(this.gbCopyright)).BeginInit();
            this.gbCopyright.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.panel1);
            this.ultraTabPageControl1.Location = new Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new Size(413, 306);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.BackgroundImageLayout = ImageLayout.None;
            this.panel1.Controls.Add(this.ulCopyrightPicture);
            this.panel1.Controls.Add(this.tlpUser);
            this.panel1.Controls.Add(this.picLogo);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(413, 306);
            this.panel1.TabIndex = 0;
            // 
            // ulCopyrightPicture
            // 
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.ulCopyrightPicture.Appearance = appearance1;
            this.ulCopyrightPicture.Location = new Point(0, 197);
            this.ulCopyrightPicture.Name = "ulCopyrightPicture";
            this.ulCopyrightPicture.Size = new Size(411, 26);
            this.ulCopyrightPicture.TabIndex = 0;
            // 
            // tlpUser
            // 
            this.tlpUser.ColumnCount = 2;
            this.tlpUser.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.tlpUser.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            this.tlpUser.Controls.Add(this.ulUser, 1, 1);
            this.tlpUser.Controls.Add(this.ulVersion, 1, 0);
            this.tlpUser.Controls.Add(this.ulVersionDesc, 0, 0);
            this.tlpUser.Controls.Add(this.ulUserDesc, 0, 1);
            this.tlpUser.Controls.Add(this.ulTerminalIdDesc, 0, 2);
            this.tlpUser.Controls.Add(this.ulInstituteDesc, 0, 3);
            this.tlpUser.Controls.Add(this.ulInstitute, 1, 3);
            this.tlpUser.Controls.Add(this.ulTerminalId, 1, 2);
            this.tlpUser.Location = new Point(0, 220);
            this.tlpUser.Name = "tlpUser";
            this.tlpUser.RowCount = 4;
            this.tlpUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpUser.Size = new Size(412, 100);
            this.tlpUser.TabIndex = 0;
            // 
            // ulUser
            // 
            this.ulUser.AutoSize = true;
            this.ulUser.Location = new Point(126, 23);
            this.ulUser.Name = "ulUser";
            this.ulUser.Size = new Size(0, 0);
            this.ulUser.TabIndex = 3;
            // 
            // ulVersion
            // 
            appearance2.FontData.BoldAsString = "True";
            this.ulVersion.Appearance = appearance2;
            this.ulVersion.AutoSize = true;
            this.ulVersion.Location = new Point(126, 3);
            this.ulVersion.Name = "ulVersion";
            this.ulVersion.Size = new Size(0, 0);
            this.ulVersion.TabIndex = 2;
            // 
            // ulVersionDesc
            // 
            appearance3.TextHAlignAsString = "Right";
            this.ulVersionDesc.Appearance = appearance3;
            this.ulVersionDesc.Dock = DockStyle.Fill;
            this.ulVersionDesc.Location = new Point(3, 3);
            this.ulVersionDesc.Name = "ulVersionDesc";
            this.ulVersionDesc.Size = new Size(117, 14);
            this.ulVersionDesc.TabIndex = 0;
            this.ulVersionDesc.Text = "Versionsnummer:";
            // 
            // ulUserDesc
            // 
            appearance4.TextHAlignAsString = "Right";
            this.ulUserDesc.Appearance = appearance4;
            this.ulUserDesc.Dock = DockStyle.Fill;
            this.ulUserDesc.Location = new Point(3, 23);
            this.ulUserDesc.Name = "ulUserDesc";
            this.ulUserDesc.Size = new Size(117, 14);
            this.ulUserDesc.TabIndex = 1;
            this.ulUserDesc.Text = "UI.ABOUT_BOX_Benutzername_DP";
            // 
            // ulTerminalIdDesc
            // 
            appearance5.TextHAlignAsString = "Right";
            this.ulTerminalIdDesc.Appearance = appearance5;
            this.ulTerminalIdDesc.Dock = DockStyle.Fill;
            this.ulTerminalIdDesc.Location = new Point(3, 43);
            this.ulTerminalIdDesc.Name = "ulTerminalIdDesc";
            this.ulTerminalIdDesc.Size = new Size(117, 14);
            this.ulTerminalIdDesc.TabIndex = 6;
            this.ulTerminalIdDesc.Text = "Terminal-ID:";
            // 
            // ulInstituteDesc
            // 
            appearance6.TextHAlignAsString = "Right";
            this.ulInstituteDesc.Appearance = appearance6;
            this.ulInstituteDesc.Dock = DockStyle.Fill;
            this.ulInstituteDesc.Location = new Point(3, 63);
            this.ulInstituteDesc.Name = "ulInstituteDesc";
            this.ulInstituteDesc.Size = new Size(117, 34);
            this.ulInstituteDesc.TabIndex = 8;
            this.ulInstituteDesc.Text = "UNIVERSAL.Institut_DP";
            // 
            // ulInstitute
            // 
            this.ulInstitute.AutoSize = true;
            this.ulInstitute.Location = new Point(126, 63);
            this.ulInstitute.Name = "ulInstitute";
            this.ulInstitute.Size = new Size(0, 0);
            this.ulInstitute.TabIndex = 9;
            // 
            // ulTerminalId
            // 
            this.ulTerminalId.AutoSize = true;
            this.ulTerminalId.Location = new Point(126, 43);
            this.ulTerminalId.Name = "ulTerminalId";
            this.ulTerminalId.Size = new Size(0, 0);
            this.ulTerminalId.TabIndex = 7;
            // 
            // picLogo
            // 
            this.picLogo.Dock = DockStyle.Fill;
            this.picLogo.ImageLocation = "";
            this.picLogo.Location = new Point(0, 0);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new Size(413, 306);
            this.picLogo.TabIndex = 1;
            this.picLogo.TabStop = false;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.gbKis);
            this.ultraTabPageControl2.Location = new Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new Size(413, 306);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.ulSources);
            this.ultraTabPageControl3.Location = new Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new Size(413, 306);
            // 
            // ulSources
            // 
            appearance7.Cursor = Cursors.Hand;
            appearance7.TextHAlignAsString = "Center";
            appearance7.TextVAlignAsString = "Middle";
            this.ulSources.Appearance = appearance7;
            this.ulSources.Dock = DockStyle.Fill;
            this.ulSources.Location = new Point(0, 0);
            this.ulSources.Name = "ulSources";
            this.ulSources.Size = new Size(413, 306);
            this.ulSources.TabIndex = 3;
            this.ulSources.TabStop = true;
            this.ulSources.Value = new ParsedFormattedTextValue("UI.ABOUT_BOX_AufrufSeite10");
            this.ulSources.Click += new EventHandler(this.ulSources_Click);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.gbCopyright);
            this.ultraTabPageControl4.Location = new Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new Size(413, 306);
            // 
            // utcMain
            // 
            this.utcMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.utcMain.Controls.Add(this.ultraTabPageControl1);
            this.utcMain.Controls.Add(this.ultraTabPageControl2);
            this.utcMain.Controls.Add(this.ultraTabPageControl3);
            this.utcMain.Controls.Add(this.ultraTabPageControl4);
            this.utcMain.Dock = DockStyle.Fill;
            this.utcMain.Location = new Point(0, 0);
            this.utcMain.Name = "utcMain";
            this.utcMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.utcMain.Size = new Size(417, 332);
            this.utcMain.TabIndex = 0;
            this.ultraTab1.TabPage = this.ultraTabPageControl1;
            this.ultraTab1.Text = "UI.ABOUT_BOX_Anwender";
            this.ultraTab1.Key = "UI.ABOUT_BOX_Anwender";
            this.ultraTab2.TabPage = this.ultraTabPageControl2;
            this.ultraTab2.Text = "UI.ABOUT_BOX_Freischaltung";
            this.ultraTab2.Key = "UI.ABOUT_BOX_Freischaltung";
            this.ultraTab3.TabPage = this.ultraTabPageControl3;
            this.ultraTab3.Text = "UI.ABOUT_BOX_Quellen";
            this.ultraTab3.Key = "UI.ABOUT_BOX_Quellen";
            this.ultraTab4.TabPage = this.ultraTabPageControl4;
            this.ultraTab4.Text = "UI.ABOUT_BOX_Copyright";
            this.ultraTab4.Key = "UI.ABOUT_BOX_Copyright";
            this.utcMain.Tabs.AddRange(new UltraTab[] {
            this.ultraTab1,
            this.ultraTab2,
            this.ultraTab3,
            this.ultraTab4});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new Size(413, 306);
            // 
            // pnlTabControl
            // 
            this.pnlTabControl.Controls.Add(this.utcMain);
            this.pnlTabControl.Dock = DockStyle.Fill;
            this.pnlTabControl.Location = new Point(0, 0);
            this.pnlTabControl.Name = "pnlTabControl";
            this.pnlTabControl.Size = new Size(417, 332);
            this.pnlTabControl.TabIndex = 2;
            // 
            // gbKis
            // 
            appearance8.BackColor = Color.White;
            this.gbKis.Appearance = appearance8;
            this.gbKis.BodyHeight = 306;
            this.gbKis.Border = GroupBoxBorder.Rectangular;
            this.gbKis.BorderStyle = GroupBoxBorderStyle.RectangularSolid;
            this.gbKis.Controls.Add(this.scKis);
            this.gbKis.Dock = DockStyle.Fill;
            this.gbKis.Location = new Point(0, 0);
            this.gbKis.Name = "gbKis";
            this.gbKis.Size = new Size(413, 306);
            this.gbKis.TabIndex = 1;
            // 
            // scKis
            // 
            appearance9.BackColor = Color.White;
            this.scKis.Appearance = appearance9;
            this.scKis.ClientArea.Controls.Add(this.utKis);
            this.scKis.Dock = DockStyle.Fill;
            this.scKis.Location = new Point(0, 0);
            this.scKis.Name = "scKis";
            this.scKis.Size = new Size(413, 306);
            this.scKis.TabIndex = 3;
            // 
            // utKis
            // 
            this.utKis.Dock = DockStyle.Fill;
            this.utKis.Location = new Point(0, 0);
            this.utKis.Name = "utKis";
            this.utKis.Size = new Size(413, 306);
            this.utKis.TabIndex = 0;
            // 
            // gbCopyright
            // 
            appearance10.BackColor = Color.White;
            this.gbCopyright.Appearance = appearance10;
            this.gbCopyright.BodyHeight = 306;
            this.gbCopyright.Border = GroupBoxBorder.Rectangular;
            this.gbCopyright.BorderStyle = GroupBoxBorderStyle.RectangularSolid;
            this.gbCopyright.Controls.Add(this.ulCopyright);
            this.gbCopyright.Dock = DockStyle.Fill;
            this.gbCopyright.Location = new Point(0, 0);
            this.gbCopyright.Name = "gbCopyright";
            this.gbCopyright.Size = new Size(413, 306);
            this.gbCopyright.TabIndex = 2;
            // 
            // ulCopyright
            // 
            this.ulCopyright.Appearance = appearance1;
            this.ulCopyright.Dock = DockStyle.Fill;
            this.ulCopyright.Location = new Point(0, 0);
            this.ulCopyright.Name = "ulCopyright";
            this.ulCopyright.Size = new Size(413, 306);
            this.ulCopyright.TabIndex = 2;
            // 
            // AboutBoxBase
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.pnlTabControl);
            this.Name = "AboutBoxBase";
            this.Size = new Size(417, 332);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tlpUser.ResumeLayout(false);
            this.tlpUser.PerformLayout();
            ((ISupportInitialize)(this.picLogo)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            ((ISupportInitialize)(this.utcMain)).EndInit();
            this.utcMain.ResumeLayout(false);
            this.pnlTabControl.ResumeLayout(false);
            ((ISupportInitialize)(this.gbKis)).EndInit();
            this.gbKis.ResumeLayout(false);
            this.scKis.ClientArea.ResumeLayout(false);
            this.scKis.ResumeLayout(false);
            ((ISupportInitialize)(this.utKis)).EndInit();
            ((ISupportInitialize)(this.gbCopyright)).EndInit();
            this.gbCopyright.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
