/*
 * Keeps a single process-wide watcher that raises DateChanged when the date reported by a clock
 * instrument's field moves to a new day. Each cycle requests the date field from the FieldServer.
 * Once its recap arrives, the cycle reads the date and time fields from the field cache, compares
 * the date with the last one seen and arms a timer for the time left until midnight by that clock.
 * Timer expiry and system clock changes both start the cycle again.
 */
using System;
using System.Timers;
using MarketManager.Core;
using Microsoft.Win32;

namespace MarketManager.Data.Fields
{
  /// <summary>
  /// Wird benutzt, um MarketManager von einem Datumswechsel in Kenntnis zu setzen.
  /// 
  /// Intern wird ein Feldinstrument auf einen Wert geprüft.
  /// </summary>
  internal class DateTicker
  {
    static DateTicker dateTicker;

    FieldServer fieldServer;

    string instrument = "CLOCK.GALSATO";
    string dateFieldID = "25";
    string timeFieldID = "26";

    Timer timer = new Timer();

    /// <summary>
    /// MinValue marks that no date has been seen yet, so the first reading only stores the date
    /// without raising DateChanged.
    /// </summary>
    DateTime lastDate = DateTime.MinValue;

    private DateTicker(FieldServer fieldServer)
    {
      this.fieldServer = fieldServer;

      timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);

      SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);

      Initialize();
    }

    private void Initialize()
    {
      AppUtils.Logger.Info("DateTicker: Initialize");

      fieldServer.RecapsReceived += new EventHandler<FieldServer.RecapsReceivedEventArgs>(fieldServer_RecapsReceived);
      fieldServer.Request(this, instrument, dateFieldID, false);
    }

    private void fieldServer_RecapsReceived(object sender, FieldServer.RecapsReceivedEventArgs e)
    {
      AppUtils.Logger.Info("DateTicker: fieldServer_RecapsReceived (1)");
      // Recaps for other consumers pass through this handler too; only a DateTicker consumer on
      // the same instrument ends the cycle.
      if (e.Consumer is DateTicker)
      {
        if (((DateTicker)e.Consumer).instrument == instrument)
        {
          AppUtils.Logger.Info("DateTicker: fieldServer_RecapsReceived (2)");
          if (!InitializeTimer())
            AppUtils.Logger.Info("DateTicker: Initialisierung fehlgeschlagen.");

          // The request is released and the handler removed after one recap, since Initialize
          // subscribes anew on every cycle; removing with a new delegate works because delegates
          // compare by target and method.
          fieldServer.Release(this, instrument, dateFieldID);
          fieldServer.RecapsReceived -= new EventHandler<FieldServer.RecapsReceivedEventArgs>(fieldServer_RecapsReceived);
        }
      }
    }

    private bool InitializeTimer()
    {
      AppUtils.Logger.Info("DateTicker: InitializeTimer");

      this.timer.Enabled = false;

      Field dateField = fieldServer.FieldCache[instrument, dateFieldID];
      Field timeField = fieldServer.FieldCache[instrument, timeFieldID];

      // If either field has no valid value the timer stays disabled and false is returned, so no
      // further cycle is scheduled until the system time changes.
      if (dateField.HasValidValue && timeField.HasValidValue)
      {
        DateTime currentDate = dateField.DateTimeValue;
        TimeSpan currentTime = timeField.DateTimeValue.TimeOfDay;

        if (currentDate.Date != lastDate)
        {
          if (lastDate != DateTime.MinValue)
            // Tag ändert sich ...
            OnDateChanged();
          // ... neues Datum auf jeden Fall speichern.
          lastDate = currentDate.Date;
        }

        // Time left until midnight by the clock's time field, e.g. 22:30 gives 1.5 h = 5,400,000
        // ms.
        timer.Interval = (new TimeSpan(24, 0, 0) - currentTime).TotalMilliseconds;
        this.timer.Enabled = true;
      }

      return this.timer.Enabled;
    }

    private void timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      AppUtils.Logger.Info("DateTicker: timer_elapsed");
      Initialize();
    }

    public event EventHandler DateChanged;

    private void OnDateChanged()
    {
      AppUtils.Logger.Info("DateTicker: OnDateChanged");
      if(DateChanged != null)
        DateChanged(this, EventArgs.Empty);
    }

    private void SystemEvents_TimeChanged(object sender, EventArgs e)
    {
      Initialize();
    }

    /// <summary>
    /// Prüft nach Datumswechsel.
    /// </summary>
    public static DateTicker GetDateTicker(FieldServer fieldServer)
    {
      // Creates the instance on the first call; later calls return it and ignore their fieldServer
      // argument.
      if (dateTicker == null)
        dateTicker = new DateTicker(fieldServer);
      
      return dateTicker;
    }
  }
}
