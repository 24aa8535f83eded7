/*
 * Keeps field metadata in two dictionaries, one keyed by Id and one by DdeAcronym, which Add fills
 * together. Id lookups go through TryGetValue, which on a miss can ask the overridable
 * CreateDynamicMetaData hook, while acronym lookups never do. Count and enumeration see only the
 * id dictionary.
 */
using static MarketManager.Core.AppUtils;
using System;
using System.Collections.Generic;
using System.Collections;

namespace MarketManager.Data.Fields
{
    public class FieldMetaDataDict : IEnumerable<FieldMetaData>
    {
        /// <summary>
        /// Every added item lands here, but only items with a non-empty DdeAcronym also go into the
        /// acronym dictionary.
        /// </summary>
        Dictionary<string, FieldMetaData> itemsById = new Dictionary<string, FieldMetaData>();
        Dictionary<string, FieldMetaData> itemsByDdeAcronym = new Dictionary<string, FieldMetaData>();

        /// <summary>
        /// Instances come only from this assembly or from subclasses, which may override
        /// CreateDynamicMetaData.
        /// </summary>
        protected internal FieldMetaDataDict() { }

        public FieldMetaData this[string id]
        {
            get
            {
                // Passes createDynamic as true, so a miss may still yield hook-made metadata;
                // otherwise the indexer gives null.
                if(TryGetValue(id, out FieldMetaData fieldMetaData, true)) return fieldMetaData;
                return null;
            }
        }

        public int Count
        {
            get
            {
                return itemsById.Count;
            }
        }

        /// <summary>
        /// The base hook returns null, so dynamic lookups fail unless a subclass overrides it.
        /// </summary>
        protected virtual FieldMetaData CreateDynamicMetaData(string fieldId)
        {
            return null;
        }

        public bool Add(FieldMetaData item)
        {
            try
            {
                // Dictionary.Add throws on a duplicate or null Id, and a null item throws on
                // item.Id; the catch logs the error and Add returns false.
                itemsById.Add(item.Id, item);
                if (!string.IsNullOrEmpty(item.DdeAcronym))
                {
                    itemsByDdeAcronym.Add(item.DdeAcronym, item);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Info("FieldMetaDataDict: Fehler in Add: " + ex.Message);
                if(item != null)
                {
                    Logger.Info(" Item.Id: " + item.Id + " item.ProviderId: " + item.ProviderId);
                } else
                {
                    Logger.Info(" item = null");
                }
            }
            return false;
        }

        public void Add(string providerId, List<FieldMetaData> items)
        {
            foreach (var item in items)
            {
                // A null providerId leaves each item's ProviderId as it was, and a failed item is
                // only logged while the loop goes on.
                if (providerId != null)
                {
                    item.ProviderId = providerId;
                }
                this.Add(item);
            }
        }

        public void Add(List<FieldMetaData> items)
        {
            this.Add(null, items);
        }

        public bool TryGetValue(string fieldId, out FieldMetaData fieldMetaData, bool createDynamic)
        {
            if(itemsById.TryGetValue(fieldId, out fieldMetaData))
            {
                return true;
            }
            if(createDynamic)
            {
                // The created metadata is returned but not stored in either dictionary.
                fieldMetaData = CreateDynamicMetaData(fieldId);
            }
            return fieldMetaData != null;
        }

        public bool TryGetValue(string fieldId, out FieldMetaData fieldMetaData)
        {
            return TryGetValue(fieldId, out fieldMetaData, true);
        }

        public FieldMetaData GetMetaData(string id, bool isDdeAcronym)
        {
            if(isDdeAcronym)
            {
                if(itemsByDdeAcronym.TryGetValue(id, out FieldMetaData fieldMetaData))
                {
                    return fieldMetaData;
                }
                return null;                
            } else
            {
                return this[id];
            }
        }


        public IEnumerator<FieldMetaData> GetEnumerator()
        {
            // Only the id dictionary is walked, so dynamically created metadata never appears
            // here.
            return itemsById.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
