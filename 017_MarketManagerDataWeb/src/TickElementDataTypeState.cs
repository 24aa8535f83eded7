/*
 * Rebuilds full market records from delta-encoded protobuf updates, keeping one running builder
 * per message type. Each Merge works the same way. Time is added as a delta. Volumes and counts
 * replace the old value. Prices are added as deltas after moving the stored mantissa to any new
 * exponent the update carries. The method then returns a clone in which prices the update did not
 * carry are cleared. Because every result builds on the previous state, updates of a type must be
 * merged in stream order on the same instance.
 */
using System;
using System.Linq;

namespace MarketManager.Data.Web {
    internal class TickElementDataTypeState {
        /// <summary>
        /// These builders hold the accumulated state between calls and are never reset. The first
        /// update's deltas are added to whatever the unset builder fields read as.
        /// </summary>
        private protobuf.FundPrice.Builder fundBuilder = new protobuf.FundPrice.Builder();
        private protobuf.Ohlcv.Builder ohlcBuilder = new protobuf.Ohlcv.Builder();
        private protobuf.Tick.Builder tickBuilder = new protobuf.Tick.Builder();
        private protobuf.TickEvent.Builder tickEventBuilder = new protobuf.TickEvent.Builder();

        public TickElementDataTypeState() {}

        /// <summary>
        /// Converts a mantissa from one decimal exponent to another, e.g. 12345 at exponent 2 to
        /// exponent 4 gives 1234500, and back to 2 gives 12345; shrinking truncates toward zero
        /// and growing can overflow long unchecked.
        /// </summary>
        private long Rescale(long value, int oldExponent, int newExponent) {
            if (oldExponent == newExponent) {
                return value;
            }
            long result = value;
            if (oldExponent < newExponent) {
                for (int i = oldExponent; i < newExponent; i++) {
                    result *= 10;
                }
            } else {
                for (int i = oldExponent; i > newExponent; i--) {
                    result /= 10;
                }
            }
            return result;
        }

        public protobuf.FundPrice
        Merge(protobuf.FundPrice update) {
            // Time is a delta. For example, a stored 1000 plus an update of 5 gives 1005. An
            // update without time keeps the stored time.
            if (update.HasTime) {
                fundBuilder.SetTime(fundBuilder.Time + update.Time);
            }
            // Volume is absolute rather than a delta. It is cleared when absent so an old volume
            // is not carried into the result.
            if (update.HasVolume) {
                fundBuilder.SetVolume(update.Volume);
            } else {
                fundBuilder.ClearVolume();
            }
            // The stored price is rescaled before the delta is added, so both share one exponent.
            // For example, a stored 12345 at exponent 2 with an update of 7 at exponent 3 becomes
            // 123450 and then 123457.
            if (update.HasIssuePrice) {
                if (update.HasExponentIssuePrice) {
                    int newExponent = update.ExponentIssuePrice;
                    fundBuilder.SetIssuePrice(Rescale(fundBuilder.IssuePrice,
                                                               fundBuilder.ExponentIssuePrice,
                                                               newExponent));
                    fundBuilder.SetExponentIssuePrice(newExponent);
                }
                fundBuilder.SetIssuePrice(fundBuilder.IssuePrice
                                               + update.IssuePrice);
            }
            if (update.HasRepurchasingPrice) {
                if (update.HasExponentRepurchasingPrice) {
                    int newExponent = update.ExponentRepurchasingPrice;
                    fundBuilder.SetRepurchasingPrice(Rescale(fundBuilder.RepurchasingPrice,
                                                               fundBuilder.ExponentRepurchasingPrice,
                                                               newExponent));
                    fundBuilder.SetExponentRepurchasingPrice(newExponent);
                }
                fundBuilder.SetRepurchasingPrice(fundBuilder.RepurchasingPrice
                                               + update.RepurchasingPrice);
            }
            // The clone keeps the clearing below out of the running state, so the next delta still
            // adds to the last known prices.
            protobuf.FundPrice.Builder builder = fundBuilder.Clone();
            if (!update.HasIssuePrice) {
                builder.ClearIssuePrice();
            }
            if (!update.HasRepurchasingPrice) {
                builder.ClearRepurchasingPrice();
            }
            return builder.Build();
        }

        public protobuf.Ohlcv
        Merge(protobuf.Ohlcv update) {
            // Same time-delta rule as the fund merge.
            if (update.HasTime) {
                ohlcBuilder.SetTime(ohlcBuilder.Time + update.Time);
            }
            if (update.HasVolume) {
                ohlcBuilder.SetVolume(update.Volume);
            } else {
                ohlcBuilder.ClearVolume();
            }
            // Count, like volume, is absolute and cleared when the update lacks it.
            if (update.HasCount) {
                ohlcBuilder.SetCount(update.Count);
            } else {
                ohlcBuilder.ClearCount();
            }
            // Open, close, high and low each have their own exponent and are rescaled and summed
            // independently.
            if (update.HasOpen) {
                if (update.HasExponentOpen) {
                    int newExponent = update.ExponentOpen;
                    ohlcBuilder.SetOpen(Rescale(ohlcBuilder.Open,
                                              ohlcBuilder.ExponentOpen,
                                              newExponent));
                    ohlcBuilder.SetExponentOpen(newExponent);
                }
                ohlcBuilder.SetOpen(ohlcBuilder.Open + update.Open);
            }
            if (update.HasClose) {
                if (update.HasExponentClose) {
                    int newExponent = update.ExponentClose;
                    ohlcBuilder.SetClose(Rescale(ohlcBuilder.Close,
                                               ohlcBuilder.ExponentClose,
                                               newExponent));
                    ohlcBuilder.SetExponentClose(newExponent);
                }
                ohlcBuilder.SetClose(ohlcBuilder.Close + update.Close);
            }
            if (update.HasHigh) {
                if (update.HasExponentHigh) {
                    int newExponent = update.ExponentHigh;
                    ohlcBuilder.SetHigh(Rescale(ohlcBuilder.High,
                                              ohlcBuilder.ExponentHigh,
                                              newExponent));
                    ohlcBuilder.SetExponentHigh(newExponent);
                }
                ohlcBuilder.SetHigh(ohlcBuilder.High + update.High);
            }
            if (update.HasLow) {
                if (update.HasExponentLow) {
                    int newExponent = update.ExponentLow;
                    ohlcBuilder.SetLow(Rescale(ohlcBuilder.Low,
                                             ohlcBuilder.ExponentLow,
                                             newExponent));
                    ohlcBuilder.SetExponentLow(newExponent);
                }
                ohlcBuilder.SetLow(ohlcBuilder.Low + update.Low);
            }

            // Prices the update did not carry are left out of the returned record but stay in the
            // running builder.
            protobuf.Ohlcv.Builder builder = ohlcBuilder.Clone();
            if (!update.HasOpen) {
                builder.ClearOpen();
            }
            if (!update.HasClose) {
                builder.ClearClose();
            }
            if (!update.HasLow) {
                builder.ClearLow();
            }
            if (!update.HasHigh) {
                builder.ClearHigh();
            }
            if (!update.HasClose) {
                builder.ClearClose();
            }
            return builder.Build();
        }

        public protobuf.TickEvent
        Merge(protobuf.TickEvent update) {
            if (update.HasTime) {
                tickEventBuilder.SetTime(tickEventBuilder.Time + update.Time);
            }
            if (update.HasVolume) {
                tickEventBuilder.SetVolume(update.Volume);
            } else {
                tickEventBuilder.ClearVolume();
            }
            // Ask, bid and last price each follow the rescale-then-add rule with their own
            // exponent.
            if (update.HasAskPrice) {
                if (update.HasExponentAskPrice) {
                    int newExponent = update.ExponentAskPrice;
                    tickEventBuilder.SetAskPrice(Rescale(tickEventBuilder.AskPrice,
                                                       tickEventBuilder.ExponentAskPrice,
                                                       newExponent));
                    tickEventBuilder.SetExponentAskPrice(newExponent);
                }
                tickEventBuilder.SetAskPrice(tickEventBuilder.AskPrice + update.AskPrice);
            }
            // Ask and bid volumes are absolute and cleared when absent, like the main volume.
            if (update.HasAskVolume) {
                tickEventBuilder.SetAskVolume(update.AskVolume);
            } else {
                tickEventBuilder.ClearAskVolume();
            }
            if (update.HasBidPrice) {
                if (update.HasExponentBidPrice) {
                    int newExponent = update.ExponentBidPrice;
                    tickEventBuilder.SetBidPrice(Rescale(tickEventBuilder.BidPrice,
                                                       tickEventBuilder.ExponentBidPrice,
                                                       newExponent));
                    tickEventBuilder.SetExponentBidPrice(newExponent);
                }
                tickEventBuilder.SetBidPrice(tickEventBuilder.BidPrice + update.BidPrice);
            }
            if (update.HasBidVolume) {
                tickEventBuilder.SetBidVolume(update.BidVolume);
            } else {
                tickEventBuilder.ClearBidVolume();
            }
            if (update.HasPrice) {
                if (update.HasExponentPrice) {
                    int newExponent = update.ExponentPrice;
                    tickEventBuilder.SetPrice(Rescale(tickEventBuilder.Price,
                                                    tickEventBuilder.ExponentPrice,
                                                    newExponent));
                    tickEventBuilder.SetExponentPrice(newExponent);
                }
                tickEventBuilder.SetPrice(tickEventBuilder.Price + update.Price);
            }
            // Supplement and trade identifier are only overwritten, never cleared. Once set, they
            // appear in every later result until replaced.
            if (update.HasSupplement) {
                tickEventBuilder.SetSupplement(update.Supplement);
            }
            if (update.HasTradeIdentifier) {
                tickEventBuilder.SetTradeIdentifier(update.TradeIdentifier);
            }
            // Only the three prices are cleared here. The volumes already reflect this update
            // exactly.
            protobuf.TickEvent.Builder builder = tickEventBuilder.Clone();
            if (!update.HasAskPrice) {
                builder.ClearAskPrice();
            }
            if (!update.HasBidPrice) {
                builder.ClearBidPrice();
            }
            if (!update.HasPrice) {
                builder.ClearPrice();
            }
            return builder.Build();
        }

        public protobuf.Tick
        Merge(protobuf.Tick update) {
            if (update.HasTime) {
                tickBuilder.SetTime(tickBuilder.Time + update.Time);
            }
            if (update.HasVolume) {
                tickBuilder.SetVolume(update.Volume);
            } else {
                tickBuilder.ClearVolume();
            }
            // Unlike the tick-event merge, a missing supplement clears the stored one here. The
            // trade identifier still persists.
            if (update.HasSupplement) {
                tickBuilder.SetSupplement(update.Supplement);
            } else {
                tickBuilder.ClearSupplement();
            }
            if (update.HasPrice) {
                if (update.HasExponentPrice) {
                    int newExponent = update.ExponentPrice;
                    tickBuilder.SetPrice(Rescale(tickBuilder.Price,
                                               tickBuilder.ExponentPrice,
                                               newExponent));
                    tickBuilder.SetExponentPrice(newExponent);
                }
                tickBuilder.SetPrice(tickBuilder.Price + update.Price);
            }
            if (update.HasTradeIdentifier) {
                tickBuilder.SetTradeIdentifier(update.TradeIdentifier);
            }
            // The price is dropped from the result when absent but kept in state for the next
            // delta.
            protobuf.Tick.Builder builder = tickBuilder.Clone();
            if (!update.HasPrice) {
                builder.ClearPrice();
            }
            return builder.Build();
        }

    }
}
