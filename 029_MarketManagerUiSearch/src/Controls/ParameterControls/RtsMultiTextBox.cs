/*
 * Lets the user enter up to three search terms in three upper-casing text editors and stores them
 * in the text parameter as one string joined by "@". Reading the parameter splits that string back
 * into the editors. Editing any editor records the cursor position and the editor, notifies the
 * base through OnChangeInternal and updates which editors are enabled. The second editor is usable
 * only while the first or itself has text, and the third only while the second or itself has text.
 * On losing focus the control puts the cursor back in the last edited editor.
 */
using System;
using System.Windows.Forms;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    /// <summary>
    /// Represents a Text Editor for Multiple Searching Values.
    /// </summary>
    internal partial class RtsMultiTextBox : RtsParameterControlBase
    {
        #region Fields

        /// <summary>
        /// Represents a Translation Key for the Idle Text.
        /// </summary>
        private const string _idleText = "SEARCH_ISIN_WKN_Name";

        /// <summary>
        /// Represents the Value Seperator for the Search Parameters.
        /// </summary>
        private const string _valueSeperator = "@";

        /// <summary>
        /// Cursor position and editor of the most recent text change, written by the TextChanged
        /// handlers and read in RtsMultiTextBox_LostFocus.
        /// </summary>
        int cursorPositionInActiveTextBox = 0;
        Infragistics.Win.UltraWinEditors.UltraTextEditor activeTextEditor = null;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the Parameter for the Control.
        /// </summary>
        public new SearchParameterText Parameter
        {
            get { return (SearchParameterText)base.Parameter; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new Instance of the Text Editor Control.
        /// </summary>
        /// <param name="parentParameter">The Parameter of the Control.</param>
        /// <param name="owner">The owner of the Control.</param>
        /// <param name="searchConfigAppearance">The Config Appearance.</param>
        public RtsMultiTextBox(SearchParameterText parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance)
            : base(parentParameter, owner, searchConfigAppearance)
        {
            // The editors and labels exist only after InitializeComponent, so it must precede the
            // appearance and text setup below.
            this.InitializeComponent();

            this.Dock = DockStyle.Top;
            // Only the first editor shows the translated placeholder text when empty.
            this.ultraTextEditor1.NullText = Translator.Translation(_idleText);

            AppearanceUtil.ApplyAppearance(this.ultraTextEditor1, this.configAppearance);
            AppearanceUtil.ApplyAppearance(this.ultraTextEditor2, this.configAppearance);
            AppearanceUtil.ApplyAppearance(this.ultraTextEditor3, this.configAppearance);
            AppearanceUtil.ApplyAppearance(this.ultraLabel1, this.configAppearance);
            AppearanceUtil.ApplyAppearance(this.ultraLabel2, this.configAppearance); ;

            this.LostFocus += new EventHandler(this.RtsMultiTextBox_LostFocus);

            // With no text entered yet, editors two and three start disabled.
            this.SetTextBoxEnabling();

            // Sehr wichtig, sonst wird jedes Zeichen einzeln geleitet und zerschießt dabei den Suchstring!!
            this.delayChanges = true;

            this.ultraLabel1.Text = Translator.Translation("RTS.MULTI_TB_OR");
            this.ultraLabel2.Text = Translator.Translation("RTS.MULTI_TB_OR");
        }

        private void RtsMultiTextBox_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // Before any text change activeTextEditor is still null; the resulting exception
                // is caught and only logged.
                this.activeTextEditor.SelectionStart = cursorPositionInActiveTextBox;
            }
            catch(Exception ex)
            {
                MarketManager.Core.AppUtils.Logger.Info("MM.Ui.Search.RtsMultiTextBox -> Fehler beim Setzen vom Cursor nach dem Disable...");
                MarketManager.Core.AppUtils.Logger.Info(ex.ToString());
            }
        }

        private void ultraTextEditor1_TextChanged(object sender, EventArgs e)
        {
            cursorPositionInActiveTextBox = ultraTextEditor1.SelectionStart;
            activeTextEditor = ultraTextEditor1;
            this.OnChangeInternal();
            this.SetTextBoxEnabling();
        }

        private void ultraTextEditor2_TextChanged(object sender, EventArgs e)
        {
            cursorPositionInActiveTextBox = ultraTextEditor2.SelectionStart;
            activeTextEditor = ultraTextEditor2;
            this.OnChangeInternal();
            this.SetTextBoxEnabling();
        }
        private void ultraTextEditor3_TextChanged(object sender, EventArgs e)
        {
            cursorPositionInActiveTextBox = ultraTextEditor3.SelectionStart;
            activeTextEditor = ultraTextEditor3;
            this.OnChangeInternal();
            this.SetTextBoxEnabling();
        }

        private void SetTextBoxEnabling()
        {
            // Each later editor stays enabled while it still holds text, even if the one before it
            // was cleared. Example: texts "A", "", "" enable editor two and disable editor three;
            // texts "", "B", "" keep two enabled and enable three.
            this.ultraTextEditor2.Enabled = this.ultraTextEditor1.Text != string.Empty || this.ultraTextEditor2.Text != string.Empty;
            this.ultraTextEditor3.Enabled = this.ultraTextEditor2.Text != string.Empty || this.ultraTextEditor3.Text != string.Empty;
        }

        #endregion Constructors

        #region RtsParameterControlBase

        protected override void ApplyParameterValues()
        {
            // All editors are cleared first so terms from a previous value do not remain when the
            // new value has fewer parts.
            this.ultraTextEditor1.Value = null;
            this.ultraTextEditor2.Value = null;
            this.ultraTextEditor3.Value = null;

            if (!Parameter.IsValueNullOrEmpty)
            {
                // Parts beyond the third are ignored. Example: "A@B" puts "A" in editor one and
                // "B" in editor two, and leaves editor three empty.
                string[] values = Parameter.Value.Text.Split(_valueSeperator.ToCharArray());

                if (values.Length >= 1)
                {
                    this.ultraTextEditor1.Value = values[0];
                }

                if (values.Length >= 2)
                {
                    this.ultraTextEditor2.Value = values[1];
                }

                if (values.Length >= 3)
                {
                    this.ultraTextEditor3.Value = values[2];
                }
            }

            this.SetTextBoxEnabling();
        }

        protected override void SetValuesToParameter()
        {
            // GetSearchParameterValue in this class only returns a SearchParameterValueText, so
            // this cast holds.
            Parameter.Value = (SearchParameterValueText)GetSearchParameterValue();
        }

        protected override void AttachInputControlChangeEvents()
        {
            // DetachInputControlChangeEvents removes exactly these handlers, since new delegates
            // for the same method and instance compare equal.
            this.ultraTextEditor1.TextChanged += new EventHandler(ultraTextEditor1_TextChanged);
            this.ultraTextEditor2.TextChanged += new EventHandler(ultraTextEditor2_TextChanged);
            this.ultraTextEditor3.TextChanged += new EventHandler(ultraTextEditor3_TextChanged);
        }
        protected override void DetachInputControlChangeEvents()
        {
            this.ultraTextEditor1.TextChanged -= new EventHandler(ultraTextEditor1_TextChanged);
            this.ultraTextEditor2.TextChanged -= new EventHandler(ultraTextEditor2_TextChanged);
            this.ultraTextEditor3.TextChanged -= new EventHandler(ultraTextEditor3_TextChanged);
        }
        protected override void UpdateInputControlStatus()
        {
        }

        protected override SearchParameterValue GetSearchParameterValue()
        {
            string searchString = string.Empty;
            string val = string.Empty;
            string val2 = string.Empty;
            string val3 = string.Empty;

            if (this.ultraTextEditor1.Text != null)
            {
                val = this.ultraTextEditor1.Text;
            }

            if (this.ultraTextEditor2.Text != null)
            {
                // A term equal to the first editor's text is dropped, and below, the third is
                // dropped if it equals either kept term, so repeated terms are sent once. Example:
                // "A", "B", "A" gives "A@B".
                if (this.ultraTextEditor2.Text != val)
                {
                    val2 = this.ultraTextEditor2.Text;
                }
            }

            if (this.ultraTextEditor3.Text != null)
            {
                if (this.ultraTextEditor3.Text != val && this.ultraTextEditor3.Text != val2)
                {
                    val3 = this.ultraTextEditor3.Text;
                }
            }

            // Empty terms are skipped, so no leading or doubled separator appears. Example: "",
            // "B", "" gives "B".
            this.AddSearchValueToSearchString(ref searchString, val, _valueSeperator);
            this.AddSearchValueToSearchString(ref searchString, val2, _valueSeperator);
            this.AddSearchValueToSearchString(ref searchString, val3, _valueSeperator);

            return new SearchParameterValueText(searchString);
        }

        protected void AddSearchValueToSearchString(ref string baseString, string addString, string seperator)
        {
            // Nothing is appended for an empty term or separator; the first term becomes the
            // string itself and later ones follow a separator.
            if (!string.IsNullOrEmpty(addString) && !string.IsNullOrEmpty(seperator))
            {
                if (string.IsNullOrEmpty(baseString))
                {
                    baseString = addString;
                }
                else
                {
                    baseString = baseString + seperator + addString;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the handler added in the constructor before disposing the designer's
            // component container.
            this.LostFocus -= new EventHandler(this.RtsMultiTextBox_LostFocus);

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion RtsParameterControlBase
    }
}
