/*
 * Adds metadata handling to a parameter control whose parameter must implement
 * ISearchParameterSelect. The metadata is applied once during Initialize. After that, each
 * metadata Changed event reapplies it while the parameter is disabled or when the event forces an
 * update, and the subclass then reconciles the current value with the new metadata. The handler is
 * removed again in Dispose.
 */
using System;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    /// <summary>
    /// Represents the Base for Metadata related Controls.
    /// </summary>
    internal abstract class RtsMetaDataParameterControlBase : RtsParameterControlBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new Instance of the Metadata Control.
        /// </summary>
        /// <param name="parentParameter">The Parameter of the Control.</param>
        /// <param name="owner">The owner of the Control.</param>
        /// <param name="searchConfigAppearance">The Config Appearance.</param>
        public RtsMetaDataParameterControlBase(SearchParameterBase parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance)
            : base (parentParameter, owner, searchConfigAppearance)
        {
            // Every later cast to ISearchParameterSelect relies on this check, and any other
            // parameter type is rejected before the Changed handler is attached.
            if (!(parentParameter is ISearchParameterSelect))
            {
                throw new ArgumentException();
            }

            ((ISearchParameterSelect)this.Parameter).Metadata.Changed += new EventHandler<SearchParameterMetadata.SearchMetadataChangedEventArgs>(Metadata_Changed);
        }

        #endregion Constructors

        #region Methods

        void Metadata_Changed(object sender, SearchParameterMetadata.SearchMetadataChangedEventArgs e)
        {
            // An enabled parameter ignores ordinary metadata changes; only ForceUpdate overrides
            // that.
            if (!this.Parameter.Enabled || e.ForceUpdate)
            {
                // Input change events stay off while ApplyMetadata rewrites the input controls, so
                // that rewrite is not handled as an edit by the user.
                this.DetachInputControlChangeEvents();

                this.ApplyMetadata(((ISearchParameterSelect)this.Parameter).Metadata, e.Type);

                this.AttachInputControlChangeEvents();

                // Matching is skipped when there is no value to check against the new metadata.
                if (!this.Parameter.IsValueNullOrEmpty)
                {
                    this.MatchValueWithMetaData();
                }
            }
        }

        protected abstract void ApplyMetadata(SearchParameterMetadata metaData, SearchParameterMetadata.SearchMetadataChangedType changeType);

        protected abstract void MatchValueWithMetaData();

        #endregion Methods

        #region RtsParameterControlBase

        protected override void Initialize()
        {
            base.Initialize();
            // Change type None marks this first application, made before any Changed event has
            // been handled.
            this.ApplyMetadata(((ISearchParameterSelect)this.Parameter).Metadata, SearchParameterMetadata.SearchMetadataChangedType.None);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate for the same method and instance compares equal to the one added
                // in the constructor, so this removes that handler.
                if (this.Parameter != null && this.Parameter is ISearchParameterSelect && ((ISearchParameterSelect)this.Parameter).Metadata != null)
                {
                    ((ISearchParameterSelect)this.Parameter).Metadata.Changed -= new EventHandler<SearchParameterMetadata.SearchMetadataChangedEventArgs>(Metadata_Changed);
                }
            }
      
            base.Dispose(disposing);
        }

        #endregion RtsParameterControlBase
    }
}
