/*
 * Reads a fixed number of length-prefixed protobuf messages, all of one chosen type, from a memory
 * stream. The constructor wraps the stream and sets the count. Callers loop on HasNext and Next,
 * and each Next consumes exactly one message. Size keeps reporting the original count after
 * reading.
 */
using System;
using System.IO;

using Google.ProtocolBuffers;

namespace MarketManager.Data.Web {
    internal class ProtobufDeserializer {
        public enum Type {Tick, FundPrice, Ohlcv, TickEvent}

        private CodedInputStream cis = null;
        private int numObjects = 0;
        private int numNext = 0;
        private Type type = Type.Tick;

        public ProtobufDeserializer(MemoryStream stream, int numObjects, Type type) {
            this.cis = CodedInputStream.CreateInstance(stream);
            this.numObjects = numObjects;
            this.numNext = numObjects;
            this.type = type;
        }

        public int Size() {
            return this.numObjects;
        }

        public bool HasNext() {
            return numNext > 0;
        }

        public object Next() {
            if (numNext-- <= 0) {
                throw new IndexOutOfRangeException();
            }
            // Each message starts with its byte length. PushLimit caps ParseFrom at that length,
            // and PopLimit restores the outer limit so the next prefix can be read. Without the
            // limit, ParseFrom would run to the end of the stream.
            int pushLimitArg = (int) cis.ReadRawVarint32();
            int limit = cis.PushLimit(pushLimitArg);
            object result = null;
            if(type == Type.FundPrice) {
                result = protobuf.FundPrice.ParseFrom(cis);
            }
            if (type == Type.Ohlcv) {
                result = protobuf.Ohlcv.ParseFrom(cis);
            }
            if (type == Type.Tick) {
                result = protobuf.Tick.ParseFrom(cis);
            }
            if (type == Type.TickEvent) {
                result = protobuf.TickEvent.ParseFrom(cis);
            }
           
            cis.PopLimit(limit);
            return result;
        }
  }
}
