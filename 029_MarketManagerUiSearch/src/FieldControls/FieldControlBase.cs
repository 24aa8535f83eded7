using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Ui;
using System.Windows.Forms;
using MarketManager.Ui.Search.Interface;
using MarketManager.Ui.Search.Wrapper;
using Infragistics.Win.UltraWinEditors;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.Misc;
using Infragistics.Win;
using MarketManager.Core;
using Infragistics.Win.UltraWinToolbars;
using System.Collections.ObjectModel;

namespace MarketManager.Ui.Search.FieldControls {
    /// <summary>
    /// Komponente/Basis für alle Komponenten in der Suchmaske
    /// </summary>
    [Serializable]
    internal class FieldControlBase : UserControl, ISupportTerm {
        #region Fields
        public const string UnknownXmlInterfaceField = "unbekannt";

        public event EventHandler UserInputChanged;

        /// <summary>
        /// ErrorProvider für die Gültigkeitsprüfung der Felder
        /// </summary>
        ErrorProvider errorProvider = null;
        /// <summary>
        /// Wird ur Feldersetzung von Rts benötigt
        /// </summary>
        public GetTermsCustomCallBackDelegate GetTermsCustomCallbackFunction = null;
        /// <summary>
        /// Wird ur Feldersetzung von Rts benötigt
        /// </summary>
        public SetTermsCustomCallBackDelegate SetTermsCustomCallbackFunction = null;
        /// <summary>
        /// hält Felder, die in der Suche enthalten sind
        /// </summary>
        List<string> supportedFields = null;
        /// <summary>
        /// Verknüpfte Suchbedingungen für diese Komponente
        /// </summary>
        protected LinkedTermsCollection linkedtermsCollection = null;
        /// <summary>
        /// Controltyp wird in der Suche ignoriert und nicht an den Server geschickt,
        /// wird z.B. von dem bevorzugten Typ benötigt
        /// </summary>
        bool ignoreTerms = false;

        /// <summary>
        /// Benutzereinstellungen, bzw. Komponentenzustand aus dem letzten Sitzungsdurchlauf wurden wiederhergestellt
        /// </summary>
        bool userSettingsRestored = false;
        /// <summary>
        /// Flag ob Mehrfachfeldanzeige mit Index existiert
        /// </summary>
        bool supportUniqueID = false;
        bool disableErrorProvider = false;
        int index = -1;
        protected bool hasValidTerm = false;
        protected int suspendUpdateCounter = 0;

        private bool _isValid = true;

        /// <summary>
        /// logisches Control, welches den ToolStrip darstellt. Kann im ToolStrip unsichtbar angeordnet sein.
        /// Wird von der übergeordneten ToolStripControlHost in der der Searchparameter eingebettet ist, ggf.
        /// bei Focusanforderung fokussiert.
        /// </summary>
        public Control ToolStripFocusControl { get; set; }

        protected bool isApplyingChanges = false;
        #endregion

        #region Constructors
        /// <summary>
        /// The ErrorProvider is created here and does not blink. The getter recreates it if it is
        /// set to null.
        /// </summary>
        public FieldControlBase() {
            InitializeComponent();
            // vorinitalisieren 
            errorProvider = new ErrorProvider();
            // von blinken auf nie blinken umstellen
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            linkedtermsCollection = new LinkedTermsCollection();
            supportedFields = new List<string>();
            // vorinitalisieren  
            GetTermsCustomCallbackFunction = null;
            SetTermsCustomCallbackFunction = null;
            userSettingsRestored = false;
            // handler für den CheckBox zuweisen
            checkBox.CheckedChanged += new System.EventHandler(checkBox_CheckedChanged);
        }
        #endregion

        #region Event Handling
        protected virtual void checkBox_CheckedChanged(object sender, EventArgs e) {
            ProcessValidation();
        }
        #endregion

        #region Disposal
        protected override void Dispose(bool disposing) {
            // ggf vorhandene CallBacks entsorgen
            if (GetTermsCustomCallbackFunction != null) {
                GetTermsCustomCallbackFunction = null;
            }
            // Detached so the parent parameter no longer calls into a disposed control.
            if (parentParameter != null) {
                parentParameter.ValueChanged -= parentParameter_ValueChanged;
            }
            SetTermsCustomCallbackFunction = null;
            checkBox.Dispose();
            // reguläre Implementierung
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Felder, die von diesem Control unterstützt werden
        /// </summary>
        [Category("Raldator"), Description("Felder aus dem Xml-Interface, welche vom diesem Control unterstützt werden")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> SupportedFields {
            get { return supportedFields; }
        }
        /// <summary>
        /// Controltyp wird in der Suche ignoriert und nicht an den Server geschickt,
        /// wird z.B. von dem bevorzugten Typ benötigt
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Legt einen Wert fest, welcher besagt ob die Terms des Controls vom QueryExtractor ignoriert werden sollen oder nicht")]
        public bool IgnoreTerms {
            get { return ignoreTerms; }
            set { ignoreTerms = value; }
        }

        /// <summary>
        /// Standardbeschriftung für das CheckBox
        /// </summary>
        [Category("Raldator"), Description("Der Text der als überschrift von dem CheckBox angezeigt wird")]
        [XmlIgnore]
        public string CheckBoxText {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }
        /// <summary>
        /// Position für das CheckBox
        /// </summary>
        [Category("Raldator")]
        [XmlIgnore]
        public System.Drawing.Point CheckBoxLocation {
            get { return checkBox.Location; }
            set { checkBox.Location = value; }
        }
        /// <summary>
        /// Gibt oder legt einen Wert fest, welcher besagt ob die Benutzereinstellungen des Controls
        /// beim Initialisierungsvorgang erfolgreich wiederhergestellt wurden
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Gibt oder legt einen Wert fest, welcher besagt ob die Benutzereinstellungen des Controls beim Initialisierungsvorgang erfolgreich wiederhergestellt wurden")]
        public bool UserSettingsRestored {
            get { return userSettingsRestored; }
            set { userSettingsRestored = value; }
        }
        /// <summary>
        /// Größe für das CheckBox
        /// </summary>
        [Category("Raldator"), XmlIgnore]
        public System.Drawing.Size CheckBoxSize {
            get { return checkBox.Size; }
            set { checkBox.Size = value; }
        }
        /// <summary>
        /// Mehrfachfeld mit Index - soll eindeutige Identifikation ermöglichen
        /// </summary>
        [Browsable(false), XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShouldSupportUniqueID {
            get { return supportUniqueID; }
            set { supportUniqueID = value; }
        }
        /// <summary>
        /// Identalfizier fuer Controls, welche einen identischen XmlInterfaceField-Wert haben.
        /// Kann per Hand oder programmatisch gesetzt werden.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Dieser Wert ist wichtig für die eindeutige Identifikation auf der Maske von Controls, welche identische Xml-Interface Felder unterstützen.")]
        public int Index {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// Flag ob ErrorProvider deaktiviert ist
        /// </summary>
        [Browsable(false), XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableErrorProvider {
            get { return disableErrorProvider; }
            set { disableErrorProvider = value; }
        }
        /// <summary>
        /// ErrorProvider für die Gültigkeitsprüfung der Felder
        /// </summary>
        public ErrorProvider ErrorProvider {
            get {
                // Error Provider muss einmal initialisiert werden
                if (errorProvider == null) {
                    errorProvider = new ErrorProvider();
                    // von blinken auf nie blinken umstellen
                    errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                }
                return errorProvider;
            }
            set {
                errorProvider = value;
            }
        }
        /// <summary>
        /// Flag ob Controlwert valide ist
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsValid {
            get { return _isValid; }
            set {
                // Every assignment raises UserInputChanged, even when the value is unchanged.
                _isValid = value;
                OnUserInputChanged();
            }
        }
        /// <summary>
        /// Suchausdruck für den Versand zum Server
        /// </summary>
        public virtual System.Collections.ObjectModel.ReadOnlyCollection<LinkedTerms> Terms {
            get {
                try {
                    // A custom callback replaces the checkbox logic completely.
                    if (GetTermsCustomCallbackFunction != null) {
                        return GetTermsCustomCallbackFunction(this);
                    }
                    // The collection is reused and cleared on each read. The result reflects only
                    // the current state.
                    linkedtermsCollection.Clear();
                    // A checkbox term is sent only when the box is checked and the control is
                    // enabled. Otherwise the collection is empty.
                    if (this.checkBox.Checked && this.Enabled) {
                        if (this.SupportedFields.Count > 0) {
                            // Only the first supported field is used, as "field eq True". With no
                            // supported fields the result is empty.
                            var term = new Term(SupportedFields[0], MarketManager.Data.Search.Operator.eq, bool.TrueString);
                            LinkedTerms newLinkedTerm = new LinkedTerms();
                            newLinkedTerm.Add(term);
                            if (!string.IsNullOrEmpty(term.Value)) { 
                                linkedtermsCollection.Add(newLinkedTerm);
                            }
                        }
                    }
                    return linkedtermsCollection.AsReadOnly();
                } catch (Exception ex) {
                    AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite);
                    linkedtermsCollection.Clear();
                    return linkedtermsCollection.AsReadOnly();
                }
            }
        }
        /// <summary>
        /// Suchausdruck für Befehle, die von dieser Komponente verarbeitet werden
        /// </summary>

        internal bool CanProcessTerms(LinkedTerms terms) {
            bool result = false;
            // An empty term list, or a null head, is never accepted.
            if (terms.MoveFirst()) {
                if (terms.Head != null) {
                    result = SupportedFields.Contains(terms.Head.Field);
                    if (ShouldSupportUniqueID) {
                        // A non-negative Index on the terms is matched against this control's
                        // Index. Otherwise the terms' ID must equal the control's Name. This tells
                        // apart controls that share a field.
                        if (terms.Index >= 0) {
                            result &= terms.Index.Equals(Index);
                        }
                        else {
                            result &= terms.ID.Equals(this.Name);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Term an die Komponente übergeben
        /// </summary>
        /// <param name="terms"></param>
        internal virtual void SetTerms(LinkedTerms terms) {
            // A custom callback takes precedence over the field check and receives every term,
            // matching or not.
            if (SetTermsCustomCallbackFunction != null) {
                SetTermsCustomCallbackFunction(this, terms);
            }
            else if (CanProcessTerms(terms)) {
                this.checkBox.Checked = terms.Checked;
            }
        }
        /// <summary>
        /// Controlwerte zurücksetzen
        /// </summary>
        public virtual void Reset() {
            // Rts controls keep their checkbox state on reset.
            if (!IsRtsControl) {
                this.checkBox.Checked = false;
            }
        }

        protected bool IsRtsControl {
            get { return this is IRtsSupportTerm; }
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }
        protected void OnUserInputChanged() {
            if (UserInputChanged != null) {
                UserInputChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Validation
        protected override void OnValidating(CancelEventArgs e) {
            base.OnValidating(e);
            // Runs after the base, so Validating handlers have already seen the event when
            // validity is refreshed.
            ProcessValidation();
        }
        /// <summary>
        /// Input validieren. Funktion ist von den Child-Controls zu überschreiben.
        /// </summary>
        protected virtual void ProcessValidation() {
            // The base control is always valid. Subclasses override this to validate their own
            // input.
            _isValid = true;
            OnUserInputChanged();
        }
        public virtual bool HasValidTerm {
            get { return hasValidTerm; }
        }
        #endregion

        #region Eigenschaft ParentParameter (Kindcontrol soll auf Änderungen in ParentParameter horchen)
        /// <summary>
        /// Übergeordneter Suchparameter
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual SearchParameterBase ParentParameter {
            get { return parentParameter; }
            set {
                // setzen
                parentParameter = value;
                // Ereignissbehandlung einrichten
                parentParameter.ValueChanged += parentParameter_ValueChanged;
            }
        }
        /// <summary>
        /// Übergeordneter Suchparameter
        /// </summary>
        protected SearchParameterBase parentParameter;

        /// <summary>
        /// Ereignissbehandlung - wird aufgerufen wenn sich der übergeordnete Parameter geaendert hat
        /// </summary>
        public void parentParameter_ValueChanged(object sender, EventArgs e) {
            try {
                // Skipped while updates are suspended, so a change this control pushes to the
                // parent is not applied back onto it.
                if (parentParameter != null && !IsUpdateSuspended) {
                    isApplyingChanges = true;
                    // Counting suspension, so IsUpdateSuspended stays true while the parent's
                    // values are applied to this control.
                    SuspendUpdateToParameter();
                    //
                    parentParameter.ValueChanged -= parentParameter_ValueChanged;
                    ApplyParameterValues(parentParameter);
                    isApplyingChanges = false;
                    //
                    ResumeUpdateToParameter();
                    parentParameter.ValueChanged += parentParameter_ValueChanged;
                }
            }
            catch (Exception ex) {
                // Errors are only logged, because an exception in an event handler would otherwise
                // reach the code that raised ValueChanged.
                AppUtils.Logger.Info("FieldControlBase: Fehler in parentParameter_ValueChanged." + Environment.NewLine + ex.ToString());
            }
        }
        /// <summary>
        /// Soll von Kind-Controls überschrieben werden, damit diese etwas tun können wenn
        /// sich der übergeordnete Parameter verändert hat.
        /// </summary>
        protected virtual void ApplyParameterValues(SearchParameterBase parameter) {
        }
        /// <summary>
        /// Legt fest, dass Änderungen im Control nicht an den Parameter weitergegeben werden.
        /// Damit ist sichergestellt, dass das Control sich nicht selbst aktualisiert.
        /// </summary>
        public void SuspendUpdateToParameter() {
            // Calls nest. Every Suspend needs one matching Resume before updates flow again.
            suspendUpdateCounter++;
        }
        /// <summary>
        /// Legt fest, dass Änderungen im Control wieder an den Parameter weitergegeben werden.
        /// </summary>
        public void ResumeUpdateToParameter() {
            // Never goes below zero, so an extra Resume does nothing.
            if (suspendUpdateCounter > 0) {
                suspendUpdateCounter--;
            }
        }
        /// <summary>
        /// Gibt an ob gerade Aktualisierungen vom Control aus unterdrückt sind.
        /// </summary>
        public bool IsUpdateSuspended {
            get { return suspendUpdateCounter > 0; }
        }
        #endregion

        #region AutoFittingComponent
        internal virtual void FitContent() {
            foreach (Control aControl in this.Controls) {
                FitControl(aControl);
            }
        }

        /// <summary>
        /// Runs a separate AutoFittingComponent starting at the given control. The instance
        /// FitContent does not call it.
        /// </summary>
        internal static void FitContent(Control targetControl) {
            AutoFittingComponent autoFittingComponent = new AutoFittingComponent();
            autoFittingComponent.StartControls.Add(targetControl);
            autoFittingComponent.ProcessControls();
        }

        /// <summary>
        /// Grows a checkbox or label to fit its text, and the control to the tallest child. Other
        /// control types only affect the height check.
        /// </summary>
        protected virtual void FitControl(Control aControl) {
            string text = string.Empty;
            bool enabled = false;
            bool wordWrap = true;

            if (aControl is MonitoringCheckBoxCtrl) {
                enabled = true;
                MonitoringCheckBoxCtrl checkBox = aControl as MonitoringCheckBoxCtrl;
                text = checkBox.Text;
                checkBox.Appearance.TextHAlign = HAlign.Left;
                checkBox.Appearance.TextVAlign = VAlign.Middle;
                checkBox.Appearance.TextTrimming = TextTrimming.None;
            }
            if (aControl is UltraLabel) {
                enabled = true;
                UltraLabel label = (UltraLabel)aControl;
                text = label.Text;
                label.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
                wordWrap = false;
            }
            if (enabled) {
                using (Graphics g = aControl.CreateGraphics()) {
                    SizeF sizeF;
                    // Checkbox text wraps within the current width, so only its height can grow.
                    if (wordWrap) {
                        sizeF = g.MeasureString(text, aControl.Font, aControl.Width);
                    }
                    else {
                        sizeF = g.MeasureString(text, aControl.Font);
                    }
                    int aWidth = aControl.Width;
                    int aHeight = aControl.Height;
                    // Measured sizes are rounded, so text up to half a pixel wider than the
                    // control causes no resize.
                    int textWidth = (int)Math.Round(sizeF.Width);
                    int textHeight = (int)Math.Round(sizeF.Height);

                    // A non-wrapping label grows to the left and keeps its right edge. For
                    // example, X=200 and width 150 with text 180 wide becomes X=170 and width 180,
                    // so the right edge stays at 350.
                    if (!wordWrap && textWidth > aWidth) {
                        int deltaWidth = textWidth - aWidth;
                        aControl.Location = new Point(aControl.Location.X - deltaWidth, aControl.Location.Y);
                        aControl.Width = textWidth;
                    }
                    // Height only grows, never shrinks.
                    if (textHeight > aHeight) {
                        aControl.Height = textHeight;
                    }

                }
            }

            // The control's own height is raised to its tallest child and is never reduced.
            if (this.Height < aControl.Height) { this.Height = aControl.Height; }
        }
        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        protected internal MonitoringCheckBoxCtrl checkBox;

        private void InitializeComponent() {
            this.checkBox = new MonitoringCheckBoxCtrl();
            this.SuspendLayout();
            // 
            // checkBox
            // 
            this.checkBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.checkBox.Location = new System.Drawing.Point(0, 0);
            this.checkBox.Name = "checkBox";
            this.checkBox.Size = new System.Drawing.Size(150, 20);
            this.checkBox.TabIndex = 0;
            this.checkBox.Text = "ultraCheckEditor1";
            this.checkBox.XmlInterfaceField = null;
            // 
            // FieldControlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox);
            this.Name = "FieldControlBase";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
