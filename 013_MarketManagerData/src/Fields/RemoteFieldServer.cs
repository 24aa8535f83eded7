/*
 * Hosts a complete DataCore behind a remotable object, so that another application domain or
 * process can request fields and poll for their changes. The constructor starts the market server
 * and listens to the field cache. Every changed field is collected once into a pending list, which
 * GetFields hands out and empties. Request and Release register this object as the consumer with
 * the FieldServer and keep the pending list in step.
 */
using System;
using System.Collections.Generic;
namespace MarketManager.Data.Fields
{
    [Serializable]
    public class RemoteFieldServer : MarshalByRefObject, IDisposable
    {
        DataCore dataCore;
        /// <summary>
        /// Fields changed since the last GetFields, without duplicates; guarded by fieldsLock.
        /// </summary>
        List<Field> fields = new List<Field>();
        object fieldsLock = new object();

        Field.StaticFieldValues staticFieldValues;

        public RemoteFieldServer(string path,string userId, string appId, string password)
        {
            dataCore = new DataCore(path);
            dataCore.InitializeAfterConfigUpdate();
            dataCore.StartMarketServer(userId, password, "MMF", appId, "", false);
            dataCore.FieldServer.FieldCache.Changed += fieldCache_Changed;
        }

        public Field this[string instrument, string fieldId]
        {
            get
            {
                return dataCore.FieldServer.FieldCache[instrument, fieldId];
            }
        }

        public bool MarketServerConsoleVisible
        {
            get { return dataCore.MarketServerConsoleVisible; }
            set { dataCore.MarketServerConsoleVisible = value; }
        }

        public bool DiagnosticsVisible
        {
            get { return dataCore.DiagnosticsVisible; }
            set { dataCore.DiagnosticsVisible = value; }
        }


        /// <summary>
        /// A null lease keeps the remoted object alive until its domain ends, instead of letting it
        /// expire after the default lease time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void fieldCache_Changed(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {   
            lock (fieldsLock)
            {
                foreach (FieldList fieldList in e.Fields.Values)
                {
                    foreach (Field field in fieldList)
                    {
                        // List.Contains compares by Equals, so a field that changes several times
                        // before GetFields is returned only once.
                        if (!fields.Contains(field))
                        {
                            fields.Add(field);
                        }
                    }
                }
            }
        }

        public void Request(string instrument, string fieldId)
        {
            lock (fieldsLock)
            {
                Field field = dataCore.FieldServer.FieldCache[instrument, fieldId];
                if (field != null)
                {
                    // Only fields that the cache indexer returns are requested, with update set. A
                    // field that already holds a valid value is queued at once, so the caller sees
                    // it on the next poll without waiting for a change.
                    dataCore.FieldServer.Request(this, instrument, field.MetaData, true);
                    if (field.HasValidValue && !fields.Contains(field))
                    {
                        fields.Add(field);
                    }
                }
            }
        }

        public void Release(string instrument, string fieldId)
        {
            lock (fieldsLock)
            {
                Field field = dataCore.FieldServer.FieldCache[instrument, fieldId];
                if (field != null)
                {
                    dataCore.FieldServer.Release(this, instrument, field.MetaData);
                    if (fields.Contains(field))
                    {
                        fields.Remove(field);
                    }
                }
            }
        }

        /// <summary>
        /// Releases every field of the instrument without touching the pending list, so fields
        /// already queued can still be returned.
        /// </summary>
        public void Release(string instrument)
        {
            dataCore.FieldServer.Release(this, instrument);
        }

        public Field[] GetFields(out Field.StaticFieldValues staticFieldValues)
        {
            Field[] fields;
            lock (fieldsLock)
            {
                fields = this.fields.ToArray();
                this.fields.Clear();
            }

            // The static values are exported once, on the first call that returns fields, and the
            // same object is handed out afterward; before that call the out parameter is null.
            if (this.staticFieldValues == null && fields.Length > 0)
            {
                this.staticFieldValues = Field.ExportStaticFieldValues();
            }

            staticFieldValues = this.staticFieldValues;
            return fields;
        }
        public void Dispose()
        {
            // The null check makes a second Dispose do nothing.
            if (dataCore != null)
            {
                dataCore.FieldServer.FieldCache.Changed -= fieldCache_Changed;
                dataCore.Dispose();
                dataCore = null;
            }
        }

    }
}
