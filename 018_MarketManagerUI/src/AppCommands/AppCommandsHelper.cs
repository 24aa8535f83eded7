/*
 * Keeps one process-wide subscriber on AppCommands.CommandEnqueued and runs whatever commands are
 * queued. Setting Enabled to true creates the instance, whose constructor subscribes. Setting it
 * to false disposes the instance, which unsubscribes, and then drops it. Each enqueue event
 * empties the whole queue. Executable commands are posted to the UI thread when
 * UiThreadHelper.Instance exists and otherwise run on the raising thread. Null or non-executable
 * entries are only logged.
 */
using System;

using MarketManager.Core.AppCommands;
using static MarketManager.Core.AppUtils;
using MarketManager.Data;

namespace MarketManager.Ui.AppCommands
{
    /// <summary>
    /// diese Klasse kennt MainUi und kann Befehle mit Ergebnis ausführen
    /// </summary>
    public class AppCommandsHelper : IDisposable
    {
        private const string traceClassId = "AppCommandsHelper";

        /// <summary>
        /// The constructor is private, so only Enabled can create the subscriber.
        /// </summary>
        private AppCommandsHelper()
        {
            MarketManager.Core.AppCommands.AppCommands.CommandEnqueued += AppCommands_CommandEnqueued;
        }

        /// <summary>
        /// Non-null exactly while the mechanism is running; Enabled reads its state from this field
        /// alone.
        /// </summary>
        private static AppCommandsHelper instance = null;

        /// <summary>
        /// hiermit kann der Mechanismus gestartet und beendet werden
        /// </summary>
        public static bool Enabled
        {
            get { return instance != null; }
            set
            {
                // Assigning the current value does nothing, so enabling twice cannot subscribe the
                // handler a second time.
                if (value != Enabled)
                {
                    if (value)
                    {
                        // starten
                        instance = new AppCommandsHelper();
                    }
                    else
                    {
                        // beenden
                        instance.Dispose();
                        instance = null;
                    }
                }
            }
        }

        private delegate void ExecutionDelegate();

        private void AppCommands_CommandEnqueued(object sender, EventArgs e)
        {
            // Count is checked again on every pass, so commands queued while this loop runs are
            // handled in the same event.
            while (MarketManager.Core.AppCommands.AppCommands.Count > 0)
            {
                // lies Befehl
                AppCommandBase appCommand = MarketManager.Core.AppCommands.AppCommands.Dequeue();

                if (appCommand != null)
                {
                    // IsExecutable is checked here on the raising thread. BeginInvoke returns at
                    // once, so Execute runs later on the UI thread while the loop carries on.
                    if (appCommand.IsExecutable)
                    {
                        // führe Befehl aus
                        if (UiThreadHelper.Instance != null)
                        {
                            // verwende UI-Thread
                            UiThreadHelper.Instance.BeginInvoke(new ExecutionDelegate(appCommand.Execute));
                        }
                        else
                        {
                            // verwende aktuellen Thread
                            appCommand.Execute();
                        }
                    }
                    else
                    {
                        Logger.Error("Befehl nicht ausführbar '" + appCommand.DebugText + "'");
                    }
                }
                else
                {
                    Logger.Error("Kein Befehl zur Ausführung vorhanden.");
                }
            }
        }

        /// <summary>
        /// Only detaches the handler; the Enabled setter clears the instance field itself.
        /// </summary>
        public void Dispose()
        {
            MarketManager.Core.AppCommands.AppCommands.CommandEnqueued -= AppCommands_CommandEnqueued;
        }
    }
}
