/*
 * Provides a WinForms user control where the user picks which history output fields to request for
 * one of three security groups: LME, funds, or all other securities. It then turns the checked
 * boxes into format strings. UpdateAvailableFields enables the group that matches a SecType
 * through the three EnableDisable methods, and the option-set handlers keep at most one group
 * selected. Every option or checkbox change is reported through OnInputStateChanged. Callers read
 * OutputFormatFields, which dispatches to the LME, fund or non-fund builder for the selected
 * group, and ValidateInput, which reports an empty selection. SaveSettings and LoadSettings
 * persist the control state under keys prefixed by SettingsSuffix.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using MarketManager.Data.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Galsato.DataAnalyticsXL.UI.Controls.Interfaces;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Translations;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
  /// <summary>
  /// The three option sets each hold a single item, and selecting one clears the other two, so
  /// together they act as one radio group. The settings members below implement ISettingsControl.
  /// </summary>
  public class HistoryOutputFields : UserControl, IHistoryOutputFields, ISettingsControl
  {
    /// <summary>
    /// Has the same shape as EventHandler and is used only as the type of OnInputStateChanged.
    /// </summary>
    public delegate void InputStateChanged(object sender, EventArgs eventArgs);
    /// <summary>
    /// Supplies the localized ERROR_FIELDS_NO_SELECTION text that ValidateInput returns.
    /// </summary>
    private ResourceManager translation = new ResourceManager(typeof(Translations.Translations));

    #region Member Variables

    private HistoryInputMode historyInputMode;
    /// <summary>
    /// This field and the next two record the arguments of the most recent UpdateAvailableFields
    /// call.
    /// </summary>
    private SecType lastSecType;
    private bool lastLmeComposite;
    private bool lastLmeWarehouse;
    /// <summary>
    /// Average mode does two things: OutputFormatNonFonds emits the AVG:{...} form without a bond
    /// suffix, and EnableDisableOther disables the non-fund date box.
    /// </summary>
    private bool isAverage;
    /// <summary>
    /// Prefix of every settings key. With the empty default, keys start with
    /// "_HistoryOutputFields_".
    /// </summary>
    private string controlContext = "";

    #endregion

    private ResourceManager resources = new ResourceManager(typeof(HistoryOutputFields));

    /// <summary>
    /// Raised when an option group or any checkbox changes, and at the end of UpdateAvailableFields
    /// unless the caller passes false.
    /// </summary>
    public event InputStateChanged OnInputStateChanged;

    public HistoryOutputFields()
    {
      // Builds the controls with every checkbox checked and PRICE selected for the bond output.
      InitializeComponent();

      // Settlement starts hidden; EnableDisableLME shows it only in warehouse mode.
      CB_LME_SETTLEMENT.Visible = false;

      // Handlers are attached after InitializeComponent, so the designer's initial values raise no
      // events.
      AppendOptionChangedHandler();
      AppendCheckBoxChangedHandler();
    }

    #region Control Properties

    /// <summary>
    /// Setting this changes no control directly. The non-fund date box's enabled state follows it
    /// only at the next UpdateAvailableFields call, which passes it to EnableDisableOther.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAverage
    {
      get { return isAverage; }
      set { isAverage = value; }
    }

    /// <summary>
    /// Each option set has one item, so CheckedIndex 0 means the group is selected and -1 means it
    /// is not. IsOtherSecurities and IsLME below work the same way.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsFunds
    {
      get { return optionFunds.CheckedIndex == 0; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsOtherSecurities
    {
      get { return optionOther.CheckedIndex == 0; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsLME
    {
      get { return optionLME.CheckedIndex == 0; }
    }

    /// <summary>
    /// The LME getters also require the box to be visible and enabled. Boxes hidden in warehouse
    /// mode, or disabled outside LME, never contribute, even if they are still checked.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputDate
    {
      get { return CB_LME_DATE.Visible && CB_LME_DATE.Enabled && CB_LME_DATE.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputProvEval
    {
      get { return CB_LME_PROVEVAL.Visible && CB_LME_PROVEVAL.Enabled && CB_LME_PROVEVAL.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputFinalEval
    {
      get { return CB_LME_FINALEVAL.Visible && CB_LME_FINALEVAL.Enabled && CB_LME_FINALEVAL.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputUnofficialBid
    {
      get { return CB_LME_UNOFFICIAL_BID.Visible && CB_LME_UNOFFICIAL_BID.Enabled && CB_LME_UNOFFICIAL_BID.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputUnofficialAsk
    {
      get { return CB_LME_UNOFFICIAL_ASK.Visible && CB_LME_UNOFFICIAL_ASK.Enabled && CB_LME_UNOFFICIAL_ASK.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputOfficialBid
    {
      get { return CB_LME_OFFICIAL_BID.Visible && CB_LME_OFFICIAL_BID.Enabled && CB_LME_OFFICIAL_BID.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputOfficialAsk
    {
      get { return CB_LME_OFFICIAL_ASK.Visible && CB_LME_OFFICIAL_ASK.Enabled && CB_LME_OFFICIAL_ASK.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputSettlement
    {
      get { return CB_LME_SETTLEMENT.Visible && CB_LME_SETTLEMENT.Enabled && CB_LME_SETTLEMENT.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool LMEOutputTrade
    {
      get { return CB_LME_TRADE.Visible && CB_LME_TRADE.Enabled && CB_LME_TRADE.Checked; }
    }

    /// <summary>
    /// The non-fund and fund getters read Checked alone. A box disabled by EnableDisableOther or
    /// EnableDisableFund still counts if it stays checked, for example the date box disabled in
    /// average mode.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool NonFondsOutputDate
    {
      get { return CB_NON_FONDS_OUTPUT_DATE.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool NonFondsOutputOpen
    {
      get { return CB_NON_FONDS_OUTPUT_OPEN.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool NonFondsOutputHigh
    {
      get { return CB_NON_FONDS_OUTPUT_HIGH.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool NonFondsOutputLow
    {
      get { return CB_NON_FONDS_OUTPUT_LOW.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool NonFondsOutputClose
    {
      get { return CB_NON_FONDS_OUTPUT_CLOSE.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool NonFondsOutputVolume
    {
      get { return CB_NON_FONDS_OUTPUT_VOLUME.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FondsOutputDate
    {
      get { return CB_FONDS_OUTPUT_DATE.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FondsOutputIssue
    {
      get { return CB_FONDS_OUTPUT_ISSUE.Checked; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FondsOutputRedemption
    {
      get { return CB_FONDS_OUTPUT_REDEMPTION.Checked; }
    }

    /// <summary>
    /// True only when the selected bond item's data value is "YIELD". InitializeComponent creates
    /// two items: YIELD at index 0 and PRICE at index 1.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool BondsYield
    {
      get { return !UOS_BONDS_OUTPUT.Value.Equals("YIELD") ? false : true; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool BondsPrice
    {
      get { return !UOS_BONDS_OUTPUT.Value.Equals("PRICE") ? false : true; }
    }

    public HistoryInputMode HistoryInputMode
    {
      get { return this.historyInputMode; }
      set { this.historyInputMode = value; }
    }

    #endregion // Control Properties

    #region Public Methods

    /// <summary>
    /// Chooses the group to select from the security type, then enables the matching group's
    /// controls and disables the rest. Example: SecType.Lme with neither composite nor warehouse
    /// falls to the else branch, so Other is selected. EnableDisableLME(false, false) then clears
    /// LME, and Other stays enabled because the type is neither UNDEFINED nor Fund.
    /// </summary>
    public void UpdateAvailableFields(SecType secType, bool lmeComposite, bool lmeWarehouse, bool informInputStateChanged = true)
    {
      this.lastSecType = secType;
      this.lastLmeComposite = lmeComposite;
      this.lastLmeWarehouse = lmeWarehouse;

      // Reset Radio-buttons selection
      if (secType == SecType.Lme && (lmeComposite || lmeWarehouse))
      {
        // These assignments run while the option handlers are attached. A change here can already
        // clear the other groups and raise OnInputStateChanged, whatever informInputStateChanged
        // says.
        optionLME.CheckedIndex = 0;
      }
      else if (secType == SecType.Fund)
      {
        optionFunds.CheckedIndex = 0;
      }
      else
      {
        // This also runs for SecType.UNDEFINED. EnableDisableOther then disables the group and
        // resets it to -1, so no group stays selected.
        optionOther.CheckedIndex = 0;
      }

      // LME is enabled only for composite or warehouse data, and the warehouse flag also decides
      // which LME boxes are visible. Funds are enabled only for SecType.Fund; Other is enabled for
      // every type except UNDEFINED and Fund.
      EnableDisableLME(secType == SecType.Lme && (lmeWarehouse || lmeComposite), lmeWarehouse);
      EnableDisableFund(secType == SecType.Fund);
      EnableDisableOther(IsAverage, !(secType == SecType.UNDEFINED || secType == SecType.Fund));
      // The event is raised only after all three groups are updated, so listeners see the final
      // state.
      if (OnInputStateChanged != null && informInputStateChanged)
      {
        OnInputStateChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// This method test whether there are any output fields selected and returns an error message if not.
    /// </summary>
    public List<string> ValidateInput()
    {
      // Returns an empty list when the selected group yields at least one field, otherwise exactly
      // one message. Groups are checked in the same order as OutputFormatFields: funds, then LME,
      // then other.
      List<string> error = new List<string>();

      if (IsFunds)
      {
        if (string.IsNullOrEmpty(this.OutputFormatFonds))
        {
          error.Add(this.translation.GetString("ERROR_FIELDS_NO_SELECTION"));
        }
      }
      else if (IsLME)
      {
        if (string.IsNullOrEmpty(this.OutputFormatLME))
        {
          error.Add(this.translation.GetString("ERROR_FIELDS_NO_SELECTION"));
        }
      }
      else
      {
        // A value made only of the bond price or yield suffix means no non-fund box is checked.
        // Outside average mode that suffix is appended whenever price or yield is selected.
        string value = this.OutputFormatNonFonds;
        if (value.Equals(HistoryParameterSet.BondPriceOutput) || value.Equals(HistoryParameterSet.BondYieldOutput) || String.IsNullOrEmpty(value))
        {
          error.Add(this.translation.GetString("ERROR_FIELDS_NO_SELECTION"));
        }
      }

      return error;
    }

    #region Public Accessors

    /// <summary>
    /// Always returns two quoted strings. The fund format goes in the second slot; the LME or
    /// non-fund format goes in the first; the unused slot holds two quote characters. Example: with
    /// LME selected, the first element is the LME:{...} string wrapped in quotes.
    /// </summary>
    public List<string> OutputFormatFields
    {
      get
      {
        List<string> outputFormatFields = new List<string>();

        if (IsFunds)
        {
          outputFormatFields.Add("\"\"");
          outputFormatFields.Add("\"" + this.OutputFormatFonds + "\"");
        }
        else if (IsLME)
        {
          outputFormatFields.Add("\"" + this.OutputFormatLME + "\"");
          outputFormatFields.Add("\"\"");
        }
        else
        {
          outputFormatFields.Add("\"" + this.OutputFormatNonFonds + "\"");
          outputFormatFields.Add("\"\"");
        }
        return outputFormatFields;
      }
    }

    /// <summary>
    /// Appends each visible, enabled and checked field's description plus ';' in a fixed order,
    /// then wraps the list as LME:{...} without the last ';'. Example: date and trade give
    /// "LME:{&lt;date&gt;;&lt;trade&gt;}". With no fields the result is an empty string, which
    /// ValidateInput reports.
    /// </summary>
    private string OutputFormatLME
    {
      get
      {
        string result = "";
        string fields = "";
        if (this.LMEOutputDate)
        {
          fields += LMEFieldId.Date.ToDescription() + ";";
        }
        if (this.LMEOutputSettlement)
        {
          fields += LMEFieldId.Settlement.ToDescription() + ";";
        }
        if (this.LMEOutputProvEval)
        {
          fields += LMEFieldId.Provisional_Evaluation.ToDescription() + ";";
        }
        if (this.LMEOutputFinalEval)
        {
          fields += LMEFieldId.Final_Evaluation.ToDescription() + ";";
        }
        if (this.LMEOutputUnofficialBid)
        {
          fields += LMEFieldId.Unofficial_Bid.ToDescription() + ";";
        }
        if (this.LMEOutputUnofficialAsk)
        {
          fields += LMEFieldId.Unofficial_Ask.ToDescription() + ";";
        }
        if (this.LMEOutputOfficialBid)
        {
          fields += LMEFieldId.Official_Bid.ToDescription() + ";";
        }
        if (this.LMEOutputOfficialAsk)
        {
          fields += LMEFieldId.Official_Ask.ToDescription() + ";";
        }
        if (this.LMEOutputTrade)
        {
          fields += LMEFieldId.Trade.ToDescription() + ";";
        }

        // The empty check stops Substring from cutting the '{' off a bare "LME:{" when nothing is
        // selected.
        if (!string.IsNullOrEmpty(fields))
        {
          result = "LME:{";
          result += fields;
          result = result.Substring(0, result.Length - 1) + "}";
        }

        return result;
      }
    }

    /// <summary>
    /// Outside average mode the descriptions are joined with no separator, followed by the bond
    /// price or yield suffix. In average mode each field gets a trailing ';', no bond
    /// suffix is added, and the list is wrapped. For example, open and close give
    /// "AVG:{&lt;open&gt;;&lt;close&gt;}".
    /// </summary>
    private string OutputFormatNonFonds
    {
      get
      {
        string result = string.Empty;

        // Each field adds its description, plus ';' in average mode. The order is date, open,
        // high, low, close, volume.
        if (NonFondsOutputDate)
        {
          result += isAverage ? BondFieldId.Date.ToDescription() + ";" : BondFieldId.Date.ToDescription();
        }
        if (NonFondsOutputOpen)
        {
          result += isAverage ? BondFieldId.Open.ToDescription() + ";" : BondFieldId.Open.ToDescription();
        }
        if (NonFondsOutputHigh)
        {
          result += isAverage ? BondFieldId.High.ToDescription() + ";" : BondFieldId.High.ToDescription();
        }
        if (NonFondsOutputLow)
        {
          result += isAverage ? BondFieldId.Low.ToDescription() + ";" : BondFieldId.Low.ToDescription();
        }
        if (NonFondsOutputClose)
        {
          result += isAverage ? BondFieldId.Close.ToDescription() + ";" : BondFieldId.Close.ToDescription();
        }
        if (NonFondsOutputVolume)
        {
          result += isAverage ? BondFieldId.Volume.ToDescription() + ";" : BondFieldId.Volume.ToDescription();
        }
        // The bond price or yield suffix is added only outside average mode, after all field
        // descriptions.
        if (!isAverage)
        {
          if (this.BondsPrice)
          {
            result += HistoryParameterSet.BondPriceOutput;
          }
          if (this.BondsYield)
          {
            result += HistoryParameterSet.BondYieldOutput;
          }
        }

        // In average mode every field ends with ';', so dropping the final character removes the
        // trailing separator inside the braces.
        if (!string.IsNullOrEmpty(result) && isAverage)
        {
          string fields = "AVG:{";
          fields += result;
          fields = fields.Substring(0, fields.Length - 1) + "}";
          return fields;
        }

        return result;
      }
    }

    /// <summary>
    /// Joins the descriptions with no separator in the order redemption, issue, date. Returns an
    /// empty string when none is checked.
    /// </summary>
    private string OutputFormatFonds
    {
      get
      {
        string result = string.Empty;

        if (FondsOutputRedemption)
        {
          result += FondFieldId.Redemption.ToDescription();
        }
        if (FondsOutputIssue)
        {
          result += FondFieldId.Issue.ToDescription();
        }
        if (FondsOutputDate)
        {
          result += FondFieldId.Date.ToDescription();
        }

        return result;
      }
    }
    #endregion

    #endregion // Public Methods

    #region Control Handlers

    #region option

    private void optionFunds_ValueChanged(object sender, EventArgs e)
    {
      // The option handlers are detached while the other two groups are cleared, so those clears
      // do not re-enter these handlers. The listener is notified only after they are reattached.
      RemoveOptionChangedHandler();
      optionLME.CheckedIndex = -1;
      optionOther.CheckedIndex = -1;
      AppendOptionChangedHandler();

      if (OnInputStateChanged != null)
      {
        OnInputStateChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Same pattern as optionFunds_ValueChanged, leaving LME as the only selected group.
    /// </summary>
    private void optionLME_ValueChanged(object sender, EventArgs e)
    {
      RemoveOptionChangedHandler();
      optionFunds.CheckedIndex = -1;
      optionOther.CheckedIndex = -1;
      AppendOptionChangedHandler();

      if (OnInputStateChanged != null)
      {
        OnInputStateChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Same pattern again, leaving Other as the only selected group.
    /// </summary>
    private void optionOther_ValueChanged(object sender, EventArgs e)
    {
      RemoveOptionChangedHandler();
      optionFunds.CheckedIndex = -1;
      optionLME.CheckedIndex = -1;
      AppendOptionChangedHandler();

      if (OnInputStateChanged != null)
      {
        OnInputStateChanged(this, EventArgs.Empty);
      }
    }

    #endregion // option

    #region checkbox

    /// <summary>
    /// Shared by all eighteen checkboxes; it only forwards the change to OnInputStateChanged.
    /// </summary>
    private void checkBox_CheckedChanged(object sender, EventArgs e)
    {
      if (OnInputStateChanged != null)
      {
        OnInputStateChanged(this, EventArgs.Empty);
      }
    }

    #endregion // checkbox

    #endregion // Control Handlers

    #region Private Methods

    /// <summary>
    /// Enables the LME group and all its boxes when enabled is true, and clears its selection
    /// otherwise. In warehouse mode the six evaluation and bid/ask boxes are hidden and settlement
    /// is shown; otherwise the reverse applies.
    /// </summary>
    public void EnableDisableLME(bool enabled, bool isWarehouse)
    {
      // Handlers are detached so that resetting CheckedIndex to -1 neither clears the other groups
      // nor raises OnInputStateChanged.
      RemoveOptionChangedHandler();
      this.optionLME.Enabled = enabled;
      if (!enabled)
      {
        this.optionLME.CheckedIndex = -1;
      }
      AppendOptionChangedHandler();

      this.CB_LME_DATE.Enabled = enabled;
      this.CB_LME_PROVEVAL.Enabled = enabled;
      this.CB_LME_PROVEVAL.Visible = !isWarehouse;
      this.CB_LME_FINALEVAL.Enabled = enabled;
      this.CB_LME_FINALEVAL.Visible = !isWarehouse;
      this.CB_LME_UNOFFICIAL_BID.Enabled = enabled;
      this.CB_LME_UNOFFICIAL_BID.Visible = !isWarehouse;
      this.CB_LME_UNOFFICIAL_ASK.Enabled = enabled;
      this.CB_LME_UNOFFICIAL_ASK.Visible = !isWarehouse;
      this.CB_LME_OFFICIAL_BID.Enabled = enabled;
      this.CB_LME_OFFICIAL_BID.Visible = !isWarehouse;
      this.CB_LME_OFFICIAL_ASK.Enabled = enabled;
      this.CB_LME_OFFICIAL_ASK.Visible = !isWarehouse;

      //Move input location if not visible
      if (isWarehouse)
      {
        // With the six boxes hidden, Trade moves up to y=79 to close the gap. Otherwise it returns
        // to y=180 below them, and the X coordinate is kept.
        this.CB_LME_TRADE.Location = new Point(this.CB_LME_TRADE.Location.X, 79);
      }
      else
      {
        this.CB_LME_TRADE.Location = new Point(this.CB_LME_TRADE.Location.X, 180);
      }


      this.CB_LME_TRADE.Enabled = enabled;
      this.CB_LME_SETTLEMENT.Enabled = enabled;
      this.CB_LME_SETTLEMENT.Visible = isWarehouse;
    }

    /// <summary>
    /// Uses the same handler-detach pattern as EnableDisableLME, for the fund group and its three
    /// boxes.
    /// </summary>
    public void EnableDisableFund(bool enabled)
    {
      RemoveOptionChangedHandler();
      this.optionFunds.Enabled = enabled;
      if (!enabled)
      {
        this.optionFunds.CheckedIndex = -1;
      }
      AppendOptionChangedHandler();

      this.CB_FONDS_OUTPUT_DATE.Enabled = enabled;
      this.CB_FONDS_OUTPUT_ISSUE.Enabled = enabled;
      this.CB_FONDS_OUTPUT_REDEMPTION.Enabled = enabled;
    }

    /// <summary>
    /// The isAverage argument affects only the date box, which is disabled in average mode even
    /// when the group is enabled.
    /// </summary>
    public void EnableDisableOther(bool isAverage, bool enabled)
    {
      RemoveOptionChangedHandler();
      this.optionOther.Enabled = enabled;
      if (!enabled)
      {
        this.optionOther.CheckedIndex = -1;
      }
      AppendOptionChangedHandler();

      // The bond price/yield choice follows the group's enabled state, but its selected value is
      // kept.
      this.UOS_BONDS_OUTPUT.Enabled = enabled;
      this.CB_NON_FONDS_OUTPUT_CLOSE.Enabled = enabled;
      this.CB_NON_FONDS_OUTPUT_DATE.Enabled = enabled && !isAverage;
      this.CB_NON_FONDS_OUTPUT_HIGH.Enabled = enabled;
      this.CB_NON_FONDS_OUTPUT_LOW.Enabled = enabled;
      this.CB_NON_FONDS_OUTPUT_OPEN.Enabled = enabled;
      this.CB_NON_FONDS_OUTPUT_VOLUME.Enabled = enabled;
    }

    /// <summary>
    /// Outside the constructor, every call comes right after RemoveOptionChangedHandler, so each
    /// handler stays attached exactly once.
    /// </summary>
    private void AppendOptionChangedHandler()
    {
      optionFunds.ValueChanged += optionFunds_ValueChanged;
      optionLME.ValueChanged += optionLME_ValueChanged;
      optionOther.ValueChanged += optionOther_ValueChanged;
    }

    private void RemoveOptionChangedHandler()
    {
      optionFunds.ValueChanged -= optionFunds_ValueChanged;
      optionLME.ValueChanged -= optionLME_ValueChanged;
      optionOther.ValueChanged -= optionOther_ValueChanged;
    }

    /// <summary>
    /// Attaches the one shared handler to all eighteen checkboxes across the three groups.
    /// </summary>
    private void AppendCheckBoxChangedHandler()
    {
      this.CB_FONDS_OUTPUT_DATE.CheckedChanged += checkBox_CheckedChanged;
      this.CB_FONDS_OUTPUT_ISSUE.CheckedChanged += checkBox_CheckedChanged;
      this.CB_FONDS_OUTPUT_REDEMPTION.CheckedChanged += checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_DATE.CheckedChanged += checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_OPEN.CheckedChanged += checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_HIGH.CheckedChanged += checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_LOW.CheckedChanged += checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_CLOSE.CheckedChanged += checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_VOLUME.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_DATE.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_PROVEVAL.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_FINALEVAL.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_UNOFFICIAL_BID.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_UNOFFICIAL_ASK.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_OFFICIAL_BID.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_OFFICIAL_ASK.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_SETTLEMENT.CheckedChanged += checkBox_CheckedChanged;
      this.CB_LME_TRADE.CheckedChanged += checkBox_CheckedChanged;
    }

    /// <summary>
    /// Mirror of AppendCheckBoxChangedHandler, detaching the handler from the same eighteen boxes.
    /// </summary>
    private void RemoveCheckBoxChangedHandler()
    {
      this.CB_FONDS_OUTPUT_DATE.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_FONDS_OUTPUT_ISSUE.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_FONDS_OUTPUT_REDEMPTION.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_DATE.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_OPEN.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_HIGH.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_LOW.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_CLOSE.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_NON_FONDS_OUTPUT_VOLUME.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_DATE.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_PROVEVAL.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_FINALEVAL.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_UNOFFICIAL_BID.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_UNOFFICIAL_ASK.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_OFFICIAL_BID.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_OFFICIAL_ASK.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_SETTLEMENT.CheckedChanged -= checkBox_CheckedChanged;
      this.CB_LME_TRADE.CheckedChanged -= checkBox_CheckedChanged;
    }
    #endregion // Private Methods

    #region Protected Methods

    /// <summary>
    /// Writes each control's state under SettingsSuffix plus the control's Name; for example,
    /// context "Main" gives "Main_HistoryOutputFields_optionFunds". Option groups are stored as
    /// CheckedIndex text, checkboxes as bools, and the bond choice as its data value, "YIELD" or
    /// "PRICE". Nothing is written when ExcelAddin.Instance is null.
    /// </summary>
    public virtual void SaveSettings()
    {
      if (ExcelAddin.Instance != null)
      {
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.optionFunds.Name, this.optionFunds.CheckedIndex.ToString());
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_FONDS_OUTPUT_DATE.Name, this.CB_FONDS_OUTPUT_DATE.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_FONDS_OUTPUT_ISSUE.Name, this.CB_FONDS_OUTPUT_ISSUE.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_FONDS_OUTPUT_REDEMPTION.Name, this.CB_FONDS_OUTPUT_REDEMPTION.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.optionLME.Name, this.optionLME.CheckedIndex.ToString());
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_DATE.Name, this.CB_LME_DATE.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_PROVEVAL.Name, this.CB_LME_PROVEVAL.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_FINALEVAL.Name, this.CB_LME_FINALEVAL.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_UNOFFICIAL_BID.Name, this.CB_LME_UNOFFICIAL_BID.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_UNOFFICIAL_ASK.Name, this.CB_LME_UNOFFICIAL_ASK.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_OFFICIAL_BID.Name, this.CB_LME_OFFICIAL_BID.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_OFFICIAL_ASK.Name, this.CB_LME_OFFICIAL_ASK.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_TRADE.Name, this.CB_LME_TRADE.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_LME_SETTLEMENT.Name, this.CB_LME_SETTLEMENT.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.UOS_BONDS_OUTPUT.Name, this.UOS_BONDS_OUTPUT.CheckedItem.DataValue);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.optionOther.Name, this.optionOther.CheckedIndex.ToString());
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_DATE.Name, this.CB_NON_FONDS_OUTPUT_DATE.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_OPEN.Name, this.CB_NON_FONDS_OUTPUT_OPEN.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_HIGH.Name, this.CB_NON_FONDS_OUTPUT_HIGH.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_LOW.Name, this.CB_NON_FONDS_OUTPUT_LOW.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_CLOSE.Name, this.CB_NON_FONDS_OUTPUT_CLOSE.Checked);
        ExcelAddin.Instance.SaveSetting(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_VOLUME.Name, this.CB_NON_FONDS_OUTPUT_VOLUME.Checked);
      }
    }

    /// <summary>
    /// Reads back the keys SaveSettings writes, using -1 for option groups and false for checkboxes
    /// when a key is missing. The option handlers stay attached, so loading a group's index can run
    /// its ValueChanged handler, which clears groups loaded earlier and raises OnInputStateChanged.
    /// </summary>
    public virtual void LoadSettings()
    {
      if (ExcelAddin.Instance != null)
      {
        this.optionFunds.CheckedIndex = AppUtils.Settings.GetInt(this.SettingsSuffix + this.optionFunds.Name, -1);
        this.CB_FONDS_OUTPUT_DATE.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_FONDS_OUTPUT_DATE.Name, false);
        this.CB_FONDS_OUTPUT_ISSUE.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_FONDS_OUTPUT_ISSUE.Name, false);
        this.CB_FONDS_OUTPUT_REDEMPTION.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_FONDS_OUTPUT_REDEMPTION.Name, false);
        this.optionLME.CheckedIndex = AppUtils.Settings.GetInt(this.SettingsSuffix + this.optionLME.Name, -1);
        this.CB_LME_DATE.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_DATE.Name, false);
        this.CB_LME_FINALEVAL.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_FINALEVAL.Name, false);
        this.CB_LME_PROVEVAL.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_PROVEVAL.Name, false);
        this.CB_LME_UNOFFICIAL_BID.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_UNOFFICIAL_BID.Name, false);
        this.CB_LME_UNOFFICIAL_ASK.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_UNOFFICIAL_ASK.Name, false);
        this.CB_LME_OFFICIAL_BID.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_OFFICIAL_BID.Name, false);
        this.CB_LME_OFFICIAL_ASK.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_OFFICIAL_ASK.Name, false);
        this.CB_LME_TRADE.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_TRADE.Name, false);
        this.CB_LME_SETTLEMENT.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_LME_SETTLEMENT.Name, false);
        // A stored or default "PRICE" selects index 1, and any other value selects index 0
        // (YIELD), matching the item order set in InitializeComponent.
        this.UOS_BONDS_OUTPUT.CheckedIndex = "PRICE".Equals(AppUtils.Settings.GetString(this.SettingsSuffix + this.UOS_BONDS_OUTPUT.Name, "PRICE")) ? 1 : 0;
        this.optionOther.CheckedIndex = AppUtils.Settings.GetInt(this.SettingsSuffix + this.optionOther.Name, -1);
        this.CB_NON_FONDS_OUTPUT_DATE.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_DATE.Name, false);
        this.CB_NON_FONDS_OUTPUT_OPEN.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_OPEN.Name, false);
        this.CB_NON_FONDS_OUTPUT_HIGH.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_HIGH.Name, false);
        this.CB_NON_FONDS_OUTPUT_LOW.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_LOW.Name, false);
        this.CB_NON_FONDS_OUTPUT_CLOSE.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_CLOSE.Name, false);
        this.CB_NON_FONDS_OUTPUT_VOLUME.Checked = AppUtils.Settings.GetBool(this.SettingsSuffix + this.CB_NON_FONDS_OUTPUT_VOLUME.Name, false);
      }
    }

    #endregion // Protected Methods

    #region ISettingsControl Members
    /// <summary>
    /// SaveSettings and LoadSettings both build keys from this prefix, so it must return the same
    /// value between saving and loading. Being virtual, a subclass can change it.
    /// </summary>
    public virtual string SettingsSuffix
    {
      get { return this.ControlContext + "_HistoryOutputFields_"; }
    }

    /// <summary>
    /// Distinct values give separate instances of this control separate settings keys.
    /// </summary>
    public string ControlContext
    {
      get { return this.controlContext; }
      set { this.controlContext = value; }
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Holds designer components, which Dispose releases.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Infragistics.Win.UltraWinEditors.UltraOptionSet optionLME;
    private Infragistics.Win.UltraWinEditors.UltraOptionSet optionFunds;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_SETTLEMENT;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_DATE;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_TRADE;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_OFFICIAL_ASK;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_OFFICIAL_BID;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_UNOFFICIAL_BID;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_UNOFFICIAL_ASK;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_FINALEVAL;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_LME_PROVEVAL;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_FONDS_OUTPUT_REDEMPTION;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_FONDS_OUTPUT_ISSUE;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_FONDS_OUTPUT_DATE;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_NON_FONDS_OUTPUT_VOLUME;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_NON_FONDS_OUTPUT_CLOSE;
    private Infragistics.Win.UltraWinEditors.UltraOptionSet UOS_BONDS_OUTPUT;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_NON_FONDS_OUTPUT_LOW;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_NON_FONDS_OUTPUT_HIGH;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_NON_FONDS_OUTPUT_OPEN;
    public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_NON_FONDS_OUTPUT_DATE;
    internal Infragistics.Win.Misc.UltraGroupBox gbOutputFields;
    public Infragistics.Win.UltraWinEditors.UltraOptionSet optionOther;

    /// <summary>
    /// Releases the designer components only when called with disposing true, then defers to the
    /// base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates three single-item option sets with data values LME, OTHER and FND, and the bond
    /// option set with YIELD at index 0 and PRICE at index 1 checked. It also creates eighteen
    /// checkboxes that all start checked, and places every control inside gbOutputFields.
    /// Positions, texts and fonts come from the resource file.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryOutputFields));
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
      Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
      this.optionLME = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
      this.optionOther = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
      this.optionFunds = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
      this.CB_LME_SETTLEMENT = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_DATE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_TRADE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_OFFICIAL_ASK = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_OFFICIAL_BID = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_UNOFFICIAL_BID = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_UNOFFICIAL_ASK = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_FINALEVAL = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_LME_PROVEVAL = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_FONDS_OUTPUT_REDEMPTION = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_FONDS_OUTPUT_ISSUE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_FONDS_OUTPUT_DATE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_NON_FONDS_OUTPUT_VOLUME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_NON_FONDS_OUTPUT_CLOSE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.UOS_BONDS_OUTPUT = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
      this.CB_NON_FONDS_OUTPUT_LOW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_NON_FONDS_OUTPUT_HIGH = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_NON_FONDS_OUTPUT_OPEN = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.CB_NON_FONDS_OUTPUT_DATE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.gbOutputFields = new Infragistics.Win.Misc.UltraGroupBox();
      ((System.ComponentModel.ISupportInitialize)(this.optionLME)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.optionOther)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.optionFunds)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_SETTLEMENT)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_DATE)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_TRADE)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_OFFICIAL_ASK)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_OFFICIAL_BID)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_UNOFFICIAL_BID)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_UNOFFICIAL_ASK)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_FINALEVAL)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_PROVEVAL)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_FONDS_OUTPUT_REDEMPTION)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_FONDS_OUTPUT_ISSUE)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_FONDS_OUTPUT_DATE)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_VOLUME)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_CLOSE)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.UOS_BONDS_OUTPUT)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_LOW)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_HIGH)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_OPEN)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_DATE)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gbOutputFields)).BeginInit();
      this.gbOutputFields.SuspendLayout();
      this.SuspendLayout();
      // 
      // optionLME
      // 
      appearance1.BackColor = System.Drawing.Color.White;
      appearance1.BackColor2 = System.Drawing.Color.White;
      appearance1.BackColorDisabled = System.Drawing.Color.White;
      appearance1.BackColorDisabled2 = System.Drawing.Color.White;
      appearance1.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
      this.optionLME.Appearance = appearance1;
      this.optionLME.BackColor = System.Drawing.Color.White;
      this.optionLME.BackColorInternal = System.Drawing.Color.White;
      this.optionLME.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
      resources.ApplyResources(this.optionLME, "optionLME");
      appearance2.BackColorDisabled = System.Drawing.Color.White;
      appearance2.BackColorDisabled2 = System.Drawing.Color.White;
      this.optionLME.ItemAppearance = appearance2;
      valueListItem6.DataValue = "LME";
      resources.ApplyResources(valueListItem6, "valueListItem6");
      valueListItem6.ForceApplyResources = "";
      this.optionLME.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem6});
      this.optionLME.ItemSpacingVertical = 5;
      this.optionLME.Name = "optionLME";
      // 
      // optionOther
      // 
      appearance3.BackColor = System.Drawing.Color.White;
      appearance3.BackColor2 = System.Drawing.Color.White;
      appearance3.BackColorDisabled = System.Drawing.Color.White;
      appearance3.BackColorDisabled2 = System.Drawing.Color.White;
      appearance3.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
      this.optionOther.Appearance = appearance3;
      this.optionOther.BackColor = System.Drawing.Color.White;
      this.optionOther.BackColorInternal = System.Drawing.Color.White;
      this.optionOther.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
      resources.ApplyResources(this.optionOther, "optionOther");
      appearance4.BackColorDisabled = System.Drawing.Color.White;
      appearance4.BackColorDisabled2 = System.Drawing.Color.White;
      this.optionOther.ItemAppearance = appearance4;
      valueListItem8.DataValue = "OTHER";
      resources.ApplyResources(valueListItem8, "valueListItem8");
      valueListItem8.ForceApplyResources = "";
      this.optionOther.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem8});
      this.optionOther.ItemSpacingVertical = 5;
      this.optionOther.Name = "optionOther";
      // 
      // optionFunds
      // 
      appearance5.BackColor = System.Drawing.Color.White;
      appearance5.BackColor2 = System.Drawing.Color.White;
      appearance5.BackColorDisabled = System.Drawing.Color.White;
      appearance5.BackColorDisabled2 = System.Drawing.Color.White;
      appearance5.FontData.BoldAsString = resources.GetString("resource.BoldAsString2");
      this.optionFunds.Appearance = appearance5;
      this.optionFunds.BackColor = System.Drawing.Color.White;
      this.optionFunds.BackColorInternal = System.Drawing.Color.White;
      this.optionFunds.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
      resources.ApplyResources(this.optionFunds, "optionFunds");
      appearance6.BackColorDisabled = System.Drawing.Color.White;
      appearance6.BackColorDisabled2 = System.Drawing.Color.White;
      this.optionFunds.ItemAppearance = appearance6;
      valueListItem7.DataValue = "FND";
      resources.ApplyResources(valueListItem7, "valueListItem7");
      valueListItem7.ForceApplyResources = "";
      this.optionFunds.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem7});
      this.optionFunds.ItemSpacingVertical = 5;
      this.optionFunds.Name = "optionFunds";
      // 
      // CB_LME_SETTLEMENT
      // 
      this.CB_LME_SETTLEMENT.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_SETTLEMENT.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_SETTLEMENT.Checked = true;
      this.CB_LME_SETTLEMENT.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_SETTLEMENT, "CB_LME_SETTLEMENT");
      this.CB_LME_SETTLEMENT.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_SETTLEMENT.Name = "CB_LME_SETTLEMENT";
      this.CB_LME_SETTLEMENT.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_DATE
      // 
      this.CB_LME_DATE.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_DATE.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_DATE.Checked = true;
      this.CB_LME_DATE.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_DATE, "CB_LME_DATE");
      this.CB_LME_DATE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_DATE.Name = "CB_LME_DATE";
      this.CB_LME_DATE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_TRADE
      // 
      this.CB_LME_TRADE.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_TRADE.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_TRADE.Checked = true;
      this.CB_LME_TRADE.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_TRADE, "CB_LME_TRADE");
      this.CB_LME_TRADE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_TRADE.Name = "CB_LME_TRADE";
      this.CB_LME_TRADE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_OFFICIAL_ASK
      // 
      this.CB_LME_OFFICIAL_ASK.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_OFFICIAL_ASK.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_OFFICIAL_ASK.Checked = true;
      this.CB_LME_OFFICIAL_ASK.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_OFFICIAL_ASK, "CB_LME_OFFICIAL_ASK");
      this.CB_LME_OFFICIAL_ASK.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_OFFICIAL_ASK.Name = "CB_LME_OFFICIAL_ASK";
      this.CB_LME_OFFICIAL_ASK.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_OFFICIAL_BID
      // 
      this.CB_LME_OFFICIAL_BID.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_OFFICIAL_BID.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_OFFICIAL_BID.Checked = true;
      this.CB_LME_OFFICIAL_BID.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_OFFICIAL_BID, "CB_LME_OFFICIAL_BID");
      this.CB_LME_OFFICIAL_BID.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_OFFICIAL_BID.Name = "CB_LME_OFFICIAL_BID";
      this.CB_LME_OFFICIAL_BID.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_UNOFFICIAL_BID
      // 
      this.CB_LME_UNOFFICIAL_BID.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_UNOFFICIAL_BID.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_UNOFFICIAL_BID.Checked = true;
      this.CB_LME_UNOFFICIAL_BID.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_UNOFFICIAL_BID, "CB_LME_UNOFFICIAL_BID");
      this.CB_LME_UNOFFICIAL_BID.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_UNOFFICIAL_BID.Name = "CB_LME_UNOFFICIAL_BID";
      this.CB_LME_UNOFFICIAL_BID.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_UNOFFICIAL_ASK
      // 
      this.CB_LME_UNOFFICIAL_ASK.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_UNOFFICIAL_ASK.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_UNOFFICIAL_ASK.Checked = true;
      this.CB_LME_UNOFFICIAL_ASK.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_UNOFFICIAL_ASK, "CB_LME_UNOFFICIAL_ASK");
      this.CB_LME_UNOFFICIAL_ASK.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_UNOFFICIAL_ASK.Name = "CB_LME_UNOFFICIAL_ASK";
      this.CB_LME_UNOFFICIAL_ASK.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_FINALEVAL
      // 
      this.CB_LME_FINALEVAL.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_FINALEVAL.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_FINALEVAL.Checked = true;
      this.CB_LME_FINALEVAL.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_FINALEVAL, "CB_LME_FINALEVAL");
      this.CB_LME_FINALEVAL.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_FINALEVAL.Name = "CB_LME_FINALEVAL";
      this.CB_LME_FINALEVAL.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_LME_PROVEVAL
      // 
      this.CB_LME_PROVEVAL.BackColor = System.Drawing.Color.Transparent;
      this.CB_LME_PROVEVAL.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_LME_PROVEVAL.Checked = true;
      this.CB_LME_PROVEVAL.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_LME_PROVEVAL, "CB_LME_PROVEVAL");
      this.CB_LME_PROVEVAL.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_LME_PROVEVAL.Name = "CB_LME_PROVEVAL";
      this.CB_LME_PROVEVAL.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_FONDS_OUTPUT_REDEMPTION
      // 
      this.CB_FONDS_OUTPUT_REDEMPTION.BackColor = System.Drawing.Color.Transparent;
      this.CB_FONDS_OUTPUT_REDEMPTION.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_FONDS_OUTPUT_REDEMPTION.Checked = true;
      this.CB_FONDS_OUTPUT_REDEMPTION.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_FONDS_OUTPUT_REDEMPTION, "CB_FONDS_OUTPUT_REDEMPTION");
      this.CB_FONDS_OUTPUT_REDEMPTION.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_FONDS_OUTPUT_REDEMPTION.Name = "CB_FONDS_OUTPUT_REDEMPTION";
      this.CB_FONDS_OUTPUT_REDEMPTION.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_FONDS_OUTPUT_ISSUE
      // 
      this.CB_FONDS_OUTPUT_ISSUE.BackColor = System.Drawing.Color.Transparent;
      this.CB_FONDS_OUTPUT_ISSUE.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_FONDS_OUTPUT_ISSUE.Checked = true;
      this.CB_FONDS_OUTPUT_ISSUE.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_FONDS_OUTPUT_ISSUE, "CB_FONDS_OUTPUT_ISSUE");
      this.CB_FONDS_OUTPUT_ISSUE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_FONDS_OUTPUT_ISSUE.Name = "CB_FONDS_OUTPUT_ISSUE";
      this.CB_FONDS_OUTPUT_ISSUE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_FONDS_OUTPUT_DATE
      // 
      this.CB_FONDS_OUTPUT_DATE.BackColor = System.Drawing.Color.Transparent;
      this.CB_FONDS_OUTPUT_DATE.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_FONDS_OUTPUT_DATE.Checked = true;
      this.CB_FONDS_OUTPUT_DATE.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_FONDS_OUTPUT_DATE, "CB_FONDS_OUTPUT_DATE");
      this.CB_FONDS_OUTPUT_DATE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_FONDS_OUTPUT_DATE.Name = "CB_FONDS_OUTPUT_DATE";
      this.CB_FONDS_OUTPUT_DATE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_NON_FONDS_OUTPUT_VOLUME
      // 
      this.CB_NON_FONDS_OUTPUT_VOLUME.BackColor = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_VOLUME.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_VOLUME.Checked = true;
      this.CB_NON_FONDS_OUTPUT_VOLUME.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_NON_FONDS_OUTPUT_VOLUME, "CB_NON_FONDS_OUTPUT_VOLUME");
      this.CB_NON_FONDS_OUTPUT_VOLUME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_NON_FONDS_OUTPUT_VOLUME.Name = "CB_NON_FONDS_OUTPUT_VOLUME";
      this.CB_NON_FONDS_OUTPUT_VOLUME.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_NON_FONDS_OUTPUT_CLOSE
      // 
      this.CB_NON_FONDS_OUTPUT_CLOSE.BackColor = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_CLOSE.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_CLOSE.Checked = true;
      this.CB_NON_FONDS_OUTPUT_CLOSE.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_NON_FONDS_OUTPUT_CLOSE, "CB_NON_FONDS_OUTPUT_CLOSE");
      this.CB_NON_FONDS_OUTPUT_CLOSE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_NON_FONDS_OUTPUT_CLOSE.Name = "CB_NON_FONDS_OUTPUT_CLOSE";
      this.CB_NON_FONDS_OUTPUT_CLOSE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // UOS_BONDS_OUTPUT
      // 
      appearance7.BackColor = System.Drawing.Color.White;
      appearance7.BackColor2 = System.Drawing.Color.White;
      appearance7.BackColorDisabled = System.Drawing.Color.White;
      appearance7.BackColorDisabled2 = System.Drawing.Color.White;
      this.UOS_BONDS_OUTPUT.Appearance = appearance7;
      this.UOS_BONDS_OUTPUT.BackColor = System.Drawing.Color.White;
      this.UOS_BONDS_OUTPUT.BackColorInternal = System.Drawing.Color.White;
      this.UOS_BONDS_OUTPUT.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
      this.UOS_BONDS_OUTPUT.CheckedIndex = 1;
      resources.ApplyResources(this.UOS_BONDS_OUTPUT, "UOS_BONDS_OUTPUT");
      this.UOS_BONDS_OUTPUT.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007RadioButtonGlyphInfo;
      appearance8.BackColorDisabled = System.Drawing.Color.White;
      appearance8.BackColorDisabled2 = System.Drawing.Color.White;
      this.UOS_BONDS_OUTPUT.ItemAppearance = appearance8;
      valueListItem4.DataValue = "YIELD";
      resources.ApplyResources(valueListItem4, "valueListItem4");
      valueListItem4.ForceApplyResources = "";
      valueListItem5.CheckState = System.Windows.Forms.CheckState.Checked;
      valueListItem5.DataValue = "PRICE";
      resources.ApplyResources(valueListItem5, "valueListItem5");
      valueListItem5.ForceApplyResources = "";
      this.UOS_BONDS_OUTPUT.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem4,
            valueListItem5});
      this.UOS_BONDS_OUTPUT.ItemSpacingVertical = 5;
      this.UOS_BONDS_OUTPUT.Name = "UOS_BONDS_OUTPUT";
      // 
      // CB_NON_FONDS_OUTPUT_LOW
      // 
      this.CB_NON_FONDS_OUTPUT_LOW.BackColor = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_LOW.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_LOW.Checked = true;
      this.CB_NON_FONDS_OUTPUT_LOW.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_NON_FONDS_OUTPUT_LOW, "CB_NON_FONDS_OUTPUT_LOW");
      this.CB_NON_FONDS_OUTPUT_LOW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_NON_FONDS_OUTPUT_LOW.Name = "CB_NON_FONDS_OUTPUT_LOW";
      this.CB_NON_FONDS_OUTPUT_LOW.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_NON_FONDS_OUTPUT_HIGH
      // 
      this.CB_NON_FONDS_OUTPUT_HIGH.BackColor = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_HIGH.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_HIGH.Checked = true;
      this.CB_NON_FONDS_OUTPUT_HIGH.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_NON_FONDS_OUTPUT_HIGH, "CB_NON_FONDS_OUTPUT_HIGH");
      this.CB_NON_FONDS_OUTPUT_HIGH.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_NON_FONDS_OUTPUT_HIGH.Name = "CB_NON_FONDS_OUTPUT_HIGH";
      this.CB_NON_FONDS_OUTPUT_HIGH.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_NON_FONDS_OUTPUT_OPEN
      // 
      this.CB_NON_FONDS_OUTPUT_OPEN.BackColor = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_OPEN.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_OPEN.Checked = true;
      this.CB_NON_FONDS_OUTPUT_OPEN.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_NON_FONDS_OUTPUT_OPEN, "CB_NON_FONDS_OUTPUT_OPEN");
      this.CB_NON_FONDS_OUTPUT_OPEN.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_NON_FONDS_OUTPUT_OPEN.Name = "CB_NON_FONDS_OUTPUT_OPEN";
      this.CB_NON_FONDS_OUTPUT_OPEN.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // CB_NON_FONDS_OUTPUT_DATE
      // 
      this.CB_NON_FONDS_OUTPUT_DATE.BackColor = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_DATE.BackColorInternal = System.Drawing.Color.Transparent;
      this.CB_NON_FONDS_OUTPUT_DATE.Checked = true;
      this.CB_NON_FONDS_OUTPUT_DATE.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.CB_NON_FONDS_OUTPUT_DATE, "CB_NON_FONDS_OUTPUT_DATE");
      this.CB_NON_FONDS_OUTPUT_DATE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
      this.CB_NON_FONDS_OUTPUT_DATE.Name = "CB_NON_FONDS_OUTPUT_DATE";
      this.CB_NON_FONDS_OUTPUT_DATE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
      // 
      // gbOutputFields
      // 
      appearance9.BorderColor = System.Drawing.Color.Black;
      this.gbOutputFields.Appearance = appearance9;
      this.gbOutputFields.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Far;
      appearance10.BorderColor = System.Drawing.Color.Black;
      this.gbOutputFields.ContentAreaAppearance = appearance10;
      this.gbOutputFields.Controls.Add(this.optionLME);
      this.gbOutputFields.Controls.Add(this.optionOther);
      this.gbOutputFields.Controls.Add(this.optionFunds);
      this.gbOutputFields.Controls.Add(this.CB_LME_SETTLEMENT);
      this.gbOutputFields.Controls.Add(this.CB_LME_DATE);
      this.gbOutputFields.Controls.Add(this.CB_LME_TRADE);
      this.gbOutputFields.Controls.Add(this.CB_LME_OFFICIAL_ASK);
      this.gbOutputFields.Controls.Add(this.CB_LME_OFFICIAL_BID);
      this.gbOutputFields.Controls.Add(this.CB_LME_UNOFFICIAL_BID);
      this.gbOutputFields.Controls.Add(this.CB_LME_UNOFFICIAL_ASK);
      this.gbOutputFields.Controls.Add(this.CB_LME_FINALEVAL);
      this.gbOutputFields.Controls.Add(this.CB_LME_PROVEVAL);
      this.gbOutputFields.Controls.Add(this.CB_FONDS_OUTPUT_REDEMPTION);
      this.gbOutputFields.Controls.Add(this.CB_FONDS_OUTPUT_ISSUE);
      this.gbOutputFields.Controls.Add(this.CB_FONDS_OUTPUT_DATE);
      this.gbOutputFields.Controls.Add(this.CB_NON_FONDS_OUTPUT_VOLUME);
      this.gbOutputFields.Controls.Add(this.CB_NON_FONDS_OUTPUT_CLOSE);
      this.gbOutputFields.Controls.Add(this.UOS_BONDS_OUTPUT);
      this.gbOutputFields.Controls.Add(this.CB_NON_FONDS_OUTPUT_LOW);
      this.gbOutputFields.Controls.Add(this.CB_NON_FONDS_OUTPUT_HIGH);
      this.gbOutputFields.Controls.Add(this.CB_NON_FONDS_OUTPUT_OPEN);
      this.gbOutputFields.Controls.Add(this.CB_NON_FONDS_OUTPUT_DATE);
      resources.ApplyResources(this.gbOutputFields, "gbOutputFields");
      appearance11.BorderColor = System.Drawing.Color.Black;
      appearance11.FontData.BoldAsString = resources.GetString("resource.BoldAsString3");
      this.gbOutputFields.HeaderAppearance = appearance11;
      this.gbOutputFields.Name = "gbOutputFields";
      // 
      // HistoryOutputFields
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.gbOutputFields);
      this.Name = "HistoryOutputFields";
      ((System.ComponentModel.ISupportInitialize)(this.optionLME)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.optionOther)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.optionFunds)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_SETTLEMENT)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_DATE)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_TRADE)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_OFFICIAL_ASK)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_OFFICIAL_BID)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_UNOFFICIAL_BID)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_UNOFFICIAL_ASK)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_FINALEVAL)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_LME_PROVEVAL)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_FONDS_OUTPUT_REDEMPTION)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_FONDS_OUTPUT_ISSUE)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_FONDS_OUTPUT_DATE)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_VOLUME)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_CLOSE)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.UOS_BONDS_OUTPUT)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_LOW)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_HIGH)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_OPEN)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.CB_NON_FONDS_OUTPUT_DATE)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gbOutputFields)).EndInit();
      this.gbOutputFields.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
