/*
 * Lends a GdiGraphics drawing surface for a control, creating it on first access from the
 * control's window handle and size and recording when it was last used. When OnlyOnePaintControl
 * is true, a Windows Forms timer ticking every 2000 ms disposes the surface once that long has
 * passed since the last access. The next access then creates a new surface and restarts the timer.
 * DisposeGraphics can release the surface at any time, and Dispose also removes the timer and the
 * control reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;

namespace MarketManager.Ui.Matrix
{
	public class GdiGraphicsObject : IDisposable
	{
		private Control parentControl;
		private GdiGraphics gdiGraphics;
		private DateTime lastUseTime;
		private Timer deleteTimer;

		bool onlyOnePaintControl = false;

		public GdiGraphicsObject(Control control, bool onlyOnePaintControl)
		{
			parentControl = control;
			// Assigned through the property so that true creates and starts the timer. Because the
			// field starts false, passing false does nothing.
			OnlyOnePaintControl = onlyOnePaintControl;
		}

		internal GdiGraphics GdiGraphics
		{
			get
			{
				if (gdiGraphics == null)
				{
					// The timer exists whenever onlyOnePaintControl is true, and stopping and
					// starting it around creation restarts its count.
					if (onlyOnePaintControl)
					{
						deleteTimer.Stop();
					}

					gdiGraphics = new GdiGraphics(Graphics.FromHwnd(parentControl.Handle), true, parentControl.Size);

					if (onlyOnePaintControl)
					{
						deleteTimer.Start();
					}
				}


				lastUseTime = DateTime.Now;
				return gdiGraphics;
				
			}
		}

		/// <summary>
		/// Lets callers check for a surface without the getter creating one.
		/// </summary>
		public bool IsGdiGraphicsEmpty
		{
			get { return gdiGraphics == null; }
		}

		public bool OnlyOnePaintControl
		{
			get { return onlyOnePaintControl; }
			set
			{
				if (onlyOnePaintControl != value)
				{
					onlyOnePaintControl = value;

					if (onlyOnePaintControl)
					{
						InitTimer();
						deleteTimer.Start();
					}
					else
					{
						DisposeTimer();
					}
				}
			}
		}

		private void InitTimer()
		{
			// Any earlier timer is disposed first so its Tick handler is not left attached.
			DisposeTimer();
			deleteTimer = new Timer();
			deleteTimer.Interval = 2000;
			deleteTimer.Tick += new EventHandler(deleteTimer_Tick);
		}

		private void deleteTimer_Tick(object sender, EventArgs e)
		{
			TimeSpan span = DateTime.Now.Subtract(lastUseTime);

			// Example: 2.5 s since last use gives 2500 ms, which is at least the 2000 ms interval,
			// so the surface is disposed. With ticks every 2000 ms, this happens between two and
			// four seconds after the last access.
			if (span.Minutes * 60000 + span.Seconds * 1000 + span.Milliseconds >= deleteTimer.Interval)
			{
				deleteTimer.Stop();
				DisposeGraphics();
			}
		}

		private void DisposeTimer()
		{
			if (deleteTimer != null)
			{
				deleteTimer.Stop();

				deleteTimer.Tick -= new EventHandler(deleteTimer_Tick);
				deleteTimer.Dispose();
				deleteTimer = null;
			}
		}

		public void DisposeGraphics()
		{
			if (gdiGraphics != null)
			{
				gdiGraphics.Dispose();
				gdiGraphics = null;
			}
		}

		#region IDisposable Member

		public void Dispose()
		{
			DisposeTimer();
			DisposeGraphics();
			parentControl = null;
		}

		#endregion
	}
}
