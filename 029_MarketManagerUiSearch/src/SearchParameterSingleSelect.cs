/*
 * Single-choice search parameter. A key is accepted only if it matches a metadata entry. The key
 * is sent as one equality term with the metadata prefix, and read back from a term with that
 * prefix stripped. When the value or the enabled state changes, it raises three binding events,
 * each only when a handler is attached and its map is non-empty. OnBeforeValueChange stores the
 * key that is about to be replaced in lastValue. OnValueChanged and OnEnabledChanged then pass
 * that key as LastValue and the present key as CurrentValue. For LastValue to hold the earlier
 * key, OnBeforeValueChange has to run before the new value is stored.
 */
using MarketManager.Data.Metadata;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Search.Parameters;
using System.Collections.ObjectModel;
using System;
using MarketManager.Core;
using System.Text;
using MarketManager.Data.Web.XmlInterface;
using System.Collections.Generic;


namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Represents an inputfield with predefined content where only one selection is allowd
    /// </summary>
    internal class SearchParameterSingleSelect : SearchParameterSelectBase<SearchParameterValueSingleSelect>
    {
        
        /// <summary>
        /// Handed to BindingDataChange handlers by reference, not copied. Handlers therefore see
        /// any later edits to this map. While it is empty, OnBindingDataChange raises nothing.
        /// </summary>
        private Dictionary<string,List<string>> bindingData = new Dictionary<string,List<string>>();
        /// <summary>
        /// Passed together with bindingDeactivationInnerTabs in BindingInnerTabChange. The event
        /// fires if either of the two maps has entries.
        /// </summary>
        private Dictionary<string,List<string>> bindingActivationInnerTabs = new Dictionary<string,List<string>>();
        private Dictionary<string, List<string>> bindingDeactivationInnerTabs = new Dictionary<string, List<string>>();
        /// <summary>
        /// Same role as bindingData, but delivered through DeactivateBindingDataChange.
        /// </summary>
        private Dictionary<string,List<string>> deactivateBindingData = new Dictionary<string,List<string>>();
        /// <summary>
        /// Key held before the latest value change or enable toggle. It starts as the empty string,
        /// so the first event reports LastValue "".
        /// </summary>
        private string lastValue = "";
 
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Lookup ID</param>
        /// <param name="name">Name of the instance</param>
        /// <param name="field">A unique non-empty string that is later sent to the web service</param>
        /// <param name="metadata">Metadata which the selectable options will be loaded from</param>
        /// <param name="searchType">Search Type this parameter belongs to</param>
        public SearchParameterSingleSelect(string id, string name, string field, SearchParameterMetadata metadata, MetadataConsumer searchType)
            : base(id, name, field, metadata, SearchParameterInputType.CheckBoxes, searchType)
        {
        }

        /// <summary>
        /// The raisers read Count on these maps whenever a handler is attached. A map assigned
        /// through these setters must therefore not be null at that point.
        /// </summary>
        public Dictionary<string, List<string>> BindingActivationInnerTabs
        {
            get { return bindingActivationInnerTabs; }
            set { bindingActivationInnerTabs = value; }
        }
        
        public Dictionary<string, List<string>> BindingDeactivationInnerTabs
        {
            get { return bindingDeactivationInnerTabs; }
            set { bindingDeactivationInnerTabs = value; }
        }
        
        public Dictionary<string, List<string>> BindingData
        {
            get { return bindingData; }
            set { bindingData = value; }
        }

        public Dictionary<string, List<string>> DeactivateBindingData
        {
            get { return deactivateBindingData; }
            set { deactivateBindingData = value; }
        }

       #region Validation
        /// <summary>
        /// A non-empty key must equal the Key of some metadata entry (string.Equals,
        /// case-sensitive), or UnknownSelection is returned. The loop visits every entry without
        /// breaking. For example, with entry keys "A" and "B", "B" goes on to base.Validate and "C"
        /// returns UnknownSelection. A null or empty key returns Empty.
        /// </summary>
        public override SearchParameterValueValidation Validate(SearchParameterValueSingleSelect value)
        {
            if (!string.IsNullOrEmpty(value.Key))
            {
                bool result = false;
                foreach (SearchMetadataEntry entry in this.Metadata)
                {
                    if (entry.Key.Equals(value.Key))
                    {
                        result = true;
                    }
                }
                if (!result)
                {
                    return SearchParameterValueValidation.UnknownSelection;
                }

                return base.Validate(value);
            }
            else
            {
                return SearchParameterValueValidation.Empty;
            }
             
        }
        #endregion

        #region GetTerm / SetTerm

        /// <summary>
        /// Special parameters are handled entirely by SearchParametersSpecialTreatment. Otherwise,
        /// exceptions are logged at Info level and swallowed, which leaves Value as it was.
        /// </summary>
        public override void SetTerm(LinkedTerms terms)
        {
            //Special Parameter
            if (this.IsSpecialParameter)
            {
                SearchParametersSpecialTreatment.SetTerm(this, terms);
                return;
            }

            try
            {
                // If the terms list has no first element or no Head, Value is left untouched. A
                // null terms argument throws inside the try and is only logged.
                if (terms.MoveFirst() && terms.Head != null)
                {
                    string termKey = terms.Head.Value;
                    //Remove Prefix
                    if (!string.IsNullOrEmpty(this.TermValuePrefix))
                    {
                        // Replace removes every occurrence of the prefix, not only a leading one.
                        // For example, prefix "X_" turns "X_12" into "12".
                        termKey = termKey.Replace(this.TermValuePrefix, "");
                    }
        
                    this.Value = new SearchParameterValueSingleSelect(termKey);
                }

            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());

            }
                      
            
        }

        /// <summary>
        /// The shared linkedtermsCollection is cleared first, so the result reflects only this
        /// call. AsReadOnly wraps that same list, so a later GetTerm call also empties a collection
        /// returned earlier. The outcome depends on the validation field having been set to Valid
        /// before this call.
        /// </summary>
        public override ReadOnlyCollection<LinkedTerms> GetTerm()
        {
            this.linkedtermsCollection.Clear();

            //Checks if the Parameter is disabled
            if (!Enabled)
            {
                return this.linkedtermsCollection.AsReadOnly();
            }

            // Special Parameter
            if (this.IsSpecialParameter)
            {
                return SearchParametersSpecialTreatment.GetTerm(this);
            }
                           
            try 
            {
                Term term;
                LinkedTerms LinkedTerms = new LinkedTerms();
                if (this.validation == SearchParameterValueValidation.Valid)
                {
                    term = new Term(this.Field, Operator.Equal, this.Value.Key, this.TermValuePrefix);

                    // The term is set as Head, so each result holds exactly one LinkedTerms with a
                    // single equality term.
                    LinkedTerms.Head = term;
                    //Workaround before: term cannot be null
                    if (!string.IsNullOrEmpty(term.Value))
                    {
                        this.linkedtermsCollection.Add(LinkedTerms);
                    }
                }

                return this.linkedtermsCollection.AsReadOnly();

            }
            catch (Exception ex)    
            {
                // Clearing again ensures that a failure never returns a partially built
                // collection.
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
                this.linkedtermsCollection.Clear();
                
                return this.linkedtermsCollection.AsReadOnly();
            }

        }

        #endregion
        #region Clone and Reset Methods
        /// <summary>
        /// Clones a SearchParameterSingleSelect.
        /// </summary>
        /// <returns>The clone of a SearchParameterSingleSelect</returns>
        public override SearchParameterBase Clone()
        {
            // Only the definition plus IsActive and IsInUserConfig are copied. Value, the four
            // binding maps and the event handlers are not copied. A clone starts with empty maps
            // and raises no binding events until maps are assigned.
            SearchParameterSingleSelect clone = new SearchParameterSingleSelect(this.Id, this.Name, this.Field, this.Metadata, this.SearchType);
            clone.IsActive = this.IsActive;
            clone.IsInUserConfig = this.IsInUserConfig;

            return clone;
        }

        /// <summary>
        /// Sets the SearchParameterSingleSelect back to default value.
        /// </summary>
        public override void Reset()
        {
            // A null key makes Validate return Empty, GetTerm add nothing, and ShowText return an
            // empty string.
            this.Value = new SearchParameterValueSingleSelect(null);
            base.Reset();
        }
        #endregion

        #region ShowText
        /// <summary>
        /// Returns the show text of the SearchParameter
        /// </summary>
        /// <returns>ShowText</returns>
        public override string ShowText()
        {
            // Builds "Name: EntryName", where the entry is found by key. For example, a name
            // translated as "Region" and key "EU" on an entry named "Europe" gives "Region:
            // Europe". If no entry matches, the text ends after ": ".
            if (this.Value != null && !string.IsNullOrEmpty(this.Value.Key))
            {
                StringBuilder b = new StringBuilder();

                //Name
                b.Append(AppUtils.Translations[this.Name]);
                b.Append(": ");

                //Key / Value
                foreach (SearchMetadataEntry entry in this.Metadata)
                {
                    if (entry.Key == this.Value.Key)
                    {
                        b.Append(entry.Name);
                        break;
                    }
                }

                return b.ToString();
            }
            return string.Empty;
        }
        #endregion

        #region Events


        /// <summary>
        /// Carries the previous key, the current key ("" when Value is null), and the binding map
        /// belonging to the event being raised.
        /// </summary>
        public class BindingChangeEventsArgs : EventArgs
        {
            private string lastValue = null;
            private string currentValue = null;
            private Dictionary<string, List<string>> bindingData = null;

            /// <summary>
            /// Constructor of a new object.
            /// </summary>
            /// <param name="lastValue">The last added value to the row.</param>
            /// <param name="currentValue">The value of the row that has been added.</param>
            /// <param name="bindingData"></param>
            public BindingChangeEventsArgs(string lastValue, string currentValue,  Dictionary<string, List<string>> bindingData)
            {
                this.lastValue = lastValue;
                this.currentValue = currentValue;
                this.bindingData = bindingData;
            }

            /// <summary>
            /// Gets the last value of a row.
            /// </summary>
            public string LastValue
            {
                get { return this.lastValue; }
            }

            /// <summary>
            /// Gets the current value of a row.
            /// </summary>
            public string CurrentValue
            {
                get { return this.currentValue; }
            }

            /// <summary>
            /// Gets the data bindings of a row.
            /// </summary>
            public Dictionary<string, List<string>> BindingData
            {
                get { return this.bindingData; }
            }
        }

       
        /// <summary>
        /// Carries both inner-tab maps at once, so one handler can apply activations and
        /// deactivations together.
        /// </summary>
        public class BindingInnerTabChangeEventArgs : EventArgs
        {
            private string lastValue = null;
            private string currentValue = null;

            private Dictionary<string, List<string>> bindingActivationInnerTabs = null;

            private Dictionary<string, List<string>> bindingDeactivationInnerTabs = null;

            /// <summary>
            /// Constructor of a new object.
            /// </summary>
            /// <param name="lastValue">The last added value to the row.</param>
            /// <param name="currentValue">The value of the row that has been added.</param>
            /// <param name="bindingActivationInnerTabs"></param>
            /// <param name="bindingDeactivationInnerTabs"></param>
            public BindingInnerTabChangeEventArgs(string lastValue, string currentValue, Dictionary<string, List<string>> bindingActivationInnerTabs, Dictionary<string, List<string>> bindingDeactivationInnerTabs)
            {
                this.lastValue = lastValue;
                this.currentValue = currentValue;
                this.bindingActivationInnerTabs = bindingActivationInnerTabs;
                this.bindingDeactivationInnerTabs = bindingDeactivationInnerTabs;
            }

            /// <summary>
            /// Gets the last value of a row.
            /// </summary>
            public string LastValue
            {
                get { return this.lastValue; }
            }

            /// <summary>
            /// Gets the current value of a row.
            /// </summary>
            public string CurrentValue
            {
                get { return this.currentValue; }
            }

            public Dictionary<string, List<string>> BindingActivationInnerTabs
            {
                get { return this.bindingActivationInnerTabs; }
            }
            public Dictionary<string, List<string>> BindingDeactivationInnerTabs
            {
                get { return this.bindingDeactivationInnerTabs; }
            }
        }

        /// <summary>
        /// Eventhandler, triggered when a change a certain control occur
        /// </summary>
        public event EventHandler<BindingInnerTabChangeEventArgs> BindingInnerTabChange;
   
        /// <summary>
        /// Eventhandler, triggered when a change a certain control occur
        /// </summary>
        public event EventHandler<BindingChangeEventsArgs> BindingDataChange;

        /// <summary>
        /// Eventhandler, triggered when a change a certain control occur
        /// </summary>
        public event EventHandler<BindingChangeEventsArgs> DeactivateBindingDataChange;

    


        /// <summary>
        /// Unlike the other two raisers, this one also reports CurrentValue "" while the parameter
        /// is disabled. For example, with key "EU" and the parameter disabled, the handler gets
        /// LastValue "EU" and CurrentValue "".
        /// </summary>
        private void OnBindingInnerTabChange()
        {
            if (this.BindingInnerTabChange != null)
            {
                if (this.bindingActivationInnerTabs.Count > 0 || this.bindingDeactivationInnerTabs.Count > 0)
                {
                    if (this.Value == null || !Enabled)
                    {
                        this.BindingInnerTabChange(this, new BindingInnerTabChangeEventArgs(this.lastValue, "", this.bindingActivationInnerTabs, this.bindingDeactivationInnerTabs));
                    }
                    else
                    {
                        this.BindingInnerTabChange(this, new BindingInnerTabChangeEventArgs(this.lastValue, this.Value.Key, this.bindingActivationInnerTabs, this.bindingDeactivationInnerTabs));
                    }
                }
            }
        }

        /// <summary>
        /// Only a null Value maps to CurrentValue "". A disabled parameter still reports its key
        /// here.
        /// </summary>
        private void OnBindingDataChange()
        {
            if (this.BindingDataChange != null)
            {
                if (this.bindingData.Count > 0)
                {
                    if (this.Value == null)
                    {
                        this.BindingDataChange(this, new BindingChangeEventsArgs(this.lastValue, "", this.bindingData));
                    }
                    else
                    {
                        this.BindingDataChange(this, new BindingChangeEventsArgs(this.lastValue, this.Value.Key, this.bindingData));
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as OnBindingDataChange, but passes deactivateBindingData and uses the same
        /// event args type.
        /// </summary>
        private void OnDeactivateBindingDataChange()
        {
            if (this.DeactivateBindingDataChange != null)
            {
                if (this.deactivateBindingData.Count > 0)
                {
                    if (this.Value == null)
                    {
                        this.DeactivateBindingDataChange(this, new BindingChangeEventsArgs(this.lastValue, "", this.deactivateBindingData));
                    }
                    else
                    {
                        this.DeactivateBindingDataChange(this, new BindingChangeEventsArgs(this.lastValue, this.Value.Key, this.deactivateBindingData));
                    }
                }
            }
        }

        /// <summary>
        /// Handle the BeforeValueChange events from the base class SearchParameterBase
        /// </summary>
        protected override void OnBeforeValueChange()
        {
            // The base handler runs first, then the key about to be replaced is stored. A value
            // whose Key is null passes the string.Empty test, so lastValue becomes null rather
            // than "".
            base.OnBeforeValueChange();
            if (this.Value != null && this.Value.Key != string.Empty)
            {
                this.lastValue = this.Value.Key;
            }
            else
            {
                this.lastValue = "";
            }
        }

        /// <summary>
        /// Handle the ValueChanged event from the base class SearchParameterBase
        /// </summary>
        protected override void OnValueChanged()
        {
            // The three binding events are raised in a fixed order (data, inner tab,
            // deactivation), and all before base.OnValueChanged runs.
            this.OnBindingDataChange();
            this.OnBindingInnerTabChange();
            this.OnDeactivateBindingDataChange();
            base.OnValueChanged();
        }

        /// <summary>
        /// Handle the EnabledChanged event from the base class SearchParameterBase
        /// </summary>
        protected override void OnEnabledChanged(EnablingCause changeCause)
        {
            // Here lastValue is set to the current key, not a previous one. For the data events,
            // LastValue and CurrentValue are therefore equal after an enable toggle. A null Key
            // again yields null.
            if (this.Value != null && this.Value.Key != string.Empty)
            {
                this.lastValue = this.Value.Key;
            }
            else
            {
                this.lastValue = "";
            }
            // Raising the binding events again lets handlers react to enabling or disabling.
            // Because only the inner-tab raiser checks Enabled, only that event's CurrentValue
            // turns "" on disable.
            this.OnBindingDataChange();
            this.OnBindingInnerTabChange();
            this.OnDeactivateBindingDataChange();
            base.OnEnabledChanged(changeCause);
        }

        #endregion
    }
}
