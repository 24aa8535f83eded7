/*
 * Keeps a time-ordered list of block trades for one market, optionally filtered by security type
 * and class, and reports inserts and changes through events. A shared, statically configured
 * market list is completed once by a web metadata request, and instances that call RequestData
 * before that finishes are queued and started afterwards. Each instance then subscribes to push
 * fields for the market's instrument and also pulls today's trades once. New trades wait in a
 * buffer until their underlying class, and the security type when filtering by type, are known,
 * and only then are inserted into the list. Dispose sets list and buffer to null, which the
 * handlers treat as a stop signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Common;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Fields;
using MarketManager.Data.Web;

namespace MarketManager.Data.DataLinking.BlockTrades
{
	public class BlockTrades : FieldsConsumer
	{
		private const string traceClassId = "BlockTrades";
		private const string parametersId = "bt";
		/// <summary>
		/// Filled by the static constructor. After metadata initialization each entry also carries
		/// its class arrays, or keeps null arrays when its response was missing or failed.
		/// </summary>
		private static List<BlockTradeMarket> metadata = null;
		private static object metadataSync = new object();
		/// <summary>
		/// metadataIsRequested ensures only one metadata request is ever sent;
		/// metadataIsInitialized lets waiting instances proceed. Both are read and written under
		/// metadataSync.
		/// </summary>
		private static bool metadataIsRequested = false;
		private static bool metadataIsInitialized = false;

		/// <summary>
		/// Instances whose RequestData came in before metadata initialization; they are started and
		/// cleared by AfterMetadataInitialized.
		/// </summary>
		private static List<BlockTrades> delayedBlockTrades = new List<BlockTrades>();

		private readonly string marketId;
		private readonly SecType secType;
		private readonly string classId;

		/// <summary>
		/// list holds the accepted trades, sorted by TimeStamp, which is the order the event
		/// indices refer to; buffer holds trades still waiting for underlying info.
		/// </summary>
		private List<BlockTrade> list = new List<BlockTrade>();
		private List<BlockTrade> buffer = new List<BlockTrade>();

		private string instrument;

		private readonly WebRequestServer webRequestServer;

		static BlockTrades()
		{
			ReadConfig();
		}

		public BlockTrades(DataContext dataContext, string marketId, SecType secType, string classId)
			: base(dataContext, false)
		{
			if (string.IsNullOrEmpty(marketId)) throw new ArgumentNullException("marketId");
			this.marketId = marketId;
			this.secType = secType;
			this.classId = classId;

			webRequestServer = dataContext.DataCore.WebRequestServer;

			AppUtils.Logger.Info("Instanz erzeugt.");
		}

		public static event EventHandler MetadataInitialized;
		/// <summary>
		/// Subscribers are removed after one call, so each CheckMetadata registration is notified
		/// once.
		/// </summary>
		private static void OnMetadataInitialized()
		{
			if (MetadataInitialized != null)
			{
				MetadataInitialized(null, EventArgs.Empty);
				foreach (EventHandler handler in MetadataInitialized.GetInvocationList())
				{
					MetadataInitialized -= handler;
				}
			}
		}

		/// <summary>
		/// While true, insert and change notifications are queued instead of raised; only
		/// request_Succeeded sets it.
		/// </summary>
		private bool eventsSuspended = false;

		private List<BlockTradesInsertedEventArgs> blockTradesInsertedEventArgs = new List<BlockTradesInsertedEventArgs>();
		public class BlockTradesInsertedEventArgs : EventArgs
		{
			public readonly BlockTradeInsert[] Inserts;

			internal BlockTradesInsertedEventArgs(BlockTradeInsert[] inserts)
			{
				if (inserts == null) throw new ArgumentNullException("inserts");
				this.Inserts = inserts;
			}
			internal BlockTradesInsertedEventArgs(BlockTradeInsert insert)
				: this(new BlockTradeInsert[] { insert })
			{
			}

			public class BlockTradeInsert
			{
				public readonly int Index;
				public readonly BlockTrade BlockTrade;

				internal BlockTradeInsert(int index, BlockTrade blockTrade)
				{
					this.Index = index;
					this.BlockTrade = blockTrade;
				}
			}
		}
		public event EventHandler<BlockTradesInsertedEventArgs> BlockTradesInserted;
		private void OnBlockTradesInserted(BlockTradesInsertedEventArgs e)
		{
			// Notifications are dropped, not queued, when nobody is subscribed. An exception from
			// a handler is logged, and the handlers after it in the invocation list are not
			// called.
			if (BlockTradesInserted != null)
			{
				if (eventsSuspended)
				{
					blockTradesInsertedEventArgs.Add(e);
					return;
				}
				try
				{
					BlockTradesInserted(this, e);
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Error(ex);
				}
			}
		}

		private List<BlockTradeChangedEventArgs> blockTradeChangedEventArgs = new List<BlockTradeChangedEventArgs>();
		public class BlockTradeChangedEventArgs : EventArgs
		{
			public readonly BlockTrade BlockTrade;

			internal BlockTradeChangedEventArgs(BlockTrade blockTrade)
			{
				if (blockTrade == null) throw new ArgumentNullException("blockTrade");
				this.BlockTrade = blockTrade;
			}
		}
		public event EventHandler<BlockTradeChangedEventArgs> BlockTradeChanged;
		private void OnBlockTradeChanged(BlockTradeChangedEventArgs e)
		{
			if (BlockTradeChanged != null)
			{
				if (eventsSuspended)
				{
					blockTradeChangedEventArgs.Add(e);
					return;
				}
				try
				{
					BlockTradeChanged(this, e);
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Error(ex);
				}
			}
		}

		/// <summary>
		/// Returns a new array each time, but the market objects in it are the shared instances.
		/// </summary>
		public static BlockTradeMarket[] Metadata
		{
			get
			{
				return metadata.ToArray();
			}
		}

		public string TraceInstanceId
		{
			get
			{
				return marketId + ", " + secType.ToString() + ", " + classId;
			}
		}
		public string MarketId
		{
			get
			{
				return marketId;
			}
		}
		public SecType SecType
		{
			get
			{
				return secType;
			}
		}
		public string ClassId
		{
			get
			{
				return classId;
			}
		}

		private static void ReadConfig()
		{
			metadata = new List<BlockTradeMarket>();

			metadata.Add(new BlockTradeMarket("XLIF", "XLIF.PROF"));
			metadata.Add(new BlockTradeMarket("XMAT", "XMAT.PROF"));
			metadata.Add(new BlockTradeMarket("XMON", "XMON.PROF"));
			metadata.Add(new BlockTradeMarket("XBRD", "XBRD.PROF"));
			metadata.Add(new BlockTradeMarket("XEUE", "XEUE.PROF"));
			metadata.Add(new BlockTradeMarket("MFOX", "MFOX.PROF"));
		}

		/// <summary>
		/// Returns true if metadata is ready. Otherwise it registers the handler for the one-shot
		/// MetadataInitialized event; removing it first keeps it from being registered twice.
		/// </summary>
		public static bool CheckMetadata(EventHandler handler)
		{
			lock (metadataSync)
			{
				if (metadataIsInitialized) return true;

				MetadataInitialized -= handler;
				MetadataInitialized += handler;
				return false;
			}
		}

		/// <summary>
		/// The flag is set before the queued instances are started, so their re-entry into
		/// RequestData (the lock is re-entrant on the same thread) runs the requests instead of
		/// queuing again. The event is raised after the lock is released.
		/// </summary>
		private static void AfterMetadataInitialized()
		{
			lock (metadataSync)
			{
				metadataIsInitialized = true;

				foreach (BlockTrades blockTrades in delayedBlockTrades)
				{
					blockTrades.RequestData();
				}
				delayedBlockTrades.Clear();
			}

			OnMetadataInitialized();
		}

		private static void metadataRequest_Succeeded(XmlInterfaceRequestBase<object> request)
		{
			// Each market's parameters are looked up by its Id, the key they were added under in
			// Initialize; markets without a matching BlockTradesParameters keep null class arrays.
			foreach (BlockTradeMarket market in BlockTrades.metadata)
			{
				RequestParametersBase parameters;
				if (request.TryGetValue(market.Id, out parameters) && parameters is BlockTradesParameters)
				{
					BlockTradesParameters blockTradesParameters = (BlockTradesParameters)parameters;
					market.InitializeClasses(blockTradesParameters.OptionClasses, blockTradesParameters.FutureClasses);
				}
			}

			AfterMetadataInitialized();
		}
		/// <summary>
		/// A failed metadata request still marks metadata as initialized, so queued instances run,
		/// with the class arrays left null.
		/// </summary>
		private static void metadataRequest_Failed(XmlInterfaceRequestBase<object> request, Exception ex)
		{
			AfterMetadataInitialized();
		}

		internal static void Initialize(WebRequestServer webRequestServer)
		{
			bool requestNecessary = false;
			lock (metadataSync)
			{
				// Only the first caller claims the request; the request itself is built outside
				// the lock.
				if (!metadataIsRequested)
				{
					requestNecessary = true;
					metadataIsRequested = true;
				}
			}

			if (requestNecessary)
			{
				try
				{
					if (BlockTrades.metadata.Count > 0)
					{
						XmlInterfaceRequest request
							= new XmlInterfaceRequest(metadataRequest_Succeeded, metadataRequest_Failed);

						DateTime today = DateTime.Now.Date;
						foreach (BlockTradeMarket blockTradeMarketData in BlockTrades.metadata)
						{
							// The market id serves as both the parameter key and the market to
							// query, with today's date.
							BlockTradesParameters parameters
								= new BlockTradesParameters(blockTradeMarketData.Id, blockTradeMarketData.Id, today);
							request.Add(parameters);
						}

						webRequestServer.BeginRequest(request);
					}
					else
					{
						AppUtils.Logger.Error("InitializeMetadata ohne MarketIds.");
						AfterMetadataInitialized();
					}
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Error(string.Format("Fehler in InitializeMetaData. Exception: {0}", ex));
				}
			}
		}

		private void SuspendEvents()
		{
			eventsSuspended = true;
		}
		/// <summary>
		/// All queued inserts are merged into one BlockTradesInserted event, in queue order; each
		/// index is the position at the time of its own insert. Change notifications are then
		/// raised one by one.
		/// </summary>
		private void ResumeEvents()
		{
			if (eventsSuspended)
			{
				eventsSuspended = false;
				if (blockTradesInsertedEventArgs.Count > 0)
				{
					List<BlockTradesInsertedEventArgs.BlockTradeInsert> inserts
						= new List<BlockTradesInsertedEventArgs.BlockTradeInsert>();
					foreach (BlockTradesInsertedEventArgs e in blockTradesInsertedEventArgs)
					{
						inserts.AddRange(e.Inserts);
					}
					blockTradesInsertedEventArgs.Clear();
					OnBlockTradesInserted(new BlockTradesInsertedEventArgs(inserts.ToArray()));
				}
				foreach (BlockTradeChangedEventArgs e in blockTradeChangedEventArgs)
				{
					OnBlockTradeChanged(e);
				}
				blockTradeChangedEventArgs.Clear();
			}
		}

		/// <summary>
		/// A trade needs a non-empty underlying class, and, when this instance filters by security
		/// type, a known SecType as well.
		/// </summary>
		private bool RequiredUnderlyingInfoPresent(BlockTrade blockTrade)
		{
			return (!string.IsNullOrEmpty(blockTrade.Class))
				&& ((secType == SecType.None) || (blockTrade.SecType != SecType.None));
		}

		private void blockTrade_Changed(object sender, EventArgs e)
		{
			// A null buffer means this instance is disposed.
			if (buffer == null) return;
			BlockTrade blockTrade = (BlockTrade)sender;
			if (buffer.Contains(blockTrade))
			{
				// A buffered trade moves into the list only once its underlying info is complete;
				// until then its changes are ignored. Changes to trades already in the list are
				// forwarded as BlockTradeChanged.
				if (RequiredUnderlyingInfoPresent(blockTrade))
				{
					buffer.Remove(blockTrade);
					Insert(blockTrade);
				}
			}
			else
			{
				if (list.Contains(blockTrade))
				{
					OnBlockTradeChanged(new BlockTradeChangedEventArgs(blockTrade));
				}
				else
				{
					AppUtils.Logger.Warn("Aufruf von blockTrade_Changed für BlockTrade, der weder in Buffer noch in Liste.");
				}
			}
		}

		private bool IsSecTypeValid(BlockTrade blockTrade)
		{
			return (secType == SecType.None) || (blockTrade.SecType == this.secType);
		}
		private bool IsClassIdValid(BlockTrade blockTrade)
		{
			// A null classId accepts every class; an empty string only matches trades whose Class
			// is empty.
			return (classId == null) || (blockTrade.Class == classId);
		}
		private bool IsValid(BlockTrade blockTrade)
		{
			return IsSecTypeValid(blockTrade) && IsClassIdValid(blockTrade);
		}

		/// <summary>
		/// Returns the insert index; -1 means the trade failed the filters and -2 that it looked
		/// like a duplicate. In both cases the trade is disposed. The trade goes before the first
		/// entry with a later TimeStamp, after any entries with an equal one. For example, with
		/// timestamps [10, 20, 30], a trade at 25 gets index 2 and one at 40 gets index 3.
		/// </summary>
		private int Insert(BlockTrade blockTrade)
		{
			int returnValue = -1;

			if (IsValid(blockTrade))
			{
				for (int i = 0; i < list.Count; i++)
				{
					BlockTrade t = list[i];
					// The duplicate check runs before the position check, and only on entries up
					// to the insert position. A duplicate that sits after that position is not
					// found.
					if (t.MayBeDuplicate(blockTrade))
					{
						AppUtils.Logger.Warn(string.Format("BlockTrade wird verworfen, da vermutlich Duplikat: '{0}'.", blockTrade));
						returnValue = -2;
						break;
					}
					if (t.TimeStamp > blockTrade.TimeStamp)
					{
						returnValue = i;
						break;
					}
				}
				if (returnValue == -1)
				{
					returnValue = list.Count;
					list.Add(blockTrade);
				}
				else if (returnValue > -1)
				{
					list.Insert(returnValue, blockTrade);
				}

				if (returnValue > -1)
					OnBlockTradesInserted(new BlockTradesInsertedEventArgs(new BlockTradesInsertedEventArgs.BlockTradeInsert(returnValue, blockTrade)));
				else
					blockTrade.Dispose();
			}
			else
			{
				blockTrade.Dispose();
			}
			return returnValue;
		}
		private void Buffer(BlockTrade blockTrade)
		{
			// The handler is attached before underlying data is requested, so an update that
			// arrives in response is not missed.
			buffer.Add(blockTrade);
			blockTrade.Changed += blockTrade_Changed;
			blockTrade.RequestUnderlyingData();
		}

		protected override void OnFieldCacheChanged(object sender, FieldCacheChangedEventArgs e)
		{
			if (buffer == null) return;
			FieldList fieldList;
			// Only fields for this market's instrument are used; updates for which
			// BlockTrade.TryCreate fails are ignored.
			if (e.Fields.TryGetValue(instrument, out fieldList))
			{
				BlockTrade blockTrade;
				if (BlockTrade.TryCreate(fieldList, out blockTrade))
				{
					Buffer(blockTrade);
				}
			}
		}

		private bool FindInstrument()
		{
			// Resolves marketId to the market's push instrument. It returns false for ids not in
			// the configured list.
			foreach (BlockTradeMarket market in BlockTrades.metadata)
			{
				if (market.Id == marketId)
				{
					instrument = market.Instrument;
					return true;
				}
			}
			return false;
		}
		private void RequestPushData()
		{
			if (FindInstrument())
			{
				// Subscribes this consumer to the block-trade fields of the instrument; updates
				// then arrive in OnFieldCacheChanged.
				Add(instrument, BlockTrade.FieldIds);
			}
			else
			{
				AppUtils.Logger.Error("Kein Instrument zur Datenabfrage gefunden.");
			}
		}

		private void request_Succeeded(XmlInterfaceRequestBase<object> request)
		{
			if (buffer == null) return;
			// The parameters are fetched under the same key RequestPullData used.
			BlockTradesParameters parameters = (BlockTradesParameters)(request[BlockTrades.parametersId]);
			// Events are suspended so notifications from this batch are combined in ResumeEvents;
			// finally resumes them even after an error.
			SuspendEvents();
			try
			{
				foreach (MarketManager.Data.Web.XmlInterface.BlockTrade trade in parameters.Trades)
				{
					// Pulled trades without an instrument are logged and skipped.
					if (!string.IsNullOrEmpty(trade.Instrument))
					{
						Buffer(new BlockTrade(trade));
					}
					else
					{
						AppUtils.Logger.Warn(string.Format("BlockTrade aus Pull-Daten ohne Instrument verworfen: '{0}'.", trade));
					}
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Error(string.Format("Fehler in request_Succeeded. Exception: {0}", ex));
			}
			finally
			{
				ResumeEvents();
			}
		}
		private void request_Failed(XmlInterfaceRequestBase<object> request, Exception ex)
		{
			AppUtils.Logger.Error(string.Format("Pull-Daten Abfrage fehlgeschlagen. Exception: {0}", ex));
		}
		private void RequestPullData()
		{
			XmlInterfaceRequest request = new XmlInterfaceRequest(request_Succeeded, request_Failed);
			DateTime today = DateTime.Now.Date;
			// Queries today's trades for this market under the fixed key parametersId.
			BlockTradesParameters parameters = new BlockTradesParameters(BlockTrades.parametersId, marketId, today);
			request.Add(parameters);
			webRequestServer.BeginRequest(request);
		}

		/// <summary>
		/// Before metadata is initialized the call only queues this instance, and
		/// AfterMetadataInitialized calls it again later. After that, it subscribes to push data
		/// and sends the pull request.
		/// </summary>
		public void RequestData()
		{
			lock (metadataSync)
			{
				if (!metadataIsInitialized)
				{
					delayedBlockTrades.Add(this);
					return;
				}
			}
			RequestPushData();
			RequestPullData();
		}

		/// <summary>
		/// Takes the field by reference so it can be set to null, which the handlers read as
		/// disposed. Handlers are detached before each trade is disposed.
		/// </summary>
		private void DisposeList(ref List<BlockTrade> list)
		{
			if (list != null)
			{
				foreach (BlockTrade trade in list)
				{
					trade.Changed -= blockTrade_Changed;
					trade.Dispose();
				}
				list.Clear();
				list = null;
			}
		}
		public override void Dispose()
		{
			base.Dispose();
			DisposeList(ref list);
			DisposeList(ref buffer);
			AppUtils.Logger.Info("Instanz disposed");
		}
	}
}
