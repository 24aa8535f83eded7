/*
 * Holds the details of one alert execution as settable properties, and Clone produces a
 * member-by-member copy of them.
 */
using System;


namespace MarketManager.Data.Alert
{
    public class AlertExecutionItem : ICloneable
    {
        
        public string AlertId
        {
            get;
            set;
        }
        public string AlertName
        {
            get;
            set;
        }
        public string BoundaryType
        {
            get;
            set;
        }
        public string BoundaryValue
        {
            get;
            set;
        }
        public string Comment
        {
            get;
            set;
        }
        public DateTime DateTimeReleased
        {
            get;
            set;
        }
        public string FieldId
        {
            get;
            set;
        }
        public string ReleaseInfoText
        {
            get;
            set;
        }
        public string ReleaseValue
        {
            get;
            set;
        }

        public string ReleaseValueType
        {
            get;
            set;
        }

        public string Instrument
        {
            get;
            set;
        }

        public string InstrumentName
        {
            get;
            set;
        }
        

        public object Clone()
        {
            // Every property is a string or a DateTime, so this shallow copy shares no mutable
            // state with the original. A property added to the class is copied only if it is also
            // listed here; otherwise the clone leaves it at its default.
            return new AlertExecutionItem() {AlertId = this.AlertId, AlertName = this.AlertName, BoundaryType = this.BoundaryType,
                                             BoundaryValue = this.BoundaryValue, Comment = this.Comment, DateTimeReleased = this.DateTimeReleased,
                                             FieldId = this.FieldId, Instrument = this.Instrument, InstrumentName = this.InstrumentName,
                                             ReleaseInfoText = this.ReleaseInfoText, ReleaseValue = this.ReleaseValue, ReleaseValueType = this.ReleaseValueType};
        }
    }
}
