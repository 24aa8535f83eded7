/*
 * Describes a chain period by its Start and End strings, which ChainStructureBuilder.Translate
 * turns into optional timestamps on each read; when both strings are empty, the period covers the
 * whole chain.
 */
using System;
using System.Xml.Serialization;

namespace MarketManager.Data.DataLinking.Chaining
{
    [Serializable]
    public struct ChainCategoryValuesPeriod : IChainPeriod, ICloneable
    {
        public bool FullChain
        {
            // Null and empty strings count alike, so a default period is a full chain.
            get { return string.IsNullOrEmpty(Start) && string.IsNullOrEmpty(End); }
        }

        public string Start { get; set; }

        /// <summary>
        /// Not written to XML, so only the raw Start and End strings are serialized.
        /// </summary>
        [XmlIgnore]
        public DateTime? TimeStampStart
        {
            get
            {
                return ChainStructureBuilder.Translate(Start);
            }
        }


        public string End { get; set; }

        [XmlIgnore]
        public DateTime? TimeStampEnd
        {
            get
            {
                return ChainStructureBuilder.Translate(End);
            }
        }

        [XmlIgnore]
        public bool IsValid
        {
            // A missing start counts as DateTime.MinValue and a missing end as DateTime.MaxValue,
            // so an open-ended period is valid.
            get { return (TimeStampStart ?? DateTime.MinValue) <= (TimeStampEnd ?? DateTime.MaxValue); }
        }

        public override bool Equals(object obj)
        {
            if (obj is ChainCategoryValuesPeriod)
            {
                // Compares the raw strings ordinally, not the translated times.
                if (((ChainCategoryValuesPeriod)obj).Start == Start)
                    return ((ChainCategoryValuesPeriod)obj).End == End;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        public object Clone()
        {
            return new ChainCategoryValuesPeriod() { Start = this.Start, End = this.End };
        }
    }
}
