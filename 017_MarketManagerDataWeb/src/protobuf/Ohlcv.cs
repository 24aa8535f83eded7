/*
 * Holds one open, high, low, close, volume and count bar and reads it with protobuf-net by tag
 * number. Each price has its own exponent field, and a null field means it was absent from the
 * message. Has… properties report presence and the plain properties return 0 when absent, which is
 * why the time series checks HasOpen and the like before turning a price into a number. The nested
 * Builder edits a private instance and Build hands out copies. ParseFrom copies one message's
 * bytes from a Google.ProtocolBuffers CodedInputStream for protobuf-net to decode.
 */
using System;
using System.IO;
using Google.ProtocolBuffers;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// One bar of an aggregated series; time and prices are deltas to the previous record. Prices are integers with a decimal exponent (12345, 2 = 123.45); Time counts milliseconds
    /// from 1970-01-01 UTC. The wire format is handled by protobuf-net.
    /// </summary>
    [ProtoContract]
    public sealed class Ohlcv
    {
        /// <summary>
        /// All eleven fields are ZigZag-encoded signed varints, so a negative value such as -2 goes
        /// on the wire as 3 and stays one byte; tags 1 to 11 must match the sender's.
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.ZigZag)]
        private long? time;

        [ProtoMember(2, DataFormat = DataFormat.ZigZag)]
        private long? open;

        /// <summary>
        /// Paired with open: the time series divides open by 10 to this power, so open 995 with
        /// exponent 1 gives 99.5.
        /// </summary>
        [ProtoMember(3, DataFormat = DataFormat.ZigZag)]
        private int? exponentOpen;

        [ProtoMember(4, DataFormat = DataFormat.ZigZag)]
        private long? high;

        [ProtoMember(5, DataFormat = DataFormat.ZigZag)]
        private int? exponentHigh;

        [ProtoMember(6, DataFormat = DataFormat.ZigZag)]
        private long? low;

        [ProtoMember(7, DataFormat = DataFormat.ZigZag)]
        private int? exponentLow;

        [ProtoMember(8, DataFormat = DataFormat.ZigZag)]
        private long? close;

        [ProtoMember(9, DataFormat = DataFormat.ZigZag)]
        private int? exponentClose;

        /// <summary>
        /// Volume is optional per bar; if no bar of a series has one, the series gets no volume
        /// column.
        /// </summary>
        [ProtoMember(10, DataFormat = DataFormat.ZigZag)]
        private long? volume;

        /// <summary>
        /// count is a plain integer with no exponent; the time series stores it as a double, NaN
        /// when absent.
        /// </summary>
        [ProtoMember(11, DataFormat = DataFormat.ZigZag)]
        private long? count;

        public bool HasTime { get { return time.HasValue; } }
        /// <summary>
        /// An absent time reads as 0, and GetFfmTime then returns the epoch.
        /// </summary>
        public long Time { get { return time ?? 0; } }

        public bool HasOpen { get { return open.HasValue; } }
        public long Open { get { return open ?? 0; } }

        public bool HasExponentOpen { get { return exponentOpen.HasValue; } }
        public int ExponentOpen { get { return exponentOpen ?? 0; } }

        public bool HasHigh { get { return high.HasValue; } }
        public long High { get { return high ?? 0; } }

        public bool HasExponentHigh { get { return exponentHigh.HasValue; } }
        public int ExponentHigh { get { return exponentHigh ?? 0; } }

        public bool HasLow { get { return low.HasValue; } }
        public long Low { get { return low ?? 0; } }

        public bool HasExponentLow { get { return exponentLow.HasValue; } }
        public int ExponentLow { get { return exponentLow ?? 0; } }

        public bool HasClose { get { return close.HasValue; } }
        /// <summary>
        /// Close returns 0 both for an absent close and for a real zero; only HasClose tells them
        /// apart.
        /// </summary>
        public long Close { get { return close ?? 0; } }

        public bool HasExponentClose { get { return exponentClose.HasValue; } }
        public int ExponentClose { get { return exponentClose ?? 0; } }

        public bool HasVolume { get { return volume.HasValue; } }
        public long Volume { get { return volume ?? 0; } }

        public bool HasCount { get { return count.HasValue; } }
        public long Count { get { return count ?? 0; } }

        /// <summary>
        /// The record's time (UTC), which the time series turns into Frankfurt time.
        /// </summary>
        public DateTime GetFfmTime()
        {
            // Time 3600000 gives 1970-01-01 01:00:00 UTC; the result keeps DateTimeKind.Utc.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Time);
        }

        /// <summary>
        /// Reads one message from the bytes up to the stream's current limit.
        /// </summary>
        public static Ohlcv ParseFrom(CodedInputStream input)
        {
            // Reads exactly the bytes up to the current limit, so the caller must set a limit
            // around one message; the stream is left positioned after it.
            using (MemoryStream stream = new MemoryStream(input.ReadRawBytes(input.BytesUntilLimit)))
            {
                return Serializer.Deserialize<Ohlcv>(stream);
            }
        }

        private Ohlcv Copy()
        {
            // All fields are nullable value types, so MemberwiseClone gives a fully independent
            // copy.
            return (Ohlcv)MemberwiseClone();
        }

        public sealed class Builder
        {
            /// <summary>
            /// The instance the builder edits; each Set… or Clear… returns the builder so calls can
            /// be chained.
            /// </summary>
            private Ohlcv result = new Ohlcv();

            public long Time { get { return result.Time; } }

            public Builder SetTime(long value)
            {
                result.time = value;
                return this;
            }

            public long Open { get { return result.Open; } }

            public Builder SetOpen(long value)
            {
                // The nullable makes HasOpen true even when 0 is set.
                result.open = value;
                return this;
            }

            public Builder ClearOpen()
            {
                // Clearing makes HasOpen false, so the time series shows NaN for the open.
                result.open = null;
                return this;
            }

            public int ExponentOpen { get { return result.ExponentOpen; } }

            public Builder SetExponentOpen(int value)
            {
                result.exponentOpen = value;
                return this;
            }

            public long High { get { return result.High; } }

            public Builder SetHigh(long value)
            {
                result.high = value;
                return this;
            }

            public Builder ClearHigh()
            {
                result.high = null;
                return this;
            }

            public int ExponentHigh { get { return result.ExponentHigh; } }

            public Builder SetExponentHigh(int value)
            {
                result.exponentHigh = value;
                return this;
            }

            public long Low { get { return result.Low; } }

            public Builder SetLow(long value)
            {
                result.low = value;
                return this;
            }

            public Builder ClearLow()
            {
                result.low = null;
                return this;
            }

            public int ExponentLow { get { return result.ExponentLow; } }

            public Builder SetExponentLow(int value)
            {
                result.exponentLow = value;
                return this;
            }

            public long Close { get { return result.Close; } }

            public Builder SetClose(long value)
            {
                result.close = value;
                return this;
            }

            public Builder ClearClose()
            {
                result.close = null;
                return this;
            }

            public int ExponentClose { get { return result.ExponentClose; } }

            public Builder SetExponentClose(int value)
            {
                result.exponentClose = value;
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

            public long Count { get { return result.Count; } }

            public Builder SetCount(long value)
            {
                result.count = value;
                return this;
            }

            public Builder ClearCount()
            {
                result.count = null;
                return this;
            }

            public Builder Clone()
            {
                // The new builder edits its own copy and shares no state with this one.
                Builder builder = new Builder();
                builder.result = result.Copy();
                return builder;
            }

            public Ohlcv Build()
            {
                // Build copies, so the builder can be reused and changed without altering bars
                // already built.
                return result.Copy();
            }
        }
    }
}
