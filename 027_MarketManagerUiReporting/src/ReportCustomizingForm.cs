/*
 * Shows a dialog for editing report layout settings: the report header (with a logo and its
 * alignment), the page header and the page footer. All edits go into one ReportCustomizingInfos
 * object held by the form. The three nested customizing controls are copied into that object only
 * when Style is read, while the checkboxes, radio buttons and images write into it as soon as they
 * change. The settings are saved to and loaded from XML files through SerializationHelper, with a
 * per-user file and a program default file. A style must be assigned before InitControl runs,
 * because InitControl reads the held settings object.
 */
using MarketManager.Core;
using MarketManager.Ui.Style;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;

namespace MarketManager.Ui.Reporting
{
    /// <summary>
    /// Modal editor that reports OK or Cancel through DialogResult and exposes its settings through
    /// IStylable.
    /// </summary>
    public class ReportCustomizingForm : Form, IStylable, ITranslation
    {                   
        /// <summary>
        /// Settings object that the event handlers write into. It is null until a non-null style is
        /// assigned through either Style setter.
        /// </summary>
        private ReportCustomizingInfos reportCustomizingInfos;

        #region Serialization Files

        // The Serialization File/Directory
        public static string RelativeDirectory = "Report";
        /// <summary>
        /// Per-user settings path: the user directory, then the RelativeDirectory subfolder, then
        /// ReportSettings.xml. It is recomputed on every access.
        /// </summary>
        public static string SerializationFileName { get { return Path.Combine(Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User, false), RelativeDirectory), "ReportSettings.xml"); } }
        /// <summary>
        /// Program default path: ReportDefaultSettings.xml placed directly in the default
        /// directory, with no RelativeDirectory subfolder.
        /// </summary>
        public static string DefaultSerializationFileName { get { return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.DefaultDir, false), "ReportDefaultSettings.xml"); } }

        #endregion Serialization Files

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportCustomizingForm"/> class.
        /// </summary>
        public ReportCustomizingForm()
        {
            // Builds only the designer layout. The settings are loaded later, through Style and
            // InitControl.
            InitializeComponent();
        }

        /// <summary>
        /// Finishes setup after a style has been assigned: it translates the texts, restores the
        /// logo and alignment, wires the alignment handlers and sets the image file filter.
        /// </summary>
        internal void InitControl()
        {
            // Looks up the title using the designer text "ReportCustomizingForm" together with
            // TranslationPrefix.
            Text = Translator.Translation(Text, TranslationPrefix);
            Icon = MainUi.Instance.ApplicationForm.Icon;
            Translator.TranslateTextControls(Controls, TranslationPrefix);

            // Zeigt das Logo an
            if (reportCustomizingInfos.HeaderReportLogo != null)
            {
                // Keeps whatever image the picture box already has when no logo is stored.
                pictureBox_HeaderReportLogo.Image = reportCustomizingInfos.HeaderReportLogo;
            }

            // Radio buttons in one GroupBox uncheck their siblings when one is set to true, so the
            // last true flag wins. For example, Left=true, Center=true, Right=false ends with only
            // Center checked. All three false unchecks the designer default (Left) and leaves none
            // checked.
            radioButtonReportHeaderAlignLeft.Checked = reportCustomizingInfos.HeaderLogoAlignLeft;
            radioButtonReportHeaderAlignCenter.Checked = reportCustomizingInfos.HeaderLogoAlignCenter;
            radioButtonReportHeaderAlignRight.Checked = reportCustomizingInfos.HeaderLogoAlignRight;

            //Und Ereignis zu radiobuttons hinzufügen
            radioButtonReportHeaderAlignLeft.CheckedChanged += radioButtonReportHeaderLogoAlign_CheckedChanged;
            // The handlers are attached only after the restore above, so restoring the stored
            // values does not write back into the settings. Dispose removes these subscriptions.
            radioButtonReportHeaderAlignCenter.CheckedChanged += radioButtonReportHeaderLogoAlign_CheckedChanged;
            radioButtonReportHeaderAlignRight.CheckedChanged += radioButtonReportHeaderLogoAlign_CheckedChanged;

            // Replaces the designer filter "Bilddateien|*.png". Filter text alternates
            // description|pattern, so the translated text appended after the trailing '|' must
            // itself start with a description/pattern pair.
            OpenFileDialogReportFooterImage.Filter = AppUtils.Translations[@"DateiFormat.alle_image Dateien"] + @" (*.*)|*.bmp;*.jpg;*.jpeg;*.emf;*.exif;*.bmp;*.gif;*.png;*.tiff;*.wmf|" + AppUtils.Translations[@"DateiFormat.image Filter"];
        }

        #endregion .ctor

        #region ITranslation Member

        /// <summary>
        /// Prefix used by Translator for the form title and all control texts.
        /// </summary>
        public string TranslationPrefix { get { return "REPORT_CUSTOMIZINGFORM_"; } }

        #endregion ITranslation Member

        #region Event Handler

        /// <summary>
        /// Uses the same file dialog as the header logo and starts in the user's Images folder. The
        /// button, its label and the picture box start hidden in the designer.
        /// </summary>
        private void BPageFooterImage_Click(object sender, EventArgs e)
        {
            OpenFileDialogReportFooterImage.InitialDirectory = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User, false), "Images");
            if (OpenFileDialogReportFooterImage.ShowDialog() == DialogResult.OK)
            {
                pictureBox1.Image = Image.FromFile(OpenFileDialogReportFooterImage.FileName);
                reportCustomizingInfos.FooterImage = pictureBox1.Image;
            }
        }

        #endregion Event Handler

        #region Load/Save   

        /// <summary>
        /// Serializes this instance to the standard file.
        /// </summary>
        public void Serialize()
        {
            // Same directory that SerializationFileName points into. It is created here because
            // writing the file needs it to exist.
            string directoryPath = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User, false), RelativeDirectory);
            if (!Directory.Exists(directoryPath))
            {
                try
                {
                    Directory.CreateDirectory(directoryPath);
                }
                catch (Exception ex)
                {
                    // A failure is only logged at Info level, and the write below is still
                    // attempted.
                    AppUtils.Logger.Info(ex);
                }
            }
            // Passes the form itself, so the helper works with the form's style rather than a
            // snapshot taken here.
            SerializationHelper.SerializeStyle(this, SerializationFileName);
        }

        /// <summary>
        /// Deserializes the standard file, if it doesn't exists the programm default is taken
        /// </summary>
        public void Deserialize()
        {
            // Falls back to the program default only when no user file exists. A user file that
            // exists but cannot be read is not handled here.
            if (!DeserializeUser())
            {
                DeserializeDefault();
            }
        }

        /// <summary>
        /// Deserializes the user settings.
        /// </summary>
        /// <returns>true if user settings deserialized, false if not found</returns>
        private bool DeserializeUser()
        {
            // Returns false, with nothing loaded, when the user file is missing.
            if (File.Exists(SerializationFileName))
            {
                SerializationHelper.DeserializeStyleFromFile(this, SerializationFileName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deserializes the default settings.
        /// </summary>
        /// <returns>always true</returns>
        private bool DeserializeDefault()
        {
            // Does not check that the file exists, and reports success regardless.
            SerializationHelper.DeserializeStyleFromFile(this, DefaultSerializationFileName);
            return true;
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Handles the Click event of the SaveAsStandard control.
        /// Saves the current setting as standard setting in the standard directory
        /// </summary>
        private void SaveAsStandard_Click(object sender, EventArgs e)
        {
            // Overwrites the per-user file. The program default file is never written by this
            // form.
            Serialize();
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets the caller of ShowDialog tell OK from Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void UserDefault_Click(object sender, EventArgs e)
        {
            // The return value is ignored, so with no user file saved this button leaves the
            // current settings unchanged.
            DeserializeUser();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BDeletePageFooterImage_Click(object sender, EventArgs e)
        {
            pictureBox1.Image = null;
            // Clears the stored footer image through its Base64FooterImage property.
            reportCustomizingInfos.Base64FooterImage = null;
        }

        private void UCEPageNumbers_CheckedChanged(object sender, EventArgs e)
        {
            reportCustomizingInfos.ShowPageNumbersOnPageFooter = UCEPageNumbers.Checked;
        }

        private void UCEDate_CheckedChanged(object sender, EventArgs e)
        {
            reportCustomizingInfos.ShowDateTimeOnPageFooter = UCEDate.Checked;
        }

        /// <summary>
        /// Reloads the program default file over the current settings.
        /// </summary>
        private void GisDefault_Click(object sender, EventArgs e)
        {
            DeserializeDefault();
        }

        /// <summary>
        /// Loaded images replace the preview and the stored logo at the same time, so both stay in
        /// step.
        /// </summary>
        private void btnHeaderReportLogoChoose_Click(object sender, EventArgs e)
        {
            OpenFileDialogReportFooterImage.InitialDirectory = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User, false), "Images");
            if (OpenFileDialogReportFooterImage.ShowDialog() == DialogResult.OK)
            {
                pictureBox_HeaderReportLogo.Image = Image.FromFile(OpenFileDialogReportFooterImage.FileName);
                reportCustomizingInfos.HeaderReportLogo = pictureBox_HeaderReportLogo.Image;
            }
        }

        private void btnHeaderReportLogoDelete_Click(object sender, EventArgs e)
        {
            pictureBox_HeaderReportLogo.Image = null;
            reportCustomizingInfos.HeaderReportLogo = null;
        }

        /// <summary>
        /// Shared by all three alignment buttons. It reads every button, so the three flags always
        /// mirror the whole group. A switch raises CheckedChanged on both the old and the new
        /// button, and the last call leaves the final state.
        /// </summary>
        private void radioButtonReportHeaderLogoAlign_CheckedChanged(object sender, EventArgs e)
        {
            reportCustomizingInfos.HeaderLogoAlignLeft = radioButtonReportHeaderAlignLeft.Checked;
            reportCustomizingInfos.HeaderLogoAlignCenter = radioButtonReportHeaderAlignCenter.Checked;
            reportCustomizingInfos.HeaderLogoAlignRight = radioButtonReportHeaderAlignRight.Checked;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter first pulls the current state of the three nested controls into the settings
        /// object, so callers always get the latest edits. The other values are already current
        /// because the handlers push them when they change.
        /// </summary>
        public IStyle Style
        {
            get
            {
                reportCustomizingInfos.PageFooterInfo = ReportCustomizingControlPageFooter.CustomizingStyle;
                reportCustomizingInfos.PageHeaderInfo = ReportCustomizingControlPageHeader.CustomizingStyle;
                reportCustomizingInfos.ReportHeaderInfo = ReportCustomizingControlReportHeader.CustomizingStyle;
                return reportCustomizingInfos;
            }
            set
            {
                // A null value is ignored, and the previous settings stay in place.
                if (value != null)
                {
                    // The value is expected to be a ReportCustomizingInfos. Any other IStyle
                    // becomes null here, and the next line then dereferences it.
                    reportCustomizingInfos = value as ReportCustomizingInfos;
                    ReportCustomizingControlPageFooter.CustomizingStyle = reportCustomizingInfos.PageFooterInfo;
                    ReportCustomizingControlPageHeader.CustomizingStyle = reportCustomizingInfos.PageHeaderInfo;
                    ReportCustomizingControlReportHeader.CustomizingStyle = reportCustomizingInfos.ReportHeaderInfo;
                    // This public setter restores the footer image preview but not the header logo
                    // preview, which InitControl restores instead.
                    pictureBox1.Image = reportCustomizingInfos.FooterImage;
                    UCEDate.Checked = reportCustomizingInfos.ShowDateTimeOnPageFooter;
                    UCEPageNumbers.Checked = reportCustomizingInfos.ShowPageNumbersOnPageFooter;
                }
            }
        }

        /// <summary>
        /// Used when the form is accessed as IStylable. Its getter matches the public one, while
        /// its setter restores the header logo preview instead of the footer image preview.
        /// </summary>
        IStyle IStylable.Style
        {
            get
            {
                reportCustomizingInfos.PageFooterInfo = ReportCustomizingControlPageFooter.CustomizingStyle;
                reportCustomizingInfos.PageHeaderInfo = ReportCustomizingControlPageHeader.CustomizingStyle;
                reportCustomizingInfos.ReportHeaderInfo = ReportCustomizingControlReportHeader.CustomizingStyle;
                return reportCustomizingInfos;
            }
            set
            {
                if (value != null)
                {
                    reportCustomizingInfos = value as ReportCustomizingInfos;
                    ReportCustomizingControlPageFooter.CustomizingStyle = reportCustomizingInfos.PageFooterInfo;
                    ReportCustomizingControlPageHeader.CustomizingStyle = reportCustomizingInfos.PageHeaderInfo;
                    ReportCustomizingControlReportHeader.CustomizingStyle = reportCustomizingInfos.ReportHeaderInfo;
                    pictureBox_HeaderReportLogo.Image = reportCustomizingInfos.HeaderReportLogo;
                    UCEDate.Checked = reportCustomizingInfos.ShowDateTimeOnPageFooter;
                    UCEPageNumbers.Checked = reportCustomizingInfos.ShowPageNumbersOnPageFooter;
                }
            }
        }

        #endregion Properties

        #region IDisposable Members

        /// <summary>
        /// Detaches the alignment handlers, then disposes the radio buttons and the three
        /// customizing controls whatever the value of disposing is. Each field is set to null so
        /// that a second Dispose call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Eventhandler abmelden
            if (radioButtonReportHeaderAlignLeft != null)
            {
                radioButtonReportHeaderAlignLeft.CheckedChanged -= radioButtonReportHeaderLogoAlign_CheckedChanged;
                radioButtonReportHeaderAlignLeft.Dispose();
                radioButtonReportHeaderAlignLeft = null;
            }
            if (radioButtonReportHeaderAlignCenter != null)
            {
                radioButtonReportHeaderAlignCenter.CheckedChanged -= radioButtonReportHeaderLogoAlign_CheckedChanged;
                radioButtonReportHeaderAlignCenter.Dispose();
                radioButtonReportHeaderAlignCenter = null;
            }
            if (radioButtonReportHeaderAlignRight != null)
            {
                radioButtonReportHeaderAlignRight.CheckedChanged -= radioButtonReportHeaderLogoAlign_CheckedChanged;
                radioButtonReportHeaderAlignRight.Dispose();
                radioButtonReportHeaderAlignRight = null;
            }

            //Die Controls
            if (ReportCustomizingControlReportHeader != null)
            {
                ReportCustomizingControlReportHeader.Dispose();
                ReportCustomizingControlReportHeader = null;
            }
            if (ReportCustomizingControlPageHeader != null)
            {
                ReportCustomizingControlPageHeader.Dispose();
                ReportCustomizingControlPageHeader = null;
            }
            if (ReportCustomizingControlPageFooter != null)
            {
                ReportCustomizingControlPageFooter.Dispose();
                ReportCustomizingControlPageFooter = null;
            }

            // Designer components are released only on explicit disposal, as the designer pattern
            // requires.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Vom Designer generiert

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer fields below make up three tabs (report header, page header, page footer)
        /// and a bottom bar holding the Ok, save, user default, default and Cancel buttons.
        /// </summary>
        private MarketManager.Ui.Look.Controls.ThemeTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.Misc.UltraButton Ok;
        private Infragistics.Win.Misc.UltraButton Cancel;
        private Infragistics.Win.Misc.UltraButton SaveAsStandard;
        private Infragistics.Win.Misc.UltraButton Default;
        private Infragistics.Win.Misc.UltraButton UserDefault;
        private ReportCustomizingControl ReportCustomizingControlReportHeader;
        private ReportCustomizingControl ReportCustomizingControlPageHeader;
        private ReportCustomizingControl ReportCustomizingControlPageFooter;
        private OpenFileDialog OpenFileDialogReportFooterImage;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraButton BPageFooterImage;
        private PictureBox pictureBox1;
        private Infragistics.Win.Misc.UltraButton BDeletePageFooterImage;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor UCEDate;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor UCEPageNumbers;
        private Infragistics.Win.Misc.UltraButton btnHeaderReportLogoDelete;
        private PictureBox pictureBox_HeaderReportLogo;
        private Infragistics.Win.Misc.UltraButton btnHeaderReportLogoChoose;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private GroupBox groupBoxReportHeaderLogoAlign;
        private RadioButton radioButtonReportHeaderAlignRight;
        private RadioButton radioButtonReportHeaderAlignCenter;
        private RadioButton radioButtonReportHeaderAlignLeft;

        /// <summary>
        /// Designer layout. It makes Left the default alignment and hides the footer image label,
        /// button, preview and delete button.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupBoxReportHeaderLogoAlign = new System.Windows.Forms.GroupBox();
            this.radioButtonReportHeaderAlignRight = new System.Windows.Forms.RadioButton();
            this.radioButtonReportHeaderAlignCenter = new System.Windows.Forms.RadioButton();
            this.radioButtonReportHeaderAlignLeft = new System.Windows.Forms.RadioButton();
            this.btnHeaderReportLogoDelete = new Infragistics.Win.Misc.UltraButton();
            this.pictureBox_HeaderReportLogo = new System.Windows.Forms.PictureBox();
            this.btnHeaderReportLogoChoose = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.UCEDate = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.UCEPageNumbers = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.BDeletePageFooterImage = new Infragistics.Win.Misc.UltraButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.BPageFooterImage = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabControl1 = new MarketManager.Ui.Look.Controls.ThemeTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.Cancel = new Infragistics.Win.Misc.UltraButton();
            this.SaveAsStandard = new Infragistics.Win.Misc.UltraButton();
            this.Default = new Infragistics.Win.Misc.UltraButton();
            this.UserDefault = new Infragistics.Win.Misc.UltraButton();
            this.Ok = new Infragistics.Win.Misc.UltraButton();
            this.OpenFileDialogReportFooterImage = new System.Windows.Forms.OpenFileDialog();
            this.ReportCustomizingControlReportHeader = new MarketManager.Ui.Reporting.ReportCustomizingControl();
            this.ReportCustomizingControlPageHeader = new MarketManager.Ui.Reporting.ReportCustomizingControl();
            this.ReportCustomizingControlPageFooter = new MarketManager.Ui.Reporting.ReportCustomizingControl();
            this.ultraTabPageControl1.SuspendLayout();
            this.groupBoxReportHeaderLogoAlign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_HeaderReportLogo)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.groupBoxReportHeaderLogoAlign);
            this.ultraTabPageControl1.Controls.Add(this.btnHeaderReportLogoDelete);
            this.ultraTabPageControl1.Controls.Add(this.pictureBox_HeaderReportLogo);
            this.ultraTabPageControl1.Controls.Add(this.btnHeaderReportLogoChoose);
            this.ultraTabPageControl1.Controls.Add(this.ultraLabel2);
            this.ultraTabPageControl1.Controls.Add(this.ReportCustomizingControlReportHeader);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(771, 506);
            // 
            // groupBoxReportHeaderLogoAlign
            // 
            this.groupBoxReportHeaderLogoAlign.Controls.Add(this.radioButtonReportHeaderAlignRight);
            this.groupBoxReportHeaderLogoAlign.Controls.Add(this.radioButtonReportHeaderAlignCenter);
            this.groupBoxReportHeaderLogoAlign.Controls.Add(this.radioButtonReportHeaderAlignLeft);
            this.groupBoxReportHeaderLogoAlign.Location = new System.Drawing.Point(318, 418);
            this.groupBoxReportHeaderLogoAlign.Name = "groupBoxReportHeaderLogoAlign";
            this.groupBoxReportHeaderLogoAlign.Size = new System.Drawing.Size(243, 85);
            this.groupBoxReportHeaderLogoAlign.TabIndex = 13;
            this.groupBoxReportHeaderLogoAlign.TabStop = false;
            this.groupBoxReportHeaderLogoAlign.Text = "Ausrichtung";
            // 
            // radioButtonReportHeaderAlignRight
            // 
            this.radioButtonReportHeaderAlignRight.AutoSize = true;
            this.radioButtonReportHeaderAlignRight.Location = new System.Drawing.Point(149, 26);
            this.radioButtonReportHeaderAlignRight.Name = "radioButtonReportHeaderAlignRight";
            this.radioButtonReportHeaderAlignRight.Size = new System.Drawing.Size(58, 17);
            this.radioButtonReportHeaderAlignRight.TabIndex = 2;
            this.radioButtonReportHeaderAlignRight.Text = "Rechts";
            this.radioButtonReportHeaderAlignRight.UseVisualStyleBackColor = true;
            // 
            // radioButtonReportHeaderAlignCenter
            // 
            this.radioButtonReportHeaderAlignCenter.AutoSize = true;
            this.radioButtonReportHeaderAlignCenter.Location = new System.Drawing.Point(79, 26);
            this.radioButtonReportHeaderAlignCenter.Name = "radioButtonReportHeaderAlignCenter";
            this.radioButtonReportHeaderAlignCenter.Size = new System.Drawing.Size(67, 17);
            this.radioButtonReportHeaderAlignCenter.TabIndex = 1;
            this.radioButtonReportHeaderAlignCenter.Text = "Zentriert";
            this.radioButtonReportHeaderAlignCenter.UseVisualStyleBackColor = true;
            // 
            // radioButtonReportHeaderAlignLeft
            // 
            this.radioButtonReportHeaderAlignLeft.AutoSize = true;
            this.radioButtonReportHeaderAlignLeft.Checked = true;
            this.radioButtonReportHeaderAlignLeft.Location = new System.Drawing.Point(9, 26);
            this.radioButtonReportHeaderAlignLeft.Name = "radioButtonReportHeaderAlignLeft";
            this.radioButtonReportHeaderAlignLeft.Size = new System.Drawing.Size(48, 17);
            this.radioButtonReportHeaderAlignLeft.TabIndex = 0;
            this.radioButtonReportHeaderAlignLeft.TabStop = true;
            this.radioButtonReportHeaderAlignLeft.Text = "Links";
            this.radioButtonReportHeaderAlignLeft.UseVisualStyleBackColor = true;
            // 
            // btnHeaderReportLogoDelete
            // 
            this.btnHeaderReportLogoDelete.Location = new System.Drawing.Point(317, 388);
            this.btnHeaderReportLogoDelete.Name = "btnHeaderReportLogoDelete";
            this.btnHeaderReportLogoDelete.Size = new System.Drawing.Size(106, 23);
            this.btnHeaderReportLogoDelete.TabIndex = 12;
            this.btnHeaderReportLogoDelete.Text = "REPORTING_USER_LOGO_REMOVE";
            this.btnHeaderReportLogoDelete.Click += new System.EventHandler(this.btnHeaderReportLogoDelete_Click);
            // 
            // pictureBox_HeaderReportLogo
            // 
            this.pictureBox_HeaderReportLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox_HeaderReportLogo.Location = new System.Drawing.Point(143, 359);
            this.pictureBox_HeaderReportLogo.Name = "pictureBox_HeaderReportLogo";
            this.pictureBox_HeaderReportLogo.Size = new System.Drawing.Size(168, 144);
            this.pictureBox_HeaderReportLogo.TabIndex = 11;
            this.pictureBox_HeaderReportLogo.TabStop = false;
            // 
            // btnHeaderReportLogoChoose
            // 
            this.btnHeaderReportLogoChoose.Location = new System.Drawing.Point(317, 359);
            this.btnHeaderReportLogoChoose.Name = "btnHeaderReportLogoChoose";
            this.btnHeaderReportLogoChoose.Size = new System.Drawing.Size(106, 23);
            this.btnHeaderReportLogoChoose.TabIndex = 10;
            this.btnHeaderReportLogoChoose.Text = "REPORTING_USER_LOGO_SELECT";
            this.btnHeaderReportLogoChoose.Click += new System.EventHandler(this.btnHeaderReportLogoChoose_Click);
            // 
            // ultraLabel2
            // 
            appearance7.TextVAlignAsString = "Middle";
            this.ultraLabel2.Appearance = appearance7;
            this.ultraLabel2.Location = new System.Drawing.Point(11, 359);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel2.TabIndex = 9;
            this.ultraLabel2.Text = "REPORTING_USER_LOGO";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ReportCustomizingControlPageHeader);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(771, 506);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.UCEDate);
            this.ultraTabPageControl3.Controls.Add(this.UCEPageNumbers);
            this.ultraTabPageControl3.Controls.Add(this.BDeletePageFooterImage);
            this.ultraTabPageControl3.Controls.Add(this.pictureBox1);
            this.ultraTabPageControl3.Controls.Add(this.BPageFooterImage);
            this.ultraTabPageControl3.Controls.Add(this.ultraLabel1);
            this.ultraTabPageControl3.Controls.Add(this.ReportCustomizingControlPageFooter);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(771, 506);
            // 
            // UCEDate
            // 
            this.UCEDate.Location = new System.Drawing.Point(11, 473);
            this.UCEDate.Name = "UCEDate";
            this.UCEDate.Size = new System.Drawing.Size(238, 20);
            this.UCEDate.TabIndex = 6;
            this.UCEDate.Text = "Datum anzeigen";
            this.UCEDate.CheckedChanged += new System.EventHandler(this.UCEDate_CheckedChanged);
            // 
            // UCEPageNumbers
            // 
            this.UCEPageNumbers.Location = new System.Drawing.Point(11, 447);
            this.UCEPageNumbers.Name = "UCEPageNumbers";
            this.UCEPageNumbers.Size = new System.Drawing.Size(238, 20);
            this.UCEPageNumbers.TabIndex = 5;
            this.UCEPageNumbers.Text = "Seitennummern anzeigen";
            this.UCEPageNumbers.CheckedChanged += new System.EventHandler(this.UCEPageNumbers_CheckedChanged);
            // 
            // BDeletePageFooterImage
            // 
            this.BDeletePageFooterImage.Location = new System.Drawing.Point(143, 406);
            this.BDeletePageFooterImage.Name = "BDeletePageFooterImage";
            this.BDeletePageFooterImage.Size = new System.Drawing.Size(106, 23);
            this.BDeletePageFooterImage.TabIndex = 4;
            this.BDeletePageFooterImage.Text = "entfernen";
            this.BDeletePageFooterImage.Visible = false;
            this.BDeletePageFooterImage.Click += new System.EventHandler(this.BDeletePageFooterImage_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(267, 377);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(343, 52);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // BPageFooterImage
            // 
            this.BPageFooterImage.Location = new System.Drawing.Point(143, 377);
            this.BPageFooterImage.Name = "BPageFooterImage";
            this.BPageFooterImage.Size = new System.Drawing.Size(106, 23);
            this.BPageFooterImage.TabIndex = 2;
            this.BPageFooterImage.Text = "auswählen";
            this.BPageFooterImage.Visible = false;
            this.BPageFooterImage.Click += new System.EventHandler(this.BPageFooterImage_Click);
            // 
            // ultraLabel1
            // 
            appearance8.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance8;
            this.ultraLabel1.Location = new System.Drawing.Point(10, 377);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel1.TabIndex = 1;
            this.ultraLabel1.Text = "Bild";
            this.ultraLabel1.Visible = false;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(775, 532);
            this.ultraTabControl1.TabIndex = 0;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "KopfzeileReport";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "KopfzeileSeiten";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "FußzeileSeiten";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(771, 506);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = (Infragistics.Win.Misc.GroupBoxBorderStyle)4;
            this.ultraGroupBox1.Controls.Add(this.Cancel);
            this.ultraGroupBox1.Controls.Add(this.SaveAsStandard);
            this.ultraGroupBox1.Controls.Add(this.Default);
            this.ultraGroupBox1.Controls.Add(this.UserDefault);
            this.ultraGroupBox1.Controls.Add(this.Ok);
            this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox1.HeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.ultraGroupBox1.Location = new System.Drawing.Point(0, 532);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(775, 57);
            this.ultraGroupBox1.TabIndex = 1;
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(630, 18);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(141, 23);
            this.Cancel.TabIndex = 4;
            this.Cancel.Text = "UNIVERSAL.Abbrechen";
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // SaveAsStandard
            // 
            this.SaveAsStandard.Location = new System.Drawing.Point(189, 18);
            this.SaveAsStandard.Name = "SaveAsStandard";
            this.SaveAsStandard.Size = new System.Drawing.Size(141, 23);
            this.SaveAsStandard.TabIndex = 1;
            this.SaveAsStandard.Text = "Als Standard speichern";
            this.SaveAsStandard.Click += new System.EventHandler(this.SaveAsStandard_Click);
            // 
            // Default
            // 
            this.Default.Location = new System.Drawing.Point(483, 18);
            this.Default.Name = "Default";
            this.Default.Size = new System.Drawing.Size(141, 23);
            this.Default.TabIndex = 3;
            this.Default.Text = "Vorgabe";
            this.Default.Click += new System.EventHandler(this.GisDefault_Click);
            // 
            // UserDefault
            // 
            this.UserDefault.Location = new System.Drawing.Point(336, 18);
            this.UserDefault.Name = "UserDefault";
            this.UserDefault.Size = new System.Drawing.Size(141, 23);
            this.UserDefault.TabIndex = 2;
            this.UserDefault.Text = "Benutzervorgabe";
            this.UserDefault.Click += new System.EventHandler(this.UserDefault_Click);
            // 
            // Ok
            // 
            this.Ok.Location = new System.Drawing.Point(59, 18);
            this.Ok.Name = "Ok";
            this.Ok.Size = new System.Drawing.Size(124, 23);
            this.Ok.TabIndex = 0;
            this.Ok.Text = "Ok";
            this.Ok.Click += new System.EventHandler(this.Ok_Click);
            // 
            // OpenFileDialogReportFooterImage
            // 
            this.OpenFileDialogReportFooterImage.DefaultExt = "*.png";
            this.OpenFileDialogReportFooterImage.Filter = "Bilddateien|*.png";
            this.OpenFileDialogReportFooterImage.ReadOnlyChecked = true;
            // 
            // ReportCustomizingControlReportHeader
            // 
            this.ReportCustomizingControlReportHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ReportCustomizingControlReportHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ReportCustomizingControlReportHeader.Location = new System.Drawing.Point(0, 0);
            this.ReportCustomizingControlReportHeader.Name = "ReportCustomizingControlReportHeader";
            this.ReportCustomizingControlReportHeader.Size = new System.Drawing.Size(771, 355);
            this.ReportCustomizingControlReportHeader.TabIndex = 0;
            // 
            // ReportCustomizingControlPageHeader
            // 
            this.ReportCustomizingControlPageHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ReportCustomizingControlPageHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ReportCustomizingControlPageHeader.Location = new System.Drawing.Point(0, 0);
            this.ReportCustomizingControlPageHeader.Name = "ReportCustomizingControlPageHeader";
            this.ReportCustomizingControlPageHeader.Size = new System.Drawing.Size(771, 506);
            this.ReportCustomizingControlPageHeader.TabIndex = 0;
            // 
            // ReportCustomizingControlPageFooter
            // 
            this.ReportCustomizingControlPageFooter.Dock = System.Windows.Forms.DockStyle.Top;
            this.ReportCustomizingControlPageFooter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ReportCustomizingControlPageFooter.Location = new System.Drawing.Point(0, 0);
            this.ReportCustomizingControlPageFooter.Name = "ReportCustomizingControlPageFooter";
            this.ReportCustomizingControlPageFooter.Size = new System.Drawing.Size(771, 371);
            this.ReportCustomizingControlPageFooter.TabIndex = 0;
            // 
            // ReportCustomizingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(775, 589);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.ultraTabControl1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ReportCustomizingForm";
            this.Text = "ReportCustomizingForm";
            this.ultraTabPageControl1.ResumeLayout(false);
            this.groupBoxReportHeaderLogoAlign.ResumeLayout(false);
            this.groupBoxReportHeaderLogoAlign.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_HeaderReportLogo)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
