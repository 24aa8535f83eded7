/*
 * Requests ED_MetaData search metadata and rewrites the result once the response block is
 * assigned. If the base class has produced an "eventCode" entry in Metadata and Result is
 * non-null, that entry is replaced by an EconoDay entry that also carries per-event details keyed
 * by event code.
 */
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface {
    public class EconoDaySearchMetadataParameters : SearchMetadataParameters<ED_MetaData> {

        public EconoDaySearchMetadataParameters(string id)
            : base(id) {
        }
        
        internal override BlockType ResponseBlock {
            get {
                return responseBlock;
            }
            set {
                // The base setter runs first so that Result and Metadata reflect the new block
                // before they are read.
                base.ResponseBlock = value;

                var data = this.Result;
                if (data != null) {
                    string key = "eventCode";

                    SearchMetadataEntries entries;
                    if (Metadata.TryGetValue(key, out entries)) {
                        var dictEconoDayData = new Dictionary<string, EconoDayEventMetadata>();
                        foreach (EdEvent econo in data.@event) {
                            EconoDayEventMetadata econoDayData = new EconoDayEventMetadata(econo.code, econo.name, econo.country, econo.frequency, econo.definition, econo.description);
                            // Dictionary.Add throws ArgumentException if two events share a code.
                            dictEconoDayData.Add(econoDayData.Code, econoDayData);
                        }

                        Metadata[key] = new EconoDaySearchMetadataEntries(key, "", data.eventCode, dictEconoDayData);
                    }
                }
            }
        }
    }
}
