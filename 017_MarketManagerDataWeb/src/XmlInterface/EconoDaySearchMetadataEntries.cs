/*
 * Adds a dictionary of event records, keyed by id, to the generated search metadata. The base
 * class gets the type name, property name and metadata list. The dictionary is held by reference,
 * so its owner's later changes show through here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class EconoDaySearchMetadataEntries : SearchMetadataEntries, IEnumerable<EconoDayEventMetadata>
    {
        private readonly Dictionary<string, EconoDayEventMetadata> eventMetadata;

        internal EconoDaySearchMetadataEntries(string typeName, string propertyName, FinderMetaList metadata, Dictionary<string, EconoDayEventMetadata> eventMetadata)
            : base(typeName, propertyName, metadata)
        {
            // A null dictionary is refused so the indexer and enumerator need no null checks; an
            // empty one is accepted.
            if (eventMetadata == null)
            {
                throw new ArgumentException("eventMetadata");
            }
            this.eventMetadata = eventMetadata;
        }

        public EconoDayEventMetadata this[string id]
        {
            get
            {
                EconoDayEventMetadata result = null;
                // An unknown id leaves result null instead of throwing, but a null id makes the
                // dictionary throw.
                this.eventMetadata.TryGetValue(id, out result);
                return result;
            }
        }

        /// <summary>
        /// The new keyword hides the base enumerator for callers typed as this class; records come
        /// in the dictionary's value order.
        /// </summary>
        public new IEnumerator<EconoDayEventMetadata> GetEnumerator()
        {
            return eventMetadata.Values.GetEnumerator();
        }

        /// <summary>
        /// The non-generic path forwards to the generic enumerator, so untyped foreach also yields
        /// event records.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
