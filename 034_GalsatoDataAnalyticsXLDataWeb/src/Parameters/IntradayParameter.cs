/*
 * Describes a COM-visible request for historic trade data on one instrument between two dates. The
 * constructor stores the instrument, the date range and the requested fields. The
 * CreateRequestedBlock override turns them into an MSC_HistoricData requested block and then hands
 * over to the base class. Once a response block is present, Result exposes it typed as
 * MSC_HistoricData.
 */
using System;
using System.Runtime.InteropServices;

using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

using MarketManager.Data.Common;
using System.Collections.Generic;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    /// <summary>
    /// No class interface is generated for COM clients, and the fixed Guid and ProgId are the
    /// class's COM identity, so changing them changes how those clients find it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1DCC1050-4BCC-4974-A6C8-1B364BC4E92D")]
    [ProgId("Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameter")]
    [ComVisible(true)]
    public class IntradayParameter : InstrumentRequestParametersBase
    {
        public IntradayParameter(string id, string instrument, DateTime dateFrom, DateTime dateTo, string fields)
    : base(id, instrument, false)
        {
            DateFrom = dateFrom;
            DateTo = dateTo;
            Fields = fields;
            // The lowercase instrument property is the storage behind Instrument, so the two
            // always hold the same value.
            this.instrument = instrument;
        }

        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string Fields { get; set; }
        public string instrument { get; set; }

        /// <summary>
        /// The block is built from the instrument argument, not from the Instrument property. Both
        /// dates use the shared dateTimeFormatString, and Fields goes through unchanged as "type".
        /// Aggregation, tick type and the blending flags are fixed for every request.
        /// </summary>
        protected override void CreateRequestedBlock(string instrument, SecType secType)
        {
            RequestedBlockType rt = new RequestedBlockType();
            rt.key = "MSC_HistoricData";
            rt.id = this.Id;

            List<RequestedBlockTypeParameter> p = new List<RequestedBlockTypeParameter>();
            p.Add(new RequestedBlockTypeParameter("format", "XML"));
            p.Add(new RequestedBlockTypeParameter("symbol", instrument));
            p.Add(new RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));
            p.Add(new RequestedBlockTypeParameter("aggregation", "P1D"));
            p.Add(new RequestedBlockTypeParameter("start", DateFrom.ToString(RequestParametersBase.dateTimeFormatString)));
            p.Add(new RequestedBlockTypeParameter("end", DateTo.ToString(RequestParametersBase.dateTimeFormatString)));
            p.Add(new RequestedBlockTypeParameter("type", this.Fields));
            p.Add(new RequestedBlockTypeParameter("tickType", "TRADE"));
            p.Add(new RequestedBlockTypeParameter("blendDividends", "FALSE"));
            p.Add(new RequestedBlockTypeParameter("blendCorporateActions", "TRUE"));

            rt.parameter = p.ToArray();

            this.requestedBlock = rt;

            base.CreateRequestedBlock(instrument, secType);
        }


        public MSC_HistoricData Result
        {
            // The as cast yields null while no response block is set, or when the block is of
            // another type.
            get { return this.responseBlock as MSC_HistoricData; }
        }

        /// <summary>
        /// Instrument
        /// </summary>
        public string Instrument
        {
            get
            {
                return instrument;
            }

            set
            {
                instrument = value;
            }
        }

        /// <summary>
        /// User
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Application Id
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// Auth type
        /// </summary>
        public string AuthType { get; set; }
    }
}
