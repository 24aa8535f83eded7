/*
 * Simulates market data for instruments whose names end in the test-data suffix. OnInstrumentAdded
 * parses each name with a regular expression into clock and generator settings, builds a
 * DataGenerator (optionally with a chain of TrendGenerators), adds it to the shared static
 * generator list, sends a one-off recap and starts the ticking thread. That thread serves the
 * generator whose clock is due soonest, pushes its value into the field server's cache, then takes
 * the elapsed time off every other clock. OnInstrumentRemoved drops the generator, and emptying
 * the list stops the thread. The static clockManager, generatorList, secTypeFields and dataCache
 * are shared by all instances, and clockManager must exist before generatorList is built because
 * the list binds its stop callback to it.
 */
using MarketManager.Core;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.ProcessExplorer;
using MarketManager.Data.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Text.RegularExpressions;
using Raldator.Common.Data;
using FieldId = System.String;
using Instrument = System.String;

namespace MarketManager.Data.Fields
{
	internal class TestDataFieldProvider : FieldProviderByInstrument
	{
		public const string ProviderId = "TestData";

		/// <summary>
		/// IsTestDataInstrument tests only this ending; the full name is checked later against
		/// ParseInstrument's pattern.
		/// </summary>
		private const string instrumentSuffix = ".TESTDATA.MMF";

		/// <summary>
		/// Shared by every instance; created once by CreateClockManager and read by the
		/// DateGeneratorList constructor to bind its stop callback.
		/// </summary>
		internal static ClockManager clockManager;
		/// <summary>
		/// Field ids that GetChanges emits per security type; the constructor adds IND and
		/// ParseInstrument adds other types on demand, so GetChanges finds an entry for each parsed
		/// instrument's type.
		/// </summary>
		internal static Dictionary<SecType, string[]> secTypeFields = new Dictionary<SecType, string[]>();
		/// <summary>
		/// Instruments currently served by this instance; HasCurrentData and InstrumentAlreadyAdded
		/// answer from this list.
		/// </summary>
		private List<Instrument> requestedInstruments = new List<Instrument>();
		/// <summary>
		/// Values pushed per instrument, kept after removal; Push and TrySimulateRecap append only
		/// when the instrument already has a list here.
		/// </summary>
		internal static Dictionary<Instrument, List<DataGenerator.Data>> dataCache = new Dictionary<Instrument, List<DataGenerator.Data>>();


		public TestDataFieldProvider( FieldServer fieldServer ) : base( fieldServer )
		{
			CreateClockManager();

			// The default field set for IND; other security types get the same set from
			// ParseInstrument when first seen.
			secTypeFields.Add( SecType.IND, new FieldId[]
			{
				"25",
				"26",
				"80",
				"81"
			} );
			
		}

		/// <summary>
		/// A repeat request only restarts a stopped ticking thread. A new valid name gets a
		/// generator, a recap and a running clock, and an invalid name gets error labels instead.
		/// </summary>
		protected override void OnInstrumentAdded( FieldProviderByInstrument.InstrumentRequest request )
		{
			lock ( cb )
			{
				if ( InstrumentAlreadyAdded( request.Instrument ) )
				{
					if ( !clockManager.running )
					{
						clockManager.Begin();
					}
					return;
				}

				try
				{
					var parameters = InstrumentConverter.CreateParams( request.Instrument );
					if ( parameters.valid )
					{
						DataGenerator dataGenerator = new DataGenerator( parameters.dataParams );
						// The interval comes from the parsed ticks per unit; e.g. the defaults of
						// 60 ticks per minute give a one-second interval.
						dataGenerator.clock = ClockManager.CreateClock( parameters.clockParams );

						// The ticking thread reads this list under the same lock, so additions
						// must take it too.
						lock ( ClockManager.generatorList )
						{
							ClockManager.generatorList.Add( dataGenerator );
						}

						fieldServer.AddRequestedOnceInstrument( request.Instrument );
						fieldServer.SecurityTypeCache[request.Instrument] = parameters.dataParams.secType;
						requestedInstruments.Add( request.Instrument );

						// The first generated value goes out as a recap together with the label
						// fields; a later add of the same instrument sends none, because recaps
						// keeps the instrument after removal.
						clockManager.TrySimulateRecap( request.Instrument, NextValue( dataGenerator ), parameters.dataParams.secType );

						// The list is created after the recap, so on a first request the recap
						// value is not stored; each later pushed value is.
						if ( !dataCache.ContainsKey( request.Instrument ) )
						{
							dataCache.Add( request.Instrument, new List<DataGenerator.Data>() );
						}

						// Begin runs after the generator is listed because the thread ends as soon
						// as it finds the list empty.
						if ( !clockManager.running )
						{
							clockManager.Begin();
						}
					}
					else
					{
						// Writes invalid-instrument texts into the label fields so the consumer
						// still receives a recap.
						clockManager.HandleInvalidInstrument( request.Instrument );
						AppUtils.Logger.Info( "TestDataFieldProvider: Request für ungültiges Instrument '" + request.Instrument + "' verworfen." );
					}
                }
                catch ( Exception exc )
				{
					AppUtils.Logger.Info( "MarketManager.Data.Fields.TestDataFieldProvider: Ausnahme in OnInstrumentAdded(): " + exc.Message );
				}
			}
		}

		/// <summary>
		/// Acts only on requests with Update set. Removing the last generator from the shared list
		/// stops the ticking thread through the list's stop callback; recaps and dataCache keep
		/// their entries.
		/// </summary>
		protected override void OnInstrumentRemoved( FieldProviderByInstrument.InstrumentRequest request )
		{
			lock ( cb )
			{
				if ( request.Update )
				{
					try
					{
						if ( requestedInstruments.Contains( request.Instrument ) )
						{
							requestedInstruments.Remove( request.Instrument );
						}
						lock ( ClockManager.generatorList )
						{
							ClockManager.generatorList.TryRemove( request.Instrument );
						}
					}
					catch ( Exception exc )
					{
						AppUtils.Logger.Info( "MarketManager.Data.Fields.TestDataFieldProvider: Ausnahme in OnInstrumentRemoved(): " + exc.Message );
					}
				}
			}
		}
		public override string Id
		{
			get { return ProviderId; }
		}

		/// <summary>
		/// True only between a valid add and an update removal for this instance.
		/// </summary>
		protected override bool HasCurrentData( Instrument instrument )
		{
			return requestedInstruments.Contains( instrument );
		}

		/// <summary>
		/// These Release and Request overrides only forward to the base class.
		/// </summary>
		protected internal override void Release( object consumer, string instrument, string fieldId )
		{
			base.Release( consumer, instrument, fieldId );
		}

		protected internal override void Release( object consumer )
		{
			base.Release( consumer );
		}

		protected internal override void Release( object consumer, string instrument )
		{
			base.Release( consumer, instrument );
		}

		protected internal override void Request( object consumer, string instrument, string fieldId, bool update )
		{
			base.Request( consumer, instrument, fieldId, update );
		}


		/// <summary>
		/// Checks only the suffix; a name passing here can still fail ParseInstrument and be
		/// labelled invalid.
		/// </summary>
		internal static bool IsTestDataInstrument( string instrument )
		{
			return instrument.EndsWith( instrumentSuffix );
		}

		/// <summary>
		/// Returns a copy of the stored values; the dictionary indexer throws KeyNotFoundException
		/// for an instrument that never got a list.
		/// </summary>
		internal static DataGenerator.Data[] GetHistory( Instrument instrument )
		{
			return dataCache[instrument].ToArray();
		}

        internal static bool GetCandle(Instrument instrument, IDataValueMapping dataValueMapping, out Double[] values, out UInt64 volume)
        {
			values = new Double[0];
			volume = 0;
			return false;
        }


        /// <summary>
        /// Linear scan with string equality, giving the same answer as
        /// requestedInstruments.Contains.
        /// </summary>
        private bool InstrumentAlreadyAdded( Instrument instrument )
		{
			foreach ( Instrument instr in requestedInstruments )
			{
				if ( instr == instrument )
					return true;
			}

			return false;
		}

		private void HandleHistoricalData( InstrumentConverter.Params parameters, DataGenerator dataGenerator )
		{
			dataGenerator.SetHistoricalRandom();

			if ( dataGenerator.HasTrendGenerator )
			{
				dataGenerator.trendGenerator.SetHistorical();
			}

			if ( parameters.clockParams.timeUnit == Calculation.TimeUnit.Minutes )
			{
				clockManager.PushHistoricalData( dataGenerator, DateTime.Now.Subtract( new TimeSpan( 5, 0, 0 ) ) );
			}
			else if ( parameters.clockParams.timeUnit == Calculation.TimeUnit.Seconds )
			{
				clockManager.PushHistoricalData( dataGenerator, DateTime.Now.Subtract( new TimeSpan( 0, 5, 0 ) ) );
			}

			dataGenerator.RefreshGenerator();
		}

		/// <summary>
		/// Builds the shared manager only once. The order matters: the DateGeneratorList
		/// constructor binds clockManager.Stop, which needs clockManager already assigned.
		/// </summary>
		private void CreateClockManager()
		{
			if ( clockManager != null )
				return;

			clockManager = new ClockManager( this );
			ClockManager.generatorList = new ClockManager.DateGeneratorList();
		}

		/// <summary>
		/// Test data has no dependency on the market API for any instrument or field.
		/// </summary>
		protected internal override bool IsMsApiDependent( Instrument instrument, FieldId fieldId )
		{
			return false;
		}

		/// <summary>
		/// Each overload draws the generator's next value. The decimalPlaces forms truncate it
		/// through Data's string-based constructor, and the timeStamp forms replace the default
		/// timestamp of now.
		/// </summary>
		internal static DataGenerator.Data NextValue( DataGenerator generator )
		{
			return new DataGenerator.Data( generator.GetValue() );
		}

		internal static DataGenerator.Data NextValue( DataGenerator generator, int decimalPlaces )
		{
			return new DataGenerator.Data( generator.GetValue(), decimalPlaces );
		}

		internal static DataGenerator.Data NextValue( DataGenerator generator, DateTime timeStamp )
		{
			return new DataGenerator.Data( generator.GetValue() ) { timeStamp = timeStamp };
		}

		internal static DataGenerator.Data NextValue( DataGenerator generator, DateTime timeStamp, int decimalPlaces)
		{
			return new DataGenerator.Data( generator.GetValue(), decimalPlaces ) { timeStamp = timeStamp };
		}

		/// <summary>
		/// Shared constants and helpers for generators and clocks; rnd is one unseeded Random used
		/// by all callers.
		/// </summary>
		internal static class Calculation
		{
			public static Random rnd = new Random();

			/// <summary>
			/// 5 digits for CUR and 3 for every other type; used both to truncate pushed values and
			/// as the precision on numeric field changes.
			/// </summary>
			public static int GetDigitsForSecType( SecType secType )
			{
				if ( secType == SecType.CUR )
				{
					return 5;
				}
				return 3;
			}

			/// <summary>
			/// Returns the larger value and puts the other in lower; on a tie second is returned
			/// and first goes to lower.
			/// </summary>
			public static double GetHigherNumber( double first, double second, out double lower )
			{
				if ( first > second )
				{
					lower = second;
					return first;
				}
				lower = first;
				return second;
			}

			/// <summary>
			/// Count of next-smaller units in one unit, e.g. Hours gives 60 and Years 12; Seconds
			/// gives 100 and an undefined value 0.
			/// </summary>
			public static int GetLowerTimeValue( TimeUnit time )
			{
				switch ( time )
				{
					case TimeUnit.Years:
						return 12;
					case TimeUnit.Months:
						return 30;
					case TimeUnit.Days:
						return 24;
					case TimeUnit.Hours:
						return 60;
					case TimeUnit.Minutes:
						return 60;
					case TimeUnit.Seconds:
						return 100;
					default:
						return 0;
				}
			}

			/// <summary>
			/// Seconds and undefined values give default(TimeUnit), which is 0 and matches no
			/// declared member.
			/// </summary>
			public static TimeUnit GetLowerTimeUnit( TimeUnit time )
			{
				switch ( time )
				{
					case TimeUnit.Years:
						return TimeUnit.Months;
					case TimeUnit.Months:
						return TimeUnit.Days;
					case TimeUnit.Days:
						return TimeUnit.Hours;
					case TimeUnit.Hours:
						return TimeUnit.Minutes;
					case TimeUnit.Minutes:
						return TimeUnit.Seconds;
					default:
						return default( TimeUnit );
				}
			}

			/// <summary>
			/// E.g. a 31-day month with currentDay 10 gives 21; the day count comes from the
			/// current culture's calendar.
			/// </summary>
			public static int GetRemainingDaysInMonth( DateTime monthDate, int currentDay )
			{
				return GetDaysInMonth( monthDate ) - currentDay;
			}

			public static int GetDaysInMonth( DateTime monthDate )
			{
				return CultureInfo.CurrentCulture.Calendar.GetDaysInMonth( monthDate.Year, monthDate.Month );
			}

			public enum ClockTiming
			{
				VeryFast = 15,
				Fast = 30,
				EachSecond = 60,
				Slow = 120,
				VerySlow = 300
			}

			/// <summary>
			/// The numeric values are scale factors in CreateNextRandomValue rather than counts, so
			/// Minutes (200) allows twice the step of Seconds (100).
			/// </summary>
			public enum TimeUnit
			{
				Seconds = 100,
				Minutes = 200,
				Hours = 500,
				Days = 1000,
				Months = 3000,
				Years = 5000
			}

			public enum Trend
			{
				Rising = 0,
				Falling = 1,
				None = 2
			}

			public enum UnitTime
			{
				Seconds = 60,
				Minutes = 60,
				Hours = 24,
				Days = 30,
				Months = 12,
				Years = 10
			}

			public struct ValueRange
			{
				public double from;
				public double to;
			}

			/// <summary>
			/// The value multiplies each random step and sets the GetTrend divisor (10 - factor) *
			/// 5; e.g. High gives four times the base step and a divisor of 30.
			/// </summary>
			public enum Variation
			{
				Extreme = 8,
				High = 4,
				Middle = 2,
				Low = 1
			}
		}

		/// <summary>
		/// Owns the background thread that delivers generated values, the per-instrument recap
		/// record, and the field-cache writes for recaps, updates and invalid instruments.
		/// </summary>
		internal class ClockManager
		{
			/// <summary>
			/// Timestamp and value of each instrument's first recap. Entries are only added, which
			/// makes TrySimulateRecap a one-time action per instrument and gives PushHistoricalData
			/// its starting point.
			/// </summary>
			private Dictionary<Instrument, KeyValuePair<DateTime, double>> recaps;
			/// <summary>
			/// Static, so a later ClockManager sees the earlier one's thread.
			/// </summary>
			private static Thread thread;
			public bool running;
			public static DateGeneratorList generatorList;
			private TestDataFieldProvider fieldProvider;
			/// <summary>
			/// Held for a whole select-sleep-push cycle of the ticking loop.
			/// </summary>
			private object syncObject;

			public ClockManager( TestDataFieldProvider fieldProvider )
			{
				syncObject = new object();
				recaps = new Dictionary<Instrument, KeyValuePair<DateTime, double>>();
				this.fieldProvider = fieldProvider;

				// An existing thread from an earlier manager is stopped and left in place; Begin
				// later replaces it with a fresh one.
				if ( thread != null )
				{
					Stop();
					return;
				}

				thread = new Thread( new ThreadStart( BeginTicking ) );
			}

			/// <summary>
			/// Interval in 100 ns ticks: Seconds gives 1e7 / ticksPerUnit (10 per second is 100
			/// ms), Minutes 60 s / ticksPerUnit (60 per minute is 1 s), Hours that times 60 (60 per
			/// hour is 60 s) and Days that times 1440. Months and Years keep a zero interval.
			/// </summary>
			public static Clock CreateClock( InstrumentConverter.ClockParams parameters )
			{
				TimeSpan interval = default( TimeSpan );

				switch ( parameters.timeUnit )
				{
					case Calculation.TimeUnit.Seconds:
						interval = new TimeSpan( (long)( 10000000 / (int)parameters.ticksPerUnit ) );
						break;
					case Calculation.TimeUnit.Minutes:
						interval = new TimeSpan( (long)( 60d / parameters.ticksPerUnit * 1e+07 ) );
						break;
					case Calculation.TimeUnit.Hours:
						interval = new TimeSpan( (long)( 60d / parameters.ticksPerUnit * 1e+07 ) * 60L );
						break;
					case Calculation.TimeUnit.Days:
						interval = new TimeSpan( (long)( 60d / parameters.ticksPerUnit * 1e+07 * 60d ) * 24L );
						break;
				}

				Clock clock = null;
				// A RandomClock draws each wait between zero and twice the interval.
				if ( parameters.randomTicks )
				{
					clock = new RandomClock( interval );
				}
				else
				{
					clock = new Clock( interval );
				}
				clock.unit = parameters.timeUnit;
				return clock;
			}

			/// <summary>
			/// A new Thread is made for each start because a thread that has finished cannot be
			/// started again.
			/// </summary>
			public void Begin()
			{
				if ( !running && thread.ThreadState != ThreadState.Running )
				{
					try
					{
						if ( thread.ThreadState != ThreadState.Running )
						{
							thread = new Thread( new ThreadStart( BeginTicking ) );
							thread.Start();
						}
					}
					catch ( Exception exc )
					{
						AppUtils.Logger.Info( "MarketManager.Data.Fields.TestDataFieldProvider.ClockManager: " + exc.Message );
					}
				}
			}

			/// <summary>
			/// Scheduler loop: it picks the generator with the smallest timeToNextPush, sleeps off
			/// what remains, pushes one value, then charges the cycle's time to all other clocks
			/// and resets the pushed one. E.g. with clocks at 1 s and 3 s, the first is served
			/// after a 1 s sleep, the second drops to about 2 s and the first restarts at its
			/// interval. It clears running and exits when the list is empty.
			/// </summary>
			private void BeginTicking()
			{
				long elapsedTicks = 0L;
				running = true;

				try
				{
					while ( running )
					{
						DataGenerator generator;
						long startTicks = DateTime.Now.Ticks;

						lock ( syncObject )
						{
							lock ( generatorList )
							{
								generator = generatorList.GetNextDatagenerator();
							}
							if ( generator == null )
							{
								running = false;
								return;
							}

							// Time spent taking the locks is taken off the wait, so the interval
							// counts from the start of the loop pass.
							long waitedTicks = DateTime.Now.Ticks - startTicks;
							generator.clock.timeToNextPush = generator.clock.timeToNextPush.Subtract( new TimeSpan( waitedTicks ) );

							// Thread.Sleep rejects negative spans other than -1 ms, so an overdue
							// clock pushes at once and only its lateness is logged.
							if ( generator.clock.timeToNextPush.TotalMilliseconds > 0d )
							{
								Thread.Sleep( generator.clock.timeToNextPush );
							}
							else
							{
								AppUtils.Logger.Info( generator.clock.timeToNextPush.Seconds + " : " + generator.clock.timeToNextPush.Milliseconds );
							}

							// Values are truncated to the security type's digit count before being
							// pushed.
							Push( generator.instrument, NextValue( generator, Calculation.GetDigitsForSecType( generator.secType ) ), generator.secType );

							elapsedTicks = DateTime.Now.Ticks - startTicks;
							lock ( generatorList )
							{
								// elapsedTicks includes the sleep, so the other clocks lose the
								// full cycle time.
								generatorList.SubstractTime( generator, elapsedTicks );
							}
						}
					}
				}
				catch ( ThreadAbortException exc )
				{
					// Reached when Stop aborts the thread; Stop has already cleared running.
					AppUtils.Logger.Info( "MarketManager.Data.Fields.TestDataFieldProvider.ClockManager: Thread angehalten. " + exc.Message );
				}
				catch ( Exception exc )
				{
					// Any other failure ends the loop; a later add request can start a new thread
					// through Begin.
					running = false;
					AppUtils.Logger.Info( "MarketManager.Data.Fields.TestDataFieldProvider.ClockManager: Fehler in Verarbeitungsroutine: " + exc.Message );
				}
			}

			/// <summary>
			/// Sends an instrument's initial recap once: the generated fields plus short and long
			/// labels in fields 49 and 58, written with the Recap change type. Returns false
			/// without writing when a recap was already recorded.
			/// </summary>
			public bool TrySimulateRecap( Instrument instrument, DataGenerator.Data value, SecType secType )
			{
				if ( !recaps.ContainsKey( instrument ) )
				{
					List<FieldCache.FieldCacheChange> changes = GetChanges( instrument, value, value.timeStamp, secType );
					changes.Add( new FieldCache.FieldCacheChange( instrument, "49", InstrumentLabel.CreateLabel( instrument, true ), Field.DataQuality.Realtime, Field.DataMode.Push ) );
					changes.Add( new FieldCache.FieldCacheChange( instrument, "58", InstrumentLabel.CreateLabel( instrument, false ), Field.DataQuality.Realtime, Field.DataMode.Push ) );

					if ( changes.Count > 0 )
					{
						( (ExtendedFieldCache)fieldProvider.fieldServer.FieldCache ).AddInternal( changes, FieldCache.FieldCacheChangeType.Recap );
					}

					recaps.Add( instrument, new KeyValuePair<DateTime, double>( value.timeStamp, value.value ) );

					if ( dataCache.ContainsKey( instrument ) )
					{
						dataCache[instrument].Add( value );
					}
					return true;
				}
				return false;
			}

			/// <summary>
			/// Same label fields as a normal recap, but with invalid-instrument text and the short
			/// form in both.
			/// </summary>
			public void HandleInvalidInstrument( Instrument instrument )
			{
				List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
				changes.Add( new FieldCache.FieldCacheChange( instrument, "49", InstrumentLabel.CreateInvalidInstrumentLabel( true ), Field.DataQuality.Realtime, Field.DataMode.Push ) );
				changes.Add( new FieldCache.FieldCacheChange( instrument, "58", InstrumentLabel.CreateInvalidInstrumentLabel( true ), Field.DataQuality.Realtime, Field.DataMode.Push ) );

				if ( changes.Count > 0 )
				{
					( (ExtendedFieldCache)fieldProvider.fieldServer.FieldCache ).AddInternal( changes, FieldCache.FieldCacheChangeType.Recap );
				}
			}

			/// <summary>
			/// Writes one value as an Update change and appends it to dataCache if the instrument
			/// has a list there.
			/// </summary>
			public void Push( Instrument instrument, DataGenerator.Data value, SecType secType )
			{
				List<FieldCache.FieldCacheChange> changes = GetChanges( instrument, value, value.timeStamp, secType );

				if ( changes.Count > 0 )
				{
					( (ExtendedFieldCache)fieldProvider.fieldServer.FieldCache ).AddInternal( changes, FieldCache.FieldCacheChangeType.Update );
				}

				if ( dataCache.ContainsKey( instrument ) )
				{
					dataCache[instrument].Add( value );
				}
			}

			/// <summary>
			/// Pushes values forward from beginningDate through endDate inclusive as ordinary
			/// updates, moving the clock's currentDate one unit per value.
			/// </summary>
			internal void PushHistoricalData( DataGenerator generator, DateTime beginningDate, DateTime endDate )
			{
				generator.clock.currentDate = beginningDate;

				while ( generator.clock.currentDate <= endDate )
				{
					DataGenerator.Data data = NextValue( generator );
					data.timeStamp = generator.clock.currentDate;
					clockManager.Push( generator.instrument, data, generator.secType );

					switch ( generator.clock.unit )
					{
						case Calculation.TimeUnit.Seconds:
							generator.clock.currentDate += new TimeSpan( 0, 0, 1 );
							break;
						case Calculation.TimeUnit.Minutes:
							generator.clock.currentDate += new TimeSpan( 0, 1, 0 );
							break;
						case Calculation.TimeUnit.Hours:
							generator.clock.currentDate += new TimeSpan( 1, 0, 0 );
							break;
						case Calculation.TimeUnit.Days:
							generator.clock.currentDate += new TimeSpan( 1, 0, 0, 0 );
							break;
						case Calculation.TimeUnit.Months:
							// Adds the current month's days one at a time, so the 15th of a 31-day
							// month moves to the 15th of the next month.
							for ( int daysInMonth = Calculation.GetDaysInMonth( generator.clock.currentDate ), day = 0; day < daysInMonth; day++ )
							{
								generator.clock.currentDate += new TimeSpan( 1, 0, 0, 0 );
							}
							break;
						case Calculation.TimeUnit.Years:
							break;
					}
				}
			}

			/// <summary>
			/// Walks backwards from the recap timestamp down to, but not including, beginningDate,
			/// pushing one value per step, newest first. It does nothing when no recap was
			/// recorded. E.g. a Minutes clock with a recap five hours after beginningDate yields
			/// 300 values.
			/// </summary>
			internal void PushHistoricalData( DataGenerator generator, DateTime beginningDate )
			{
				if ( recaps.ContainsKey( generator.instrument ) )
				{
					DateTime recapDate = recaps[generator.instrument].Key;
					generator.clock.currentDate = recapDate;

					while ( generator.clock.currentDate > beginningDate )
					{
						DataGenerator.Data data = NextValue( generator, generator.clock.currentDate );
						clockManager.Push( generator.instrument, data, generator.secType );

						switch ( generator.clock.unit )
						{
							case Calculation.TimeUnit.Seconds:
								generator.clock.currentDate -= new TimeSpan( 0, 0, 1 );
								break;
							case Calculation.TimeUnit.Minutes:
								generator.clock.currentDate -= new TimeSpan( 0, 1, 0 );
								break;
							case Calculation.TimeUnit.Hours:
								generator.clock.currentDate -= new TimeSpan( 1, 0, 0 );
								break;
							case Calculation.TimeUnit.Days:
								generator.clock.currentDate -= new TimeSpan( 1, 0, 0, 0 );
								break;
							case Calculation.TimeUnit.Months:
								// The day count is taken once, from the month containing
								// currentDate before the step.
								for ( int daysInMonth = Calculation.GetDaysInMonth( generator.clock.currentDate ), day = 0; day < daysInMonth; day++ )
								{
									generator.clock.currentDate -= new TimeSpan( 1, 0, 0, 0 );
								}
								break;
							case Calculation.TimeUnit.Years:
								break;
						}
					}
				}
			}

			/// <summary>
			/// Builds one change per field id configured for the security type and skips ids
			/// without a case. E.g. value 100 gives 100.01 for 28 and 99.99 for 30, but those two
			/// appear only if the type's list contains them, which the lists built in this file do
			/// not.
			/// </summary>
			private List<FieldCache.FieldCacheChange> GetChanges( Instrument instrument, DataGenerator.Data value, DateTime timeStamp, SecType secType )
			{
				List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();

				foreach ( FieldId fieldId in secTypeFields[secType] )
				{
					switch ( fieldId )
					{
						case "25":
							// Field 25 carries only the date part of the timestamp; field 26
							// carries the full timestamp.
							changes.Add( new FieldCache.FieldCacheChange( instrument, "25", timeStamp.Date, Field.DataQuality.Realtime, Field.DataMode.Push ) );
							break;
						case "26":
							changes.Add( new FieldCache.FieldCacheChange( instrument, "26", timeStamp, Field.DataQuality.Realtime, Field.DataMode.Push ) );
							break;
						case "28":
							double higherValue = value.value + value.value * 0.0001;
							changes.Add( new FieldCache.FieldCacheChange( instrument, "28", higherValue, Field.DataQuality.Realtime, Field.DataMode.Push, Calculation.GetDigitsForSecType( secType ) ) );
							break;
						case "30":
							double lowerValue = value.value - value.value * 0.0001;
							changes.Add( new FieldCache.FieldCacheChange( instrument, "30", lowerValue, Field.DataQuality.Realtime, Field.DataMode.Push, Calculation.GetDigitsForSecType( secType ) ) );
							break;
						case "80":
							changes.Add( new FieldCache.FieldCacheChange( instrument, "80", value.value, Field.DataQuality.Realtime, Field.DataMode.Push, Calculation.GetDigitsForSecType( secType ) ) );
							break;
						case "81":
							// Field 81 is the constant 1 on every change.
							changes.Add( new FieldCache.FieldCacheChange( instrument, "81", 1ul, Field.DataQuality.Realtime, Field.DataMode.Push ) );
							break;
						default:
							break;
					}
				}

				return changes;
			}

			/// <summary>
			/// Clears running first so the loop ends at its next check, then aborts the thread to
			/// cut short a sleep in progress.
			/// </summary>
			public void Stop()
			{
				try
				{
					running = false;
					thread.Abort();
				}
				catch ( ThreadAbortException exc )
				{
					// Abort raises this in the calling thread only when Stop runs on the ticking
					// thread itself.
					AppUtils.Logger.Info( "MarketManager.Data.Fields.TestDataFieldProvider.ClockManager: Thread angehalten. " + exc.Message );
				}
				catch ( Exception exc )
				{
					AppUtils.Logger.Info( "MarketManager.Data.Fields.TestDataFieldProvider.ClockManager: " + exc.Message );
				}
			}

			/// <summary>
			/// Per-generator timing: interval is the nominal wait, timeToNextPush the remaining
			/// wait that BeginTicking and SubstractTime count down, and currentDate the cursor for
			/// the historical pushes.
			/// </summary>
			internal class Clock
			{
				protected TimeSpan interval;
				public TimeSpan timeToNextPush;
				public DateTime beginningDate;
				public DateTime currentDate;
				public Calculation.TimeUnit unit;

				public Clock( TimeSpan interval )
				{
					this.interval = interval;
					timeToNextPush = interval;
					beginningDate = DateTime.Now;
					currentDate = DateTime.Now;
				}

				/// <summary>
				/// Virtual so RandomClock can draw a new wait whenever this is assigned.
				/// </summary>
				internal virtual TimeSpan Interval
				{
					get { return interval; }
					set { interval = value; }
				}
			}

			/// <summary>
			/// Generator list shared by the provider and the ticking thread; callers lock on the
			/// list itself. Removing the last generator invokes the stop callback bound at
			/// construction.
			/// </summary>
			internal class DateGeneratorList : List<DataGenerator>
			{
				private StopClock stopClock;

				public DateGeneratorList()
				{
					stopClock = new StopClock( clockManager.Stop );
				}

				/// <summary>
				/// Removes by reference; returns false for null or an unlisted generator.
				/// </summary>
				public bool TryRemove( DataGenerator generator )
				{
					if ( generator != null && Contains( generator ) )
					{
						Remove( generator );
						if ( Count == 0 )
						{
							stopClock.Invoke();
						}
						return true;
					}
					return false;
				}

				/// <summary>
				/// Removes the first generator whose instrument name matches, with the same stop
				/// rule when the list becomes empty.
				/// </summary>
				public bool TryRemove( Instrument instrument )
				{
					DataGenerator generatorToRemove = null;

					foreach ( DataGenerator generator in this )
					{
						if ( generator.instrument == instrument )
						{
							generatorToRemove = generator;
							break;
						}
					}

					if ( generatorToRemove != null )
					{
						Remove( generatorToRemove );
						if ( Count == 0 )
						{
							stopClock.Invoke();
						}
						return true;
					}
					return false;
				}

				/// <summary>
				/// After a push, every other clock loses ticksElapsed and a plain clock's wait
				/// restarts at its interval. A RandomClock gets a new random wait by assigning
				/// Interval, whose setter ignores the assigned value.
				/// </summary>
				public void SubstractTime( DataGenerator generatorToHandle, long ticksElapsed )
				{
					foreach ( DataGenerator generator in this )
					{
						if ( generator != generatorToHandle )
						{
							generator.clock.timeToNextPush = generator.clock.timeToNextPush.Subtract( new TimeSpan( ticksElapsed ) );
						}
						else if ( generatorToHandle.clock is RandomClock )
						{
							generatorToHandle.clock.Interval = default( TimeSpan );
						}
						else
						{
							generatorToHandle.clock.timeToNextPush = generatorToHandle.clock.Interval;
						}
					}
				}

				/// <summary>
				/// Returns the generator with the smallest remaining wait, the first one on ties,
				/// or null for an empty list; only waits below the 9999-day start can be chosen.
				/// </summary>
				public DataGenerator GetNextDatagenerator()
				{
					TimeSpan shortestTime = new TimeSpan( 9999, 0, 0, 0, 0 );
					DataGenerator nextGenerator = null;

					foreach ( DataGenerator generator in this )
					{
						if ( generator.clock.timeToNextPush < shortestTime )
						{
							shortestTime = generator.clock.timeToNextPush;
							nextGenerator = generator;
						}
					}

					return nextGenerator;
				}

				private delegate void StopClock();
			}

			private class RandomClock : Clock
			{
				/// <summary>
				/// Pushes per second at the nominal interval, e.g. 100 ms gives 10.
				/// </summary>
				private double averageTicksPerSecond;
				private Random rnd;
				private TimeSpan currentInterval;

				public RandomClock( TimeSpan interval ) : base( interval )
				{
					rnd = new Random();
					currentInterval = interval;
					averageTicksPerSecond = 1d / interval.TotalSeconds;
				}

				internal override TimeSpan Interval
				{
					get { return currentInterval; }
					// The assigned value is ignored: the new wait is NextDouble * 2 /
					// averageTicksPerSecond seconds, uniform in [0, twice the nominal interval),
					// so a 1 s clock waits 0 to 2 s and 1 s on average. timeToNextPush is reset
					// with it.
					set
					{
						long ticks = (long)( rnd.NextDouble() * 2d / averageTicksPerSecond * 1e+07 );
						currentInterval = new TimeSpan( (long)ticks );
						timeToNextPush = currentInterval;
					}
				}
			}

			internal static class InstrumentLabel
			{
				/// <summary>
				/// Returns fixed texts: the short form when shortName is true, otherwise the long
				/// form.
				/// </summary>
				public static string CreateLabel( Instrument instrument, bool shortName )
				{
					if ( shortName )
					{
						return "TestInstrument";
					}
					return "Instrument für Testdaten";
				}

				public static string CreateLabel( InstrumentConverter.Params parameters, bool shortName )
				{
					if ( shortName )
					{
						return "TestInstrument";
					}
					return "Instrument für Testdaten";
				}

				public static string CreateInvalidInstrumentLabel( bool shortName )
				{
					if ( shortName )
					{
						return "Ungültiges TestInstrument";
					}
					return "Ungültige Eingabe eines Instruments für Testdaten";
				}
			}
		}

		/// <summary>
		/// Random walk for one instrument inside the open range (startValue / 4, startValue * 3),
		/// optionally nudged by a chain of TrendGenerators in which each generator holds the next
		/// one in trendGenerator. Seeds are derived from startValue, so generators with the same
		/// start value draw the same random numbers.
		/// </summary>
		internal class DataGenerator
		{
			protected Random rnd;
			protected Calculation.ValueRange valueRange;
			protected Calculation.Variation variationFactor;
			public TrendGenerator trendGenerator;
			protected double startValue;
			public double currentValue;
			public Instrument instrument;
			public ClockManager.Clock clock;
			public SecType secType;
			/// <summary>
			/// Length of the trend chain, counted only on the root generator; each trend's
			/// contribution is divided by it.
			/// </summary>
			public int trendgeneratorCount;

			public DataGenerator( InstrumentConverter.DataParams parameters )
			{
				instrument = parameters.instrument;
				startValue = parameters.startValue;
				currentValue = parameters.startValue;
				secType = parameters.secType;
				trendgeneratorCount = 0;
				rnd = new Random( (int)parameters.startValue );
				variationFactor = Calculation.Variation.Middle;
				InitializeValueRange();

				// Each new trend generator is attached to the previous one, not to the root.
				DataGenerator generator = this;
				for ( int i = 0; i < parameters.trendParams.Count; i++ )
				{
					generator.CreateTrendGenerator( parameters.trendParams[i] );
					generator = generator.trendGenerator;
					trendgeneratorCount++;
				}
			}

			/// <summary>
			/// Base set-up for TrendGenerator; instrument, clock and secType stay unset.
			/// </summary>
			public DataGenerator( InstrumentConverter.TrendParams parameters )
			{
				startValue = parameters.startValue;
				currentValue = parameters.startValue;
				rnd = new Random( (int)parameters.startValue );
				variationFactor = parameters.variationFactor;
				InitializeValueRange();
			}

			public bool HasTrendGenerator
			{
				get { return trendGenerator != null; }
			}

			/// <summary>
			/// The assigned Random is ignored: assigning reseeds from startValue, so the same
			/// sequence starts again.
			/// </summary>
			public Random Random
			{
				set { rnd = new Random( (int)startValue ); }
			}

			public double VariationFactor
			{
				// The enum value as a number, e.g. Middle gives 2.
				get { return (int)variationFactor; }
			}

			/// <summary>
			/// Restores the start value and the start of the random sequence, then refreshes each
			/// trend generator down the chain.
			/// </summary>
			public virtual void RefreshGenerator()
			{
				Random = new Random();
				currentValue = startValue;

				DataGenerator generator = this;
				do
				{
					if ( generator.HasTrendGenerator )
					{
						TrendGenerator trend = generator.trendGenerator;
						trend.RefreshGenerator();
						generator = trend;
					}
				}
				while ( generator.HasTrendGenerator );
			}

			/// <summary>
			/// A different fixed seed (start value + 1) so that historical values do not repeat the
			/// live sequence.
			/// </summary>
			internal void SetHistoricalRandom()
			{
				rnd = new Random( (int)startValue + 1 );
			}

			/// <summary>
			/// E.g. start 100 gives the open range 25 to 300.
			/// </summary>
			protected virtual void InitializeValueRange()
			{
				valueRange = default( Calculation.ValueRange );
				valueRange.from = startValue / 4d;
				valueRange.to = startValue * 3d;
			}

			public void CreateTrendGenerator( InstrumentConverter.TrendParams parameters )
			{
				trendGenerator = new TrendGenerator( parameters );
			}

			public double[] GetCandle( DateTime from, DateTime to )
			{
				return new double[4];
			}

			public double[] GetCandle( int indexFrom, int indexTo )
			{
				double[] candle = new double[4];
				List<Data> values = new List<Data>();
				int[] order;

				for ( int i = indexFrom; i < indexTo; i++ )
				{
					values.Add( dataCache[instrument][i] );
				}

				values.Sort();

				order = new int[values.Count];
				order[0] = 1;
				order[1] = 3;
				order[2] = 0;
				order[3] = 2;

				if ( Calculation.rnd.NextDouble() > 0.5 )
				{
					order[0] = 2;
					order[3] = 1;
				}

				for ( int i = 0; i < values.Count; i++ )
				{
					candle[i] = values[order[i]].value;
				}

				return candle;
			}

			/// <summary>
			/// Takes a random step scaled by the clock's unit, reflects it back into range, then
			/// adds each trend's GetTrend divided by the chain length, without a further range
			/// check. Example: one trend of factor Middle whose last leg moved 0.4 adds 0.4 / 40 =
			/// 0.01 per call. Needs clock set, which OnInstrumentAdded does before the first value.
			/// </summary>
			public virtual double GetValue()
			{
				currentValue = CreateNextRandomValue( clock.unit );
				while ( !ValueIsInRange( currentValue ) )
				{
					HandleOutOfRange();
				}

				DataGenerator generator = this;
				do
				{
					if ( generator.HasTrendGenerator )
					{
						TrendGenerator trend = generator.trendGenerator;
						trend.GetValue();
						currentValue += trend.GetTrend() / trendgeneratorCount;
						generator = trend;
					}
				}
				while ( generator.HasTrendGenerator );

				return currentValue;
			}

			protected virtual double CreateNextRandomValue( Calculation.TimeUnit timeVariation )
			{
				// E.g. Minutes (200) and start 100 give a maximum base step of 0.02; the Middle
				// factor doubles it to 0.04.
				double maxRandom = (int)timeVariation / 1e+06 * startValue;
				return CreateNextRandomValue( maxRandom );
			}

			protected virtual double CreateNextRandomValue( double maxRandom )
			{
				// The step is uniform in [0, maxRandom), scaled by the variation factor and a
				// signed nonzero factor from -1.00 to 0.99.
				double change = rnd.NextDouble() * maxRandom;
				change *= VariationFactor;
				change *= GetRandomTrend();
				return currentValue + change;
			}

			protected double GetRandomTrend()
			{
				// Next(-100, 100) yields -100 to 99; a zero is drawn again so the step always has
				// a direction.
				double trend = rnd.Next( -100, 100 );
				trend /= 100d;
				if ( trend == 0d )
				{
					trend = GetRandomTrend();
				}
				return trend;
			}

			protected double GetRandomTrend( Calculation.Trend trend )
			{
				double randomTrend = 0d;

				// Rising draws -30 to 99 and Falling -100 to 29, so roughly 77 percent of steps go
				// the trend's way; None is symmetric.
				if ( trend == Calculation.Trend.Rising )
				{
					randomTrend = rnd.Next( -30, 100 );
				}
				else if ( trend == Calculation.Trend.Falling )
				{
					randomTrend = rnd.Next( -100, 30 );
				}
				else
				{
					randomTrend = rnd.Next( -100, 100 );
				}

				randomTrend /= 100d;
				if ( randomTrend == 0d )
				{
					randomTrend = GetRandomTrend( trend );
				}
				return randomTrend;
			}

			/// <summary>
			/// Reflects the overshoot at the bound that was crossed: with range 25 to 300, 310
			/// becomes 290 and 20 becomes 30.
			/// </summary>
			protected virtual void HandleOutOfRange()
			{
				if ( currentValue > valueRange.to )
				{
					double overshoot = currentValue - valueRange.to;
					currentValue = valueRange.to - overshoot;
					return;
				}

				if ( currentValue < valueRange.from )
				{
					double undershoot = valueRange.from - currentValue;
					currentValue = valueRange.from + undershoot;
				}
			}

			/// <summary>
			/// Both bounds are exclusive.
			/// </summary>
			protected virtual bool ValueIsInRange( double value )
			{
				if ( value <= valueRange.from )
				{
					return false;
				}
				if ( value >= valueRange.to )
				{
					return false;
				}
				return true;
			}

			internal class Data
			{
				public DateTime timeStamp;
				public double value;

				public Data( double Value )
				{
					value = Value;
					timeStamp = DateTime.Now;
				}

				/// <summary>
				/// Truncates rather than rounds by cutting the culture-formatted text after
				/// decimalPlaces digits behind a comma, e.g. 101,23456 with 3 becomes 101,234. Text
				/// without a comma, as under a culture using a point, is left unchanged.
				/// </summary>
				public Data( double Value, int decimalPlaces )
				{
					string[] parts = Value.ToString().Split( new char[] { ',' } );
					if ( parts.Length > 1 && parts[1].Length > decimalPlaces )
					{
						double.TryParse( parts[0] + "," + parts[1].Substring( 0, decimalPlaces ), out Value );
					}
					value = Value;
					timeStamp = DateTime.Now;
				}
			}
		}

		/// <summary>
		/// Holds a target level that changes only at turning points and stays put in between;
		/// Delta, the size of the last move, is what the parent adds in small slices through
		/// GetTrend.
		/// </summary>
		internal class TrendGenerator : DataGenerator
		{
			private int stepsToNextTurningPoint;
			private int nextTurningPoint;
			private int defaultNextTurningPoint;
			private double variation;
			private Random variationRnd;
			private Calculation.Trend trend;
			public Calculation.TimeUnit timeUnit;
			public double lastValue;

			public TrendGenerator( InstrumentConverter.TrendParams parameters ) : base( parameters )
			{
				nextTurningPoint = parameters.stepsToNext;
				// One step short of the turning point, so the GetValue call below produces the
				// first target at once.
				stepsToNextTurningPoint = nextTurningPoint - 1;
				trend = parameters.trend;
				variation = parameters.percentualVariance;
				variationRnd = new Random( defaultNextTurningPoint );
				defaultNextTurningPoint = nextTurningPoint;
				timeUnit = parameters.timeUnit;
				lastValue = parameters.startValue;
				currentValue = GetValue();
			}

			public double Delta
			{
				get { return currentValue - lastValue; }
			}

			public Random VariationRandom
			{
				set { variationRnd = new Random( defaultNextTurningPoint ); }
			}

			public double AbsoluteDifferenceToBeginning
			{
				get { return currentValue - startValue; }
			}

			public double PercentualDifferenceToBeginning
			{
				get { return AbsoluteDifferenceToBeginning / startValue * 100d; }
			}

			/// <summary>
			/// Delta divided by (10 - factor) * 5: Middle (2) gives Delta / 40 and Extreme (8)
			/// gives Delta / 10.
			/// </summary>
			public double GetTrend()
			{
				return Delta / ( ( 10d - VariationFactor ) * 5d );
			}

			/// <summary>
			/// For historical values: a fixed seed one above the default turning distance and the
			/// opposite trend direction, while None stays None.
			/// </summary>
			public void SetHistorical()
			{
				rnd = new Random( defaultNextTurningPoint + 1 );

				if ( trend == Calculation.Trend.Falling )
				{
					trend = Calculation.Trend.Rising;
					return;
				}

				if ( trend == Calculation.Trend.Rising )
				{
					trend = Calculation.Trend.Falling;
				}
			}

			/// <summary>
			/// Resets the values and turning-point counters, reseeds the variation random, flips
			/// the trend direction and produces a fresh first target.
			/// </summary>
			public override void RefreshGenerator()
			{
				lastValue = startValue;
				currentValue = startValue;
				nextTurningPoint = defaultNextTurningPoint;
				stepsToNextTurningPoint = defaultNextTurningPoint - 1;
				VariationRandom = new Random();

				if ( trend == Calculation.Trend.Falling )
				{
					trend = Calculation.Trend.Rising;
				}
				else if ( trend == Calculation.Trend.Rising )
				{
					trend = Calculation.Trend.Falling;
				}

				currentValue = GetValue();
			}

			protected override bool ValueIsInRange( double value )
			{
				if ( value <= valueRange.from )
				{
					return false;
				}
				if ( value >= valueRange.to )
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Counts calls. At the turning point it keeps the old value in lastValue, draws a new
			/// in-range target and restarts the count. With variance set, the next turning point
			/// moves by up to that percentage, e.g. distance 20 and variance 25 give Next(5), so 16
			/// to 24 steps.
			/// </summary>
			public override double GetValue()
			{
				stepsToNextTurningPoint++;

				if ( stepsToNextTurningPoint == nextTurningPoint )
				{
					lastValue = currentValue;
					currentValue = CreateNextRandomValue( timeUnit );
					while ( !ValueIsInRange( currentValue ) )
					{
						HandleOutOfRange();
					}

					stepsToNextTurningPoint = 0;

					if ( variation != 0d )
					{
						int deviation = variationRnd.Next( defaultNextTurningPoint * (int)variation / 100 );
						if ( variationRnd.NextDouble() < 0.5 )
						{
							nextTurningPoint = defaultNextTurningPoint - deviation;
						}
						else
						{
							nextTurningPoint = defaultNextTurningPoint + deviation;
						}
					}
				}

				return currentValue;
			}

			protected override double CreateNextRandomValue( Calculation.TimeUnit timeVariation )
			{
				// Ten times the root generator's scale: start 100 with Minutes gives 0.2 instead
				// of 0.02.
				double maxRandom = startValue / 100000d * (int)timeVariation;
				return CreateNextRandomValue( maxRandom );
			}

			protected override double CreateNextRandomValue( double maxRandom )
			{
				double change = rnd.NextDouble() * maxRandom;
				change *= VariationFactor;
				change *= GetRandomTrend( trend );
				return currentValue + change;
			}

			protected override void InitializeValueRange()
			{
				valueRange = default( Calculation.ValueRange );
				valueRange.from = startValue / 4d;
				valueRange.to = startValue * 3d;
			}

			/// <summary>
			/// After the reflection the direction flips, so the next targets move away from the
			/// bound.
			/// </summary>
			protected override void HandleOutOfRange()
			{
				base.HandleOutOfRange();

				if ( trend == Calculation.Trend.Falling )
				{
					trend = Calculation.Trend.Rising;
					return;
				}

				if ( trend == Calculation.Trend.Rising )
				{
					trend = Calculation.Trend.Falling;
				}
			}
		}

		/// <summary>
		/// Turns an instrument name into clock and data settings; CreateParams reports in valid
		/// whether the name matched.
		/// </summary>
		internal class InstrumentConverter
		{
			public InstrumentConverter()
			{
			}

			public static Params CreateParams( Instrument instrument )
			{
				Params parameters = default( Params );
				parameters.valid = ParseInstrument( instrument, out parameters.clockParams, out parameters.dataParams );
				return parameters;
			}

			private static bool ParseInstrument( Instrument instrument, out ClockParams clockParams, out DataParams dataParams )
			{
				dataParams = default( DataParams );
				clockParams = default( ClockParams );

				// Expected form: TESTDATA., a one- or two-digit security type number, then
				// optional underscore-separated start value (up to four digits), ticks per unit
				// (up to three digits) with a unit letter S, M, H or D, a 0/1 random-ticks flag,
				// up to five trend blocks (factor digit, R or F, step count, variance), and
				// .TESTDATA.MMF at the end. E.g. TESTDATA.1_250_30S_1.TESTDATA.MMF gives start 250
				// and 30 random ticks per second, an interval of about 33 ms.
				string pattern = "(TESTDATA{1})\\.(?<SecType>[1-9]{1,2})(_?)(?<StartValue>[1-9]{0,1}[0-9]{0,3})(_?)(?<TicksPerUnit>[1-9]{0,1}[0-9]{0,2})(?<Unit>[S|M|H|D]?)(_?)(?<RandomTicks>[0|1]?)((?<TrendGenerators>(\\.?)(?<Factor>[1-9]?)(?<Trend>[R|F]?)(_?)(?<NextStep>[1-9]?[0-9]?)(_?)(?<Variance>[0-9]{0,2})){0,5})(\\.TESTDATA\\.MMF{1})";
				Match match = Regex.Match( instrument, pattern, RegexOptions.Compiled );

				if ( !match.Success )
				{
					AppUtils.Logger.Info( "Unbekanntes Testinstrument eingegeben: " + instrument );
					return false;
				}

				TrendParams trendParams = default( TrendParams );

				int secTypeNumber;
				// The group always holds digits, so this parse succeeds. An unknown type number
				// falls back to IND, and a type without a field list gets the default set.
				if ( int.TryParse( match.Groups["SecType"].Value, out secTypeNumber ) )
				{
					if ( !SecurityTypeCache.TryParse( secTypeNumber, out dataParams.secType ) )
					{
						dataParams.secType = SecType.IND;
					}

					if ( !secTypeFields.ContainsKey( dataParams.secType ) )
					{
						secTypeFields.Add( dataParams.secType, new FieldId[] { "25", "26", "80", "81" } );
					}
				}

				// An empty or zero start value becomes 100.
				double.TryParse( match.Groups["StartValue"].Value, out dataParams.startValue );
				if ( dataParams.startValue < 1d )
				{
					dataParams.startValue = 100d;
				}

				// An empty or zero tick count becomes 60, so with the default unit the clock ticks
				// once a second.
				double.TryParse( match.Groups["TicksPerUnit"].Value, out clockParams.ticksPerUnit );
				if ( clockParams.ticksPerUnit <= 0d )
				{
					clockParams.ticksPerUnit = 60d;
				}

				Calculation.TimeUnit timeUnit = Calculation.TimeUnit.Minutes;
				// No unit letter means Minutes, and M lands here too.
				switch ( match.Groups["Unit"].Value )
				{
					case "S":
						timeUnit = Calculation.TimeUnit.Seconds;
						break;
					case "H":
						timeUnit = Calculation.TimeUnit.Hours;
						break;
					case "D":
						timeUnit = Calculation.TimeUnit.Days;
						break;
					default:
						timeUnit = Calculation.TimeUnit.Minutes;
						break;
				}
				clockParams.timeUnit = timeUnit;

				if ( match.Groups["RandomTicks"].Value == "1" )
				{
					clockParams.randomTicks = true;
				}

				dataParams.instrument = instrument;
				dataParams.trendParams = new List<TrendParams>();

				int trendCount = match.Groups["TrendGenerators"].Captures.Count;
				for ( int i = 0; i < trendCount; i++ )
				{
					// The last captured block is skipped unless all five were captured.
					if ( i == trendCount - 1 && trendCount != 5 )
					{
						break;
					}

					int factor;
					// Without a factor digit, trendParams is not reset, so that block starts from
					// the previous block's values.
					if ( int.TryParse( match.Groups["Factor"].Captures[i].Value.Replace( ".", string.Empty ), out factor ) )
					{
						trendParams = default( TrendParams );
						trendParams.variationFactor = (Calculation.Variation)factor;
						trendParams.timeUnit = timeUnit;
					}

					switch ( match.Groups["Trend"].Captures[i].Value )
					{
						case "R":
							trendParams.trend = Calculation.Trend.Rising;
							break;
						case "F":
							trendParams.trend = Calculation.Trend.Falling;
							break;
						default:
							trendParams.trend = Calculation.Trend.None;
							break;
					}

					// A missing step count or variance parses to 0.
					int.TryParse( match.Groups["NextStep"].Captures[i].Value, out trendParams.stepsToNext );
					int.TryParse( match.Groups["Variance"].Captures[i].Value, out trendParams.percentualVariance );
					// Each trend starts from the instrument's start value.
					trendParams.startValue = dataParams.startValue;
					dataParams.trendParams.Add( trendParams );
				}

				return true;
			}

			public struct ClockParams
			{
				/// <summary>
				/// Ticks per time unit, e.g. 60 with Minutes gives one tick a second.
				/// </summary>
				public double ticksPerUnit;
				public Calculation.TimeUnit timeUnit;
				public bool randomTicks;
			}

			public struct DataParams
			{
				public double startValue;
				public Instrument instrument;
				public List<TrendParams> trendParams;
				public SecType secType;
			}

			public struct Params
			{
				public bool valid;
				public DataParams dataParams;
				public ClockParams clockParams;
			}

			public struct TrendParams
			{
				public Calculation.Variation variationFactor;
				public double startValue;
				public int stepsToNext;
				public int percentualVariance;
				public Calculation.Trend trend;
				public Calculation.TimeUnit timeUnit;
			}
		}
	}
}
