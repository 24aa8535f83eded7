/*
 * Keeps one shared, growing intraday series per instrument, aggregation and tick type, and serves
 * consumer jobs from it by fetching only the time spans it does not yet hold. A static registry,
 * guarded by staticSyncRoot, hands each job to the matching pool or creates one. The pool copies
 * what it already has into the job's series, asks DateTimeRanges for missing spans and one-second
 * boundary updates, and sends them in one web request. Main data lands straight in the pool
 * series, whose Changed event copies it into every pending job's series. Completions release
 * pending jobs strictly oldest first, and a pool left without consumers is unregistered and
 * disposed after a timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Timers;
using Raldator.Common.Data;
using Raldator.Common.Data.Util.IO;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;
using GALSATO.MarketServer.Core;

namespace MarketManager.Data.DataLinking
{
	/// <summary>
	/// Instances are created only through the static Add. The per-instance syncRoot guards ranges
	/// and pendingJobs, while staticSyncRoot guards the instance list and the unlisting and
	/// disposal of idle pools.
	/// </summary>
	internal class DataPool : IDisposable
	{
		#region private class DataPoolJobWithDependency

		/// <summary>
		/// Pairs a job that caused a web request with later jobs that needed no request of their
		/// own and so share its completion. The entry stays in pendingJobs until its request has
		/// answered and every older entry has been released.
		/// </summary>
		private class DataPoolJobWithDependency
		{
			#region fields

			public readonly DataPoolJob Job = null;
			/// <summary>
			/// Filled by Request while this entry is the newest pending one. Each of these jobs
			/// gets the same callback arguments as Job when the entry is released.
			/// </summary>
			public readonly List<DataPoolJob> DependendJobs = new List<DataPoolJob>();
			#endregion

			#region constructor

			public DataPoolJobWithDependency(DataPoolJob job)
			{
				if (job == null)
				{
					throw new ArgumentNullException("job");
				}

				this.Job = job;
			}
			#endregion

			#region public properties

			private XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>> receivedRequest = null;
			/// <summary>
			/// Write-once. It stays null until the completion path stores the request, and
			/// RemovePendingJob treats non-null as "answered". Storing the same reference again is
			/// ignored, while any other value after the first throws.
			/// </summary>
			public XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>> ReceivedRequest
			{
				get { return receivedRequest; }
				set
				{
					if (!ReferenceEquals(receivedRequest, value))
					{
						if (receivedRequest != null)
						{
							throw new InvalidOperationException("Value can not be set to property Request.");
						}

						receivedRequest = value;
					}
				}
			} 
			#endregion
		} 
		#endregion

		#region private class DateTimeRange

		/// <summary>
		/// Closed time span [From, To] with a step Offset, which every caller here sets to one
		/// second. A neighbour of a span ending at To therefore starts at To + Offset.
		/// </summary>
		private class DateTimeRange : ICloneable
		{
			#region constructor

			/// <summary>
			/// The constructor does not check that from &lt;= to; only the setters enforce the
			/// order.
			/// </summary>
			public DateTimeRange(DateTime from, DateTime to, TimeSpan offset)
			{
				this.from = from;
				this.to = to;
				this.offset = offset;
			}
			#endregion

			#region public properties

			private DateTime from = DateTime.MinValue;
			/// <summary>
			/// Each setter checks against the other bound's current value. Moving a span forward by
			/// setting From first past the old To throws, even if the final pair would be valid.
			/// </summary>
			public DateTime From
			{
				get { return from; }
				set
				{
					if (value != from)
					{
						if (value > to)
						{
							throw new InvalidOperationException("From must be smaller than To.");
						}

						from = value;
					}
				}
			}

			private DateTime to = DateTime.MinValue;
			public DateTime To
			{
				get { return to; }
				set
				{
					if (value != to)
					{
						if (value < from)
						{
							throw new InvalidOperationException("To must be greater than From.");
						}

						to = value;
					}
				}
			}

			private TimeSpan offset = TimeSpan.Zero;
			public TimeSpan Offset
			{
				get { return offset; }
			} 
			#endregion

			#region public functions

			public bool Contains(DateTime timeStamp)
			{
				// Both bounds are inclusive.
				return (timeStamp >= From && timeStamp <= To);
			}

			public bool Contains(DateTimeRange range)
			{
				// True when range lies wholly inside this span, bounds included, so a span always
				// contains itself.
				return (range.From >= From && range.To <= To);
			}

			private static void AddRange(List<DateTimeRange> ranges, DateTime from, DateTime to)
			{
				// Spans of zero or negative length are dropped. A gap whose start equals its end,
				// such as 10:05:01 to 10:05:01, therefore yields no request.
				if (from < to)
				{
					ranges.Add(new DateTimeRange(from, to, new TimeSpan(0, 0, 1)));
				}
			}

			/// <summary>
			/// Gibt alle Bereiche von value zurück, die nicht innerhalb von dieser Instanz sind oder die sich an den Grenzen der Instanz anschließen und dafür angefordert werden sollen.
			/// </summary>
			/// <param name="value">Zu prüfender Wert.</param>
			/// <param name="updateRanges">Bereiche die nachtragslos eingefügt werden können.</param>
			/// <returns>Alle nicht enthaltenen Bereiche.</returns>
			public DateTimeRange[] GetNotIncluded(DateTimeRange value, List<DateTimeRange> updateRanges)
			{
				List<DateTimeRange> ranges = new List<DateTimeRange>();

				// There are five cases. Nothing is returned when value lies inside. Only the tail
				// is returned when value starts inside, and only the head when it ends inside.
				// Head and tail are returned when value encloses this span, and the whole value
				// otherwise. Example: this 10:00:00–10:05:00 and value 10:03:00–10:08:00 give the
				// request 10:05:01–10:08:00 and the update 10:05:00–10:05:01.
				if (!Contains(value))
				{
					if (Contains(value.From))
					{
						AddRange(ranges, To.Add(offset), value.to);
						// The update's ends equal this span's To and the new tail's From.
						// DateTimeRanges.Update matches exactly these two values to join the
						// effective spans.
						updateRanges.Add(new DateTimeRange(to, To.Add(offset), offset)); // diese Updates müssen erfolgt sein bevor die Input- oder Request-Daten empfangen werden, weil während dieser aktualisiert werden (für from => TO reicht To ohne fräsen).
					}
					else if (Contains(value.To))
					{
						// No update span is produced for a head, so DateTimeRanges.Update has
						// nothing by which to join it to this span.
						AddRange(ranges, value.from, From.Subtract(offset));
					}
					else if (value.Contains(this))
					{
						AddRange(ranges, value.from, from.Subtract(offset));
						AddRange(ranges, to.Add(offset), value.to);
						updateRanges.Add(new DateTimeRange(to, To.Add(offset), offset)); // diese Updates müssen erfolgt sein bevor die Input- oder Request-Daten empfangen werden, weil während dieser aktualisiert werden (für from => TO reicht To ohne fräsen).
					}
					else
					{
						// For a disjoint span the caller's own instance is returned, not a clone.
						ranges.Add(value);
					}
				}

				return ranges.ToArray();
			}

			public override string ToString()
			{
				// Only the time of day is printed, so spans on different dates look alike in logs.
				return from.ToString("HH:mm:ss") + " -> " + to.ToString("HH:mm:ss") + ", " + offset.ToString();
			}

			public static string ToString(IEnumerable<DateTimeRange> dateTimeRanges)
			{
				List<string> ranges = new List<string>();

				foreach (DateTimeRange range in dateTimeRanges)
				{
					ranges.Add(range.ToString());
				}

				return string.Join(", ", ranges.ToArray());
			}

			public DateTimeRange Clone()
			{
				return new DateTimeRange(from, to, offset);
			}
			object ICloneable.Clone()
			{
				return Clone();
			}
			#endregion
		} 
		#endregion

		#region private class DateTimeRangeTriple

		/// <summary>
		/// Gibt den ursprünglich angeforderten Bereich mit entsprechenden möglichen Zusatzanfragen wieder.
		/// </summary>
		private class DateTimeRangeTriple
		{
			#region constructor

			/// <summary>
			/// All four arguments are required. The consumer can only become null later, through
			/// RemoveConsumer.
			/// </summary>
			public DateTimeRangeTriple(object consumer, DateTimeRange input, DateTimeRange[] request, DateTimeRange[] update)
			{
				if (consumer == null) throw new ArgumentNullException("consumer");
				if (input == null) throw new ArgumentNullException("input");
				if (request == null) throw new ArgumentNullException("request");
				if (update == null) throw new ArgumentNullException("update");

				this.consumer = consumer;
				this.Input = input;
				this.Request = request;
				this.Update = update;
			}
			#endregion

			#region public properties

			/// <summary>
			/// Gibt den Konsument des Bereichs wieder (kann null sein nach RemoveConsumer()).
			/// </summary>
			private object consumer = null;
			public object Consumer
			{
				get { return consumer; }
			}

			/// <summary>
			/// Gibt den ursprünglich über den öffentlichen Funktionen angeforderten Bereich wieder.
			/// </summary>
			public readonly DateTimeRange Input = null;

			/// <summary>
			/// Gibt alle von Input abweichenden Bereiche wieder die angefordert werden müssen.
			/// </summary>
			public readonly DateTimeRange[] Request = null;

			/// <summary>
			/// Gibt alle Bereiche wieder, deren vorhandene Daten ungeändert in den DataPool integriert werden können und danach von der letzten Anforderung ersetzt werden können.
			/// </summary>
			public readonly DateTimeRange[] Update = null;
			#endregion

			#region public functions

			public void RemoveConsumer()
			{
				// The triple itself stays in the list, and the spans it requested stay covered.
				// Only ConsumerCount drops.
				consumer = null;
			}

			public override string ToString()
			{
				return (consumer != null ? consumer.GetHashCode().ToString() : "null") + "; Input: " + Input.ToString() + "; Requests: " + DateTimeRange.ToString(Request) + "; Updates: " + DateTimeRange.ToString(Update);
			}
			#endregion
		} 
		#endregion

		#region private class DateTimeRanges

		/// <summary>
		/// Tracks which spans the pool series covers. The ranges list keeps one triple per job ever
		/// added. The effectiveRanges list keeps the spans already requested, which Update may
		/// merge but which nothing here shrinks, so a fetched span is not requested again while the
		/// pool lives.
		/// </summary>
		private class DateTimeRanges
		{
			#region private constants

			private const string traceClassId = "DataPool.DateTimeRanges";
			#endregion

			#region private fields

			private List<DateTimeRangeTriple> ranges = new List<DateTimeRangeTriple>();
			private List<DateTimeRange> effectiveRanges = new List<DateTimeRange>();
			#endregion

			#region constructor

			public DateTimeRanges()
			{

			}
			#endregion

			#region public properties

			public int RangeCount
			{
				// Counts triples, including those whose consumer was removed.
				get { return ranges.Count; }
			}

			public int ConsumerCount
			{
				get
				{
					// Collects distinct non-null consumers by List.Contains, so the cost grows
					// with the square of the triple count.
					List<object> consumers = new List<object>();

					foreach (DateTimeRangeTriple range in ranges)
					{
						if (range.Consumer != null && !consumers.Contains(range.Consumer))
						{
							consumers.Add(range.Consumer);
						}
					}

					return consumers.Count;
				}
			}
			#endregion

			#region private functions

			/// <summary>
			/// Gibt rekursiv alle Bereiche von range zurück, die innerhalb von der Gruppe rangesToCheck nicht enthalten sind.
			/// </summary>
			/// <param name="rangesToCheck">Bereichs-Gruppe.</param>
			/// <param name="range">Einzufügender Bereich.</param>
			/// <param name="rangesNotIncluded">Ergebnisbereich.</param>
			/// <param name="updateRanges">Bereiche die nachtragslos einsortiert werden können.</param>
			private void GetNotIncluded(List<DateTimeRange> rangesToCheck, DateTimeRange range, List<DateTimeRange> rangesNotIncluded, List<DateTimeRange> updateRanges)
			{
				// Subtracts the effective spans one after another. The range is cut by the first
				// span, each remaining piece is recursed on with a fresh copy of the rest, and the
				// pieces that survive the last span are the result. The list must not be empty.
				// Example: spans 10:00–10:05 and 10:10–10:15 with range 10:03–10:12. The first
				// span leaves 10:05:01–10:12:00 plus the update 10:05:00–10:05:01, and the second
				// trims the piece to 10:05:01–10:09:59.
				var checkRange = rangesToCheck[0];

				rangesToCheck.RemoveAt(0);

				var ranges = checkRange.GetNotIncluded(range, updateRanges);

				if (rangesToCheck.Count == 0)
				{
					foreach (var rangeNotIncluded in ranges)
					{
						rangesNotIncluded.Add(rangeNotIncluded);
					}
					return;
				}

				foreach (var rangeNotIncluded in ranges)
				{
					// Each branch consumes its list by RemoveAt(0), so every piece needs its own
					// copy.
					GetNotIncluded(new List<DateTimeRange>(rangesToCheck), rangeNotIncluded, rangesNotIncluded, updateRanges);
				}
			}
			#endregion

			#region public functions

			/// <summary>
			/// Ermittelt Anforderungs- und Update-Bereiche um den Zeitbereich range in den DataPool zu integrieren.
			/// </summary>
			/// <param name="consumer">Anforderer des Bereichs.</param>
			/// <param name="range">Angeforderter Zeitbereich.</param>
			public void Add(object consumer, DateTimeRange range, out DateTimeRangeTriple ranges)
			{
				// The first triple requests the whole span and later triples request only the
				// gaps. The triple is recorded even when nothing is requested, so its consumer
				// still counts.
				List<DateTimeRange> rangesRequested = new List<DateTimeRange>();
				List<DateTimeRange> rangesToUpdate = new List<DateTimeRange>();

				if (this.ranges.Count > 0)
				{
					// The list is copied so the recursion can consume it without touching
					// effectiveRanges. The list is non-empty here because the first Add always
					// stores a span.
					GetNotIncluded(new List<DateTimeRange>(effectiveRanges), range, rangesRequested, rangesToUpdate);
				}
				else
				{
					rangesRequested.Add(range.Clone());
				}

				ranges = new DateTimeRangeTriple(consumer, range, rangesRequested.ToArray(), rangesToUpdate.ToArray());

				WriteTraceLineStatic(TraceLevel.Info, traceClassId, TraceInstanceId, "Triple hinzugefügt: " + ranges.ToString() + ".", null);

				// der Konsument kann Daten aufgrund von Updates möglicherweise überschreiben, deshalb müssen vorher die Updates eingefügt werden (siehe auch Offset von Update-Grenzen)
				this.ranges.Add(ranges);

				foreach (DateTimeRange rangeRequested in ranges.Request)
				{
					WriteTraceLineStatic(TraceLevel.Info, traceClassId, TraceInstanceId, "Effektiven Bereich hinzugefügt: " + rangeRequested.ToString() + ".", null);
					// Requested spans count as covered before their data arrives. A second job for
					// the same span therefore requests nothing and, in DataPool.Request, becomes
					// dependent on the pending job.
					effectiveRanges.Add(rangeRequested.Clone());
				}
			}

			/// <summary>
			/// For each update span, finds the effective span that ends where the update starts and
			/// a later-listed span that starts where it ends, then joins them. It then absorbs any
			/// span beginning one step after the new end. Example: [10:00–10:05], [10:10–10:15] and
			/// [10:05:01–10:09:59] with the update 10:05:00–10:05:01 join the first and third into
			/// 10:00–10:09:59. Because 10:10:00 is 10:09:59 + 1s, the second is then absorbed,
			/// giving 10:00–10:15.
			/// </summary>
			public void Update(DateTimeRangeTriple triple)
			{
				foreach (DateTimeRange update in triple.Update)
				{
					bool handled = false;

					for (int i = 0; i < effectiveRanges.Count; i++)
					{
						var effectiveRange = effectiveRanges[i];

						if (effectiveRange.To == update.From)
						{
							// prüfen ob effektive Bereiche zusammengeführt werden können
							bool found = false;

							// Only entries listed after i are searched for the partner.
							for (int j = i + 1; j < effectiveRanges.Count; j++)
							{
								var temp = effectiveRanges[j];

								if (temp.From == update.To)
								{
									WriteTraceLineStatic(TraceLevel.Info, traceClassId, TraceInstanceId, "Effektive Bereiche werden zusammengeführt (1): " + effectiveRange.ToString() + " + " + temp.ToString() + ".", null);

									found = true;

									effectiveRange.To = temp.To;

									effectiveRanges.RemoveAt(j);
									handled = true;

									// das folgende temp ist entfernbar
									for (int k = 0; k < effectiveRanges.Count; k++)
									{
										var temp2 = effectiveRanges[k];

										if (temp2.From == effectiveRange.To.Add(effectiveRange.Offset))
										{
											WriteTraceLineStatic(TraceLevel.Info, traceClassId, TraceInstanceId, "Effektive Bereiche werden zusammengeführt (2): " + effectiveRange.ToString() + " + " + temp2.ToString() + ".", null);

											effectiveRange.To = temp2.To;

											effectiveRanges.RemoveAt(k);
										}
									}

									break;
								}
							}

							if (found)
							{
								break;
							}

							// A span ending at update.From exists but has no partner. The search
							// stops at that first match either way.
							WriteTraceLineStatic(TraceLevel.Info, traceClassId, TraceInstanceId, "Bereich zu Update nicht gefunden.", null);
							break;
						}
					}

					// An update that merged nothing is only logged, and the effective spans stay
					// as they were.
					if (!handled)
					{
						WriteTraceLineStatic(TraceLevel.Info, traceClassId, TraceInstanceId, "Unbehandeltes Update.", null);
					}
				}
			}

			/// <summary>
			/// Entfernt consumer aus allen dazugehörigen Bereichen.
			/// </summary>
			public bool Remove(object consumer)
			{
				// Consumers are compared by reference. The method returns true whenever no
				// consumer remains, even if this consumer never appeared here, so DataPool.Remove
				// may restart the timer of an already idle pool.
				foreach (DateTimeRangeTriple range in ranges)
				{
					if (range.Consumer == consumer)
					{
						WriteTraceLineStatic(TraceLevel.Info, traceClassId, TraceInstanceId, "Konsument wird entfernt für Triple: " + range.ToString(), null);
						range.RemoveConsumer();
					}

				}

				return (ConsumerCount == 0);
			}
			#endregion

			#region private properties

			private string TraceInstanceId
			{
				// The hash code only tells instances apart in the logs.
				get { return GetHashCode().ToString(); }
			}
			#endregion
		} 
		#endregion

		#region private constants

		private const string traceClassId = "DataPool";
		/// <summary>
		/// Update parameters carry this prefix plus their index into Update, and main parameters
		/// carry a plain index into Request. ProcessUpdateRanges parses the number after the
		/// prefix.
		/// </summary>
		private const string updatePrefix = "update ";
		#endregion

		#region private fields

		private DataCore dataCore = null;
		private string instrument = null;
		private Period aggregation;
		private TickType tickType;
		/// <summary>
		/// The pool's shared series. Main request parameters write into it directly, and Dispose
		/// disposes and nulls it.
		/// </summary>
		private DataSeries dataSeries = new DataSeries();
		private DateTimeRanges ranges = new DateTimeRanges();
		private readonly object syncRoot = new object();

		/// <summary>
		/// Default idle timeout, which the constructor may override from the settings.
		/// </summary>
		private int timeout = 60; // Sekunden
		/// <summary>
		/// Started by Remove when the last consumer leaves, and disabled again by every Add.
		/// </summary>
		private System.Timers.Timer timer = null;

		private bool isDisposed = false;
		/// <summary>
		/// Entries are kept in request order and are released only from the front.
		/// </summary>
		private List<DataPoolJobWithDependency> pendingJobs = new List<DataPoolJobWithDependency>();
		#endregion

		#region constructor

		/// <summary>
		/// Runs inside the static Add's lock, before the new pool is listed. The timer is created
		/// stopped and stays so, because Add(job) disables it.
		/// </summary>
		private DataPool(DataCore dataCore, DataPoolJob job)
		{
			if (dataCore == null)
			{
				throw new ArgumentNullException("dataCore");
			}

			if (job == null)
			{
				throw new ArgumentNullException("job");
			}

			this.dataCore = dataCore;
			this.instrument = job.Instrument;
			this.aggregation = job.Aggregation;
			this.tickType = job.TickType;

			if (AppUtils.Settings != null)
			{
				this.timeout = AppUtils.Settings.GetInt("DATA.DATAPOOL.TIMEOUTINSECONDS", this.timeout);
			}
			// Converts seconds to milliseconds, e.g. 60 becomes 60000.
			timer = new System.Timers.Timer((this.timeout * 1000));
			timer.Elapsed += timer_Elapsed;

			// Subscribed before the first Add so that data from the first request is already
			// forwarded to that job.
			dataSeries.Changed += dataSeries_Changed;

			WriteTraceLine(TraceLevel.Info, "Instanziiert.");

			Add(job);
		}
		#endregion

		#region public properties

		public DataCore DataCore
		{
			get { return dataCore; }
		}

		public string Instrument
		{
			get { return instrument; }
		}

		public Period Aggregation
		{
			get { return aggregation; }
		}

		public TickType TickType
		{
			get { return tickType; }
		}

		public DataSeries DataSeries
		{
			get { return dataSeries; }
		}
		#endregion

		#region private functions

		private string DumpDataSeries()
		{
			// The file goes to the log directory's DataPool folder and is named after ToString and
			// the local time to the millisecond. AppUtils.Settings must be set here.
			string path = Path.Combine(Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Log), DataPool.traceClassId), TraceInstanceId + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".txt");

			CsvWriter csvWriter = new CsvWriter();
			csvWriter.Write(this.dataSeries, path);

			return path;
		}

		private static string DumpDataSeries(AdminCommand command)
		{
			try
			{
				List<string> paths = new List<string>();

				// The lock keeps the instance list steady during the dump. An exception from any
				// pool aborts the whole dump and returns the fixed text.
				lock (staticSyncRoot)
				{
					foreach (DataPool instance in instances)
					{
						paths.Add(instance.DumpDataSeries());
					}
				}

				return string.Join(Environment.NewLine, paths.ToArray());
			}
			catch (Exception ex)
			{
				WriteTraceLineStatic(TraceLevel.Error, DataPool.traceClassId, null, "Fehler in DumpDataSeries", ex);
				return "Unhandled exception. Check log.";
			}
		}
		#endregion

		#region internal functions

		internal static void RegisterAdminCommands()
		{
			// CompareExchange flips 0 to 1 only once, so only the first caller registers the
			// command, even under concurrent calls.
			if (Interlocked.CompareExchange(ref adminCommandRegistered, 1, 0) == 0)
			{
				AdminCommandDefinition dumpDataSeries = new AdminCommandDefinition("mmf.DataPool", "DumpDataSeries", "DataSeries currently used by DataPool instances.", DumpDataSeries);
				MarketServerCore.Admin.RegisterCommand(dumpDataSeries);
			}
		}
		#endregion

		#region Timeout Timer und Änderungen an DataSeries Eigenschaft

		private void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// The timer runs on a pool thread and is stopped first so it fires once per start.
			timer.Stop();

			lock (staticSyncRoot)
			{
				// Consumers are checked again under the static lock because a job may have arrived
				// since Remove. Unlisting and disposal happen under the same lock, so the static
				// Add cannot hand a job to a pool being disposed.
				if (this.ranges.ConsumerCount == 0)
				{
					WriteTraceLine(TraceLevel.Info, "Timeout mit null Konsumenten.");

					instances.Remove(this);

					Dispose();
				}
			}
		}

		private void FillJobDataSeries(DataPoolJob job, DataChangedEventArgs<DataSeriesAction> e)
		{
			// Copies only inserted points inside [TimeStampFrom, TimeStampTo], bounds included,
			// and ignores other action types.
			IDataSeries dataSeries = job.DataSeries;

			if (dataSeries != null)
			{
				// nur die über Changes eingereichten Werte verwenden, weil die Konsistenz der Datenreihe dann gesichert ist

				WriteTraceLine(TraceLevel.Info, "Changes werden in die Datenreihe des Jobs kopiert.: ");

				try
				{
					// EndUpdate in finally pairs with this call even when an Add throws. Errors
					// are logged, not rethrown.
					dataSeries.BeginUpdate();

					foreach (DataSeriesAction action in e.Actions)
					{
						// darf nur added sein
						if (action.DataActionType == DataActionType.Insert)
						{
							if (action.DataPoint.TimeStamp >= job.TimeStampFrom && action.DataPoint.TimeStamp <= job.TimeStampTo)
							{
								dataSeries.Add(action.DataPoint);
							}
						}
					}
				}
				catch (Exception ex)
				{
					WriteTraceLine(TraceLevel.Error, "Fehler beim Kopieren von Changes in die Datenreihe des Jobs.: ", ex);
				}
				finally
				{
					dataSeries.EndUpdate();
				}
			}
		}

		private void dataSeries_Changed(object sender, DataChangedEventArgs<DataSeriesAction> e)
		{
			// Every pending job and every dependent job receives the same action list and filters
			// it by its own span. The syncRoot lock keeps pendingJobs from changing during the
			// loop.
			lock (syncRoot)
			{
				foreach (DataPoolJobWithDependency jobWithDependency in pendingJobs)
				{
					FillJobDataSeries(jobWithDependency.Job, e);

					foreach (DataPoolJob dependendJob in jobWithDependency.DependendJobs)
					{
						FillJobDataSeries(dependendJob, e);
					}
				}
			}
		}
		#endregion

		#region privates functions

		#region RequestSucceeded und RequestFailed

		/// <summary>
		/// Entfernt den ältesten Job und alle abhängigen Jobs aus der Jobliste, solange deren Anforderungen abgeschlossen sind, unter Berücksichtigung der durchgeführten Aktualisierungen.
		/// </summary>
		/// <param name="request">XmlInterfaceRequest mit allen dazugehörigen RequestParameters.</param>
		/// <param name="ex">null bei erfolgreich abgeschlossener Anforderung, ansonsten gefundene Exception.</param>
		private void RemovePendingJob(XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>> request, Exception ex)
		{
			// Example: with A and B pending, B's completion only marks B, because A at the front
			// has no request yet. When A completes, A and then B are released in order.
			lock (syncRoot) // falls die Requests hintereinander ankommen bevor das Timer-Ereignis eintritt
			{
				if (pendingJobs.Count > 0)
				{
					// This marks the answered entry itself, which need not be the front one.
					request.UserData.Key.ReceivedRequest = request;

					var job = pendingJobs[0];

					while (job.ReceivedRequest != null)
					{
						WriteTraceLine(TraceLevel.Info, "Austehender Job '" + job.Job.Id + "' wird entfernt.");

						if (ex == null)
						{
							// Update data is merged into the pool series before the callback, so
							// the consumer sees the patched series.
							ProcessUpdateRanges(job.ReceivedRequest);
						}

						WriteTraceLine(TraceLevel.Info, "DataReceivedCallback wird für job '" + job.Job.Id + "' aufgerufen.");
						job.Job.DataReceivedCallback.Invoke(job.Job, this.dataSeries, ex);

						foreach (DataPoolJob dependendJob in job.DependendJobs)
						{
							WriteTraceLine(TraceLevel.Info, "DataReceivedCallback wird für abhängigen Job '" + dependendJob.Id + "' aufgerufen.");
							dependendJob.DataReceivedCallback.Invoke(dependendJob, this.dataSeries, ex);
						}

						// The released entry is always at index 0 here.
						pendingJobs.Remove(job);

						if (pendingJobs.Count == 0)
						{
							break;
						}

						job = pendingJobs[0];
					}
				}
			}
		}
		#endregion

		private void FillDataSeriesInitially(DataPoolJob job)
		{
			// Copies the points from the first at or after From to the last at or before To. If
			// either lookup finds nothing, the loop does not run.
			if (job.DataSeries != null)
			{
				WriteTraceLine(TraceLevel.Error, "Datenreihe wird initial befüllt.");
				int indexFrom = this.dataSeries.Find(job.TimeStampFrom, TimeStampMatchType.ExactOrLater);
				int indexTo = this.dataSeries.Find(job.TimeStampTo, TimeStampMatchType.ExactOrEarlier);

				try
				{
					job.DataSeries.BeginUpdate();

					if (indexFrom > -1)
					{
						for (int i = indexFrom; i <= indexTo; i++)
						{
							IDataPoint dataPoint = this.dataSeries[i];

							// A point is copied when no validator exists or the validator accepts it.
							if (job.Validator == null || job.Validator.Validate(dataPoint))
							{
								job.DataSeries.Add(dataPoint);
							}
						}
					}
				}
				catch (Exception ex)
				{
					WriteTraceLine(TraceLevel.Error, "Fehler beim initialen Befüllen der Datenreihe.", ex);
				}
				finally
				{
					job.DataSeries.EndUpdate();
				}
			}
		}

		private static void GetIndizes(IDataSeries dataSeries, DateTime from, DateTime to, out int indexFrom, out int indexTo)
		{
			// Both bounds use ExactOrLater and callers treat the result as the half-open
			// [indexFrom, indexTo). Example: for 10:05:00–10:05:01 over points at 10:05:00 and
			// 10:05:01, only the first is covered. If nothing lies at or after from, indexFrom is
			// -1 and callers see an empty range.
			indexFrom = dataSeries.Find(from, TimeStampMatchType.ExactOrLater);
			indexTo = dataSeries.Find(to, TimeStampMatchType.ExactOrLater);

			// Spezialfall: Es wurde From gefunden, aber nicht To
			if (indexFrom > -1 && indexTo < 0)
			{
				// alle als eingefügt markieren
				indexTo = dataSeries.Count;
			}
		}

		private static bool CompareDataPoints(IDataPoint source, IDataPoint target)
		{
			// Points are equal only if their value count, time stamp, volume and every value
			// match.
			if (source.Count == target.Count)
			{
				if (source.TimeStamp != target.TimeStamp || source.Volume != target.Volume)
				{
					return false;
				}

				for (int i = 0; i < source.Count; i++)
				{
					if (source[i] != target[i])
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		private static bool CompareUpdateRange(DateTime from, DateTime to, IDataSeries sourceDataSeries, out int sourceIndexFrom, out int sourceIndexTo, IDataSeries targetDataSeries, out int targetIndexFrom, out int targetIndexTo)
		{
			GetIndizes(sourceDataSeries, from, to, out sourceIndexFrom, out sourceIndexTo);
			GetIndizes(targetDataSeries, from, to, out targetIndexFrom, out targetIndexTo);

			// Each size is 0 for an empty or unfound range. Two empty ranges count as equal, so
			// nothing is replaced.
			int sourceSize = 0;
			if (sourceIndexFrom > -1 && sourceIndexTo > sourceIndexFrom)
			{
				sourceSize = sourceIndexTo - sourceIndexFrom;
			}

			int targetSize = 0;
			if (targetIndexFrom > -1 && targetIndexTo > targetIndexFrom)
			{
				targetSize = targetIndexTo - targetIndexFrom;
			}

			if (sourceSize == targetSize)
			{
				for (int i = 0; i < sourceSize; i++)
				{
					if (!CompareDataPoints(sourceDataSeries[sourceIndexFrom + i], targetDataSeries[targetIndexFrom + i]))
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// A null delegate accepts every point.
		/// </summary>
		internal delegate bool ValidateDataPointDelegate(IDataPoint dataPoint);

		/// <summary>
		/// Replaces the target's covered points with the accepted source points of the same span,
		/// unless both spans already match point for point.
		/// </summary>
		internal static void InsertUpdate(DateTime from, DateTime to, IDataSeries sourceDataSeries, IDataSeries targetDataSeries, ValidateDataPointDelegate validateDelegate)
		{
			int sourceIndexFrom, sourceIndexTo;
			int targetIndexFrom, targetIndexTo;

			// nur wenn die Zieldatenreihe nicht bereits aktuell ist, ansonsten ist das Einfügen in die Warteschlane unnötig
			if (!CompareUpdateRange(from, to, sourceDataSeries, out sourceIndexFrom, out sourceIndexTo, targetDataSeries, out targetIndexFrom, out targetIndexTo))
			{
				WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Update wird durchgeführt.", null);

				if (targetIndexFrom > -1 && targetIndexFrom < targetIndexTo)
				{
					WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Updatebereich wird geleert von [" + targetIndexFrom + ", " + targetIndexTo + "[.", null);

					// Removing at the same index repeatedly works because later items shift down.
					// The loop runs targetIndexTo - targetIndexFrom times.
					for (int i = targetIndexFrom; i < targetIndexTo; i++)
					{
						targetDataSeries.RemoveAt(targetIndexFrom);
					}
				}
				else
				{
					WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Updatebereich wird nicht geleert [" + targetIndexFrom + ", " + targetIndexTo + "[.", null);
				}

				int insertedCount = 0;
				if (sourceIndexFrom > -1 && sourceIndexFrom < sourceIndexTo)
				{
					WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Updatebereich wird befüllt mit Quelldatenreihe [" + sourceIndexFrom + ", " + sourceIndexTo + "[.", null);

					for (int i = sourceIndexFrom; i < sourceIndexTo; i++)
					{
						IDataPoint dataPoint = sourceDataSeries[i];

						if (validateDelegate == null || validateDelegate(dataPoint))
						{
							targetDataSeries.Add(dataPoint);
							insertedCount++;
						}
					}

					WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Updatebereich wurde befüllt mit " + insertedCount + " Datenpunkten.", null);
				}
				else
				{
					WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Updatebereich wird nicht befüllt mit Quelldatenreihe [" + sourceIndexFrom + ", " + sourceIndexTo + "[.", null);
				}
			}
			else
			{
				WriteTraceLineStatic(TraceLevel.Info, traceClassId, null, "Update wird nicht durchgeführt, da Zieldatenreihe bereits aktuell.", null);
			}
		}

		private void ProcessUpdateRanges(XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>> request)
		{
			// Main parameters are skipped because their data already went into the pool series.
			// Only ids such as "update 2" are handled, mapping to Update[2].
			this.dataSeries.BeginUpdate();

			try
			{
				foreach (IntradayParameters parameters in request)
				{
					if (parameters.Id.StartsWith(updatePrefix))
					{
						int index;

						if (!int.TryParse(parameters.Id.Substring(updatePrefix.Length), out index))
						{
							WriteTraceLine(TraceLevel.Error, "Unbekannter IntradayParameters.Id '" + parameters.Id + "'.");
						}
						else
						{
							var range = request.UserData.Value.Update[index];

							WriteTraceLine(TraceLevel.Info, "Update '" + parameters.Id + "' wird eingefügt.");
							InsertUpdate(range.From, range.To, parameters.DataSeries, this.dataSeries, null);

							// The effective spans are merged only when the request holds more than
							// one parameter, i.e. the update travelled with at least one other
							// parameter.
							if (request.Count > 1)
							{
								lock (syncRoot)
								{
									this.ranges.Update(request.UserData.Value);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				WriteTraceLine(TraceLevel.Error, "Fehler in ProcessUpdateRanges.", ex);
			}
			finally
			{
				this.dataSeries.EndUpdate();
			}
		}

		private void RequestSucceeded(XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>> request)
		{
			string id = string.Empty;

			// An empty id is logged when the request carries no entry.
			if (request.UserData.Key != null)
			{
				id = request.UserData.Key.Job.Id;
			}

			WriteTraceLine(TraceLevel.Info, "Request succeeded für Job '" + id + "'.");

			foreach (IntradayParameters parameters in request)
			{
				WriteTraceLine(TraceLevel.Info, "Parameters '" + parameters.Id + "': " + parameters.ReceivedCount + " empfangen, " + parameters.InsertedCount + " einsortiert.");
			}

			// After Dispose, completions release nothing and call no callbacks.
			if (!isDisposed)
			{
				RemovePendingJob(request, null);
			}
		}

		private void RequestFailed(XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>> request, Exception ex)
		{
			string id = string.Empty;

			if (request.UserData.Key != null)
			{
				id = request.UserData.Key.Job.Id;
			}

			WriteTraceLine(TraceLevel.Info, "Request failed für Job '" + id + "'.");

			if (!isDisposed)
			{
				// The failing job's callback runs in RemovePendingJob once it
				// becomes the oldest released job.
				RemovePendingJob(request, ex);
			}
		}

		private void Request(DataPoolJob job, DateTimeRangeTriple ranges)
		{
			// BeginRequest and the pendingJobs.Add below share this lock. A completion on another
			// thread therefore cannot reach RemovePendingJob before the entry is listed.
			lock (syncRoot)
			{
				if (ranges.Request.Length + ranges.Update.Length > 0)
				{
					var jobWithDependency = new DataPoolJobWithDependency(job);

					// UserData pairs the pending entry with its triple so the completion callbacks
					// can find both.
					var request = new XmlInterfaceRequest<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>>(new XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>>.XmlInterfaceSucceededCallbackDelegate(RequestSucceeded), new XmlInterfaceRequestBase<KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>>.XmlInterfaceFailedCallbackDelegate(RequestFailed), new KeyValuePair<DataPoolJobWithDependency, DateTimeRangeTriple>(jobWithDependency, ranges));

					for (int i = 0; i < ranges.Request.Length; i++)
					{
						var rangeRequested = ranges.Request[i];
						// Main parameters use ids "0", "1" and so on, and write straight into the
						// pool series, which triggers dataSeries_Changed.
						request.Add(new IntradayParameters(i.ToString(), instrument, SecType.Unknown, rangeRequested.From, rangeRequested.To, aggregation, TimeSeriesValues.Unknown, true, false, 0, this.dataSeries, tickType, true));
					}

					for (int i = 0; i < ranges.Update.Length; i++)
					{
						var rangeRequested = ranges.Update[i];
						// Each update fills a fresh series, so the pool series is untouched until
						// ProcessUpdateRanges compares and replaces the span.
						request.Add(new IntradayParameters(updatePrefix + i.ToString(), instrument, SecType.Unknown, rangeRequested.From, rangeRequested.To, aggregation, TimeSeriesValues.Unknown, true, false, 0, new DataSeries(), tickType, true));
					}

					WriteTraceLine(TraceLevel.Info, "Request wird abgesetzt mit " + ranges.Request.Length + " Main und " + ranges.Update.Length + " Updates.");
					dataCore.WebRequestServer.BeginRequest(request);
					pendingJobs.Add(jobWithDependency);
				}
				else
				{
					if (pendingJobs.Count == 0)
					{
						// es gab genug Daten im Lokalspeicher, und es gibt keine wartenden Jobs
						WriteTraceLine(TraceLevel.Info, "DataReceived wird für Job '" + job.Id + "' direkt aufgerufen, da keine austehenden Jobs vorhanden.");
						// The pool already held all the data and nothing is queued, so the
						// callback runs synchronously.
						job.DataReceivedCallback.Invoke(job, this.dataSeries, null);
					}
					else
					{
						// diesem Job wird der Status des letzten auszustehenden Job zugeschrieben.
						WriteTraceLine(TraceLevel.Info, "Job '" + job.Id + "' wird dem letzten ausstenden Job zugeordnet.");
						// The job joins the newest pending entry, so its callback fires no earlier
						// than the callback of any older request.
						pendingJobs[pendingJobs.Count - 1].DependendJobs.Add(job);
					}
				}
			}
		}
		#endregion

		#region public functions

		/// <summary>
		/// Fügt der Datenreihe den entsprechenden Zeitbereich mit Abhören hinzu.
		/// </summary>
		/// <param name="job"></param>
		private void Add(DataPoolJob job)
		{
			if (isDisposed)
			{
				throw new InvalidOperationException("Pool already disposed.");
			}

			// Disabling the timer stops any idle timeout that Remove may have started.
			timer.Enabled = false;

			if (!Match(job))
			{
				throw new InvalidOperationException("Job does not match dataPool.");
			}

			WriteTraceLine(TraceLevel.Info, "Job '" + job.Id + "' hinzugefügt.");

			// die eingefügten bleiben auch bei Dispose, weil sie möglich verwendet werden können auch ohne neu einfügen zu müssen
			FillDataSeriesInitially(job);

			DateTimeRangeTriple ranges = null;
			lock (syncRoot)
			{
				// The job's span is recorded with a one-second step.
				this.ranges.Add(job.Consumer, new DateTimeRange(job.TimeStampFrom, job.TimeStampTo, new TimeSpan(0, 0, 1)), out ranges);
			}

			// Request is called outside this lock but takes syncRoot itself.
			Request(job, ranges);
		}

		private bool Match(DataPoolJob job)
		{
			// A job belongs to a pool only if its instrument, aggregation and tick type all match.
			return (instrument == job.Instrument && aggregation.Equals(job.Aggregation) && tickType == job.TickType);
		}

		private static DataPool Find(DataPoolJob job)
		{
			// Returns the first match. The lock is re-entered when this is called from the static
			// Add.
			lock (staticSyncRoot)
			{
				foreach (DataPool instance in instances)
				{
					if (instance.Match(job))
					{
						return instance;
					}
				}
			}

			return null;
		}
		#endregion

		#region public functions

		public static void Add(DataCore dataCore, DataPoolJob job)
		{
			// timer_Elapsed unlists and disposes under this same lock, so a pool found here is
			// still live.
			lock (staticSyncRoot)
			{
				// instanz gibts schon
				DataPool dataPool = Find(job);

				if (dataPool != null)
				{
					dataPool.Add(job);
				}
				else
				{
					// Construction runs under the lock, so two callers cannot both miss in Find for
					// the same key.
					dataPool = new DataPool(dataCore, job);

					instances.Add(dataPool);
				}
			}
		}

		public static void Remove(object consumer)
		{
			// Idle timers are started after the static lock is released.
			List<DataPool> timedout = new List<DataPool>();

			lock (staticSyncRoot)
			{
				foreach (DataPool instance in instances)
				{
					if (instance.ranges.Remove(consumer))
					{
						timedout.Add(instance);
					}
				}
			}

			foreach (DataPool instance in timedout)
			{
				WriteTraceLineStatic(TraceLevel.Info, traceClassId, instance.TraceInstanceId, "Timeout-Timer wird gestartet.", null);
				instance.timer.Start();
			}
		}

		/// <summary>
		/// Gibt eine aus allen Eigenschaften zusammengestzte Zeichenkette zurück.
		/// </summary>
		public override string ToString()
		{
			// ToString also serves as the instance trace id and as part of the dump file names.
			string disposed = string.Empty;

			if (isDisposed)
			{
				disposed = ", disposed";
			}

			return instrument + ", " + aggregation.Value + " " + aggregation.Type + ", " + tickType + disposed;
		} 
		#endregion

		#region TraceLevel

		/// <summary>
		/// Shared by all pools. The default Verbose lets every level through.
		/// </summary>
		private static TraceLevel traceLevel = TraceLevel.Verbose;
		public static TraceLevel TraceLevel
		{
			get { return traceLevel; }
			set { traceLevel = value; }
		}

		private string TraceInstanceId
		{
			get { return this.ToString(); }
		}

		private static void WriteTraceLineStatic(TraceLevel traceLevel, string classId, string instanceId, string message, Exception ex)
		{
			// Lower enum values are more severe, e.g. Error is below Info. A message is written
			// when its level is at or below the configured one.
			if (traceLevel <= TraceLevel)
			{
				// The logger method depends only on whether an exception is given, not on
				// traceLevel.
				if (ex != null)
				{
					message += string.Format(" Exception: {0}", ex);
					AppUtils.Logger.Error(message);
				}
				else
				{
					AppUtils.Logger.Info(message);
				}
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
		#endregion

		#region Control Stuff

		public void Dispose()
		{
			// After this, isDisposed makes Add throw and makes completions skip job release.
			WriteTraceLine(TraceLevel.Info, "Disposing.");

			if (dataCore != null)
			{
				dataCore = null;
			}

			if (dataSeries != null)
			{
				dataSeries.Dispose();
				dataSeries = null;
			}

			isDisposed = true;

			WriteTraceLine(TraceLevel.Info, "Disposed.");
		}
		#endregion

		#region Static Stuff

		/// <summary>
		/// Every live pool is listed here. Entries are added by the static Add and removed only by
		/// timer_Elapsed.
		/// </summary>
		private static List<DataPool> instances = new List<DataPool>();
		private static object staticSyncRoot = new object();
		/// <summary>
		/// Set to 1 once RegisterAdminCommands has run.
		/// </summary>
		private static int adminCommandRegistered = 0;
		#endregion
	}
}
