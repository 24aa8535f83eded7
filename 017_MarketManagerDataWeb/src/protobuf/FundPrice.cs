/*
 * Holds one fund price message and reads it with protobuf-net, each nullable field mapped to a tag
 * number, with null meaning the field was absent. Has… properties report presence, and the plain
 * properties return 0 for an absent field. A Builder fills a private instance and hands out
 * copies. ParseFrom links the two libraries by copying one message's raw bytes from a
 * Google.ProtocolBuffers CodedInputStream into a MemoryStream for protobuf-net.
 */
using System;
using System.IO;
using Google.ProtocolBuffers;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// One fund price; time and prices are deltas to the previous record. Prices are integers with a decimal exponent (12345, 2 = 123.45); Time counts milliseconds
    /// from 1970-01-01 UTC. The wire format is handled by protobuf-net.
    /// </summary>
    [ProtoContract]
    public sealed class FundPrice
    {
        /// <summary>
        /// ZigZag varints keep negative numbers short on the wire (-1 is written as 1, 1 as 2); tag
        /// numbers and formats have to match the sender's for the fields to decode.
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.ZigZag)]
        private long? time;

        [ProtoMember(2, DataFormat = DataFormat.ZigZag)]
        private long? issuePrice;

        /// <summary>
        /// Exponent for issuePrice; when it is absent, ExponentIssuePrice returns 0 and the price
        /// is taken as is.
        /// </summary>
        [ProtoMember(3, DataFormat = DataFormat.ZigZag)]
        private int? exponentIssuePrice;

        [ProtoMember(4, DataFormat = DataFormat.ZigZag)]
        private long? repurchasingPrice;

        [ProtoMember(5, DataFormat = DataFormat.ZigZag)]
        private int? exponentRepurchasingPrice;

        [ProtoMember(6, DataFormat = DataFormat.ZigZag)]
        private long? volume;

        public bool HasTime { get { return time.HasValue; } }
        /// <summary>
        /// An absent time reads as 0, which GetFfmTime turns into the epoch itself.
        /// </summary>
        public long Time { get { return time ?? 0; } }

        public bool HasIssuePrice { get { return issuePrice.HasValue; } }
        public long IssuePrice { get { return issuePrice ?? 0; } }

        public bool HasExponentIssuePrice { get { return exponentIssuePrice.HasValue; } }
        public int ExponentIssuePrice { get { return exponentIssuePrice ?? 0; } }

        public bool HasRepurchasingPrice { get { return repurchasingPrice.HasValue; } }
        public long RepurchasingPrice { get { return repurchasingPrice ?? 0; } }

        public bool HasExponentRepurchasingPrice { get { return exponentRepurchasingPrice.HasValue; } }
        public int ExponentRepurchasingPrice { get { return exponentRepurchasingPrice ?? 0; } }

        public bool HasVolume { get { return volume.HasValue; } }
        public long Volume { get { return volume ?? 0; } }

        /// <summary>
        /// The record's time (UTC), which the time series turns into Frankfurt time.
        /// </summary>
        public DateTime GetFfmTime()
        {
            // Time 90000 gives 1970-01-01 00:01:30 UTC; the result keeps DateTimeKind.Utc.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Time);
        }

        /// <summary>
        /// Reads one message from the bytes up to the stream's current limit.
        /// </summary>
        public static FundPrice ParseFrom(CodedInputStream input)
        {
            // ReadRawBytes consumes exactly BytesUntilLimit bytes, so the caller must have set a
            // limit around one message; the CodedInputStream is left just after it.
            using (MemoryStream stream = new MemoryStream(input.ReadRawBytes(input.BytesUntilLimit)))
            {
                return Serializer.Deserialize<FundPrice>(stream);
            }
        }

        private FundPrice Copy()
        {
            // A shallow copy suffices because every field is a nullable value type, so the copies
            // share nothing.
            return (FundPrice)MemberwiseClone();
        }

        public sealed class Builder
        {
            /// <summary>
            /// The builder's own instance; Set and Clear change it in place and return the builder
            /// for chaining.
            /// </summary>
            private FundPrice result = new FundPrice();

            public long Time { get { return result.Time; } }

            public Builder SetTime(long value)
            {
                // Stored as a nullable, so setting 0 still makes HasTime true.
                result.time = value;
                return this;
            }

            public long IssuePrice { get { return result.IssuePrice; } }

            public Builder SetIssuePrice(long value)
            {
                result.issuePrice = value;
                return this;
            }

            public Builder ClearIssuePrice()
            {
                // Back to null, so HasIssuePrice is false and the time series turns this price
                // into NaN.
                result.issuePrice = null;
                return this;
            }

            public int ExponentIssuePrice { get { return result.ExponentIssuePrice; } }

            public Builder SetExponentIssuePrice(int value)
            {
                result.exponentIssuePrice = value;
                return this;
            }

            public long RepurchasingPrice { get { return result.RepurchasingPrice; } }

            public Builder SetRepurchasingPrice(long value)
            {
                result.repurchasingPrice = value;
                return this;
            }

            public Builder ClearRepurchasingPrice()
            {
                result.repurchasingPrice = null;
                return this;
            }

            public int ExponentRepurchasingPrice { get { return result.ExponentRepurchasingPrice; } }

            public Builder SetExponentRepurchasingPrice(int value)
            {
                result.exponentRepurchasingPrice = value;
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

            public Builder Clone()
            {
                Builder builder = new Builder();
                // The clone gets its own copy, so changes to either builder do not reach the
                // other.
                builder.result = result.Copy();
                return builder;
            }

            public FundPrice Build()
            {
                // Returns a copy, so later Set calls on this builder leave messages already built
                // unchanged.
                return result.Copy();
            }
        }
    }
}
