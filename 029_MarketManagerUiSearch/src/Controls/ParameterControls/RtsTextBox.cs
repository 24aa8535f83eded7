/*
 * Edits a free-text search parameter through one text editor, optionally backed by the shared
 * AutoCompleteControl.Instance. Typing raises TextChanged, which is passed to the base class's
 * change handling. Turning on ShowSuggestions registers the editor with the shared instance and
 * subscribes to its item events; a picked item's name is written into the editor and reported as a
 * change. The parameter value is the editor's text.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
  internal class RtsTextBox : RtsParameterControlBase
  {
    #region Membervariablen und Eigenschaften

    internal UltraTextEditor textBox;

    private System.ComponentModel.IContainer components = null;

    private bool showSuggestions = false;
    public bool ShowSuggestions
    {
      get { return showSuggestions; }
      set
      {
        // Acting only on a real change keeps registration and subscription on the shared instance
        // balanced, so handlers are never added twice or removed without having been added.
        if (value != showSuggestions)
        {
          showSuggestions = value;
          if (showSuggestions)
          {
            AutoCompleteControl.Instance.Register(textBox);
            AutoCompleteControl.Instance.ItemMouseClicked += new AutoCompleteControl.ItemClickedHandler(AutoCompleteControl_ItemMouseClicked);
            AutoCompleteControl.Instance.ItemKeyPressed += new AutoCompleteControl.ItemClickedHandler(AutoCompleteControl_ItemKeyPressed);
          }
          else
          {
            AutoCompleteControl.Instance.UnRegister(textBox);
            AutoCompleteControl.Instance.ItemMouseClicked -= new AutoCompleteControl.ItemClickedHandler(AutoCompleteControl_ItemMouseClicked);
            AutoCompleteControl.Instance.ItemKeyPressed -= new AutoCompleteControl.ItemClickedHandler(AutoCompleteControl_ItemKeyPressed);
          }
        }
      }
    }

    public new SearchParameterText Parameter
    {
      get { return (SearchParameterText)base.Parameter; }
    }
    #endregion

    #region Constructors and Disposer

    public RtsTextBox(SearchParameterText parentParameter, RtsBaseSearchSubControl owner, MarketManager.Ui.Search.Look.Appearance.SearchConfigAppearance searchConfigAppearance)
      : base(parentParameter, owner, searchConfigAppearance)
    {
      InitializeComponent();
      AppearanceUtil.ApplyAppearance(this.textBox, this.configAppearance);
      //// Nicht bei jeder Änderung rechnen....
      delayChanges = true;
    }

    // RtsTextBox überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
        // Turning suggestions off unregisters the editor and unsubscribes from the shared
        // instance, whose events would otherwise keep this disposed control reachable and calling
        // back.
        this.ShowSuggestions = false;
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Events

    #region Auto Complete Events, Suggestions, CSIs
    private void AutoCompleteControl_ItemKeyPressed(object sender, SearchInstrumentObject eventArgs)
    {
      // The shared instance raises these events for every registered editor, so only items picked
      // from this control's editor are applied.
      if (sender == this.textBox)
        this.ApplyAutoCompleteSelection(eventArgs.Name);
    }

    private void AutoCompleteControl_ItemMouseClicked(object sender, SearchInstrumentObject eventArgs)
    {
      if (sender == this.textBox)
        this.ApplyAutoCompleteSelection(eventArgs.Name);
    }

    #endregion

    // Die eine Änderung steht für alle..
    private void textBox_TextChanged(object sender, EventArgs e)
    {
      this.OnChangeInternal();
    }

    #endregion

    #region private methods

    private void ApplyAutoCompleteSelection(string text)
    {
      // Selections that arrive while the control is disabled are ignored. The editor is
      // unregistered while its text is set and re-registered afterwards.
      if (this.Enabled)
      {
        AutoCompleteControl.Instance.UnRegister(this.textBox);
        this.textBox.Text = text;
        this.OnChangeInternal();
        AutoCompleteControl.Instance.Register(this.textBox);
      }
    }

    #endregion

    #region Beerbte Methoden...

    protected override void ApplyParameterValues()
    {
      this.textBox.Text = this.Parameter.Value.Text;
    }

    protected override void SetValuesToParameter()
    {
      this.Parameter.Value = (SearchParameterValueText)this.GetSearchParameterValue();
    }

    protected override void AttachInputControlChangeEvents()
    {
      // Paired with DetachInputControlChangeEvents; a new delegate for the same method matches the
      // one added here, so removal works.
      this.textBox.TextChanged += new EventHandler(textBox_TextChanged);
    }

    protected override void DetachInputControlChangeEvents()
    {
      this.textBox.TextChanged -= new EventHandler(textBox_TextChanged);
    }

    protected override void UpdateInputControlStatus()
    {
    }


    protected override SearchParameterValue GetSearchParameterValue()
    {
      // The raw editor text is the value; SetValuesToParameter casts it back to
      // SearchParameterValueText.
      return new SearchParameterValueText(this.textBox.Text);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      // Guards against the editor not existing yet. When it is enabled, the caret moves to the end
      // of its text with nothing selected; for example, text "abc" gives Select(3, 0).
      if (this.textBox != null && this.textBox.Enabled)
      {
        if (this.textBox.Text != null)
          this.textBox.Select(this.textBox.Text.Length, 0);
      }
    }
    #endregion

    #region Vom Komponenten Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode muß mit dem Code-Editor nicht geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
			this.textBox = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.textBox)).BeginInit();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.textBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBox.Location = new System.Drawing.Point(0, 0);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(221, 21);
			this.textBox.TabIndex = 4;
			// 
			// RtsTextBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBox);
			this.Name = "RtsTextBox";
			this.Size = new System.Drawing.Size(225, 26);
			this.Controls.SetChildIndex(this.textBox, 0);
			((System.ComponentModel.ISupportInitialize)(this.textBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

    }

    #endregion
  }
}
