/*
 * Builds and maintains a tick data series for one instrument by merging live push fields from the
 * field cache with historic pull data fetched through DataPool. After construction, the caller
 * starts the chain with GetPrimaryInstrument, whose callback builds the instrument's field set
 * from the XML config and subscribes to push fields. The subscription's recap makes the aggregator
 * work out a pull range and request the main pull, and the DataPool callback merges the result and
 * updates the status flags. Later push updates are inserted as they arrive, and a recap after a
 * disconnect triggers a gap check. A static registry of live instances feeds an admin command that
 * dumps every series to CSV.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.IO;

using Raldator.Common.Data;
using Raldator.Common.Data.Util.IO;

using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Core.Xml.Filter;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Xml.Schemes;

using GALSATO.MarketServer.Core;

namespace MarketManager.Data.DataLinking
{
	/// <summary>
	/// Consumes push fields as a FieldsConsumer and, as IDataPointValidator, lets DataPool run its
	/// filters over historic points.
	/// </summary>
	public class DataLinker : FieldsConsumer, IDataPointValidator
	{
		#region members

		private const string traceClassId = "DataLinker";
		private const string configFileName = "DataLinkerConfig.xml";
		private const string historicRequestParametersId = "0";
		/// <summary>
		/// Instrument whose fields supply the reference clock time used for period borders and gap
		/// checks.
		/// </summary>
		private const string clockInstrument = "CLOCK.GALSATO";
		/// <summary>
		/// Job id given to the initial and gap-closing pulls, which are merged by replacing the
		/// covered time span.
		/// </summary>
		private const string jobIdMain = "Main";
		/// <summary>
		/// Job id given to the one-off pull that fills the seam between the pulled history and the
		/// first live tick.
		/// </summary>
		private const string jobIdUpdate = "Update";
		/// <summary>
		/// Shared by every instance; only some trace calls compare against it, and
		/// WriteTraceLineStatic filters separately on DataPool.TraceLevel.
		/// </summary>
		private static TraceLevel traceLevel = TraceLevel.Verbose;

		/// <summary>
		/// Flags are combined. Example: RequestPushData sets 0x1, the first recap starts the main
		/// pull (0x1|0x4 = 0x5), recap handling swaps 0x1 for 0x2 (0x6), and a successful pull with
		/// a fixed end time clears 0x4 and adds ReceivedHistoricData and Completed, giving 0x10A.
		/// </summary>
		[Flags]
		public enum LinkStatus
		{
			NotInitialized = 0x0,
			RequestingPushData = 0x1,
			ReceivingPushData = 0x2,
			RequestingHistoricData = 0x4,
			ReceivedHistoricData = 0x8,
			HistoricDataCorrupted = 0x10,
			RequestingHistoricUpdate = 0x20,
			ReceivedHistoricUpdate = 0x40,
			HistoricUpdateCorrupted = 0x80,
			Completed = 0x100,
			Corrected = 0x200,
			InvalidFieldDefinition = 0x400
		}
		
		private DataCore dataCore;
		private DataContext dataContext;
		private IDataSeries dataSeries;
		private readonly string instrument;
		private DataLinkerInfo info;
		private LinkStatus status;

		private AggregatorBase aggregator;
		
		/// <summary>
		/// Loaded lazily by the Config property and shared by all instances; null means not yet
		/// loaded or the last load failed.
		/// </summary>
		private static DataLinkerConfig config = null;
		/// <summary>
		/// Registry read by the DumpDataSeries admin command; every access is made under
		/// staticSyncRoot.
		/// </summary>
		private static List<DataLinker> instances = new List<DataLinker>();
		private static object staticSyncRoot = new object();

		/// <summary>
		/// Time and date pair read from the clock instrument; subscribed together with the
		/// instrument fields and used by the aggregator.
		/// </summary>
		private DataLinkerFields.DateTimeFields clockFields;
		private string primaryInstrument;
		private object syncRoot = new object();
		/// <summary>
		/// isDisposing and isDisposed make callbacks that arrive during or after Dispose return
		/// without touching the series or the status.
		/// </summary>
		private bool isDisposing;
		private bool isDisposed;

		#endregion members

		#region construction

		public DataLinker(DataContext dataContext, IDataSeries dataSeries, string instrument, DataLinkerInfo info)
			: base(dataContext, false)
		{
			if(dataContext == null)
				throw new ArgumentNullException("dataContext");
			if(dataSeries == null)
				throw new ArgumentNullException("dataSeries");
			if(string.IsNullOrEmpty(instrument))
				throw new ArgumentOutOfRangeException("Instrument required.");
			if(info == null)
				throw new ArgumentNullException("info");

			dataCore = dataContext.DataCore;
			// The stored context is the one reached through dataCore, and Dispose detaches the
			// handler from this same field.
			this.dataContext = dataCore.DataContext;
			this.dataContext.ConnectionStatusChanged += new EventHandler<DataContext.ConnectionStatusChangedEventArgs>(DataContext_ConnectionStatusChanged);
			this.dataSeries = dataSeries;
			this.dataSeries.DisambiguateTimeStamps = true;
			this.instrument = instrument;

			this.info = info;
			// A filter change discards all linked data and starts over through Reset.
			this.info.Filters.Changed += new EventHandler(Filters_Changed);

			// Only tick aggregation yields an aggregator; any other time unit makes
			// CreateAggregator return null, and construction fails here.
			aggregator = AggregatorBase.CreateAggregator(this);
			if(aggregator == null)
				throw new NotSupportedException("Invalid aggregation in dataLinker.");

			// The clock field "26" is passed as the time field and "25" as the date field of a
			// DateTimeFields pair.
			clockFields = new DataLinkerFields.DateTimeFields(dataCore.FieldServer.FieldCache[clockInstrument, "26"], dataCore.FieldServer.FieldCache[clockInstrument, "25"]);

			// Registration happens last, so a constructor that throws never leaves the instance in
			// the admin registry.
			lock(staticSyncRoot)
				instances.Add(this);
		}

		/// <summary>
		/// Only Connecting and Disconnected are forwarded; SingleTickAggregator records a
		/// disconnect so that the next recap checks for a gap.
		/// </summary>
		private void DataContext_ConnectionStatusChanged(object sender, DataContext.ConnectionStatusChangedEventArgs e)
		{
			switch(e.Status)
			{
				case DataContext.ConnectionStatus.Connecting:
					aggregator.ProcessSessionConnecting();
					break;
				case DataContext.ConnectionStatus.Disconnected:
					aggregator.ProcessSessionDisconnected();
					break;
			}
		}

		#endregion construction

		#region events

		public event EventHandler StatusChanged;

		/// <summary>
		/// Subscribers are not notified while the instance is being disposed or after it has been
		/// disposed.
		/// </summary>
		private void OnStatusChanged()
		{
			if(StatusChanged != null)
			{
				if(!isDisposing && !isDisposed)
					StatusChanged(this, EventArgs.Empty);
			}
		}

		#endregion events

		#region methods

		/// <summary>
		/// Laden der Konfiguration.
		/// </summary>
		private static DataLinkerConfig Config
		{
			get
			{
				// On a failed load the field is reset to null, so the next access tries the file
				// again instead of keeping an empty config.
				if(config == null)
				{
					string fileName = Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Config), configFileName);

					config = new DataLinkerConfig();
					if(XmlSerializationHelper.LoadXmlFile(fileName, config, true))
						WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Config gelesen aus '" + fileName + "'.", null);
					else
					{
						config = null;
						if(traceLevel >= TraceLevel.Error)
							WriteTraceLineStatic(TraceLevel.Error, traceClassId, null, "Fehler beim Lesen der Config aus '" + fileName + "'.", null);
					}
				}
				return config;
			}
		}

		/// <summary>
		/// Die PushRequest ist notwendig, wenn die Live-Daten zeitlich vor den historischen Daten angefragt werden müssen, da sonst
		/// nicht überprüfbar ist, ob Daten fehlen (Gap).
		/// </summary>
		private bool PushRequired
		{
			// True when no end time stamp is configured, meaning the series runs on into live
			// data; when it is false, a finished pull also sets Completed, and
			// DataLinkerFields.Create requests only the name field.
			get
			{
				if(isDisposing || isDisposed)
					return false;

				return !info.TimeStampTo.HasValue;
			}
		}

		public IDataSeries DataSeries
		{
			get {return dataSeries;}
		}

		public LinkStatus Status
		{
			get
			{
				return status;
			}
			private set
			{
				if(value != status)
				{
					status = value;
					OnStatusChanged();
				}
			}
		}

		public string Instrument
		{
			get {return instrument;}
		}

		/// <summary>
		/// Writes this instance's series as CSV into a subfolder of the log directory named after
		/// the class id. The file name is the trace instance id, with ':' removed and '?' replaced
		/// by '_', plus the local time to the millisecond.
		/// </summary>
		private string DumpDataSeries()
		{
			string path = Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Log), traceClassId);
			string fileName = TraceInstanceId.Replace(":", string.Empty).Replace("?", "_") + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".txt";
			string filePath = Path.Combine(path, fileName);
			CsvWriter writer = new CsvWriter();
			writer.Write(dataSeries, filePath);
			return filePath;
		}

		/// <summary>
		/// Handler for the admin command: it dumps every registered instance under the static lock
		/// and returns the file paths, one per line. An exception from any instance ends the loop,
		/// and the fixed message is returned in place of the paths.
		/// </summary>
		private static string DumpDataSeries(AdminCommand command)
		{
			try
			{
				List<string> paths = new List<string>();
				lock(staticSyncRoot)
				{
					foreach(DataLinker instance in instances)
						paths.Add(instance.DumpDataSeries());
				}
				return string.Join(Environment.NewLine, paths.ToArray());
			}
			catch(Exception ex)
			{
				WriteTraceLineStatic(TraceLevel.Error, traceClassId, null, "Fehler in DumpDataSeries", ex);
				return "Unhandled exception. Check log.";
			}
		}

		private static int adminCommandRegistered = 0;

		internal static void RegisterAdminCommands()
		{
			// CompareExchange lets exactly one caller flip the flag from 0 to 1, so the command is
			// registered once even with concurrent calls.
			if(Interlocked.CompareExchange(ref adminCommandRegistered, 1, 0) == 0)
			{
				AdminCommandDefinition acd = new AdminCommandDefinition("mmf.DataLinker", "DumpDataSeries", "DataSeries currently used by DataLinker instances.", DumpDataSeries);
				MarketServerCore.Admin.RegisterCommand(acd);
			}
		}

		private void RequestPushData()
		{
			// Assigning the status rather than OR-ing it drops all earlier flags, which Reset
			// relies on when it restarts.
			Status = LinkStatus.RequestingPushData;
			if(traceLevel >= TraceLevel.Info)
				WriteTraceLine(TraceLevel.Info, "Pushdaten werden angefragt.");

			// The recap that follows this subscription reaches OnRecapReceived, which is what
			// starts the historic pull.
			SuspendAddRemove();
			Add(info.Fields.All);
			Add(clockFields.All);
			ResumeAddRemove();
		}

		/// <summary>
		/// DataPool invokes this callback, and RequestPullDataMain also calls it directly with all
		/// nulls when no pull is needed; the aggregator then ignores the null job and only the
		/// status changes.
		/// </summary>
		private void DataPoolDataReceivedMain(DataPoolJob job, IDataSeries dataSeries, Exception ex)
		{
			if(!isDisposing && !isDisposed)
			{
				if(ex == null)
				{
					WriteTraceLine(TraceLevel.Info, "Pulldaten (Main) werden eingefügt.");
					aggregator.ProcessPull(job, dataSeries, true);
					
				}
				else
					WriteTraceLine(TraceLevel.Error, "Fehler beim Einfügen der Pulldaten (Main).", ex);

				LinkStatus newStatus = status;
				newStatus &= ~LinkStatus.RequestingHistoricData;
				if(ex != null)
					newStatus |= LinkStatus.HistoricDataCorrupted;
				else
					newStatus |= LinkStatus.ReceivedHistoricData;
				if(!PushRequired)
					newStatus |= LinkStatus.Completed;
				Status = newStatus;
			}
		}

		/// <summary>
		/// Returns false and leaves the status unchanged when the aggregator has no complete range.
		/// If PullFrom is not earlier than PullTo (for example, both at the same second), nothing
		/// is requested and the callback runs at once, so ReceivedHistoricData is still set.
		/// </summary>
		private bool RequestPullDataMain()
		{
			if(aggregator.PullFrom == null || aggregator.PullTo == null)
			{
				WriteTraceLine(TraceLevel.Error, "Anfrage der historischen Daten nicht möglich, da kein Anfangs- und/oder Endzeitpunkt ermittelt wurde.");
				return false;
			}

			if(aggregator.PullFrom < aggregator.PullTo)
			{
				Status |= LinkStatus.RequestingHistoricData;
				WriteTraceLine(TraceLevel.Info, "Pulldaten (Main) werden angefragt.");

				DataPool.Add(dataCore, new DataPoolJob(jobIdMain, this, null, null, instrument, info.Aggregation, TickType.AllTrades, aggregator.PullFrom.Value, aggregator.PullTo.Value, new DataPoolJob.DataReceivedDelegate(DataPoolDataReceivedMain)));

				return true;
			}

			WriteTraceLine(TraceLevel.Info, "Anfrage von Pulldaten (Main) nicht notwendig.");
			DataPoolDataReceivedMain(null, null, null);
			return true;
		}

		/// <summary>
		/// Mirrors DataPoolDataReceivedMain for the update job, but merges with main set to false,
		/// and the XOR toggles off the flag that RequestPullDataUpdate set before submitting the
		/// job.
		/// </summary>
		private void DataPoolDataReceivedUpdate(DataPoolJob job, IDataSeries dataSeries, Exception ex)
		{
			if(!isDisposing && !isDisposed)
			{
				if(ex == null)
				{
					WriteTraceLine(TraceLevel.Info, "Pulldaten (Update) werden eingefügt.");
					aggregator.ProcessPull(job, dataSeries, false);
					
				}
				else
					WriteTraceLine(TraceLevel.Error, "Fehler beim Einfügen der Pulldaten (Update).", ex);

				LinkStatus newStatus = status;
				newStatus ^= LinkStatus.RequestingHistoricUpdate;
				if(ex != null)
					newStatus |= LinkStatus.HistoricUpdateCorrupted;
				else
					newStatus |= LinkStatus.ReceivedHistoricUpdate;
				if(!PushRequired)
					newStatus |= LinkStatus.Completed;
				Status = newStatus;
			}
		}

		private void RequestPullDataUpdate(DateTime from, DateTime to)
		{
			WriteTraceLine(TraceLevel.Info, "Pulldaten (Update) werden angefragt.");
			// The flag is set before the job is added, so a callback that runs at once still finds
			// it set and toggles it off.
			Status |= LinkStatus.RequestingHistoricUpdate;
			DataPool.Add(dataCore, new DataPoolJob(jobIdUpdate, this, null, null, instrument, info.Aggregation, TickType.AllTrades, from, to, DataPoolDataReceivedUpdate));
		}

		/// <summary>
		/// Order matters here. The aggregator reset clears its pull range and recap state so the
		/// next recap requests history again; the series is emptied; and the status goes to
		/// NotInitialized and then to RequestingPushData, raising StatusChanged twice.
		/// </summary>
		private void Reset()
		{
			if(!isDisposing && !isDisposed)
			{
				WriteTraceLine(TraceLevel.Info, "Reset.");
				Clear();

				if(aggregator != null)
					aggregator.Reset();
				dataSeries.Clear();
				Status = LinkStatus.NotInitialized;
				RequestPushData();
			}
		}

		/// <summary>
		/// Builds the field set for the resolved primary instrument's security type, asking for
		/// tick fields only when PushRequired. A config that yields no fields stops the chain with
		/// InvalidFieldDefinition, and no push data is requested.
		/// </summary>
		private void PrimaryInstrumentReceivedCallback(string requestedInstrument, string primaryInstrument)
		{
			if(!isDisposing && !isDisposed)
			{
				WriteTraceLine(TraceLevel.Info, "PrimaryInstrumentReceived '" + requestedInstrument + "' -> '" + primaryInstrument + "'.");
				this.primaryInstrument = primaryInstrument;
				DataLinkerFields fields = DataLinkerFields.Create(FieldServer.FieldCache, this.primaryInstrument, dataContext.GetSecType(this.primaryInstrument), PushRequired);
				if(fields != null)
				{
					info.Fields = fields;
					RequestPushData();
				}
				else
					Status = LinkStatus.InvalidFieldDefinition;
			}
		}

		/// <summary>
		/// Entry point that starts linking. When the field server reports a synchronous result, the
		/// returned instrument is passed to the callback here.
		/// </summary>
		public void GetPrimaryInstrument()
		{
			WriteTraceLine(TraceLevel.Info, "GetPrimaryInstrument.");
			bool isSynchronus;
			string e = FieldServer.GetPrimaryInstrument(instrument, PrimaryInstrumentReceivedCallback, out isSynchronus);
			if(isSynchronus)
			{
				WriteTraceLine(TraceLevel.Info, "GetPrimaryInstrument ist synchron.");
				PrimaryInstrumentReceivedCallback(instrument, e);
			}
		}

		private void Filters_Changed(object sender, EventArgs e)
		{
			if(!isDisposing && !isDisposed)
			{
				WriteTraceLine(TraceLevel.Info, "Filter geändert.");
				Reset();
			}
		}

		/// <summary>
		/// The aggregator runs first, so any pull flags it sets are kept when RequestingPushData is
		/// swapped for ReceivingPushData. When it reports a handled recap and the period is not
		/// moving, the clock subscription is dropped; a moving period keeps it so old points can
		/// still be trimmed. The base call runs even after disposal.
		/// </summary>
		protected override void OnRecapReceived()
		{
			if(!isDisposing && !isDisposed)
			{
				WriteTraceLine(TraceLevel.Info, "RecapReceived.");
				if(aggregator.ProcessRecap() && !info.MovingPeriod)
					Remove(clockInstrument);
				if((status & LinkStatus.RequestingPushData) == LinkStatus.RequestingPushData)
				{
					LinkStatus newStatus = status;
					newStatus ^= LinkStatus.RequestingPushData;
					newStatus |= LinkStatus.ReceivingPushData;
					Status = newStatus;
				}
			}
			base.OnRecapReceived();
		}

		/// <summary>
		/// Assumes the series is in ascending time order and drops points from the front. Example:
		/// with points at 10:00, 10:05 and 10:10 and a border of 10:05, only the 10:00 point is
		/// removed.
		/// </summary>
		private void RemoveDataPoints(DateTime timeStamp)
		{
			while(dataSeries.Count > 0 && dataSeries[0].TimeStamp < timeStamp)
				dataSeries.RemoveAt(0);
		}

		/// <summary>
		/// Every field-cache change reaches the aggregator before the base handler; this path has
		/// no dispose check of its own.
		/// </summary>
		protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
		{
			aggregator.ProcessPush(e);
			base.OnFieldCacheChanged(sender, e);
		}

		/// <summary>
		/// A point passes only if every filter accepts it, so an empty filter list accepts
		/// everything; after disposal nothing passes. Used both by Insert and by
		/// DataPool.InsertUpdate.
		/// </summary>
		private bool Validate(IDataPoint dataPoint)
		{
			if(isDisposing || isDisposed)
				return false;

			if(info.Filters.Count > 0)
			{
				foreach(FilterBase filter in info.Filters)
				{
					if(!filter.Validate(dataPoint))
						return false;
				}
			}
			return true;
		}

		bool IDataPointValidator.Validate(IDataPoint dataPoint)
		{
			return Validate(dataPoint);
		}
		#endregion methods

		#region implementation of IDataLinker

		public static TraceLevel TraceLevel
		{
			get {return traceLevel;}
			set {traceLevel = value;}
		}

		/// <summary>
		/// Uses "disposed" in place of the info text because Dispose sets info to null.
		/// </summary>
		private string TraceInstanceId
		{
			get
			{
				string instanceId;
				if(isDisposing || isDisposed)
					instanceId = "disposed";
				else
					instanceId = this.info.ToString();
				return GetHashCode() + ", " + instrument + ", " + instanceId;
			}
		}

		private static void WriteTraceLineStatic(TraceLevel traceLevel, string classId, string instanceId, string message, Exception ex)
		{
			// Filtering uses DataPool.TraceLevel. The class and instance ids are not added to the
			// message, and the logger level depends only on whether an exception is passed, so an
			// Error line without an exception is logged as Info.
			if(traceLevel <= DataPool.TraceLevel)
			{
				if(ex != null)
				{
					message += string.Format(" Exception: {0}", ex);
					AppUtils.Logger.Error(message);
				}
				else
					AppUtils.Logger.Info(message);
			}
		}

		private void WriteTraceLine(TraceLevel traceLevel, string message, Exception ex)
		{
			WriteTraceLineStatic(traceLevel, traceClassId, TraceInstanceId, message, ex);
		}

		private void WriteTraceLine(TraceLevel traceLevel, string message)
		{
			WriteTraceLine(traceLevel, message, null);
		}

		/// <summary>
		/// The instance leaves the registry first so the admin dump no longer reaches it, and
		/// isDisposing is set before teardown so callbacks arriving meanwhile are ignored.
		/// DataPool.Remove receives the same owner object that was passed into each DataPoolJob.
		/// Removing handlers with new delegate instances works because delegates compare equal by
		/// target and method.
		/// </summary>
		public override void Dispose()
		{
			WriteTraceLine(TraceLevel.Info, "Disposing.");
			lock(staticSyncRoot)
				instances.Remove(this);

			isDisposing = true;
			DataPool.Remove(this);
			if(info != null)
			{
				if(info.Filters != null)
					info.Filters.Changed -= new EventHandler(Filters_Changed);
				info.Dispose();
				info = null;
			}
			dataContext.ConnectionStatusChanged -= new EventHandler<DataContext.ConnectionStatusChangedEventArgs>(DataContext_ConnectionStatusChanged);
			base.Dispose();
			isDisposing = false;
			isDisposed = true;
			WriteTraceLine(TraceLevel.Info, "Disposed.");
		}
		#endregion implementation of IDataLinker

		#region aggregation

		/// <summary>
		/// Strategy that decides how push, recap and pull data are merged into the linker's series.
		/// PullFrom and PullTo hold the range that RequestPullDataMain requests.
		/// </summary>
		private abstract class AggregatorBase
		{
			private DataLinker dataLinker;
			private DateTime? pullFrom;
			private DateTime? pullTo;

			public abstract bool Insert(IDataPoint dataPoint);

			/// <summary>
			/// Wird aufgerufen für Meldung "RECAP", d. h. Ende der Übertragung der Snapshot-Daten in PushQuotes.
			/// </summary>
			public abstract bool ProcessRecap();

			/// <summary>
			/// Wird aufgerufen für Live-Pushdaten (normaler Geschäftsverkehr).
			/// </summary>
			public abstract void ProcessPush(FieldCache.FieldCacheChangedEventArgs e);

			/// <summary>
			/// Wird aufgerufen für PullQuote-Antworten (historische abgefragten Daten).
			/// </summary>
			public abstract void ProcessPull(DataPoolJob job, IDataSeries dataSeries, bool main);

			public abstract void ProcessSessionDisconnected();

			public abstract void ProcessSessionConnecting();

			public AggregatorBase(DataLinker dataLinker)
			{
				if(dataLinker == null)
					throw new ArgumentNullException("dataLinker");

				this.dataLinker = dataLinker;
			}

			protected DataLinker DataLinker
			{
				get {return dataLinker;}
			}

			protected IDataSeries DataSeries
			{
				get {return dataLinker.dataSeries;}
			}

			protected DataLinkerInfo Info
			{
				get {return dataLinker.info;}
			}

			public DateTime? PullFrom
			{
				get {return pullFrom;}
				protected set {pullFrom = value;}
			}

			public DateTime? PullTo
			{
				get {return pullTo;}
				protected set {pullTo = value;}
			}

			/// <summary>
			/// A tick value of 1 gives SingleTickAggregator. Any other tick value goes to
			/// TickAggregator, whose constructor rejects values below 2, and a non-tick unit gives
			/// null.
			/// </summary>
			public static AggregatorBase CreateAggregator(DataLinker dataLinker)
			{
				TimeUnit type = dataLinker.info.Aggregation.Type;
				int value = dataLinker.info.Aggregation.Value;

				if(type == TimeUnit.Tick)
				{
					if(value == 1)
						return new SingleTickAggregator(dataLinker);

					return new TickAggregator(dataLinker, value);
				}
				return null;
			}

			public virtual void Reset()
			{
				pullFrom = null;
				pullTo = null;
			}

		}

		/// <summary>
		/// recapProcessed limits the initial pull to the first recap, updateRequested limits the
		/// seam update to one pull, and sessionDisconnected marks that the next recap must check
		/// for a gap. Reset does not clear sessionDisconnected.
		/// </summary>
		private class SingleTickAggregator : AggregatorBase
		{
			private const string traceClassId = "SingleTickAggregator";
			private bool recapProcessed = false;
			private bool updateRequested = false;
			private bool sessionDisconnected = false;

			public SingleTickAggregator(DataLinker dataLinker)
				: base(dataLinker)
			{
			}

			public override void Reset()
			{
				base.Reset();
				recapProcessed = false;
				updateRequested = false;
			}

			public override bool Insert(IDataPoint dataPoint)
			{
				if(DataLinker.Validate(dataPoint))
				{
					DataSeries.Add(dataPoint);
					return true;
				}
				return false;
			}

			/// <summary>
			/// Subtracts the configured Period from the time stamp, finds the aggregation block
			/// around that moment (using PeriodAggregation when set, otherwise Period), and returns
			/// the block's upper limit. Info.Period must have a value; each caller checks this
			/// first.
			/// </summary>
			private DateTime GetRequestBorderByPeriod(DateTime timeStamp)
			{
				Period period = Info.PeriodAggregation.HasValue ? Info.PeriodAggregation.Value : Info.Period.Value;
				DateTime periodLimitFrom, periodLimitTo;
				Period.CalculateAggregationBlockDateTimes(Info.Period.Value.SubtractFrom(timeStamp), period, out periodLimitFrom, out periodLimitTo);
				return periodLimitTo;
			}

			/// <summary>
			/// The first recap sets the range from the info. A clock-based period border replaces
			/// the start when Period is set, and the instrument's own time stamp fills a missing
			/// end; then the main pull is requested. A later recap after a disconnect only checks
			/// for a gap. The return value tells DataLinker whether the clock subscription may be
			/// dropped.
			/// </summary>
			public override bool ProcessRecap()
			{
				if(recapProcessed && sessionDisconnected)
				{
					DateTime clockTimeStamp;
					if(DataLinker.clockFields.TryGetTimeStamp(out clockTimeStamp))
						CheckGap(clockTimeStamp);
				}
				else if(!recapProcessed)
				{
					recapProcessed = true;
					PullFrom = Info.TimeStampFrom;
					PullTo = Info.TimeStampTo;

					DateTime timeStamp;
					if(Info.Period.HasValue)
					{
						DateTime clockTimeStamp;
						if(DataLinker.clockFields.TryGetTimeStamp(out clockTimeStamp))
							PullFrom = GetRequestBorderByPeriod(clockTimeStamp);
					}
					if(PullTo == null)
					{
						if(Info.Fields.TryGetTimeStamp(out timeStamp))
							PullTo = timeStamp;
					}

					return DataLinker.RequestPullDataMain();
				}
				return false;
			}

			/// <summary>
			/// Wird aufgerufen, wenn sich Pushfields zwischen der Initial-Request und Recap ändern.
			/// </summary>
			public override void ProcessPush(FieldCache.FieldCacheChangedEventArgs e)
			{
				DataSeries.BeginUpdate();
				try
				{
					FieldList fieldList;
					// With a moving period, each clock update trims points older than the current
					// period border.
					if(Info.MovingPeriod && e.Fields.TryGetValue(clockInstrument, out fieldList))
					{
						DateTime timeStamp;
						if(DataLinker.clockFields.TryGetTimeStamp(out timeStamp))
						{
							DataLinker.RemoveDataPoints(GetRequestBorderByPeriod(timeStamp));
						}
					}

					DataPoint dataPoint;
					// Only Update changes for this linker's instrument that yield a complete data
					// point are inserted.
					if(e.ChangeType == FieldCache.FieldCacheChangeType.Update && e.Fields.TryGetValue(DataLinker.instrument, out fieldList) && Info.Fields.TryGetDataPoint(fieldList, out dataPoint))
					{
						Insert(dataPoint);
						if(!updateRequested)
						{
							if(PullTo.HasValue)
							{
								// The first tick at least one second past PullTo triggers a single
								// pull of that second. Example: with PullTo at 12:00:00, a tick at
								// 12:00:00.5 does nothing, while a tick at 12:00:01 requests
								// 12:00:00 to 12:00:01.
								if(dataPoint.TimeStamp >= PullTo.Value.AddSeconds(1))
								{
									DataLinker.RequestPullDataUpdate(PullTo.Value, PullTo.Value.AddSeconds(1));
									updateRequested = true;
								}
							}
						}
					}
				}
				catch(Exception ex)
				{
					AppUtils.Logger.Info("SingleTickAggregator: Fehler in OnFieldCacheChanged: " + ex.Message);
				}
				finally
				{
					DataSeries.EndUpdate();
				}
			}

			/// <summary>
			/// A null job comes from the no-pull path and is ignored. Here dataSeries is the
			/// received data and DataSeries is the linked target.
			/// </summary>
			public override void ProcessPull(DataPoolJob job, IDataSeries dataSeries, bool main)
			{
				if(job != null)
				{
					if(job.DataSeries == null)
					{
						if(main)
						{
							// The received points are clipped to the job range, and the upper
							// bound is searched one second later so points inside the last second
							// count.
							int indexFrom = dataSeries.Find(job.TimeStampFrom, TimeStampMatchType.ExactOrLater);
							int indexTo = dataSeries.Find(job.TimeStampTo.AddSeconds(1), TimeStampMatchType.ExactOrEarlier);
							try
							{
								DataSeries.BeginUpdate();

								// falls Gap, werden die Daten, die innerhalb des Gaps liegen, zuvor gelöscht.
								if(indexFrom > -1 && indexTo >= indexFrom)
								{
									RemoveGivenDataPoints(dataSeries[indexFrom].TimeStamp, dataSeries[indexTo].TimeStamp);
									for(int i = indexFrom; i <= indexTo; i++)
										Insert(dataSeries[i]);
								}
							}
							catch(Exception ex)
							{
								AppUtils.Logger.Info("SingleTickAggregator: Fehler in ProcessPull: " + ex.Message + ".");
							}
							finally
							{
								DataSeries.EndUpdate();
							}
						}
						else
							DataPool.InsertUpdate(job.TimeStampFrom, job.TimeStampTo, dataSeries, DataSeries, DataLinker.Validate);
					}
				}
			}

			/// <summary>
			/// The To bound is searched one second later with ExactOrEarlier. Example: To 10:00:05
			/// searches for 10:00:06, so a point at 10:00:05.7 is removed too. Removal runs from
			/// the end so the remaining indexes stay valid.
			/// </summary>
			private void RemoveGivenDataPoints(DateTime timeStampFrom, DateTime timeStampTo)
			{
				int indexFrom = DataSeries.Find(timeStampFrom, TimeStampMatchType.ExactOrLater);
				if(indexFrom > -1)
				{
					int indexTo = DataSeries.Find(timeStampTo.AddSeconds(1), TimeStampMatchType.ExactOrEarlier);
					if(indexTo >= indexFrom)
					{
						Core.AppUtils.Logger.Info("SingleTickAggregator: " + 
							"Folgende Datenpunkte werden entfernt: " + timeStampFrom.ToString("dd.MM.yyy HH.mm.ss") + " -> " + timeStampTo.ToString("dd.MM.yyy HH.mm.ss") + ".");
						for(int i = indexTo; i >= indexFrom; i--)
						{
							DataSeries.RemoveAt(i);
						}
					}
				}
			}

			public override void ProcessSessionDisconnected()
			{
				sessionDisconnected = true;
			}

			public override void ProcessSessionConnecting()
			{
			}

			/// <summary>
			/// Runs once per disconnect because the flag is cleared first. Example: with the last
			/// point at 09:59:50 and the clock at 10:00:00, 09:59:59 is later than 09:59:50, so the
			/// gap is closed. An empty series, or one with no point at or before the clock,
			/// requests nothing.
			/// </summary>
			private void CheckGap(DateTime timeStamp)
			{
				if(sessionDisconnected)
				{
					sessionDisconnected = false;

					int index = DataSeries.Find(timeStamp, TimeStampMatchType.ExactOrEarlier);
					if(index > -1)
					{
						IDataPoint lastDataPoint = DataSeries[index];

						if(timeStamp.AddSeconds(-1) > lastDataPoint.TimeStamp)
							CloseGap(lastDataPoint.TimeStamp, timeStamp);
					}
				}
			}

			private void CloseGap(DateTime timeStampFrom, DateTime timeStampTo)
			{
				Core.AppUtils.Logger.Info("SessionResumed: Anfrage der Gap-Daten");
				
				// The pull starts at the later of the last known point and the period border, so a
				// long outage never fetches data older than the period.
				DateTime pullFrom = Info.Period.HasValue ? GetRequestBorderByPeriod(timeStampTo) : timeStampFrom;
				if (timeStampFrom > pullFrom)
					pullFrom = timeStampFrom;
				PullFrom = pullFrom;
				PullTo = timeStampTo;
				DataLinker.RequestPullDataMain();
			}
		}

		private class TickAggregator : AggregatorBase
		{
			private int count;

			/// <summary>
			/// A count of 1 is handled by SingleTickAggregator, so this constructor accepts only 2
			/// and above.
			/// </summary>
			public TickAggregator(DataLinker dataLinker, int count)
				: base(dataLinker)
			{
				if(count < 2)
					throw new ArgumentOutOfRangeException("count");

				this.count = count;
			}

			public override bool Insert(IDataPoint dataPoint)
			{
				throw new NotSupportedException("Tick aggregation is not supported.");
			}

			public override bool ProcessRecap()
			{
				throw new NotSupportedException("Tick aggregation is not supported.");
			}

			public override void ProcessPush(FieldCache.FieldCacheChangedEventArgs e)
			{
				throw new NotSupportedException("Tick aggregation is not supported.");
			}

			public override void ProcessPull(DataPoolJob job, IDataSeries dataSeries, bool main)
			{
				throw new NotSupportedException("Tick aggregation is not supported.");
			}

			public override void ProcessSessionDisconnected()
			{
				throw new NotSupportedException("Tick aggregation is not supported.");
			}

			public override void ProcessSessionConnecting()
			{
				throw new NotSupportedException("Tick aggregation is not supported.");
			}
		}
		#endregion aggregation


		/// <summary>
		/// Field set of one instrument: a name field and optionally a tick field, a trade
		/// identifier, a volume and one or more time stamp sources. The name-only form is used when
		/// ticks are not requested.
		/// </summary>
		internal class DataLinkerFields
		{
			private Field nameField;
			private Field tickField;
			private Field tradeIdentifierField;
			private Field volumeField;

			private DateTimeFields[] timeStampFields;
			private Field[] all;

			/// <summary>
			/// Name-only form; tickField and timeStampFields stay null, which All and the
			/// parameterless TryGetTimeStamp allow for.
			/// </summary>
			private DataLinkerFields(Field nameField)
			{
				if(nameField == null)
					throw new ArgumentNullException("nameField");

				this.nameField = nameField;
			}

			private DataLinkerFields(Field nameField, Field tickField, Field tradeIdentifierField, Field volumeField, DateTimeFields[] timeStampFields)
				: this(nameField)
			{
				if(tickField == null)
					throw new ArgumentNullException("tickField");

				if(timeStampFields == null)
					throw new ArgumentNullException("timeStampFields");
				if(timeStampFields.Length == 0)
					throw new ArgumentException("TimeStampFields must contain at least one value.");

				this.tickField = tickField;
				this.tradeIdentifierField = tradeIdentifierField;
				this.volumeField = volumeField;

				this.timeStampFields = timeStampFields;

			}

			public Field TickField
			{
				get {return tickField;}
			}

			public Field VolumeField
			{
				get {return volumeField;}
			}

			internal DateTimeFields[] TimeStampFields
			{
				get {return timeStampFields;}
			}

			/// <summary>
			/// Built once and cached in the order name, tick, trade identifier, volume, then time
			/// stamp fields with duplicates skipped. A clone is returned so callers cannot change
			/// the cache.
			/// </summary>
			public Field[] All
			{
				get
				{
					if(all == null)
					{
						List<Field> fields = new List<Field>();

						fields.Add(nameField);
						if(tickField != null)
							fields.Add(tickField);
						if(tradeIdentifierField != null)
							fields.Add(tradeIdentifierField);
						if(volumeField != null)
							fields.Add(volumeField);

						if(timeStampFields != null)
						{
							foreach(DateTimeFields f in timeStampFields)
							{
								foreach(Field field in f.All)
								{
									if(!fields.Contains(field))
										fields.Add(field);
								}
							}
						}

						all = fields.ToArray();
					}
					return (Field[])all.Clone();
				}
			}

			/// <summary>
			/// The first time stamp source with a valid cached value wins; the name-only form
			/// returns false with DateTime.MinValue.
			/// </summary>
			public bool TryGetTimeStamp(out DateTime timeStamp)
			{
				if(timeStampFields != null)
				{
					for(int i = 0; i < timeStampFields.Length; i++)
					{
						if(timeStampFields[i].TryGetTimeStamp(out timeStamp))
							return true;
					}
				}
				timeStamp = DateTime.MinValue;
				return false;
			}

			public bool TryGetTimeStamp(FieldList fieldList, out DateTime timeStamp)
			{
				for(int i = 0; i < timeStampFields.Length; i++)
				{
					if(timeStampFields[i].TryGetTimeStamp(fieldList, out timeStamp))
						return true;
				}
				timeStamp = DateTime.MinValue;
				return false;

			}

			/// <summary>
			/// Requires both a time stamp and a valid tick field in the list. Volume defaults to 0
			/// when its field is absent from the list, and the trade identifier defaults to -1; the
			/// latter is mapped through AppUtils.TradeIdentifiers from the cached value. The
			/// point's values are {tick, trade identifier}, and the instrument is read only for the
			/// log line.
			/// </summary>
			public bool TryGetDataPoint(FieldList fieldList, out DataPoint dataPoint)
			{
				string instrument = "unknown";
				if(fieldList.Count > 0)
					instrument = fieldList[0].Instrument;

				dataPoint = null;

				DateTime timeStamp;
				if(!TryGetTimeStamp(fieldList, out timeStamp))
				{
					AppUtils.Logger.Info("DataLinkerFields: FieldList ohne Zeitstempel verworfen für '" + instrument + "'.");
					return false;
				}
				if(fieldList.Contains(tickField) && tickField.HasValidValue)
				{
					ulong volume = 0;
					if(volumeField != null && fieldList.Contains(volumeField))
						volume = (ulong)volumeField.IntegerValue;

					double tradeIdentifier = -1;
					if(tradeIdentifierField != null && tradeIdentifierField.HasValidValue)
						tradeIdentifier = AppUtils.TradeIdentifiers[tradeIdentifierField.StringValue];

					dataPoint = new DataPoint(timeStamp, new double[] {tickField.DoubleValue, tradeIdentifier}, volume);
					return true;
				}
				return false;
			}

			/// <summary>
			/// A single time stamp field takes precedence over a time and date pair; a row with
			/// neither gives null, which the caller skips.
			/// </summary>
			private static DateTimeFields Create(FieldCache fieldCache, string instrument, DataLinkerConfig.DateTimeFieldsRow row)
			{
				if(!row.IsTimeStampFieldNull())
					return new DateTimeFields(fieldCache, instrument, row.TimeStampField);
				if(!row.IsTimeFieldNull() && !row.IsDateFieldNull())
					return new DateTimeFields(fieldCache, instrument, row.TimeField, row.DateField);
				return null;
			}

			/// <summary>
			/// Uses the first config row whose security types include secType. The result is null
			/// when the config is missing or no row matches, name-only when ticks are not requested
			/// or the row has no usable time stamp source, and the full set otherwise.
			/// </summary>
			public static DataLinkerFields Create(FieldCache fieldCache, string instrument, SecType secType, bool requestTicks)
			{
				if(fieldCache == null)
					throw new ArgumentNullException("fieldCache");
				if(string.IsNullOrEmpty(instrument))
					throw new ArgumentNullException("instrument");

				Field nameField = null;
				Field tickField = null;
				Field tradeIdentifierField = null;
				Field volumeField = null;

				DateTimeFields[] timeStampFields = null;

				int secTypeValue = (int)secType;
				string secTypeString = secType.ToString() + " (" + secTypeValue.ToString() + ")";

				DataLinkerConfig config = DataLinker.Config;
				if(config != null)
				{
					bool found = false;
					foreach(DataLinkerConfig.FieldsRow fields in config.Fields.Rows)
					{
						foreach(DataLinkerConfig.SecTypesRow secTypes in fields.GetSecTypesRows())
						{
							foreach(DataLinkerConfig.SecTypeRow secTypeRow in secTypes.GetSecTypeRows())
							{
								if(secTypeRow.SecType_Column == secTypeValue)
								{
									found = true;
									// This break leaves only the innermost loop; the found flag
									// ends the search once this row has been handled.
									break;
								}
							}
						}

						if(found)
						{
							nameField = fieldCache[instrument, fields.NameField];

							if(!requestTicks)
								break;

							List<DateTimeFields> dateTimeFields = new List<DateTimeFields>();
							foreach(DataLinkerConfig.DateTimeFieldsRow row in fields.GetDateTimeFieldsRows())
							{
								DateTimeFields item = Create(fieldCache, instrument, row);
								if(item != null)
									dateTimeFields.Add(item);
							}
							if(dateTimeFields.Count == 0)
							{
								AppUtils.Logger.Info("DataLinkerFields: Ungültig Konfiguration für SecType " + secTypeString + ", da keine DateTimeFields definiert.");
								break;
							}
							timeStampFields = dateTimeFields.ToArray();

							tickField = fieldCache[instrument, fields.TickField];

							if(!fields.IsTradeIdentifierFieldNull())
								tradeIdentifierField = fieldCache[instrument, fields.TradeIdentifierField];

							if(!fields.IsVolumeFieldNull())
								volumeField = fieldCache[instrument, fields.VolumeField];
							break;
						}
					}
				}
				if(requestTicks && tickField != null)
					return new DataLinkerFields(nameField, tickField, tradeIdentifierField, volumeField, timeStampFields);

				if(nameField != null)
					return new DataLinkerFields(nameField);

				return null;
			}

			/// <summary>
			/// Holds one time stamp source in exactly one of two forms: a single combined field, or
			/// a time field paired with a date field. Each constructor fills one form and leaves
			/// the other null.
			/// </summary>
			internal class DateTimeFields
			{
				public readonly Field TimeStampField;
				public readonly Field TimeField;
				public readonly Field DateField;

				public DateTimeFields(Field timeStampField)
				{
					if(timeStampField == null)
						throw new ArgumentNullException("timeStampField");

					this.TimeStampField = timeStampField;
					this.TimeField = null;
					this.DateField = null;
				}

				public DateTimeFields(FieldCache fieldCache, string instrument, string timeStampField) :
					this(fieldCache[instrument, timeStampField])
				{
				}

				public DateTimeFields(Field timeField, Field dateField)
				{
					if(timeField == null)
						throw new ArgumentNullException("timeField");
					if(dateField == null)
						throw new ArgumentNullException("dateField");

					this.TimeStampField = null;
					this.TimeField = timeField;
					this.DateField = dateField;
				}

				public DateTimeFields(FieldCache fieldCache, string instrument, string timeFieldId, string dateFieldId) :
					this(fieldCache[instrument, timeFieldId], fieldCache[instrument, dateFieldId])
				{
				}

				/// <summary>
				/// Returns one field for the combined form and two, time then date, for the pair.
				/// </summary>
				public Field[] All
				{
					get
					{
						if(TimeStampField != null)
							return new Field[] {TimeStampField};
						return new Field[] {TimeField, DateField};
					}
				}

				public bool TryGetTimeStamp(out DateTime timeStamp)
				{
					if(TimeStampField != null && TimeStampField.HasValidValue)
					{
						timeStamp = TimeStampField.DateTimeValue;
						return true;
					}
					else if(TimeField != null && TimeField.HasValidValue && DateField.HasValidValue)
					{
						// The day comes from the date field and the time of day from the time
						// field; for example, day D with a time value of 14:30:15 gives D at
						// 14:30:15.
						timeStamp = DateField.DateTimeValue.Date.Add(TimeField.DateTimeValue.TimeOfDay);
						return true;
					}
					timeStamp = DateTime.MinValue;
					return false;
				}

				/// <summary>
				/// Only TimeStampField or TimeField has to be in the list; the date field is read
				/// from its cached value even when it is not part of the update.
				/// </summary>
				public bool TryGetTimeStamp(FieldList fieldList, out DateTime timeStamp)
				{
					if(TimeStampField != null)
					{
						if(fieldList.Contains(TimeStampField) && TimeStampField.HasValidValue)
						{
							timeStamp = TimeStampField.DateTimeValue;
							return true;
						}
					}
					else if(fieldList.Contains(TimeField) && TimeField.HasValidValue && DateField.HasValidValue)
					{
						timeStamp = DateField.DateTimeValue.Date.Add(TimeField.DateTimeValue.TimeOfDay);
						return true;
					}
					timeStamp = DateTime.MinValue;
					return false;
				}
			}
		}
	}
}
