using System;
using MarketManager.Data.Metadata;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Represents an inputfield with predefined content
    /// </summary>
    internal abstract class SearchParameterSelectBase<T> : SearchParameterBase<T>, ISearchParameterSelect
        where T : SearchParameterValue
    {
        private SearchParameterMetadata metadata;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">A unique non-empty identifier</param>
        /// <param name="name">A non-empty name for this parameter, currently not in use</param>
        /// <param name="field">A unique non-empty string that is later sent to the web service</param>
        /// <param name="metadata">Metadata which the selectable options will be loaded from</param>
        /// <param name="searchType">Search Type this parameter belongs to</param>
        public SearchParameterSelectBase(string id, string name, string field, SearchParameterMetadata metadata, SearchParameterInputType inputType, MetadataConsumer searchType)
            : base(id, name, field, inputType, searchType)
        {
            // A select parameter cannot exist without metadata, because validation and the summary
            // look up keys in it.
            if (metadata == null)
            {
                throw new ArgumentNullException("metadata");
            }

            this.metadata = metadata;
        }

        /// <summary>
        /// Gets the metadata
        /// </summary>
        public SearchParameterMetadata Metadata
        {
            get { return this.metadata; }
        }

        /// <summary>
        /// Returns the TermValuePrefix Member of the Metadata else base.TermValuePrefix
        /// </summary>
        public override string TermValuePrefix
        {
            get
            {
                // After the constructor check this is never null, so the metadata prefix always
                // wins; the base fallback stays for safety only.
                if (this.metadata != null)
                {
                    return this.metadata.TermValuePrefix;
                }
                return base.TermValuePrefix;
            }
        }



        public string GetId
        {
            get { return this.Id; }
        }
    }
}
