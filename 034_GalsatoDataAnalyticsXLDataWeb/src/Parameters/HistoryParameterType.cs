/*
 * Defines how history requests are grouped and which data fields they select. Each field enum is a
 * bit-flag set, so a request can combine fields with bitwise OR, and each named field carries a
 * short code in its DescriptionAttribute. AggregatedFieldId also defines masks that pick all
 * fields of one side (bid, ask or trade) at once.
 */
using System;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    /// <summary>
    /// HistoryParameterType Enumeration - Optical grouping of the according filter parameters.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum HistoryParameterType
    { 
        /// <summary>
        /// No set filters.
        /// </summary>
        Unspecified = 0,
        
        /// <summary>
        /// Standard (MarketManager) parameters.
        /// </summary>
        Standard = 1,
        
        /// <summary>
        /// Fund parameters.
        /// </summary>
        Funds = 2,

        /// <summary>
        /// London Metal Exchange parameters.
        /// </summary>
        LME = 4,

        /// <summary>
        /// Standard average parameters
        /// </summary>
        StandardAvg = 8
    }


    /// <summary>
    /// Each field owns one bit from 1 to 16384, and its short code pairs a prefix for the measure
    /// (close, low, high, volume, open) with a letter for the side (B, A or T).
    /// </summary>
    [Flags]
    public enum AggregatedFieldId
    {
        [System.ComponentModel.DescriptionAttribute("")]
        None = 0,
        [System.ComponentModel.DescriptionAttribute("CB")]
        CloseBid = 1,
        [System.ComponentModel.DescriptionAttribute("CA")]
        CloseAsk = 2,
        [System.ComponentModel.DescriptionAttribute("CT")]
        CloseTrade = 4,
        [System.ComponentModel.DescriptionAttribute("-B")]
        LowBid = 8,
        [System.ComponentModel.DescriptionAttribute("-A")]
        LowAsk = 16,
        [System.ComponentModel.DescriptionAttribute("-T")]
        LowTrade = 32,
        [System.ComponentModel.DescriptionAttribute("+B")]
        HighBid = 64,
        [System.ComponentModel.DescriptionAttribute("+A")]
        HighAsk = 128,
        [System.ComponentModel.DescriptionAttribute("+T")]
        HighTrade = 256,
        [System.ComponentModel.DescriptionAttribute("VB")]
        VolumeBid = 512,
        [System.ComponentModel.DescriptionAttribute("VA")]
        VolumeAsk = 1024,
        [System.ComponentModel.DescriptionAttribute("VT")]
        VolumeTrade = 2048,
        [System.ComponentModel.DescriptionAttribute("OT")]
        OpenTrade = 4096,
        [System.ComponentModel.DescriptionAttribute("OB")]
        OpenBid = 8192,
        [System.ComponentModel.DescriptionAttribute("OA")]
        OpenAsk = 16384,

        /// <summary>
        /// Sum of every bid bit: CloseBid 1 + LowBid 8 + HighBid 64 + VolumeBid 512 + OpenBid 8192
        /// = 8777. Keep it in step if a bid field is added or renumbered.
        /// </summary>
        BidFields = 8777,
        /// <summary>
        /// Sum of every ask bit: 2 + 16 + 128 + 1024 + 16384 = 17554.
        /// </summary>
        AskFields = 17554,
        /// <summary>
        /// Sum of every trade bit: CloseTrade 4 + LowTrade 32 + HighTrade 256 + VolumeTrade 2048 +
        /// OpenTrade 4096 = 6436.
        /// </summary>
        TradeFields = 6436

    }

    /// <summary>
    /// The codes "OB" and "OA" also appear in AggregatedFieldId, so a code alone does not tell
    /// which enum it came from.
    /// </summary>
    [Flags]
    public enum LMEFieldId
    {
        [System.ComponentModel.DescriptionAttribute("")]
        None = 0,

        [System.ComponentModel.DescriptionAttribute("D")]
        Date = 1,

        [System.ComponentModel.DescriptionAttribute("PE")]
        Provisional_Evaluation = 2,

        [System.ComponentModel.DescriptionAttribute("FE")]
        Final_Evaluation = 4,

        [System.ComponentModel.DescriptionAttribute("UB")]
        Unofficial_Bid = 8,

        [System.ComponentModel.DescriptionAttribute("UA")]
        Unofficial_Ask = 16,

        [System.ComponentModel.DescriptionAttribute("OB")]
        Official_Bid = 32,

        [System.ComponentModel.DescriptionAttribute("OA")]
        Official_Ask = 64,

        [System.ComponentModel.DescriptionAttribute("T")]
        Trade = 128,

        [System.ComponentModel.DescriptionAttribute("S")]
        Settlement = 256
    }




    /// <summary>
    /// As in LMEFieldId and FondFieldId, Date takes bit 1 and the other fields take the higher
    /// powers of two.
    /// </summary>
    [Flags]
    public enum BondFieldId
    {
        [System.ComponentModel.DescriptionAttribute("")]
        None = 0,

        [System.ComponentModel.DescriptionAttribute("D")]
        Date = 1,

        [System.ComponentModel.DescriptionAttribute("O")]
        Open = 2,

        [System.ComponentModel.DescriptionAttribute("H")]
        High = 4,

        [System.ComponentModel.DescriptionAttribute("L")]
        Low = 8,

        [System.ComponentModel.DescriptionAttribute("C")]
        Close = 16,

        [System.ComponentModel.DescriptionAttribute("V")]
        Volume = 32
    }

    [Flags]
    public enum FondFieldId
    {
        [System.ComponentModel.DescriptionAttribute("")]
        None = 0,

        [System.ComponentModel.DescriptionAttribute("D")]
        Date = 1,

        [System.ComponentModel.DescriptionAttribute("I")]
        Issue = 2,

        [System.ComponentModel.DescriptionAttribute("R")]
        Redemption = 4
    }

    /// <summary>
    /// The seven weekdays use bits 1 to 64 and the calendar positions use bits 128 to 16384, so one
    /// value can hold both kinds. For example, Friday | LastDayOfMonth = 16 + 1024 = 1040.
    /// </summary>
    [Flags]
    public enum SpecialDateEnum
    {
        Unspecified = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,

        FirstDayOfWeek = 128,
        LastDayOfWeek = 256,
        FirstDayOfMonth = 512,
        LastDayOfMonth = 1024,
        FirstDayOfQuarter = 2048,
        LastDayOfQuarter = 4096,
        FirstDayOfYear = 8192,
        LastDayOfYear = 16384
    }

}
