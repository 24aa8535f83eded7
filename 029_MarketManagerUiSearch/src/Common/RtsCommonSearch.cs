/*
 * Provides the common search sub-control, which adds a free-text ISIN/WKN/Name box above the base
 * class's parameter panel and offers accessors that read the market and currency multi-select
 * parameters by key. Value changes of the text parameter start a search through OnDoSearch, and
 * its validation state enables or disables the check editors and select controls in the scroll
 * panel. GetTerms passes on the base class's terms only when the text box yields a term, so the
 * other criteria never form a request on their own. When saved properties are applied,
 * "searchstring" terms go to the text parameter and the rest go to the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Core;

using MarketManager.Data.Web;

using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data.Web.XmlInterface;


using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinListView;

using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Search.Controls;
using MarketManager.Ui.Search.Controls.ParameterControls;
using System.IO;


using MarketManager.Data.Metadata;

namespace MarketManager.Ui.Search.Common
{
    internal class RtsCommonSearch : RtsBaseSearchSubControl
    {
        #region private fields
     
        #region parameters
        /// <summary>
        /// Free-text parameter bound to the "searchstring" field. ApplyProperties picks saved terms
        /// by that same field name, so the two strings must stay equal.
        /// </summary>
        private SearchParameterText multiTextParameter = new SearchParameterText("CommonSearchMultiTextBox", "ISIN/WKN/Name", "searchstring", MetadataConsumer.WebserverMarketstars, true, true);
        #endregion
        #region parameter controls
        /// <summary>
        /// Created in InitializeComponents rather than in the field initializer, so it is null
        /// until then. GetShowTexts dereferences it without a check.
        /// </summary>
        private RtsMultiTextBox multiTextBox;
        #endregion
        #endregion
        public RtsCommonSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance) :
            base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            // Must run first because it creates the components container that Dispose releases.
            InitializeComponent();

            // Subscribed once here; Dispose detaches this ValueChanged handler again.
            multiTextParameter.ValueChanged += multiTextParameter_ValueChanged;
            multiTextParameter.EnabledChanged += multiTextParameter_EnabledChanged;
                        
            InitializeComponents();

            // Sets the initial enabling from the current validation, because the handler only
            // reacts to later value changes.
            SetCheckBoxEnabling(multiTextParameter.Validation == SearchParameterValueValidation.Valid);
        }

        #region private methods

        private List<FinderMetaListElement> LoadMetdadataMarket(MSC_SearchMetadata MSCmetadata)
        {
            List<FinderMetaListElement> resultList = new List<FinderMetaListElement>();
            if (MSCmetadata != null)
            {
                for (int z = 0; z < MSCmetadata.market.Length; z++)
                {
                    SearchMetadataMarket market = MSCmetadata.market[z];
                    FinderMetaListElement currEl = new FinderMetaListElement();
                    currEl.key = market.vwdsymbol;
                    currEl.name = market.name;

                    resultList.Add(currEl);
                }
            }
            return resultList;
        }

        private List<FinderMetaListElement> LoadMetdadataCurrency(MSC_SearchMetadata MSCmetadata)
        {
            List<FinderMetaListElement> resultList = new List<FinderMetaListElement>();
            if (MSCmetadata != null)
            {
                for (int z = 0; z < MSCmetadata.currency.Length; z++)
                {
                    SearchMetadataCurrency currency = MSCmetadata.currency[z];
                    FinderMetaListElement currEl = new FinderMetaListElement();
                    currEl.key = currency.isosymbol;
                    currEl.name = currency.name;

                    resultList.Add(currEl);
                }
            }
            return resultList;
        }
        /// <summary>
        /// Returns only the current value of the first linked-terms group; for a single typed term
        /// "abc" that is "abc". With no group, or an empty first group, it returns an empty string.
        /// </summary>
        public string GetRequestQueryCommon()
        {
            ReadOnlyCollection<LinkedTerms> linkedTerms = multiTextParameter.GetTerm();
            if (linkedTerms.Count < 1)
            {
                return "";
            }
            else
            {
                if (linkedTerms[0].Count < 1)
                {
                    return "";
                }
                else
                {
                    return linkedTerms[0].Current.Value;
                }
            }
        }
        /// <summary>
        /// Returns the selected currency keys, or an empty array when nothing usable is selected.
        /// </summary>
        public string[] GetCurrencies()
        {
            string[] ret = new string[] { };
            try
            {
                string key = "COMMON_CURRENCY";
                SearchParameterMultiSelect multiSelectParam = (SearchParameterMultiSelect)SearchParameters.GetSearchParamterByKey(key);
                // Keys are copied only when the parameter has a value and is valid, enabled and
                // visible; otherwise the empty array created above is returned.
                if ((!multiSelectParam.IsValueNullOrEmpty) && (multiSelectParam.Validation == SearchParameterValueValidation.Valid) && (multiSelectParam.Enabled) && (multiSelectParam.Visible))
                {
                    ret = new string[multiSelectParam.Value.Keys.Count];
                    for (int i = 0; i < multiSelectParam.Value.Keys.Count; i++)
                    {
                        ret[i] = multiSelectParam.Value.Keys[i];
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the lookup, the cast or the copy returns ret as it stands:
                // empty, or partly filled if the copy loop failed.
                return ret;
            }
            return ret;
        }
        /// <summary>
        /// Follows the same rules as GetCurrencies, applied to the COMMON_MARKET parameter.
        /// </summary>
        public string[] GetMarkets()
        {
            string[] ret = new string[] { };
            try
            {
                string key = "COMMON_MARKET";
                SearchParameterMultiSelect multiSelectParam = (SearchParameterMultiSelect)SearchParameters.GetSearchParamterByKey(key);
                if ((!multiSelectParam.IsValueNullOrEmpty) && (multiSelectParam.Validation == SearchParameterValueValidation.Valid) && (multiSelectParam.Enabled) && (multiSelectParam.Visible))
                {
                    ret = new string[multiSelectParam.Value.Keys.Count];
                    for (int i = 0; i < multiSelectParam.Value.Keys.Count; i++)
                    {
                        ret[i] = multiSelectParam.Value.Keys[i];
                    }
                }
            }
            catch (Exception)
            {
                return ret;
            }
            return ret;
        }
       
        /// <summary>
        /// Concatenates the selected keys with no separator, so keys "A" and "B" give "AB". A null
        /// Value or null Keys gives an empty string.
        /// </summary>
        private string LoadCheckBoxData(SearchParameterMultiSelect sp)
        {
            string ret = "";
            if (sp.Value != null)
            {
                if (sp.Value.Keys != null)
                {
                    foreach (string key in sp.Value.Keys)
                    {
                        ret += key;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns market keys followed by currency keys as one string. Unlike GetMarkets, it
        /// ignores validation, enabling and visibility, and the cast throws if either key maps to a
        /// parameter that is not a multi-select.
        /// </summary>
        public string GetCheckBoxData()
        {
            string ret = "";
            string marketKey = "COMMON_MARKET";
            string currencyKey = "COMMON_CURRENCY";
            SearchParameterBase sp = SearchParameters.GetSearchParamterByKey(marketKey);
            ret += LoadCheckBoxData((SearchParameterMultiSelect)sp);
            sp = SearchParameters.GetSearchParamterByKey(currencyKey);
            ret += LoadCheckBoxData((SearchParameterMultiSelect)sp);
            return ret;
        }

        #endregion
        #region event handling methods
        #region parameter events
        private void multiTextParameter_ValueChanged(object sender, EventArgs e)
        {
            // The enabled state of the other criteria follows the validity of the text.
            SetCheckBoxEnabling(multiTextParameter.Validation == SearchParameterValueValidation.Valid);
        }

        private void multiTextParameter_EnabledChanged(object sender, EventArgs e)
        {
            // Starts a search with the current request whenever the text parameter is enabled or
            // disabled.
            OnDoSearch(this, this.GetRequestQuery());
        }
        #endregion
        #region Searchsubcontrol methods
        private void SetCheckBoxEnabling(bool endabled)
        {
            SetEnablingStatus(scrollablePanel, endabled);
            // Repaints once after the whole panel tree has been updated.
            Refresh();
        }
        /// <summary>
        /// Recurses through the whole tree under the given control. Only UltraCheckEditor and
        /// SelectControl instances change state, but the children of every control are visited, so
        /// nested editors are reached too.
        /// </summary>
        private void SetEnablingStatus(Control control, bool enable)
        {
            if (control is UltraCheckEditor)
            {
                control.Enabled = enable;
            }
            else if (control is SelectControl)
            {
                control.Enabled = enable;
            }
            foreach (Control childControl in control.Controls)
            {
                SetEnablingStatus(childControl, enable);
            }
        }
        #endregion
        #region parameter controls
        private void Parameter_ValueChanged(object sender, EventArgs e)
        {
            // Every value change from the text box starts a new search with the full request
            // query.
            this.OnDoSearch(this, this.GetRequestQuery());
        }
        #endregion
        #endregion
        #region protected members
        /// <summary>
        /// Gets the file name of user settings.
        /// </summary>
        protected override string UserSettingsFileName
        {
            get
            {
                // Called with one argument, Path.Combine returns the name unchanged, so the base
                // class receives a bare file name.
                return Path.Combine("commonsearch_user_settings.xml");
            }
        }
        /// <summary>
        /// Gets the show texts.
        /// </summary>
        /// <returns>A list of texts</returns>
        public override List<string> GetShowTexts()
        {
            List<string> showTexts = base.GetShowTexts();
            string multiTextParameterQueryAsText = multiTextBox.Parameter.ShowText();
            string criteriaName = AppUtils.Translations[multiTextBox.Parameter.Name];
            string concatedValues = string.Empty;

            if (!string.IsNullOrEmpty(multiTextParameterQueryAsText))
            {
                // ShowText is expected to start with the translated criteria name plus one
                // separator character. Remove drops both and leaves the '@'-separated values.
                multiTextParameterQueryAsText = multiTextParameterQueryAsText.Remove(0, criteriaName.Length + 1);
                // Empty pieces are dropped. The values are joined with ", " and the trailing ", "
                // is cut, so "abc@def" becomes "abc, def".
                string[] splitValues = multiTextParameterQueryAsText.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                for (int outerCounter = 0; outerCounter < splitValues.Length; outerCounter++)
                {
                    concatedValues += splitValues[outerCounter] + ", ";
                }
                if (!string.IsNullOrEmpty(concatedValues))
                {
                    concatedValues = concatedValues.Remove(concatedValues.Length - 2);
                }

                // Inserted at position 0 so the free-text criterion is listed before the base
                // class's texts, in the form "criteriaName: abc, def".
                showTexts.Insert(0, criteriaName + ": " + concatedValues);
            }

            return showTexts;
        }

        /// <summary>
        /// Text terms come first in the result. When the text parameter yields none, the result is
        /// empty even if base parameters are set, so includeInactive affects only the base terms.
        /// </summary>
        public override ReadOnlyCollection<LinkedTerms> GetTerms(bool includeInactive)
        {
            List<LinkedTerms> allTerms = new List<LinkedTerms>();
            if (multiTextParameter != null)
            {
                allTerms.AddRange(multiTextParameter.GetTerm());
            }
            if (allTerms.Count != 0)
            {
                // only if search string is available, other params would be accepted
                allTerms.AddRange(base.GetTerms(includeInactive));
            }
            return new ReadOnlyCollection<LinkedTerms>(allTerms);

        }
        protected override void InitializeComponents(bool expandModifierdParameters)
        {
            base.InitializeComponents(expandModifierdParameters);
            // Built after the base panel exists, because the box is added to scrollablePanel.
            multiTextBox = new RtsMultiTextBox(multiTextParameter, this, configAppearance);
            multiTextBox.Parameter.ValueChanged += new System.EventHandler(Parameter_ValueChanged);

            scrollablePanel.Controls.Add(multiTextBox);
            // Moves the text box to the last index of the panel's child collection.
            scrollablePanel.Controls.SetChildIndex(multiTextBox, scrollablePanel.Controls.Count - 1);

            // The panel grows by the box's height before ResizeComponents recalculates the layout.
            scrollablePanel.Height += multiTextBox.Height;

            ResizeComponents();
        }

        /// <summary>
        /// Gets a value of <see cref="MetadataConsumer"/> for the sub control.
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get
            {
                return MetadataConsumer.WebserverMarketstars;
            }
        }

        public override ControlType ControlType
        {
            get
            {
                return ControlType.CommonSearch;
            }
        }

        protected override void ApplyProperties(SearchSerializableProperties properties, bool external)
        {
            // The base class applies its own parameters first. Afterwards, this control takes over
            // only the terms for its own text field.
            base.ApplyProperties(properties, external);
            // under control of this sub control
            foreach (LinkedTerms linkedTerms in properties.LinkedTerms)
            {
                if (linkedTerms.Current.Field == "searchstring")
                {
                    // Each matching entry is passed to SetTerm in the order it appears in the
                    // saved properties.
                    multiTextParameter.SetTerm(linkedTerms);
                }
            }
        }

        protected override void ResetAll()
        {
            // Searches are suppressed while both the text parameter and the base parameters reset,
            // so their change events do not each start a search. ResumeDoSearch must run
            // afterwards to re-enable them.
            SuppressDoSearch();
            multiTextParameter.Reset();
            base.ResetAll();
            ResumeDoSearch();
        }
        public override void ShowDisplayConfigForm()
        {
            base.ShowDisplayConfigForm();
            // made some changes -> may chnage enabling status of subcontrols
            SetCheckBoxEnabling(multiTextParameter.Validation == SearchParameterValueValidation.Valid);

        }
        #endregion
        #region disposing
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations 
        /// before the <see cref="RtsBaseSearchSubControl"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
                // release event handlers for rts multi text box
                if (multiTextBox != null)
                {
                    if (multiTextBox.Parameter != null)
                    {
                        // release event handling for the selected search param.
                        multiTextBox.Parameter.ValueChanged -= Parameter_ValueChanged;
                    }
                    // The box is disposed only after its parameter handler has been detached.
                    multiTextBox.Dispose();
                }
                // cancel events
                if (multiTextParameter != null)
                {
                    // Detaches the ValueChanged subscription made in the constructor.
                    multiTextParameter.ValueChanged -= multiTextParameter_ValueChanged;
                }
            }

            // Base disposal runs last, after this control's own box and handlers have been
            // released.
            base.Dispose(disposing);
        }
        #endregion


        private IContainer components = null;
        #region InitializeComponent()
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
