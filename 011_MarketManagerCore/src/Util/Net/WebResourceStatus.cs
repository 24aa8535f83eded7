using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;

namespace MarketManager.Core.Util.Net
{
	/// <summary>
	/// Diese Klasse prüft asynchron, ob eine Ressource im Web verfügbar ist.
	/// Dabei kann auch ein Muster angegeben werden, auf das die Antwort
	/// des Servers passen muss.
	/// </summary>
	public class WebResourceStatus
	{
		public enum Status
		{
			Unknown, Alive, Dead
		}
		/// <summary>
		/// This pairs a status with the local time of the check that produced it.
		/// </summary>
		public struct StatusInfo
		{
			private DateTime time;
			private Status status;
			public StatusInfo(DateTime time, Status status)
			{
				this.time = time;
				this.status = status;
			}
			public DateTime Time
			{
				get { return this.time; }
			}
			public Status Status
			{
				get { return this.status; }
			}
			/// <summary>
			/// MinValue with Unknown marks that no check has finished yet.
			/// </summary>
			public static StatusInfo Empty
			{
				get { return new StatusInfo(DateTime.MinValue, Status.Unknown); }
			}
		}
		private string url;
		private string pattern = "";
		private Regex regEx = null;
		private System.Timers.Timer timer = new System.Timers.Timer();
		private StatusInfo currentStatus = StatusInfo.Empty;
		private StatusInfo lastStatus = StatusInfo.Empty;
		// Flag, das angibt, ob gerade ein Prozess Informationen abruft.
		int isUpdating;
		// Beliebiger Tag
		int tag;


		// Kein öffentlicher Konstruktor
		private WebResourceStatus()
		{
			timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
			// The default interval is 10 s. The timer stays off until Enabled is set to true.
			timer.Interval = 10000;
		}
		/// <summary>
		/// Erstellt eine Instanz von WebResourceStatus und initialisiert den
		/// UpdateTimer.
		/// </summary>
		/// <param name="url">URL des zu prüfenen Dienstes.</param>
		public WebResourceStatus(string url)
			: this()
		{
			this.url = url;
		}
		/// <summary>
		/// Erstellt eine Instanz von WebResourceStatus und initialisiert den
		/// UpdateTimer.
		/// </summary>
		/// <param name="url">URL des zu prüfenen Dienstes.</param>
		/// <param name="pattern">
		/// Muster, auf das die Antwort des Dienstes passen muss.
		/// </param>
		public WebResourceStatus(string url, string pattern)
			: this()
		{
			this.url = url;
			this.pattern = pattern;
			// An empty pattern leaves regEx null, so no pattern check is done.
			if (pattern != "")
				regEx = new Regex(pattern);
		}
		/// <summary>
		/// Erstellt eine Instanz von WebResourceStatus und initialisiert den
		/// UpdateTimer.
		/// </summary>
		/// <param name="url">URL des zu prüfenen Dienstes.</param>
		/// <param name="pattern">
		/// Muster, auf das die Antwort des Dienstes passen muss.
		/// </param>
		/// <param name="interval">Update-Interval in Millisekunden.</param>
		public WebResourceStatus(string url, string pattern, int interval)
			: this(url, pattern)
		{
			timer.Interval = interval;
		}
		/// <summary>
		/// Erstellt eine Instanz von WebResourceStatus und initialisiert den
		/// UpdateTimer.
		/// </summary>
		/// <param name="url">URL des zu prüfenen Dienstes.</param>
		/// <param name="interval">Update-Interval in Millisekunden.</param>
		public WebResourceStatus(string url, int interval)
			: this(url)
		{
			timer.Interval = interval;
		}

		public string Url
		{
			get { return url; }
		}
		public string Pattern
		{
			get { return pattern; }
		}
		public int Interval
		{
			get { return (int)timer.Interval; }
			// timer.Interval must be greater than zero, or the timer throws.
			set { if (value != this.Interval) { timer.Interval = value; } }
		}
		/// <summary>
		/// Gibt an, ob der Statusupdateprozess gestartet wurde, oder
		/// kontrolliert werden kann.
		/// </summary>
		public bool Enabled
		{
			get { return timer.Enabled; }
			set { if (value != this.Enabled) { timer.Enabled = value; } }
		}
		public StatusInfo LastStatus
		{
			get { return lastStatus; }
		}
		public StatusInfo CurrentStatus
		{
			get { return currentStatus; }
		}
		public bool IsUpdating
		{
			get { return isUpdating == 1; }
		}
		public int Tag
		{
			get { return tag; }
			set { tag = value; }
		}
		public event EventHandler StatusUpdated;
		public event EventHandler StatusChanged;
		public event EventHandler StatusAlive;
		public event EventHandler StatusDead;


		/// <summary>
		/// Timer ticks always start an asynchronous check, so the timer thread does not wait for
		/// the server.
		/// </summary>
		private void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			Update();
		}
		/// <summary>
		/// Ruft die Daten vom zuvor eingestellten Link ab, und bestimmt den
		/// Status.
		/// </summary>
		/// <param name="asynchronous">Gibt an, ob die Abfrage asynchron erfolgt.</param>
		public void Update(bool asynchronous)
		{
			// Nachsehen, ob bereits ein Update Vorgang gestartet wurde.
			// Dabei wird das Flag gesetzt, sofern es nicht schon gesetzt ist.
			if (Interlocked.CompareExchange(ref isUpdating, 1, 0) == 0)
			{
				// GetResponse absetzen			
				WebRequest request = WebRequest.Create(this.url);
				request.Proxy = AppUtils.UrlManager.GetProxy(string.Empty);
				// 10000 ms is the limit for the synchronous GetResponse call.
				request.Timeout = 10000;
				if (asynchronous)
				{
					// Asynchron
					request.BeginGetResponse(BeginGetResponseCallback, request);
				}
				else
				{
					// Hier wird auf die Antwort des Servers gewartet.
					WebResponse webResponse = null;
					try
					{
						webResponse = request.GetResponse();
					}
					catch (Exception e)
					{
						AppUtils.Logger.Info("WebResourceStatus: Fehler in Update: " + e.Message + " (" + url + ").");
						WebException we = e as WebException;
						if (we != null && we.Response != null)
							we.Response.Close();
					}
					// A failed request leaves webResponse null, which ProcessWebResponse counts as
					// dead.
					ProcessWebResponse(webResponse);
				}
			}
		}

		/// <summary>
		/// This runs the check asynchronously and returns at once.
		/// </summary>
		public void Update()
		{
			Update(true);
		}

		/// <summary>
		/// Wertet die Ergebnisse von Update aus, und ruft die REsultat-Events
		/// auf.
		/// </summary>
		/// <param name="webResponse">Antwort des Servers oder null.</param>
		private void ProcessWebResponse(WebResponse webResponse)
		{
			bool alive = webResponse != null;
			string str = "";
			if (alive)
			{
				try
				{
					using (var sr = new StreamReader(webResponse.GetResponseStream()))
					{
						str = sr.ReadToEnd();
					}
				}
				catch (Exception e)
				{
					alive = false;
					AppUtils.Logger.Info("WebResourceStatus: Fehler in ProcessWebResponse:" + e.Message + " (" + url + ").");
				}
			}
			// The pattern is tested only when the body could be read. With no pattern, any
			// readable reply counts as alive.
			if (alive && regEx != null)
			{
				bool match = regEx.IsMatch(str);
				alive = match;
				AppUtils.Logger.Info("WebResourceStatus: Antwort entspricht " +
					(match ? "" : "nicht ") + "dem Muster (" + url + ").");
			}
			AppUtils.Logger.Info("WebResourceStatus: Resource ist " +
				(alive ? "alive" : "dead ") + " (" + url + ").");

			// The previous status moves to lastStatus first. On the first check it is still
			// Unknown, so StatusChanged always fires once.
			lastStatus = currentStatus;
			currentStatus = new StatusInfo(DateTime.Now, alive ? Status.Alive : Status.Dead);

			if (StatusUpdated != null)
			{
				StatusUpdated(this, EventArgs.Empty);
			}
			if (StatusChanged != null)
			{
				if (lastStatus.Status != currentStatus.Status)
					StatusChanged(this, EventArgs.Empty);
			}
			if (StatusAlive != null && currentStatus.Status == Status.Alive)
			{
				StatusAlive(this, EventArgs.Empty);
			}
			if (StatusDead != null && currentStatus.Status == Status.Dead)
			{
				StatusDead(this, EventArgs.Empty);
			}
			// The flag is cleared only after all events have run, so an Update call made from a
			// handler, or a timer tick during the check, is ignored.
			isUpdating = 0;
		}
		private void BeginGetResponseCallback(IAsyncResult asyncResult)
		{
			// AsyncState carries the request that Update passed to BeginGetResponse.
			WebRequest webRequest = (WebRequest)asyncResult.AsyncState;
			WebResponse webResponse = null;
			try
			{
				webResponse = webRequest.EndGetResponse(asyncResult);
			}
			catch (Exception e)
			{
				AppUtils.Logger.Info("WebResourceStatus: Fehler in BeginGetResponseCallback: " + e.Message + " (" + url + ").");
				WebException we = e as WebException;
				if (we != null && we.Response != null)
					we.Response.Close();
			}
			ProcessWebResponse(webResponse);
		}
	}
}
