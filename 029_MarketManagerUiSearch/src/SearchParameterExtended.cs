/*
 * Adds a single-select search parameter that checks a chosen key against its metadata, and a
 * reusable walker over Windows Forms control trees. The parameter class changes how the base type
 * validates, builds terms and clones. ControlIterator is a template: ProcessControls calls
 * InitProcessing once, then visits the nested controls of each start control through the
 * ProcessControl hook.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Data.Search;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Search.Wrapper;

#endregion

namespace MarketManager.Ui.Search {
    #region SingleSelect

    internal class SearchParameterSingleSelectExtended :
        SearchParameterSingleSelect {
        private string joinOperator = "@"; // "@"

        public SearchParameterSingleSelectExtended(string id, string name,
            string field, SearchParameterMetadata metadata,
            MetadataConsumer searchType)
            : base(id, name, field, metadata, searchType) {
            // New instances start as Valid, before any value has been checked.
            validation = SearchParameterValueValidation.Valid;
        }

        /// <summary>
        /// An empty or null key counts as Valid without the base check. A non-empty key must equal
        /// some metadata entry's Key exactly (ordinal, case-sensitive) before base.Validate runs.
        /// For example, key "X" with metadata keys "A" and "B" gives UnknownSelection.
        /// </summary>
        public override SearchParameterValueValidation Validate(
            SearchParameterValueSingleSelect value) {
            if (!string.IsNullOrEmpty(value.Key)) {
                bool bKeyValid = false;

                foreach (SearchMetadataEntry entry in Metadata)
                    if (entry.Key.Equals(value.Key))
                        bKeyValid = true;

                if (!bKeyValid) return SearchParameterValueValidation.UnknownSelection;

                return base.Validate(value);
            }

            return SearchParameterValueValidation.Valid;
        }

        /// <summary>
        /// The shared collection is cleared on every call, so a collection returned earlier by this
        /// method may be emptied later.
        /// </summary>
        public override ReadOnlyCollection<LinkedTerms> GetTerm() {
            // Avoid side effects.
            linkedtermsCollection.Clear();

            LinkedTermsCollection linkedTerms = linkedtermsCollection;

            // Only an enabled parameter whose value is present and non-empty gets the base class's
            // terms.
            if (HasValue && Enabled)
                if (Value != null)
                    if (!Value.IsEmpty)
                        return base.GetTerm();

            try {
                if (validation == SearchParameterValueValidation.Valid) {
                    Term term;
                    LinkedTerms childterm = new LinkedTerms();

                    StringBuilder valueStrings = new StringBuilder();

                    // FIX: MM-25
                    // only add search parameter if a value has been selected.
                    if (valueStrings.Length > 0) {
                        term = new Term(Field,
                            Operator.UnstemmedTrimmed,
                            valueStrings.ToString(), TermValuePrefix);
                        childterm.Head = term;
                        linkedTerms.Add(childterm);
                    }
                }

                return linkedTerms.AsReadOnly();
            }
            catch (Exception e) {
                AppUtils.Logger.Info("Exception: " + e + " Target site : " +
                                     e.TargetSite);
                return null;
            }
        }

        // FIX: MM-25
        // Add a join operator between items.
        private void Append(StringBuilder sb, string value) {
            if (sb.Length == 0)
                sb.Append(value);
            else
                sb.Append(joinOperator + value);
        }

        /// <summary>
        /// The clone is rebuilt through the constructor from the identifying fields plus IsActive
        /// and IsInUserConfig, so its validation starts as Valid.
        /// </summary>
        public override SearchParameterBase Clone() {
            SearchParameterSingleSelectExtended param =
                new SearchParameterSingleSelectExtended(Id, Name,
                    Field, Metadata, SearchType);
            param.IsActive = IsActive;
            param.IsInUserConfig = IsInUserConfig;
            return param;
        }
    }

    #endregion
    // '++MM-1504
    public class ControlIterator {
        List<System.Windows.Forms.Control> startControls;

        public ControlIterator() {
            startControls = new List<System.Windows.Forms.Control>();
        }

        /// <summary>
        /// InitProcessing runs once per call, before any control is visited.
        /// </summary>
        public virtual void ProcessControls() {
            InitProcessing();
            foreach (System.Windows.Forms.Control startControl in StartControls)
                ProcessControls(startControl);
        }

        /// <summary>
        /// Depth-first, pre-order walk: each child is passed to ProcessControl before its own
        /// children. The start control itself is never passed to ProcessControl.
        /// </summary>
        void ProcessControls(System.Windows.Forms.Control startControl) {
            foreach (System.Windows.Forms.Control control in startControl.Controls) {
                ProcessControl(control);
                if (control.HasChildren)
                    ProcessControls(control);
            }
        }

        public List<System.Windows.Forms.Control> StartControls { get => startControls; set => startControls = value; }

        /// <summary>
        /// Empty hooks for subclasses to override: ProcessControl for per-control work and
        /// InitProcessing for resetting state before a pass.
        /// </summary>
        protected virtual void ProcessControl(System.Windows.Forms.Control control) { }

        protected virtual void InitProcessing() { }
    }
    // --MM-1504
}
