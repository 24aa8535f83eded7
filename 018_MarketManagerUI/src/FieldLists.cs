using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Fields;

namespace MarketManager.Ui
{
    /// <summary>
    /// The fields of several instruments, one FieldList per instrument (in the order the
    /// instruments were added), as they are handed between windows by drag and drop and data
    /// objects. An instrument may be listed without fields.
    /// </summary>
    public class FieldLists : Dictionary<string, FieldList>
    {
        public FieldLists()
        {
        }

        public FieldLists(string instrument)
        {
            Add(instrument);
        }

        public FieldLists(Field field)
        {
            Add(field);
        }

        public FieldLists(IEnumerable<string> instruments)
        {
            foreach (string instrument in instruments)
            {
                Add(instrument);
            }
        }

        public FieldLists(IDictionary<string, FieldList> fieldLists)
        {
            foreach (KeyValuePair<string, FieldList> pair in fieldLists)
            {
                this[pair.Key] = pair.Value.Clone();
            }
        }

        /// <summary>
        /// The instruments, in the order they were added.
        /// </summary>
        public string[] Instruments
        {
            get { return Keys.ToArray(); }
        }

        /// <summary>
        /// The fields of all instruments, instrument by instrument.
        /// </summary>
        public Field[] AllFields
        {
            get { return Values.SelectMany(list => list).ToArray(); }
        }

        /// <summary>
        /// Lists the instrument (with no fields yet) unless it is listed already.
        /// </summary>
        public void Add(string instrument)
        {
            GetList(instrument);
        }

        /// <summary>
        /// Adds the field to the list of its instrument.
        /// </summary>
        public void Add(Field field)
        {
            GetList(field.Instrument).Add(field);
        }

        /// <summary>
        /// Adds each field to the list of its instrument.
        /// </summary>
        public void Add(IEnumerable<Field> fields)
        {
            foreach (Field field in fields)
            {
                Add(field);
            }
        }

        /// <summary>
        /// Adds the instrument's field from the field cache of the application's DataCore.
        /// </summary>
        public void Add(string instrument, string fieldId)
        {
            Add(MainUi.Instance.DataCore.FieldServer.FieldCache[instrument, fieldId]);
        }

        private FieldList GetList(string instrument)
        {
            FieldList list;
            if (!TryGetValue(instrument, out list))
            {
                list = new FieldList();
                base.Add(instrument, list);
            }
            return list;
        }
    }
}
