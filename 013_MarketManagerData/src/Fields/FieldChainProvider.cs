/*
 * Computes chained fields. Each one takes the value and quality of the first source field in its
 * chain that holds a valid value for the same instrument. FieldChainFieldMapItem is a static
 * registry that gives each distinct ordered chain of same-typed fields one synthetic field id.
 * GetFieldMetaData creates or reuses that item and adds it to a metadata dictionary. When a
 * request for such an id is added, the provider creates a FieldChainRequest, which consumes the
 * source fields and rewrites the chained field on each cache change. Removing the request disposes
 * it.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using GALSATO.MarketServer.Subscriber;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Ein Field-Provider für berechnete Felder, die auf der Verkettung von Feldern beruhen.
    /// </summary>
    /// <remarks>
    /// Die Felder werden in der Reihenfolge verkettet, in der sie an den Konstruktor
    /// übergeben worden sind. Die Felder dürfen nicht vom msApi abhängen.
    /// </remarks>
    class FieldChainProvider : FieldProviderByField
    {
        private const string id = "fieldChainProvider";

        private FieldsConsumer fieldsConsumer;
        private DataContext context;

        /// <summary>
        /// One entry per added instrument and chained-field request, in the order added.
        /// </summary>
        private List<FieldChainRequest> requests = new List<FieldChainRequest>();

        public FieldChainProvider(DataContext context, FieldServer fieldServer)
            : base(fieldServer)
        {
            this.context = context;
        }
        
        public override string Id
        {
            get { return id; }
        }
        
        protected internal override bool IsMsApiDependent(string instrument, string fieldId)
        {
            return false;
        }

        public class FieldChainFieldMapItem : FieldMetaData
        {
            /// <summary>
            /// syncRoot guards the static counter and dictionary, which are shared process-wide by
            /// all callers of FromFields.
            /// </summary>
            private static object syncRoot = new object();
            private static int nextFieldId = 0;
            private static Dictionary<string, FieldChainFieldMapItem> fieldMapItems = new Dictionary<string, FieldChainFieldMapItem>();

            /// <summary>
            /// Ids run from 104000 to 104999, because nextFieldId may reach 999 before FromFields
            /// refuses to allocate more.
            /// </summary>
            private const int fieldIdBase = 104000;
            private const int fieldIdMax = 999;

            private FieldMetaData[] fields;
            
            internal FieldChainFieldMapItem(string id, FieldMetaData[] fields, FieldDataType dataType)
                : base(id, FieldChainProvider.id, "", "", "", dataType)
            {
                this.fields = fields;
            }
            
            public FieldMetaData[] Fields
            {
                // Returns a shallow copy, so callers can't reorder or replace the chain's entries.
                get { return (FieldMetaData[])fields.Clone(); }
            }
            
            /// <summary>
            /// Example: fields with ids "100" and "200" give the key "100|200". Order matters, so
            /// [200, 100] is a different chain with its own id.
            /// </summary>
            private static string GetKey(FieldMetaData[] fields)
            {
                string[] ids = new string[fields.Length];
                for (int i = 0; i < fields.Length; i++)
                {
                    ids[i] = fields[i].Id;
                }
                return String.Join("|", ids);
            }
            
            /// <summary>
            /// First validates: non-null, at least two fields, one data type for all. Then it
            /// returns the cached item for the key or allocates the next id, so a repeated chain
            /// returns the same instance without consuming an id. Example: the first new chain gets
            /// "104000" and the next "104001".
            /// </summary>
            public static FieldChainFieldMapItem FromFields(FieldMetaData[] fields)
            {                
                lock (syncRoot)
                {
                    if (fields == null)
                    {
                        throw new ArgumentNullException("fields");
                    }                
                    if (fields.Length < 2)
                    {
                        throw new ArgumentException("At least two fields required.");
                    }
                    FieldDataType dataType = fields[0].DataType;
                    for (int i = 1; i < fields.Length; i++)
                    {
                        if (fields[i].DataType != dataType)
                        {
                            throw new ArgumentException("All fields must be of same dataType.");
                        }
                    }
                    
                    string key = GetKey(fields);
                    
                    FieldChainFieldMapItem item;
                    if (!fieldMapItems.TryGetValue(key, out item))
                    {
                        if (nextFieldId > fieldIdMax)
                        {
                            throw new InvalidOperationException("Failed to create FieldChainFieldMapItem. Maximum number of ids exceeded.");
                        }
                        item = new FieldChainFieldMapItem((fieldIdBase + nextFieldId++).ToString(), fields, dataType);
                        fieldMapItems.Add(key, item);
                    }
                    return item;
                }
            }
            
            /// <summary>
            /// Each id is resolved through the metaData indexer. The resulting item is added back
            /// so the synthetic id becomes resolvable in that dictionary.
            /// </summary>
            public static FieldChainFieldMapItem FromFieldIds(string[] fieldIds, FieldMetaDataDict metaData)
            {
                FieldMetaData[] fields = new FieldMetaData[fieldIds.Length];
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i] = metaData[fieldIds[i]];
                }
                FieldChainFieldMapItem mapItem = FromFields(fields);
                metaData.Add(mapItem);
                return mapItem;
            }
        }

        public static FieldMetaData GetFieldMetaData(string[] fieldIds, FieldMetaDataDict metaData)
        {
            return FieldChainFieldMapItem.FromFieldIds(fieldIds, metaData);
        }
        
        
        protected override void OnFieldAdded(FieldRequest request)
        {
            // The cast requires FieldCache.MetaData to hold a FieldChainFieldMapItem for the
            // requested id, such as one created by GetFieldMetaData. Any other metadata type
            // throws InvalidCastException.
            requests.Add(new FieldChainRequest(context, fieldServer, request.Instrument, (FieldChainFieldMapItem)FieldCache.MetaData[request.FieldId]));
        }

        protected override void OnFieldRemoved(FieldRequest request)
        {
            // If several requests match, the loop keeps the last, and only that one is removed and
            // disposed.
            FieldChainRequest toDel = null;
            foreach (var fieldChainRequest in requests)
            {
                if (fieldChainRequest.Field.MetaData.Id == request.FieldId && fieldChainRequest.Instrument == request.Instrument)
                {
                    toDel = fieldChainRequest;
                }
            }
            if (toDel != null)
            {
                requests.Remove(toDel);
                toDel.Dispose();
            }
            else
            {
                AppUtils.Logger.Info("FieldChainProvider: Request zum Entfernen nicht gefunden (" + request.Instrument + ", " + request.FieldId + ").");
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            if (fieldsConsumer != null)
            {
                fieldsConsumer.Dispose();
                fieldsConsumer = null;
            }
        }

        private class FieldChainRequest : FieldsConsumer
        {
            Field field;
            List<Field> fields;

            /// <summary>
            /// field is assigned before the loop because the Instrument property reads
            /// field.Instrument. The source fields are then taken from the FieldCache for that
            /// instrument in chain order and handed to Add for consumption.
            /// </summary>
            public FieldChainRequest(DataContext context, FieldServer fieldServer, string instrument, FieldChainFieldMapItem fieldMapItem)
                : base(context, fieldServer, false, true)
            {
                if (String.IsNullOrEmpty(instrument))
                {
                    throw new ArgumentOutOfRangeException("instrument");
                }
                if (fieldMapItem == null)
                {
                    throw new ArgumentNullException("fieldMapItem");
                }
                this.field = FieldServer.FieldCache[instrument, fieldMapItem.Id];
                FieldMetaData[] fieldsArr = fieldMapItem.Fields;
                this.fields = new List<Field>();
                for (int i = 0; i < fieldsArr.Length; i++)
                {
                    fields.Add(FieldServer.FieldCache[this.Instrument, fieldsArr[i]]);
                }
                
                this.Add(fields);
            }
            
            public Field Field
            {
                get { return field; }
            }
            
            public string Instrument
            {
                get { return field.Instrument; }
            }
            
            /// <summary>
            /// Within this instrument's changed-field list, finds the first source field in chain
            /// order with a valid value. Only if that field is in the list are its value and
            /// quality copied, and the chained field is added so the change reports it too.
            /// Example: for chain [A, B], if A is invalid and B changed, B is copied; if A is valid
            /// but unchanged, a change to B is ignored.
            /// </summary>
            protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
            {
                FieldList fl;
                if (e.Fields.TryGetValue(Instrument, out fl))
                {
                    foreach (Field f in fields)
                    {
                        if (f.HasValidValue)
                        {
                            if (fl.Contains(f))
                            {
                                this.field.Value = f.Value;
                                this.field.Quality = f.Quality;
                                fl.Add(this.field);
                            }
                            break;
                        }
                    }
                }

                base.OnFieldCacheChanging(sender, e);
            }
        }
        
    }
}
