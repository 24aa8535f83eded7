/*
 * Builds a request for the MSC_Chains block for one instrument and reads the answer back into
 * plain fields. The owning request calls BeginCreateRequestedBlock, which stores the requested
 * block and registers this object. When the response block is later assigned, the ResponseBlock
 * setter copies the first chain's instrument, name, flag and change date, plus its elements if the
 * constructor asked for them. An answer with no chain only sets GotEmptyResponse and leaves
 * earlier values in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class ChainParameters : RequestParametersBase
    {
        private string instrument = String.Empty;
        private string name = String.Empty;
        private string chainFlag = String.Empty;
        /// <summary>
        /// MaxValue means no response has set a change date yet.
        /// </summary>
        private DateTime changeDate = DateTime.MaxValue;
        /// <summary>
        /// Stays empty unless the constructor asked for elements and a non-empty response arrived.
        /// </summary>
        private IList<ChainElement> elements = new List<ChainElement>();
        private bool getElements;
        private bool gotEmptyResponse;
        private int chartTickType = 0;

        public ChainParameters(string id, string instrument, bool getElements) : base(id)
        {
            this.instrument = instrument;
            this.getElements = getElements;
        }

        public bool GotEmptyResponse
        {
            get { return gotEmptyResponse; }
        }

        public string Instrument
        {
            get { return instrument; }
        }

        public string Name
        {
            get { return name; }
        }

        public string ChainFlag
        {
            get { return chainFlag; }
        }

        public DateTime ChangeDate
        {
            get { return changeDate; }
        }

        public IList<ChainElement> Elements
        {
            get { return elements; }
        }

        public int ChartTickType
        {
            get { return chartTickType; }
        }

        /// <summary>
        /// Null when the response block is missing or of another type, and the setter treats that
        /// like an empty answer.
        /// </summary>
        internal new MSC_Chains Result
        {
            get { return responseBlock as MSC_Chains; }
        }

        internal override BlockType ResponseBlock
        {
            get { return base.ResponseBlock; }
            set
            {
                base.ResponseBlock = value;
                MSC_Chains result = Result;
                if (result?.chain != null && result.chain.Any())
                {
                    gotEmptyResponse = false;
                    // Only the first chain is read, and any further chains in the response are
                    // ignored.
                    MSCChain chain = result.chain[0];
                    instrument = chain.chainInstrument;
                    name = chain.chainName;
                    chainFlag = chain.chainFlag;
                    changeDate = DateTime.Parse(chain.chainChangeDate);
                    // Reset on every non-empty response, because no response field feeds it.
                    chartTickType = 0;
                    if (getElements)
                    {
                        // The list is replaced, not merged, so a later response overwrites the
                        // elements of an earlier one.
                        elements = new List<ChainElement>(
                            chain.element.Select(p => new ChainElement(p.qid, p.galsatoCode, p.sortField)));
                    }
                }
                else
                {
                    AppUtils.Logger.Info("ChainParameters: Got empty response for " + Instrument);
                    // Instrument and the other fields keep the values from the constructor or from
                    // the last non-empty response.
                    gotEmptyResponse = true;
                }
            }
        }

        private string Query
        {
            // For instrument ABC this yields chainInstrument='"ABC"', with the value in double
            // quotes inside single quotes.
            get { return String.Format("chainInstrument='\"{0}\"'", instrument); }
        }

        protected internal override void BeginCreateRequestedBlock(
            IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            RequestedBlockType requestedBlock = new RequestedBlockType();
            requestedBlock.key = "MSC_Chains";
            requestedBlock.id = Id;

            var parameterList = new List<RequestedBlockTypeParameter>();
            parameterList.Add(new RequestedBlockTypeParameter("query", Query));
            // bool.ToString sends "True" or "False", with a capital first letter.
            parameterList.Add(new RequestedBlockTypeParameter("elements", getElements.ToString()));

            requestedBlock.parameter = parameterList.ToArray();

            this.requestedBlock = requestedBlock;

            // Registration comes last, so requestedBlock is already set when this object is handed
            // over.
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }

        public struct ChainElement
        {
            public ChainElement(string qId, string symbol, string sortField) : this()
            {
                this.QId = qId;
                Symbol = symbol;
                SortField = sortField;
            }

            public string QId { get; private set; }

            public string Symbol { get; private set; }

            public string SortField { get; private set; }
        }
    }
}
