/*
 * Holds one trade with time, price, exponent, volume and two optional texts, supplement and
 * tradeIdentifier, and reads it with protobuf-net by tag number. Absent numeric fields are null
 * and read as 0, and absent texts are null and read as the empty string. Has… properties tell
 * absence from a real 0 or empty value. A nested Builder fills a private instance and Build
 * returns copies. ParseFrom copies one message's bytes out of a Google.ProtocolBuffers
 * CodedInputStream for protobuf-net.
 */
using System;
using System.IO;
using Google.ProtocolBuffers;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// One trade of a tick series; time and price are deltas to the previous record. Prices are integers with a decimal exponent (12345, 2 = 123.45); Time counts milliseconds
    /// from 1970-01-01 UTC. The wire format is handled by protobuf-net.
    /// </summary>
    [ProtoContract]
    public sealed class Tick
    {
        /// <summary>
        /// Time, price, exponent and volume are ZigZag signed varints (-1 becomes 1, 1 becomes 2);
        /// the two strings use the default length-prefixed encoding.
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.ZigZag)]
        private long? time;

        [ProtoMember(2, DataFormat = DataFormat.ZigZag)]
        private long? price;

        [ProtoMember(3, DataFormat = DataFormat.ZigZag)]
        private int? exponentPrice;

        [ProtoMember(4, DataFormat = DataFormat.ZigZag)]
        private long? volume;

        /// <summary>
        /// Strings need no nullable wrapper, because null already means absent.
        /// </summary>
        [ProtoMember(5)]
        private string supplement;

        [ProtoMember(6)]
        private string tradeIdentifier;

        public bool HasTime { get { return time.HasValue; } }
        public long Time { get { return time ?? 0; } }

        public bool HasPrice { get { return price.HasValue; } }
        public long Price { get { return price ?? 0; } }

        public bool HasExponentPrice { get { return exponentPrice.HasValue; } }
        public int ExponentPrice { get { return exponentPrice ?? 0; } }

        public bool HasVolume { get { return volume.HasValue; } }
        public long Volume { get { return volume ?? 0; } }

        public bool HasSupplement { get { return supplement != null; } }
        /// <summary>
        /// An absent supplement reads as the empty string, so only HasSupplement tells it apart
        /// from one sent empty.
        /// </summary>
        public string Supplement { get { return supplement ?? ""; } }

        public bool HasTradeIdentifier { get { return tradeIdentifier != null; } }
        public string TradeIdentifier { get { return tradeIdentifier ?? ""; } }

        /// <summary>
        /// The record's time (UTC), which the time series turns into Frankfurt time.
        /// </summary>
        public DateTime GetFfmTime()
        {
            // Time 500 gives 1970-01-01 00:00:00.5 UTC.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Time);
        }

        /// <summary>
        /// Reads one message from the bytes up to the stream's current limit.
        /// </summary>
        public static Tick ParseFrom(CodedInputStream input)
        {
            // Consumes exactly the bytes up to the stream's current limit, so the caller must have
            // set that limit to one message's length.
            using (MemoryStream stream = new MemoryStream(input.ReadRawBytes(input.BytesUntilLimit)))
            {
                return Serializer.Deserialize<Tick>(stream);
            }
        }

        private Tick Copy()
        {
            // A shallow copy is enough: the fields are nullable values and immutable strings, so
            // nothing is shared in a way that can change.
            return (Tick)MemberwiseClone();
        }

        public sealed class Builder
        {
            private Tick result = new Tick();

            public long Time { get { return result.Time; } }

            public Builder SetTime(long value)
            {
                result.time = value;
                return this;
            }

            public long Price { get { return result.Price; } }

            public Builder SetPrice(long value)
            {
                // Setting wraps the value, so HasPrice turns true even for 0.
                result.price = value;
                return this;
            }

            public Builder ClearPrice()
            {
                result.price = null;
                return this;
            }

            public int ExponentPrice { get { return result.ExponentPrice; } }

            public Builder SetExponentPrice(int value)
            {
                result.exponentPrice = value;
                return this;
            }

            public long Volume { get { return result.Volume; } }

            public Builder SetVolume(long value)
            {
                result.volume = value;
                return this;
            }

            public Builder ClearVolume()
            {
                result.volume = null;
                return this;
            }

            public string Supplement { get { return result.Supplement; } }

            public Builder SetSupplement(string value)
            {
                // Passing null here has the same effect as ClearSupplement.
                result.supplement = value;
                return this;
            }

            public Builder ClearSupplement()
            {
                result.supplement = null;
                return this;
            }

            public string TradeIdentifier { get { return result.TradeIdentifier; } }

            public Builder SetTradeIdentifier(string value)
            {
                result.tradeIdentifier = value;
                return this;
            }

            public Builder Clone()
            {
                Builder builder = new Builder();
                // The clone edits its own copy, apart from this builder's.
                builder.result = result.Copy();
                return builder;
            }

            public Tick Build()
            {
                // Returns a copy, so the builder can go on being changed without touching ticks
                // already built.
                return result.Copy();
            }
        }
    }
}
