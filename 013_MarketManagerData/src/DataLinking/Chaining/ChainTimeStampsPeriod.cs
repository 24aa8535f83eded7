/*
 * Describes a chain period by DateTime bounds, where DateTime.MinValue marks an unset bound that
 * the TimeStampStart and TimeStampEnd properties report as null.
 */
using System;
using System.Xml.Serialization;
namespace MarketManager.Data.DataLinking.Chaining
{
    [Serializable]
    public struct ChainTimeStampsPeriod : IChainPeriod, ICloneable
    {
        /// <summary>
        /// Static and shared by every instance, so changing it changes how all periods read their
        /// bounds.
        /// </summary>
        public static DateTime RefNullDate = DateTime.MinValue;

        public bool FullChain
        {
            // A default-constructed period has both bounds at DateTime.MinValue, so it is a full
            // chain.
            get { return RefNullDate == Start && RefNullDate == End; }
        }

        public DateTime Start { get; set; }

        [XmlIgnore]
        public DateTime? TimeStampStart 
        { 
            get
            {
                return Start != RefNullDate ? Start as DateTime? : null;
            }
        }

     
        public DateTime End { get; set; }

        [XmlIgnore]
        public DateTime? TimeStampEnd
        {
            get{
                return End != RefNullDate ? End as DateTime? : null;
            }
        }

        [XmlIgnore]
        public bool IsValid
        {
            // A null start becomes MinValue and a null end becomes MaxValue, so a period with one
            // bound set is valid; only a start later than the end fails.
            get { return (TimeStampStart ?? DateTime.MinValue) <= (TimeStampEnd ?? DateTime.MaxValue); }
        }


        public override bool Equals(object obj)
        {
            if (obj is ChainTimeStampsPeriod)
            {
                // DateTime equality compares ticks only and ignores Kind.
                if (((ChainTimeStampsPeriod)obj).Start == Start)
                    return ((ChainTimeStampsPeriod)obj).End == End;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            return new ChainTimeStampsPeriod() { Start = this.Start, End = this.End };
        }
    }
}
