/*
 * Describes an MSC_FeedSnapshot request for either one exchange or an explicit instrument list,
 * together with the field ids to fetch. BeginCreateRequestedBlock builds the request parameters
 * and registers completion with the request object. Assigning ResponseBlock parses the reply into
 * a two-level dictionary: instrument code, then field id, then typed field. The nested field
 * classes wrap each raw value with its id, the instrument's price quality and a typed value, and
 * are built through TryCreate methods tried in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface {
    public class FeedSnapshotParameters : RequestParametersBase {
        private string exchange = null;
        private List<string> instruments = null;
        private List<string> fieldIds;
        /// <summary>
        /// Stays null until a response with items is assigned.
        /// </summary>
        private Dictionary<string, Dictionary<string, FieldBase>> fields = null;

        /// <summary>
        /// Both public constructors route through here, so a null field list is rejected in either
        /// mode; an empty list is accepted.
        /// </summary>
        private FeedSnapshotParameters(string id, List<string> fieldIds)
            : base(id) {
            if (fieldIds == null) {
                throw new ArgumentNullException("fieldIds");
            }
            this.fieldIds = fieldIds;
        }

        /// <summary>
        /// Exchange mode: instruments stays null, which BeginCreateRequestedBlock uses to send a
        /// "market" parameter.
        /// </summary>
        public FeedSnapshotParameters(string id, string exchange, List<string> fieldIds)
            : this(id, fieldIds) {
            if (string.IsNullOrEmpty(exchange)) {
                throw new ArgumentException("Exchange nust not be null or empty.");
            }

            this.exchange = exchange;
        }

        /// <summary>
        /// Instrument mode: an empty list is allowed and simply sends no symbol parameters.
        /// </summary>
        public FeedSnapshotParameters(string id, List<string> instruments, List<string> fieldIds)
            : this(id, fieldIds) {
            if (instruments == null) {
                throw new ArgumentNullException("instruments");
            }
            this.instruments = instruments;
        }

        public string Exchange {
            get { return exchange; }
        }
        public List<string> Instruments {
            get { return instruments; }
        }
        public List<string> FieldIds {
            get { return fieldIds; }
        }
        public Dictionary<string, Dictionary<string, FieldBase>> Fields {
            get { return fields; }
        }
        
        /// <summary>
        /// Null when no response has been set or the block is of another type.
        /// </summary>
        public MSC_FeedSnapshot Result {
            get {
                return responseBlock as MSC_FeedSnapshot;
            }
        }

        internal override BlockType ResponseBlock {
            get {
                return base.ResponseBlock;
            }
            set {
                base.ResponseBlock = value;
                var result = this.Result;
                if (result != null) {
                    if (result.item != null) {
                        // A fresh dictionary is built for each response that has items; if item is
                        // null, fields keeps whatever it held before.
                        fields = new Dictionary<string, Dictionary<string, FieldBase>>();

                        foreach (FeedSnapshotItem instrument in result.item) {
                            
                            // The first entry for an instrument code wins; later entries with the
                            // same code are logged and skipped.
                            if (!fields.ContainsKey(instrument.vwdcode)) {

                                // Only RawPriceData items are parsed; other items are logged and
                                // get no entry in fields.
                                if (instrument.Item is RawPriceData) {
                                    Dictionary<string, FeedSnapshotParameters.FieldBase> instrumentFields = new Dictionary<string, FieldBase>();

                                    var rawPriceData = (RawPriceData)instrument.Item;
                                    // One quality value per instrument is applied to every field
                                    // of that instrument.
                                    string dataQuality = rawPriceData.priceQuality;

                                    foreach (object fieldData in rawPriceData.Items) {
                                        FieldBase field;

                                        // The first TryCreate that recognises the generated type
                                        // wins. Each one checks a different type, so a NumberField
                                        // whose text fails Int64.TryParse (for example "12.5")
                                        // matches nothing and is dropped without logging.
                                        if (DecimalField.TryCreate(fieldData, dataQuality, out field)
                                            || LongField.TryCreate(fieldData, dataQuality, out field)
                                            || TimeField.TryCreate(fieldData, dataQuality, out field)
                                            || StringField.TryCreate(fieldData, dataQuality, out field)
                                            || DateField.TryCreate(fieldData, dataQuality, out field)
                                            || BoolField.TryCreate(fieldData, dataQuality, out field)) {

                                            // Within one instrument the first field with a given
                                            // id wins; repeats are logged.
                                            if (!instrumentFields.ContainsKey(field.Id)) {
                                                instrumentFields.Add(field.Id, field);
                                            } else {
                                                AppUtils.Logger.Info("FeedSnapshotParameters: Mehrfache Einträge für Feld '" + field.Id + "' (" + instrument.vwdcode + ") werden ignoriert.");
                                            }
                                        }
                                    }
                                    // An instrument with no recognised fields still gets an empty
                                    // inner dictionary.
                                    fields.Add(instrument.vwdcode, instrumentFields);

                                } else {
                                    AppUtils.Logger.Info("FeedSnapshotParameters: Nicht unterstützter priceDataType '" + instrument.pricedatatype.ToString() + "'.");
                                }
                            } else {
                                AppUtils.Logger.Info("FeedSnapshotParameters: Mehrfache Einträge für Instrument '" + instrument.vwdcode + "' werden ignoriert.");
                            }
                        }
                    }
                }
            }
        }

        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase) {
            RequestedBlockType requestedBlock = new RequestedBlockType();
            requestedBlock.key = "MSC_FeedSnapshot";
            requestedBlock.id = this.Id;

            List<RequestedBlockTypeParameter> parameters = new List<RequestedBlockTypeParameter>();

            // An instrument list takes precedence over the exchange. Example: instruments A and B
            // with field x give symbol=A, symbol=B, field=x.
            if (this.instruments != null) {
                foreach (string instrument in this.instruments) {
                    parameters.Add(new RequestedBlockTypeParameter("symbol", instrument));
                }
            } else {
                parameters.Add(new RequestedBlockTypeParameter("market", this.exchange));
            }

            foreach (string fieldId in this.FieldIds) {
                parameters.Add(new RequestedBlockTypeParameter("field", fieldId));
            }

            requestedBlock.parameter = parameters.ToArray();
            this.requestedBlock = requestedBlock;

            // Registration happens only after requestedBlock is assigned, so the request object
            // sees the finished block.
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }

        public class BoolField : FieldBase<bool> {
            private BoolField(string id, string quality, bool value)
                : base(id, quality, value) {
            }

            /// <summary>
            /// Sets field and returns true only when data is the generated BooleanField; otherwise
            /// field is null and false is returned so the caller can try the next type.
            /// </summary>
            internal static bool TryCreate(object data, string quality, out FieldBase field) {
                field = null;

                if (data is BooleanField) {
                    var boolField = (BooleanField)data;
                    field = new BoolField(boolField.id, quality, boolField.Value);
                }

                return field != null;
            }
        }

        /// <summary>
        /// Adds a typed value to the id and quality held by the non-generic base, which is what the
        /// inner dictionaries store.
        /// </summary>
        public abstract class FieldBase<T> : FieldBase {
            private T value;
            protected FieldBase(string id, string quality, T value)
                : base(id, quality) {
                this.value = value;
            }

            public T Value {
                get {
                    return value;
                }
            }

            /// <summary>
            /// Produces "id: value (quality)", for example "x: 5 (q)".
            /// </summary>
            public override string ToString() {
                return Id + ": " + value.ToString() + " (" + Quality + ")";
            }
        }

        public class StringField : FieldBase<string> {
            private StringField(string id, string quality, string value)
                : base(id, quality, value) {
            }

            internal static bool TryCreate(object data, string quality, out FieldBase field) {
                field = null;

                // The fully qualified name is needed because this nested StringField hides the
                // generated type of the same name; the same applies to DecimalField, TimeField and
                // DateField below.
                if (data is MarketManager.Data.Web.XmlInterface.GeneratedByXsd.StringField) {
                    var stringField = (MarketManager.Data.Web.XmlInterface.GeneratedByXsd.StringField)data;
                    field = new StringField(stringField.id, quality, stringField.Value);
                }

                return field != null;
            }
        }

        public class LongField : FieldBase<long> {
            private LongField(string id, string quality, long value)
                : base(id, quality, value) {
            }

            internal static bool TryCreate(object data, string quality, out FieldBase field) {
                field = null;

                if (data is NumberField) {
                    var longField = (NumberField)data;
                    long value;
                    // The generated NumberField holds text; only values Int64 can parse become a
                    // LongField, so "1500" gives 1500.
                    if (Int64.TryParse(longField.Value, out value)) {
                        field = new LongField(longField.id, quality, value);
                    }
                }

                return field != null;
            }
        }

        public class DecimalField : FieldBase<decimal> {
            private DecimalField(string id, string quality, decimal value)
                : base(id, quality, value) {
            }


            internal static bool TryCreate(object data, string quality, out FieldBase field) {
                field = null;

                if (data is MarketManager.Data.Web.XmlInterface.GeneratedByXsd.DecimalField) {
                    var decimalField = (MarketManager.Data.Web.XmlInterface.GeneratedByXsd.DecimalField)data;
                    field = new DecimalField(decimalField.id, quality, decimalField.Value);
                }

                return field != null;
            }
        }

        public class TimeField : FieldBase<DateTime> {
            private TimeField(string id, string quality, DateTime value)
                : base(id, quality, value) {
            }

            internal static bool TryCreate(object data, string quality, out FieldBase field) {
                field = null;

                if (data is MarketManager.Data.Web.XmlInterface.GeneratedByXsd.TimeField) {
                    var timeField = (MarketManager.Data.Web.XmlInterface.GeneratedByXsd.TimeField)data;
                    field = new TimeField(timeField.id, quality, timeField.Value);
                }

                return field != null;
            }
        }

        public class DateField : FieldBase<DateTime> {
            private DateField(string id, string quality, DateTime value)
                : base(id, quality, value) {
            }

            internal static bool TryCreate(object data, string quality, out FieldBase field) {
                field = null;

                if (data is MarketManager.Data.Web.XmlInterface.GeneratedByXsd.DateField) {
                    var dateField = (MarketManager.Data.Web.XmlInterface.GeneratedByXsd.DateField)data;
                    field = new DateField(dateField.id, quality, dateField.Value);
                }

                return field != null;
            }
        }

        /// <summary>
        /// Common base holding the field id and quality; the id must be non-empty, while quality
        /// may be null or empty.
        /// </summary>
        public abstract class FieldBase {
            private string id;
            private string quality;

            protected FieldBase(string id, string quality) {
                if (string.IsNullOrEmpty(id)) {
                    throw new ArgumentException("Id must not be null or empty.");
                }

                this.id = id;
                this.quality = quality;
            }

            public string Id {
                get {
                    return id;
                }
            }

            public string Quality {
                get {
                    return quality;
                }
            }
        }
    }
}
