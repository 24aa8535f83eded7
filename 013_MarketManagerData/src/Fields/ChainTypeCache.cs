/*
 * Keeps the chain type of each instrument and announces newly stored or changed types through the
 * Received event. Reading an unknown instrument yields Unknown, and writing a value equal to the
 * stored one returns without logging or raising the event. When UiThreadHelper has an instance,
 * events go through its BeginInvoke and handlers run later on that thread; otherwise they run
 * synchronously inside the setter. The class does not lock the dictionary itself; SyncRoot gives
 * callers one object to lock around check-then-set sequences.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;

namespace MarketManager.Data.Fields {
    /// <summary>
    /// Carries an instrument and its new chain type; only the internal constructor sets them, and
    /// they are read-only afterwards.
    /// </summary>
    public class ChainTypeReceivedEventArgs : EventArgs {
        private string instrument;
        private ChainUtils.ChainType chainType;

        private ChainTypeReceivedEventArgs() {
        }

        internal ChainTypeReceivedEventArgs(string instrument, ChainUtils.ChainType chainType) {
            this.instrument = instrument;
            this.chainType = chainType;
        }

        public string Instrument {
            get { return instrument; }
        }

        public ChainUtils.ChainType ChainType {
            get { return chainType; }
        }
    }

    internal class ChainTypeCache {
        private delegate void OnReceivedDelegate(ChainTypeReceivedEventArgs e);

        /// <summary>
        /// Created once in the constructor, pointing at OnReceivedInternal, and passed to
        /// BeginInvoke for every event.
        /// </summary>
        private OnReceivedDelegate onReceivedDelegate;

        public event EventHandler<ChainTypeReceivedEventArgs> Received;

        private Dictionary<string, ChainUtils.ChainType> chainTypes = new Dictionary<string, ChainUtils.ChainType>();

        private object syncRoot = new object();

        internal ChainTypeCache() {
            this.onReceivedDelegate = new OnReceivedDelegate(this.OnReceivedInternal);
        }

        private void OnReceived(string instrument, ChainUtils.ChainType chainType) {
            // Without subscribers, no event arguments are built and nothing is dispatched.
            if (Received != null) {
                ChainTypeReceivedEventArgs eventArgs = new ChainTypeReceivedEventArgs(instrument, chainType);
                if (UiThreadHelper.HasInstance) {
                    UiThreadHelper.Instance.BeginInvoke(onReceivedDelegate, new object[] { eventArgs });
                }
                else {
                    OnReceivedInternal(eventArgs);
                }
            }
        }

        private void OnReceivedInternal(ChainTypeReceivedEventArgs e) {
            Received(this, e);
        }

        #region Accessors

        public ChainUtils.ChainType this[string instrument] {
            get {
                ChainUtils.ChainType result;
                if (!chainTypes.TryGetValue(instrument, out result)) {
                    result = ChainUtils.ChainType.Unknown;
                }
                return result;
            }
            set {
                ChainUtils.ChainType currentChainType;
                // A first value for an instrument is stored and announced without a log line. Only
                // a real change, for example from Unknown to another type, is logged with the old
                // value, the new value and its number.
                if (chainTypes.TryGetValue(instrument, out currentChainType)) {
                    if (value != currentChainType) {
                        AppUtils.Logger.Info("Aktualisierter ChainType für '" + instrument + "':" + currentChainType.ToString()
                            + " -> " + value.ToString() + " (" + ((int)value).ToString() + ").");
                    }
                    else {
                        return;
                    }
                }
                chainTypes[instrument] = value;
                OnReceived(instrument, value);
            }
        }

        public int Count {
            get { return chainTypes.Count; }
        }

        public object SyncRoot {
            get { return this.syncRoot; }
        }

        #endregion

        #region Functions
        /// <summary>
        /// Enum.Parse also accepts a numeric string that matches no named member, so such a number
        /// still returns true with that raw value. The catch leaves Unknown and returns false.
        /// </summary>
        public static bool TryParse(int chainTypeNumber, out ChainUtils.ChainType chainType) {
            chainType = ChainUtils.ChainType.Unknown;

            try {
                // als sehr einfache Implementierung direkt int->enum cast nutzen.
                chainType = (ChainUtils.ChainType)Enum.Parse(typeof(ChainUtils.ChainType), chainTypeNumber.ToString());
                return true;
            }
            catch { //alle Fehlermeldungen unterdrücken (Werte nicht im Enum, Out of Range etc)
            }
            return false;
        }

        public bool Contains(string instrument) {
            return this.chainTypes.ContainsKey(instrument);
        }
        #endregion
    }
}
