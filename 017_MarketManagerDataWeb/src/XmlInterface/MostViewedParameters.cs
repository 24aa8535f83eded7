/*
 * Requests the MSC_MostActive block and, when the response is assigned, collects the instrument
 * codes of elements whose vendor matches the requested type. If the response has no elements and
 * Error is set, a fixed list of five codes for the type is used instead. Instruments returns a new
 * array copy on each call, so callers cannot change the internal list.
 */
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface {
    public class MostViewedParameters : RequestParametersBase {
        private MostViewedType type;
        private List<string> instruments = new List<string>();

        public MostViewedParameters(string id, MostViewedType type)
            : base(id) {
            this.type = type;
        }

        public MostViewedType Type {
            get {
                return type;
            }
        }
        
        public string[] Instruments {
            get {
                return instruments.ToArray();
            }
        }
        
        public MSC_MostActive Result {
            get {
                return responseBlock as MSC_MostActive;
            }
        }

        internal override BlockType ResponseBlock {
            get {
                return base.ResponseBlock;
            }
            set {
                base.ResponseBlock = value;
                var result = this.Result;
                // Cleared on every assignment, so results from an earlier response never build up.
                instruments.Clear();
                if (result != null && result.element != null && result.element.Length > 0) {

                    foreach (MSCMostActiveElement element in result.element) {
                        // The comparison ignores case through ToUpper on both sides; for example,
                        // type B2C matches vendor "b2c".
                        if (element.vendor.ToUpper() == this.type.ToString().ToUpper()) {

                            foreach (IdentifierData identifierData in element.item) {
                                // Items without quote data or with an empty code are skipped.
                                if (identifierData.quotedata != null && !string.IsNullOrEmpty(identifierData.quotedata.vwdcode)) {
                                    instruments.Add(identifierData.quotedata.vwdcode);
                                }
                            }
                        }
                    }

                } else if (Error != null) {
                    // Reached only when the response has no elements and Error is non-null; with
                    // no error and no elements the list stays empty.
                    if (type == MostViewedType.B2B) {
                        instruments.Add("DZ7HHN.EUWAX");
                        instruments.Add("A0S9GB.FFM");
                        instruments.Add("DE1E3V.EUWAX");
                        instruments.Add("EB0MEK.EUWAX");
                        instruments.Add("CK45UQ.EUWAX");
                    }
                    if (type == MostViewedType.B2C) {
                        instruments.Add("A1AYEC.FFM");
                        instruments.Add("DZ3CH3.EUWAX");
                        instruments.Add("DZ57YX.EUWAX");
                        instruments.Add("AK0EAB.FFMST");
                        instruments.Add("DZ358S.FFM");

                    }
                }
            }
        }

        /// <summary>
        /// No parameters are sent; the type is applied only when filtering the response.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase) {
            RequestedBlockType requestedBlock = new RequestedBlockType();
            requestedBlock.key = "MSC_MostActive";
            requestedBlock.id = this.Id;
            this.requestedBlock = requestedBlock;

            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
