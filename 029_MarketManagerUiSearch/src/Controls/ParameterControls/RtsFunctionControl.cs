/*
 * Lets the user pick a base value for a function search parameter through a dialog rather than by
 * typing. The button opens a BaseValueControl dialog that is rebuilt on every BaseValueForm
 * access, filtered by the instrument type mapped from the metadata consumer and prefilled with the
 * type and text the user last confirmed. After OK, those values are stored and the change is
 * reported to the base class. The kept dialog's SelectedBaseValue later becomes the parameter
 * value, and a parameter reset clears the remembered choice.
 */
using System;
using System.ComponentModel;

using Infragistics.Win.Misc;

using MarketManager.Data.Metadata;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
  internal class RtsFunctionControl : RtsParameterControlBase
  {
    /// <summary>
    /// Dialog from the last BaseValueForm access; it stays alive after closing because
    /// GetSearchParameterValue reads its SelectedBaseValue, and it is disposed when replaced, on
    /// reset or in Dispose.
    /// </summary>
    private BaseValueControl baseValueForm;

    /// <summary>
    /// Type and text last confirmed with OK; every new dialog is prefilled from them, and NONE with
    /// an empty string is the start and reset state.
    /// </summary>
    private InstrumentTypeEnum selectedBaseValueType = InstrumentTypeEnum.NONE;
    private string baseValueSearchString = string.Empty;

    private InstrumentTypeEnum instrumentType;

    protected SearchContentAppearance contentAppearance;

    private UltraButton BaseSearchButton;

    private IContainer components = null;

    public event EventHandler BaseValueChanged;

    private void OnBaseValueChanged()
    {
      if (this.BaseValueChanged != default(EventHandler))
        this.BaseValueChanged(this, EventArgs.Empty);
    }

    public SearchContentAppearance SearchContentAppearance
    {
      get { return contentAppearance; }
      set { contentAppearance = value; }
    }

    /// <summary>
    /// Every get disposes the previous dialog and returns a new one, so an instance obtained
    /// earlier must not be reused. SetData is skipped when the new form already shows the
    /// remembered type and text.
    /// </summary>
    private BaseValueControl BaseValueForm
    {
      get
      {
        if (baseValueForm != null)
        {
          baseValueForm.Dispose();
          baseValueForm = null;
        }
        baseValueForm = new BaseValueControl(instrumentType, false);
        baseValueForm.FilterForUnderlyingsForType = instrumentType;
        if (baseValueForm.SearchString != this.baseValueSearchString ||
            baseValueForm.UserRequestedInstrumentType != this.selectedBaseValueType)
          baseValueForm.SetData(this.selectedBaseValueType, this.baseValueSearchString);
        return baseValueForm;
      }
    }

    internal InstrumentTypeEnum SelectedBaseValueType
    {
      get { return this.selectedBaseValueType; }

      set { this.selectedBaseValueType = value; }
    }

    internal string BaseValueSearchString
    {
      get { return this.baseValueSearchString; }

      set { this.baseValueSearchString = value; }
    }

    protected new SearchParameterFunction Parameter
    {
      get { return (SearchParameterFunction)base.Parameter; }
    }

    public RtsFunctionControl(SearchParameterFunction parentParameter, MetadataConsumer instrumentType, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
      : base(parentParameter, owner, searchConfigAppearance)
    {
      InitializeComponent();
      this.contentAppearance = searchContentAppearance;
      AppearanceUtil.ApplyAppearance(this.BaseSearchButton, this.configAppearance);
      Translator.TranslateComponent(this.BaseSearchButton, "RTS_");
      // WARRANT and CFD both map to DERIVATIVE, and any consumer not listed gives NONE.
      switch (instrumentType)
      {
        case MetadataConsumer.FUTURE: this.instrumentType = InstrumentTypeEnum.FUTURE; break;
        case MetadataConsumer.STOCK: this.instrumentType = InstrumentTypeEnum.STOCK; break;
        case MetadataConsumer.CURRENCY: this.instrumentType = InstrumentTypeEnum.CURRENCY; break;
        case MetadataConsumer.INDEX: this.instrumentType = InstrumentTypeEnum.INDEX; break;
        case MetadataConsumer.WARRANT: case MetadataConsumer.CFD: this.instrumentType = InstrumentTypeEnum.DERIVATIVE; break;
        case MetadataConsumer.OPTION: this.instrumentType = InstrumentTypeEnum.OPTION; break;
        case MetadataConsumer.ETF: this.instrumentType = InstrumentTypeEnum.ETF; break;
        case MetadataConsumer.BOND: this.instrumentType = InstrumentTypeEnum.BOND; break;
        case MetadataConsumer.MUTUAL_FUNDS: this.instrumentType = InstrumentTypeEnum.FUNDS; break;
        default: this.instrumentType = InstrumentTypeEnum.NONE; break;
      }
      // The reset handler hooked here is removed in Dispose, so the parameter does not keep this
      // control reachable.
      this.Parameter.IsChanged = true;
      this.Parameter.Reseted += new EventHandler(Parameter_Reseted);
    }

    private void BaseSearchButton_Click(object sender, EventArgs e)
    {
      System.Windows.Forms.DialogResult result;
      
      // The property builds a fresh dialog for this showing, and on OK the field, which now holds
      // it, supplies the confirmed values; Cancel leaves them unchanged.
      result = ThemeDialog.ShowConfigControl(BaseValueForm, Translator.Translation("RTS.Auswahl Basiswert"));
      if (result == System.Windows.Forms.DialogResult.OK)
      {
        this.baseValueSearchString = this.baseValueForm.SearchString;
        this.selectedBaseValueType = this.baseValueForm.UserRequestedInstrumentType;
        this.OnChangeInternal();
      }
    }

    private void Parameter_Reseted(object sender, EventArgs e)
    {
      // Clears the remembered choice only when a dialog exists; otherwise the stored type and text
      // stay as they are.
      if (this.baseValueForm != null)
      {
        this.selectedBaseValueType = InstrumentTypeEnum.NONE;
        this.baseValueSearchString = string.Empty;
        this.baseValueForm.Dispose();
        this.baseValueForm = null;
      }
    }

    protected override void ApplyParameterValues()
    {
      // Loads a rebuilt dialog with the control's own instrument type and the parameter's stored
      // key, not with the remembered user type.
      this.BaseValueForm.SetData(this.instrumentType, this.Parameter.Value.Key);
    }

    protected override void SetValuesToParameter()
    {
      this.Parameter.Value = (SearchParameterValueFunction)this.GetSearchParameterValue();
    }

    /// <summary>
    /// Nothing to wire: changes arrive only through the dialog's OK path in BaseSearchButton_Click.
    /// </summary>
    protected override void AttachInputControlChangeEvents()
    {
    }

    protected override void DetachInputControlChangeEvents()
    {
    }

    protected override void UpdateInputControlStatus()
    {
    }

    protected override SearchParameterValue GetSearchParameterValue()
    {
      // Picks the key by the parameter's field and always shows the name; Field "wkn" yields (Wkn,
      // Name), and any field other than isin, name or wkn yields (UnderlyingvwdCode, Name). Reads
      // the field, since the property would replace the dialog and lose its selection.
      if (this.Parameter.Field == "isin")
        return new SearchParameterValueFunction(this.baseValueForm.SelectedBaseValue.Isin, this.baseValueForm.SelectedBaseValue.Name);
      else if (this.Parameter.Field == "name")
        return new SearchParameterValueFunction(this.baseValueForm.SelectedBaseValue.Name, this.baseValueForm.SelectedBaseValue.Name);
      else if (this.Parameter.Field == "wkn")
        return new SearchParameterValueFunction(this.baseValueForm.SelectedBaseValue.Wkn, this.baseValueForm.SelectedBaseValue.Name);
      else
        return new SearchParameterValueFunction(this.baseValueForm.SelectedBaseValue.UnderlyingvwdCode, this.baseValueForm.SelectedBaseValue.Name);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();

        if (this.baseValueForm != null)
        {
          baseValueForm.Dispose();
        }
        if (this.Parameter != null)
        {
          // A new delegate for the same method and target compares equal, so this removes the
          // constructor's handler.
          this.Parameter.Reseted -= new EventHandler(Parameter_Reseted);
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generierter Code

    private void InitializeComponent()
    {
      this.BaseSearchButton = new UltraButton();
      this.SuspendLayout();
      // 
      // BaseSearchButton
      // 
      this.BaseSearchButton.Location = new System.Drawing.Point(2, 3);
      this.BaseSearchButton.Name = "BaseSearchButton";
      this.BaseSearchButton.Size = new System.Drawing.Size(114, 21);
      this.BaseSearchButton.TabIndex = 3;
      this.BaseSearchButton.Text = "RTS_BASE_VALUE_SEARCH";
      this.BaseSearchButton.Click += new EventHandler(BaseSearchButton_Click);
      // 
      // RtsBaseValueControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.BaseSearchButton);
      this.Name = "RtsBaseValueControl";
      this.Size = new System.Drawing.Size(142, 36);
      this.Controls.SetChildIndex(this.BaseSearchButton, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
