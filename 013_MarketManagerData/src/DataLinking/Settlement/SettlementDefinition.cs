/*
 * Holds one settlement rule: id, instrument, fuzziness, period, an optional calculation window and
 * day and week references. The parameterless constructor and public setters let XmlSerializer
 * build instances, while the other constructor checks its arguments. The nullable TimeSpan window
 * is kept out of XML and written as tick counts instead.
 */
using MarketManager.Data.Common;
using System;
using System.Xml.Serialization;

namespace MarketManager.Data.DataLinking.Settlement
{
    [Serializable]
    public class SettlementDefinition
    {
        public const int Interval = 60;
        private string id;
        private string instrument;
        private int fuzziness;
        private Period period;
        private TimeSpan? calculationStart;
        private TimeSpan? calculationEnd;
        private int day;
        private int week;

        public SettlementDefinition()
        {
        }

        public SettlementDefinition(string id, string instrument, int fuzziness, Period period, TimeSpan? calculationStart, TimeSpan? calculationEnd, int day, int week)
        {
            // An empty string is also rejected, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            if (string.IsNullOrEmpty(instrument))
            {
                throw new ArgumentNullException("instrument");
            }

            // Only values above 30 are rejected, so 30 itself and negative values pass this check.
            if (fuzziness > 30)
            {
                throw new ArgumentOutOfRangeException("fuzziness", "Valid values are [0, 30[.");
            }

            // The order is checked only when both ends are set, and equal times pass; start 08:00
            // with end 07:00 throws.
            if (calculationStart.HasValue && calculationEnd.HasValue && calculationEnd < calculationStart)
            {
                throw new ArgumentOutOfRangeException("calculationEnd", "End must be smaller than start.");
            }

            // The property setters below repeat none of these checks, so values set after
            // construction or by deserialization are not validated.
            this.id = id;
            this.instrument = instrument;
            this.fuzziness = fuzziness;
            this.period = period;
            this.calculationStart = calculationStart;
            this.calculationEnd = calculationEnd;
            this.day = day;
            this.week = week;
        }

        /// <summary>
        /// Identifier.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Name of the instrument in the database.
        /// </summary>
        public string Instrument
        {
            get { return instrument; }
            set { instrument = value; }
        }

        /// <summary>
        /// Fuzziness in seconds.
        /// </summary>
        public int Fuzziness
        {
            get { return fuzziness; }
            set { fuzziness = value; }
        }

        /// <summary>
        /// Period.
        /// </summary>
        public Period Period
        {
            get { return period; }
            set { period = value; }
        }

        /// <summary>
        /// Calculation Start.
        /// </summary>
        [XmlIgnore]
        public TimeSpan? CalculationStart
        {
            get { return calculationStart; }
            set { calculationStart = value; }
        }

        /// <summary>
        /// Calculation Start for serialization purposes.
        /// </summary>
        public long? CalculationStartTicks
        {
            // One tick is 100 nanoseconds, so a start of 01:00 serializes as 36000000000; a
            // missing start stays null.
            get { return calculationStart == null ? null : (long?)calculationStart.Value.Ticks; }
            // Rebuilds the TimeSpan from the tick count, so a null here clears the start.
            set { if (value == null) this.calculationStart = null; else this.calculationStart = new TimeSpan(value.Value); }
        }

        /// <summary>
        /// Calculation End.
        /// </summary>
        [XmlIgnore]
        public TimeSpan? CalculationEnd
        {
            get { return calculationEnd; }
            set { calculationEnd = value; }
        }

        /// <summary>
        /// Calculation End for serialization purposes.
        /// </summary>
        public long? CalculationEndTicks
        {
            // Same tick encoding as the start, so the pair round-trips through XML without loss.
            get { return calculationEnd == null ? null : (long?)calculationEnd.Value.Ticks; }
            set { if (value == null) this.calculationEnd = null; else this.calculationEnd = new TimeSpan(value.Value); }
        }

        /// <summary>
        /// Day that is used as reference in case of weeks or months.
        /// </summary>
        public int Day
        {
            get { return day; }
            set { day = value; }
        }

        /// <summary>
        /// Week that is used as reference in case of weeks (month).
        /// </summary>
        public int Week
        {
            get { return week; }
            set { week = value; }
        }
    }
}
