using System;
using System.Collections.Generic;

using Infragistics.Win.UltraWinEditors;


using Raldator.Util;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using System.Collections.ObjectModel;
using MarketManager.Core;
using MarketManager.Data.Metadata;
using System.ComponentModel.Design;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Search.Parameters;
using MarketManager.Data.Common;


namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Base class for all search parameters to set up search terms in
    /// the search tree of the <see cref="QuoteSearchForm"/>.
    /// </summary>
    internal abstract class SearchParameterBase
    {
        #region ValueChangedDelegate
        /// <summary>
        /// Event raised after changing the value
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// Raises ValueChanged
        /// </summary>
        protected virtual void OnValueChanged()
        {
            // Runs before the ValueChanged handlers, so they already see any change the special
            // treatment makes to other parameters in allParameters.
            if (isSpecialValueChange)
                Ui.Search.Parameters.SearchParametersSpecialTreatment.DoSpecialValueChange(this, this.allParameters);

            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event raised before changing the value
        /// </summary>
        public event EventHandler BeforeValueChange;
        /// <summary>
        /// Raises BeforeValueChange
        /// </summary>
        protected virtual void OnBeforeValueChange()
        {
            if (BeforeValueChange != null)
                BeforeValueChange(this, EventArgs.Empty);
        }
        #endregion

        #region EnabledChanged Delegate and trigger method...
        /// <summary>
        /// Event raised after <see cref="SearchParameterBase.Enabled"/> changes.
        /// </summary>
        public event EventHandler<EnabledChangedEventArgs> EnabledChanged;

        /// <summary>
        /// Triggers <see cref="SearchParameterBase.EnabledChanged"/>.
        /// </summary>
        /// <param name="changeCause"></param>
        protected virtual void OnEnabledChanged(EnablingCause changeCause)
        {
            if (EnabledChanged != null)
                EnabledChanged(this, new EnabledChangedEventArgs(changeCause));
        }
        #endregion

        #region VisibilityChanged Delegate and trigger method...
        /// <summary>
        /// Event raised after <see cref="SearchParameterBase.Visibility"/> changes.
        /// </summary>
        public event EventHandler VisibilityChanged;

        /// <summary>
        /// Triggers <see cref="SearchParameterBase.VisibilityChanged"/>.
        /// </summary>
        protected virtual void OnVisibilityChanged()
        {
            // Raised only while FireVisibleChangedEvent is true. This also applies to
            // ForceVisibleChangedEvent.
            if (VisibilityChanged != null
                && fireVisibleChangedEvent)
                VisibilityChanged(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Image identifier property
        /// </summary>
        public string ImageId { get { return imageId; } set { imageId = value; } }


        /// <summary>
        /// Fields the parameter points to.
        /// </summary>
        private List<InternalParameter> fields = new List<InternalParameter>();

        #region VisibilityFlags
        /// <summary>
        /// Flags that can be set for a <see cref="SearchParameterBase"/>.
        /// </summary>
        [Flags]
        internal enum VisibilityFlags
        {
            /// <summary>
            /// <see cref="SearchParameterBase"/> is hidden.
            /// </summary>
            Hidden = 0,
            /// <summary>
            /// <see cref="SearchParameterBase"/> is shown because it is active.
            /// </summary>
            Active = 1,
            /// <summary>
            /// <see cref="SearchParameterBase"/> is shown because user setting has been set.
            /// </summary>
            UserConfig = 2,
        };
        #endregion

        /// <summary>
        /// Starts with no flags, so a new parameter is neither active, in the user config, nor
        /// visible.
        /// </summary>
        private VisibilityFlags visibility = VisibilityFlags.Hidden;

        private bool isSpecialParameter = false;

        //Ist für ein SearchParameter, bei bei der Änderung des Wertes, noch eine Spezialfunktion ausgeführt werden sohll
        private bool isSpecialValueChange = false;

        /// <summary>
        /// Enabled setting.
        /// </summary>
        private bool isEnable = false;

        private bool hasMetadata = false;

        private bool isChanged = false;

        private SearchField internalSearchField = SearchField.ValoremPercentage;

        protected LinkedTermsCollection linkedtermsCollection = new LinkedTermsCollection();

        /// <summary>
        /// Field search index.
        /// </summary>
        private int fieldIndex = -1;

        protected SearchParameterValueValidation validation = SearchParameterValueValidation.Empty;

        /// <summary>
        /// If a parameter is duplicatable, it can be used more than one times.
        /// </summary>
        protected bool isDuplicatable = false;

        /// <summary>
        /// For a duplicate of the parameter, its number of duplication.
        /// </summary>
        private int duplicateCount = 0;

        /// <summary>
        /// If the parameter is duplicatable, there is a duplicate of the parameter.
        /// </summary>
        private SearchParameterBase duplicate = null;

        /// <summary>
        /// If the parameter itself is a duplicate, the parent is the parameter that has been duplicate.
        /// </summary>
        private SearchParameterBase parent = null;

        private Dictionary<string, SearchParameterBase> allParameters = new Dictionary<string, SearchParameterBase>();


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Parameter identifier.</param>
        /// <param name="name">Name.</param>
        /// <param name="fields">Fields parameter points to.</param>
        /// <param name="inputType">Input type.</param>
        /// <param name="searchType">Search type.</param>
        /// <param name="isDuplicatable">Is parameter duplicatable?</param>
        public SearchParameterBase(string id, string name, List<InternalParameter> fields, SearchParameterInputType inputType, MetadataConsumer searchType, bool isDuplicatable)
        {
            // Empty strings are rejected as well as null. Both cases throw ArgumentNullException.
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            // At least one field is required, and each field needs a non-empty SearchField.
            if (fields == null || fields.Count < 1)
                throw new ArgumentNullException("fields");
            foreach (InternalParameter f in fields)
            {
                if (string.IsNullOrEmpty(f.SearchField))
                    throw new ArgumentNullException("field");
            }
            if (searchType == MetadataConsumer.Unknown)
                throw new ArgumentOutOfRangeException("secType");
            this.id = id;
            this.name = name;
            // Keeps the caller's list itself, so later changes to that list change this
            // parameter's fields.
            this.fields = fields;
            this.inputType = inputType;
            this.isDuplicatable = isDuplicatable;
            this.searchType = searchType;
        }

        /// <summary>
        /// Single-field form. The one string becomes both arguments of the InternalParameter. Here
        /// an empty string is accepted, and the parameter is never duplicatable.
        /// </summary>
        public SearchParameterBase(string id, string name, string fields, SearchParameterInputType inputType, MetadataConsumer searchType)
        {
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (fields == null)
                throw new ArgumentNullException("fields");
            if (searchType == MetadataConsumer.Unknown)
                throw new ArgumentOutOfRangeException("secType");
            this.id = id;
            this.name = name;
            this.inputType = inputType;
            this.fields.Add( new InternalParameter (fields, fields));
            this.searchType = searchType;
        }

        /// <summary>
        /// The comparison a term uses where a parameter compares for equality.
        /// </summary>
        public const Operator DefaultOperationKey = Operator.Equal;

        private string imageId = null;
        /// <summary>
        /// Prefix for term values; can be overridden.
        /// </summary>
        public virtual string TermValuePrefix
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Read-only. Change it through SetEnabling so that EnabledChanged is raised.
        /// </summary>
        public bool Enabled 
        {
            get { return isEnable; }
        }

        public bool IsChanged
        {
            get { return this.isChanged; }
            internal set { this.isChanged = value; }
        }

        public bool IsSpecialValueChange
        {
            get { return this.isSpecialValueChange; }
            set { this.isSpecialValueChange = value; }
        }

        private bool fireVisibleChangedEvent = true;

#region fields

        public Dictionary<string, SearchParameterBase> AllParameters
        {
            get { return this.allParameters; }
            set { this.allParameters = value; }
        }
        #endregion


        public bool HasMetadata
        {
            get { return this.hasMetadata; }
            set { this.hasMetadata = value; }
        }

        /// <summary>
        /// Identifies special behavior form values
        /// </summary>
        public bool IsSpecialParameter
        {
            get { return this.isSpecialParameter; }
            set { this.isSpecialParameter = value; }
        }

        /// <summary>
        /// Visibility flags for <see cref="SearchParameterBase"/>
        /// </summary>
        internal VisibilityFlags Visibility
        {
            get { return this.visibility; }
            set
            {

                // Raises VisibilityChanged only on a real change of flags. Setting the same value
                // is silent.
                if (value != this.visibility)
                {
                    this.visibility = value;
                    this.OnVisibilityChanged();
                }
            }
        }
        public bool IsActive
        {
            get { return (this.visibility & VisibilityFlags.Active) == VisibilityFlags.Active; }
            set
            {
                // Flips the Active bit only when it differs, so the XOR always ends in the
                // requested state. The value is passed down the duplicate chain even when this
                // parameter is unchanged.
                if (value != IsActive)
                    this.Visibility ^= VisibilityFlags.Active;
                // spread to duplicates
                if (this.duplicate != null)
                    this.duplicate.IsActive = value;
            }
        }

       

        public bool IsInUserConfig
        {
            get { return (this.visibility & VisibilityFlags.UserConfig) == VisibilityFlags.UserConfig; }
            set
            {
                // Same pattern as IsActive: the XOR toggles only on a real difference, and every
                // duplicate in the chain gets the value.
                if (value != this.IsInUserConfig)
                    this.Visibility ^= VisibilityFlags.UserConfig;
                // spread to duplicates
                if (this.duplicate != null)
                    this.duplicate.IsInUserConfig = value;
            }
        }

       

        /// <summary>
        /// Visibility property.
        /// </summary>
        public bool Visible
        {
            // True only when both flags are set. Active alone (1) or UserConfig alone (2) is not
            // visible; only 1 | 2 = 3 is.
            get { return this.visibility == (VisibilityFlags.Active | VisibilityFlags.UserConfig); }
        }

        
        MetadataConsumer searchType;
        public MetadataConsumer SearchType
        {
            get { return searchType; }
        }

        string id;
        public string Id
        {
            get { return this.id; }
        }

        string name;
        public string Name
        {
            get { return this.name; }
        }

        public string Text
        {
            get { return Translator.Translation(this.name, "RTS_"); }
        }

        public List<InternalParameter> Fields
        {
            get { return this.fields; }
        }

        public bool IsSingleField
        {
            get
            {
                if (this.fields.Count > 1)
                {

                    return false;
                }
                else
                {
                    return true;

                }
            }
        }

        public string Field
        {
            get
            {
                // With a single field, FieldIndex is ignored. The constructors always add at least
                // one field, so index 0 exists.
                if(IsSingleField)
                {
                    return fields[0].SearchField;
                }
                else
                {
                    // For several fields, a field is only returned after FieldIndex has been set.
                    // Until then the result is null.
                    if (fieldIndex == -1)
                        return null;
                    return this.fields[this.fieldIndex].SearchField;
                }
                
                
            }
            set
            {
            }
        }

        public int FieldIndex
        {
            get { return this.fieldIndex; }
            set
            {
                if (value != this.fieldIndex)
                {
                    // Values outside -1..Count-1 are ignored, and the old index is kept. With
                    // three fields, -1, 0, 1 and 2 are accepted, 3 is not. -1 means no field is
                    // selected.
                    if (value >= -1 && value < this.fields.Count)
                    {
                        this.fieldIndex = value;
                    }
                }
            }
        }

        public SearchParameterValueValidation Validation
        {
            get { return this.validation; }
        }

        public bool IsDuplicatable
        {
            get { return this.isDuplicatable; }
        }

        public SearchParameterBase Duplicate
        {
            get { return this.duplicate; }
            set { this.duplicate = value; }
        }

        internal SearchParameterBase Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        public SearchField InternalSearchField
        {
            get { return this.internalSearchField; }
            set { this.internalSearchField = value; }
        }

        public int DuplicateCount
        {
            get { return this.duplicateCount; }
        }


        private SearchParameterInputType inputType;
        public SearchParameterInputType InputType
        {
            get { return inputType; }
        }
        #region Methods
        /// <summary>
        /// Does nothing unless the parameter is duplicatable. Any earlier duplicate reference is
        /// replaced. The clone is one level deeper, so an original with DuplicateCount 0 yields a
        /// duplicate with 1, whose Parent is this parameter.
        /// </summary>
        public void DuplicateParameter()
        {
            if (this.isDuplicatable)
            {
                this.duplicate = this.Clone();
                this.duplicate.duplicateCount = this.duplicateCount + 1;
                this.duplicate.parent = this;
            }
        }


        /// <summary>
        /// Whether the search parameter holds a value.
        /// </summary>
        public abstract bool HasValue
        {
            get;
        }

        public abstract bool IsValueNullOrEmpty
        {
            get;
        }

        public abstract ReadOnlyCollection<LinkedTerms> GetTerm();

        public abstract void SetTerm(LinkedTerms terms);

        /// <summary>
        /// Resets search term.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Full text of search term.
        /// </summary>

        public abstract string ShowText();

        /// <summary>
        /// Clones a search parameter.
        /// </summary>
        /// <returns><c>SearchParameterBase</c> object.</returns>
        public abstract SearchParameterBase Clone();

        /// <summary>
        /// Validates a value of this parameter's value type (SearchParameterBase&lt;T&gt; casts and checks it).
        /// </summary>
        public abstract SearchParameterValueValidation Validate(SearchParameterValue value);


        /// <summary>
        /// Raises EnabledChanged with the given cause only when the state actually changes.
        /// </summary>
        public void SetEnabling(bool value, EnablingCause enablingCause)
        {
            if (value != this.isEnable)
            {
                this.isEnable = value;
                this.OnEnabledChanged(enablingCause);
            }
        }

        /// <summary>
        /// Raises VisibilityChanged without a change of flags, for example after the event was
        /// suppressed. It is still dropped while FireVisibleChangedEvent is false.
        /// </summary>
        public void ForceVisibleChangedEvent()
        {
            this.OnVisibilityChanged();
        }



        /// <summary>
        /// Property to control visibilityevent fireability
        /// </summary>
        public bool FireVisibleChangedEvent
        {
            get { return fireVisibleChangedEvent; }
            set { fireVisibleChangedEvent = value; }
        }

        #endregion
    }
}
