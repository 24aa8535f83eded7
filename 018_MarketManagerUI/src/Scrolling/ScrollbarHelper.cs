using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Scrolling
{
    /// <summary>
    ///     Helfer zum Einbinden von Scrollbars
    /// </summary>
    public class ScrollbarHelper
        : IDisposable
    {
		#region Members

        /// <summary>
        ///     Die vertikale ScrollBar
        /// </summary>
        #region verticalScrollBar

        private VerticalScrollBar verticalScrollBar;

        #endregion verticalScrollBar


        /// <summary>
        ///     Die horizontale ScrollBar
        /// </summary>
        #region horizontalScrollBar

        private HorizontalScrollBar horizontalScrollBar;

        #endregion horizontalScrollBar


        /// <summary>
        ///     Das gewünschte Containersteuerelement
        /// </summary>
        #region parentControl

        private Control parentControl = null;

        #endregion parentControl


        /// <summary>
        ///     Panel, welches die Ecke zwischen den Scrollbars einnimmt
        /// </summary>
        #region cornerPanel

        private ScrollbarCornerPanel cornerPanel;

        #endregion cornerPanel


        /// <summary>
        ///     Breite der vertikalen ScrollBar
        /// </summary>
        #region VerticalScrollBarWidth

        public const int VerticalScrollBarWidth = 17;

        #endregion VerticalScrollBarWidth


        /// <summary>
        ///     Höhe der horizontalen ScrollBar
        /// </summary>
        #region HorizontalScrollBarHeight

        public const int HorizontalScrollBarHeight = 17;

        #endregion HorizontalScrollBarHeight


        /// <summary>
        ///     Der horizontale Wert
        /// </summary>
        #region horizontalValue

        private int horizontalValue = 0;

        #endregion horizontalValue


        /// <summary>
        ///     Der vertikale Wert
        /// </summary>
        #region verticalValue

        private int verticalValue = 0;

        #endregion verticalValue


        /// <summary>
        ///     Schnittstelle zur horizontalen ScrollBar
        /// </summary>
        #region HorizontalScrollBar

        public IScrollBar HorizontalScrollBar
        {
            get
            {
                return horizontalScrollBar;
            }
        }

        #endregion HorizontalScrollBar


        /// <summary>
        ///     Schnittstelle zur vertikalen ScrollBar
        /// </summary>
        #region VerticalScrollBar

        public IScrollBar VerticalScrollBar
        {
            get
            {
                return verticalScrollBar;
            }
        }

        #endregion VerticalScrollBar


        /// <summary>
        ///     Gibt an, welche ScrollBars in das Containersteuerelement eingefügt werden
        /// </summary>
        #region scrollBarsType

        private ScrollBars scrollbarsType;

        #endregion scrollBarsType


        /// <summary>
        ///     Gibt an, welche ScrollBars in das Containersteuerelement eingefügt werden
        /// </summary>
        #region ScrollBars

        public ScrollBars ScrollBars
        {
            get
            {
                return scrollbarsType;
            }
            set
            {
                // Assigning the current type again does nothing. The field starts as
                // ScrollBars.None, so a constructor call with None attaches no bars at all.
                if (this.scrollbarsType != value)
                {
                    // Vorhandene Scrollbars deaktivieren
                    RemoveVerticalScrollbar();
                    RemoveHorizontalScrollbar();

                    // The type is stored before the Init calls because each of them returns early
                    // unless HasHorizontalScrollBar or HasVerticalScrollBar matches the new type.
                    this.scrollbarsType = value;

                    // Panl zuvor entfernen
                    this.parentControl.Controls.Remove(cornerPanel);

                    // neue Scrollbars aktivieren
                    switch (value)
                    {
                        case ScrollBars.Horizontal:
                            {
                                InitHScrollBar();
                            }
                            break;
                        case ScrollBars.Vertical:
                            {
                                InitVScrollBar();
                            }
                            break;
                        case ScrollBars.Both:
                            {
                                InitHScrollBar();
                                InitVScrollBar();
                                // The corner panel is only attached for Both. Both Remove methods
                                // take it off again, so it never stays behind without a pair of
                                // bars.
                                InitCorner();
                            }
                            break;
                        default:
                            ;
                            break;
                    }
                }
            }
        }

        #endregion ScrollBars


        /// <summary>
        ///     Gibt an, ob eine vertikale Scrollbar vorhanden ist
        /// </summary>
        #region HasVerticalScrollBar

        private bool HasVerticalScrollBar
        {
            get { return scrollbarsType == ScrollBars.Vertical || scrollbarsType == ScrollBars.Both; }
        }

        #endregion HasVerticalScrollBar


        /// <summary>
        ///     Gibt an, ob eine horizontale Scrollbar vorhanden ist
        /// </summary>
        #region HasHorizontalScrollBar

        private bool HasHorizontalScrollBar
        {
            get { return scrollbarsType == ScrollBars.Horizontal || scrollbarsType == ScrollBars.Both; }
        }

        #endregion HasHorizontalScrollBar


        /// <summary>
        ///     Das ScrollableHelper Steuerelement
        /// </summary>
        #region scrollableHelper

        private ScrollableHelper scrollableHelper = null;

        #endregion scrollableHelper


        /// <summary>
        ///     Der Timer, welcher die Tabelle entsprechend den eingestellten scrollen
        /// </summary>
        #region timer

        private Timer timer;

        #endregion timer


        /// <summary>
        ///     Gibt an, ob der Timer läuft
        /// </summary>
        #region timerRun

        private bool timerRun = false;

        #endregion timerRun


        /// <summary>
        ///     Gibt an, ob der Timer laufen darf
        /// </summary>
        #region canTimerRun

        private bool canTimerRun = true;

        #endregion canTimerRun

		#endregion Members


		#region Constructor

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="ScrollbarHelper"/>-Klasse.
		/// </summary>
		/// <param name="control">Das Control, für das ein ScrollbarHelper erstellt werden soll.</param>
		public ScrollbarHelper(Control control)
			: this(control, ScrollBars.Both)
		{
		}


		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="ScrollbarHelper"/>-Klasse.
		/// </summary>
		/// <param name="control">Das Control, für das ein ScrollbarHelper erstellt werden soll.</param>
		/// <param name="scrollableHelper">Der ScrollableHelper.</param>
		public ScrollbarHelper(Control control, ScrollableHelper scrollableHelper)
			: this(control, ScrollBars.Both)
		{
			// This is set after the chained constructor has run. The ScrollBars setter called
			// there does not use IScrollableSizeControl, so the initial bars are unaffected.
			this.scrollableHelper = scrollableHelper;
		}


		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="ScrollbarHelper"/>-Klasse.
		/// </summary>
		/// <param name="control">Das Control, für das ein ScrollbarHelper erstellt werden soll.</param>
		/// <param name="scrollbarsType">Die zu erstellenen ScrollbarArten.</param>
		public ScrollbarHelper(Control control, ScrollBars scrollbarsType)
		{
			// Timer
			timer = new Timer();
			// Value changes that arrive within these 100 ms are gathered into one MoveControls
			// call (see SetTableLocation).
			timer.Interval = 100;
			timer.Tick += timer_Tick;

			// ParentControl
			parentControl = control;

			// Scrollbars
			verticalScrollBar = new VerticalScrollBar();
			// Both bars must exist before ScrollBars is assigned below, because its setter
			// detaches them and reads their properties. The control must not be null, since its
			// MouseWheel event is subscribed right after.
			horizontalScrollBar = new HorizontalScrollBar();

			// CornerPanel
			cornerPanel = new ScrollbarCornerPanel();

			// MouseWheel-Event
			parentControl.MouseWheel += control_MouseWheel;

			// Scrollbars erstellen
			this.ScrollBars = scrollbarsType;
		}

		#endregion Constructor


		#region Methods

		#region Timer-Event

		/// <summary>
		/// Eventhandler für das Tick-Event.
		/// </summary>
		/// <param name="sender">Das Event sendende Objekt.</param>
		/// <param name="e">Parameter des Events.</param>
		private void timer_Tick(object sender, EventArgs e)
		{
			// Tabellenposition setzen
			SetTableLocation();
		}


		/// <summary>
		/// Setzt die Position der Tabelle anhand der Position der Scrollbar.
		/// </summary>
		internal void SetTableLocation()
		{
			// Timer stoppen
			timer.Stop();
			// The timer is stopped first so the next ValueChanged can start a fresh interval.
			// timerRun is the gate the ValueChanged handlers test.
			timerRun = false;

			// Unterschiede ermitteln
			int xOffset = this.HorizontalScrollBar.Value - this.horizontalValue;
			// Offsets are measured against the values last applied, so several changes in one
			// interval move the content once. Example: vertical 0 -> 30 -> 60 before the tick
			// gives a single MoveControls(0, 60).
			int yOffset = this.VerticalScrollBar.Value - this.verticalValue;

			// Controls verschieben
			this.IScrollableSizeControl.MoveControls(xOffset, yOffset);
			// The applied values are stored only after the move, so the next tick moves by the
			// difference from this point.
			this.horizontalValue = this.HorizontalScrollBar.Value;
			this.verticalValue = this.VerticalScrollBar.Value;
		}

		#endregion Timer-Event


		#region ControlEvents

		/// <summary>
		/// Eventhandler für das MouseWheel-Event.
		/// </summary>
		/// <param name="sender">Das Event sendende Objekt.</param>
		/// <param name="e">Parameter des Events.</param>
		private void control_MouseWheel(object sender, MouseEventArgs e)
		{
			// A wheel rolled away from the user gives a positive delta; negating it lowers the
			// value and scrolls up. One notch of 120 lowers it by 120, clamped by
			// AddValueToVerticalScrollbar.
			this.AddValueToVerticalScrollbar(e.Delta * -1);
		}


		/// <summary>
		/// Eventhandler für das SizeChanged-Event.
		/// </summary>
		/// <param name="sender">Das Event sendende Objekt.</param>
		/// <param name="e">Parameter des Events.</param>
		void control_SizeChanged(object sender, EventArgs e)
		{
			SizeChanged();
		}


		/// <summary>
		/// Fügt die Scrollbars dem Panrentelement hinzu.
		/// </summary>
		public void AddControlsToParent()
		{
			// Scrollbars einfügen
			verticalScrollBar.Parent = parentControl;
			horizontalScrollBar.Parent = parentControl;
			cornerPanel.Parent = parentControl;
		}

		/// <summary>
		/// Wird aufgerufen wenn das Parentelement seine Größe ändert.
		/// </summary>
		public void SizeChanged()
		{
			// Without an IScrollableSizeControl (from the parent or scrollableHelper) nothing is
			// laid out, and the bars keep their last state.
			if (this.IScrollableSizeControl != null)
			{
				// Minimumgröße des eingefügeten Steuerelements
				Size controlSize = this.IScrollableSizeControl.GetMinimumSize();

				// Größe des ParentControls
				Size realSize = this.parentControl.Size;

				this.HorizontalScrollBar.SuspendLayout();
				this.VerticalScrollBar.SuspendLayout();

				//Gibt an, ob eine ScrollBar vorhanden ist, je nachdem ob diese vorhanden ist und eine vorhanden sein soll
				bool hScrollBarVisible = false;
				// First pass: a bar is needed only if the content's minimum size exceeds the
				// parent in that direction and that bar type is enabled.
				bool vScrollBarVisisble = false;

				// Schauen, ob eine horizontale Scrollbar einzeln vorhanden sein muss
				if (controlSize.Width > realSize.Width && HasHorizontalScrollBar)
				{
					hScrollBarVisible = true;
				}

				// Schauen, ob eine vertikale Scrollbar einzeln vorhanden sein muss
				if (controlSize.Height > realSize.Height && HasVerticalScrollBar)
				{
					vScrollBarVisisble = true;
				}

				/*
				 * Scrollbars überlagern das ParentControl
				 * Daher muss geschaut werden, ob eine ScrollBar vorhanden sein muss, da die andere vorhanden ist
				 */

				// Vertikale Scrollbar ist vorhanden. Breite wurde durch horizontale Scrollbar überlagert
				if (HasVerticalScrollBar && hScrollBarVisible && !vScrollBarVisisble)
				{
					// Schauen, ob die Höhe enger wird durch die horizontale ScrollBar
					if (controlSize.Height + ScrollbarHelper.VerticalScrollBarWidth >
						realSize.Height)
					{
						// The bars overlay the parent, so one bar takes 17 pixels from the other
						// direction. Example: parent 300x200, minimum 350x190. The width needs a
						// horizontal bar, and then 190 + 17 > 200 needs the vertical one as well.
						vScrollBarVisisble = true;
					}
				}

				// Horizontale Scrollbar ist vorhanden. Höhe wurde durch vertikale Scrollbar überlagert
				if (HasHorizontalScrollBar && !hScrollBarVisible && vScrollBarVisisble)
				{
					// Schauen, ob die Breite enger wird durch die vertikale ScrollBar
					if (controlSize.Width + ScrollbarHelper.HorizontalScrollBarHeight >
						realSize.Width)
					{
						// This is the mirror case: a vertical bar that is needed by height leaves
						// 17 pixels less width. Each check can only add a bar, so one extra pass
						// covers both orders.
						hScrollBarVisible = true;
					}
				}


				// Werte zurücksetzen, wenn die ScrollBar nicht mehr vorhanden ist

				// horizontale Scrollbar nicht mehr vorhanden
				if (this.HorizontalScrollBar.Displayed && !hScrollBarVisible)
				{
					// A bar about to vanish is reset to 0 while it is still marked Displayed, so
					// the content is not left scrolled with no bar to bring it back.
					this.HorizontalScrollBar.Value = 0;
				}

				// vertikale Scrollbar nicht mehr vorhanden
				if (this.VerticalScrollBar.Displayed && !vScrollBarVisisble)
				{
					this.VerticalScrollBar.Value = 0;
				}

				// Visible shows the control. Displayed is the flag read by
				// GetWidthWithoutScrollbars, GetHeightWithoutScrollbars and
				// BringScrollbarsToFront.
				this.VerticalScrollBar.Visible = vScrollBarVisisble;
				this.VerticalScrollBar.Displayed = vScrollBarVisisble;
				this.HorizontalScrollBar.Visible = hScrollBarVisible;
				this.HorizontalScrollBar.Displayed = hScrollBarVisible;


				// horizontale Scrollbar aktivieren
				if (hScrollBarVisible)
				{
					// Parameter ändern
					this.HorizontalScrollBar.Location = new Point(0, realSize.Height - ScrollbarHelper.HorizontalScrollBarHeight);
					this.HorizontalScrollBar.Height = HorizontalScrollBarHeight;
					// With both bars shown, the horizontal one stops 17 pixels short of the right
					// edge to leave the corner free. Example: a parent width of 300 gives 283.
					this.HorizontalScrollBar.Width = (vScrollBarVisisble) ? realSize.Width - VerticalScrollBarWidth : realSize.Width;
					// The content control receives the bar only after its position and size are
					// final.
					this.IScrollableSizeControl.InitHorizontalScrollBar(this.HorizontalScrollBar);
					// Scrollbar in den Vordergrund holen
					horizontalScrollBar.BringToFront();
				}

				// vertikale Scrollbar aktivieren
				if (vScrollBarVisisble)
				{
					// Parameter ändern
					this.VerticalScrollBar.Location = new Point(realSize.Width - ScrollbarHelper.VerticalScrollBarWidth);
					this.VerticalScrollBar.Width = VerticalScrollBarWidth;
					this.VerticalScrollBar.Height = (hScrollBarVisible) ? realSize.Height - HorizontalScrollBarHeight : realSize.Height;
					this.IScrollableSizeControl.InitVerticalScrollBar(this.VerticalScrollBar);
					// Scrollbar in den Vordergrund holen
					verticalScrollBar.BringToFront();
				}

				// PanelSize
				cornerPanel.Size = new Size((vScrollBarVisisble) ? this.VerticalScrollBar.Width : 0, (hScrollBarVisible) ? this.HorizontalScrollBar.Height : 0);
				// The corner panel has size 0 in any direction whose bar is hidden, so it only
				// shows when both bars do. It sits at the vertical bar's X and the horizontal
				// bar's Y and is brought to front last to cover both bar ends.
				cornerPanel.Location = new Point(VerticalScrollBar.Location.X, HorizontalScrollBar.Location.Y);
				cornerPanel.BringToFront();

				this.HorizontalScrollBar.ResumeLayout();
				this.VerticalScrollBar.ResumeLayout();
			}
		}

		/// <summary>
		/// Wird aufgerufen, wenn sich der Wert der horizontalen Scrollbar ändert.
		/// </summary>
		/// <param name="sender">Das Event sendende Objekt.</param>
		/// <param name="e">Parameter des Events.</param>
		private void hScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// Timer starten
			if (!timerRun && canTimerRun)
			{
				// timerRun keeps a running timer from being restarted, so the tick comes 100 ms
				// after the first change, not after the last one. canTimerRun is false only inside
				// the WithoutChange setters.
				timerRun = true;
				timer.Start();
			}
		}

		/// <summary>
		/// Wird aufgerufen, wenn sich der Wert der vertikalen Scrollbar ändert.
		/// </summary>
		/// <param name="sender">Das Event sendende Objekt.</param>
		/// <param name="e">Parameter des Events.</param>
		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			int value = 0;
			Control uiElement = null;
			int offset = 0;

			// Only page steps are corrected; every other scroll type leaves offset at 0.
			switch (this.VerticalScrollBar.LastScrollEvent)
			{
				case ScrollEventType.LargeIncrement:

					// LastScrollEvent zurücksetzen, damit dieser nicht irrtümlich noch mal erkannt wird.
					this.VerticalScrollBar.LastScrollEvent = ScrollEventType.None;

					// Neue Scrollposition ermitteln und einen vorhandenen FixedHeader holen
					value = this.VerticalScrollBar.Value - this.verticalValue;
					// value is the step since the last applied position. LastScrollEvent is
					// cleared above so that a later value change is not taken for another page
					// step.
					uiElement = this.IScrollableSizeControl.GetFixedHeader(value);

					// Wenn die Scrollbar nun wirklich mal ganz nach unten soll
					// aber das gar nict geht wegen eines FixedHeaders
					if (uiElement != null && uiElement.Height > 0)
					{
						// dann kompensieren wir nun den Verlust (maximal so viel, wie der FixedHeader hoch ist,
						// aber auch nicht darüber hinaus!

						offset = Math.Min(uiElement.Height, (this.VerticalScrollBar.Maximum + 1) - this.VerticalScrollBar.Value - this.VerticalScrollBar.LargeChange) * -1;
					}

					// Example: Maximum 999, LargeChange 100, Value 700, header 30. min(30, 1000 -
					// 700 - 100 = 200) gives -30, so the page step ends at 670. At the end (Value
					// 900) the limit is 0 and no correction is made.
					break;


				case ScrollEventType.LargeDecrement:

					// LastScrollEvent zurücksetzen, damit dieser nicht irrtümlich noch mal erkannt wird.
					this.VerticalScrollBar.LastScrollEvent = ScrollEventType.None;

					// Neue Scrollposition ermitteln und einen vorhandenen FixedHeader holen
					value = 0;
					uiElement = this.IScrollableSizeControl.GetFixedHeader(value);

					// Wenn die Scrollbar nun wirklich mal ganz nach oben soll
					// aber das gar nict geht wegen eines FixedHeaders
					if (uiElement != null && uiElement.Height > 0)
					{
						// dann kompensieren wir nun den Verlust (maximal so viel, wie der FixedHeader hoch ist)

						offset = Math.Min(uiElement.Height, this.VerticalScrollBar.Value);
					}

					// Example: header 30, Value 400 after the step. The offset is +30, giving a
					// final value of 430. At Value 0 the offset is 0, so the top stays reachable.
					break;
			}




			// Eventuell muss der Wert korrigiert werden, da die Scrollbar sonst nicht ans ganze Ende gehen wuerde
			if (offset != 0)
			{
				// The handler is detached while correcting so the adjusted value does not re-enter
				// it. The timer started below still covers the corrected value, because
				// SetTableLocation reads Value when it ticks.
				this.VerticalScrollBar.ValueChanged -= vScrollBar_ValueChanged;
				
				this.VerticalScrollBar.Value += offset;

				this.VerticalScrollBar.ValueChanged += vScrollBar_ValueChanged;
			}

			// Timer starten
			if (!timerRun && canTimerRun)
			{
				timerRun = true;
				timer.Start();
			}
		}

		#endregion ControlEvents


		#region InitScrollBar

		/// <summary>
		/// Aktiviert die horizontale Scrollbar.
		/// </summary>
		/// <param name="value">Der wert.</param>
		/// <param name="maximum">Das Maximum.</param>
		/// <param name="largeChange">Die LargeChange.</param>
		protected virtual void InitHorizontalScrollBar(int value, int maximum, int largeChange)
		{
			// This is ignored when the horizontal direction is not enabled by ScrollBars.
			if (HasHorizontalScrollBar)
			{
				this.HorizontalScrollBar.Value = value;
				this.HorizontalScrollBar.Maximum = maximum;
				this.HorizontalScrollBar.LargeChange = largeChange;
			}
		}

		/// <summary>
		/// Aktiviert die vertikale Scrollbar.
		/// </summary>
		/// <param name="value">Der wert.</param>
		/// <param name="maximum">Das Maximum.</param>
		/// <param name="largeChange">Die LargeChange</param>
		protected virtual void InitVerticalScrollBar(int value, int maximum, int largeChange)
		{
			// This is ignored when the vertical direction is not enabled by ScrollBars.
			if (HasVerticalScrollBar)
			{
				this.VerticalScrollBar.Value = value;
				this.VerticalScrollBar.Maximum = maximum;
				this.VerticalScrollBar.LargeChange = largeChange;
			}
		}

		/// <summary>
		/// Fügt der vertikalen Scrollbar einen Wert hinzu.
		/// </summary>
		/// <param name="difValue">Der neue Wert.</param>
		public void AddValueToVerticalScrollbar(int difValue)
		{
			// Nothing happens while the bar is hidden, so wheel input is dropped when everything
			// fits.
			if (this.verticalScrollBar.Visible)
			{
				int newValue = this.VerticalScrollBar.Value + difValue;
				// The highest value reachable is Maximum - LargeChange + 1, so the last page fills
				// the view. Example: Maximum 999, LargeChange 100. A newValue of 950 becomes 900,
				// and -40 becomes 0.
				this.VerticalScrollBar.Value = Math.Min(Math.Max(newValue, 0), this.VerticalScrollBar.Maximum - this.verticalScrollBar.LargeChange + 1);
			}
		}

		#endregion InitScrollBar


		#region NotifyMethods

		/// <summary>
		/// Initialisiert die horizontale Scrollbar.
		/// </summary>
		private void InitHScrollBar()
		{
			if (HasHorizontalScrollBar)
			{
				// Scrollbar einfügen
				horizontalScrollBar.Parent = parentControl;

				// Parameter der Scrollbars ändern
				this.HorizontalScrollBar.SmallChange = 1;
				this.HorizontalScrollBar.Minimum = 0;
				this.HorizontalScrollBar.Width = HorizontalScrollBarHeight;
				this.HorizontalScrollBar.Visible = false;

				parentControl.Controls.Add(horizontalScrollBar);

				// Event zum Scrollen setzen
				this.HorizontalScrollBar.ValueChanged += hScrollBar_ValueChanged;
			}
		}

		/// <summary>
		/// Initialisiert die ScrollBar für die Ecke zwischen der vertikalen und der horizontalen Scrollbar.
		/// </summary>
		private void InitCorner()
		{
			if (scrollbarsType == ScrollBars.Both)
			{
				// Panel zum Control zufügen
				parentControl.Controls.Add(cornerPanel);
			}
		}

		/// <summary>
		/// Aktiviert die vertikale Scrollbar.
		/// </summary>
		private void InitVScrollBar()
		{
			if (HasVerticalScrollBar)
			{
				// Scrollbar einfügen
				verticalScrollBar.Parent = parentControl;

				// Parameter der Scrollbars ändern
				this.VerticalScrollBar.SmallChange = 1;
				this.VerticalScrollBar.Minimum = 0;
				this.VerticalScrollBar.Width = VerticalScrollBarWidth;
				this.VerticalScrollBar.Visible = false;

				parentControl.Controls.Add(verticalScrollBar);

				// Event zum Scrollen hinzufügen
				this.VerticalScrollBar.ValueChanged += vScrollBar_ValueChanged;
			}
		}

		/// <summary>
		/// Bringt die Scrolbars nach vorne.
		/// </summary>
		public void BringScrollbarsToFront()
		{
			// Scrollbars in den Vordergrund holen
			if (this.VerticalScrollBar.Displayed)
			{
				verticalScrollBar.BringToFront();
			}

			if (this.HorizontalScrollBar.Displayed)
			{
				horizontalScrollBar.BringToFront();
			}

			// Panel in den Vordergrund holen (falls beide Scrollbars vorhanden sind)
			if (this.VerticalScrollBar.Displayed && this.HorizontalScrollBar.Displayed)
			{
				// The corner goes last so it covers the ends of both bars.
				cornerPanel.BringToFront();
			}
		}


		/// <summary>
		/// Gibt die Breite zum Abzug zurück die die vertikale Scrollbar einnehmen soll.
		/// </summary>
		/// <param name="width">Die zurzeitige Breite.</param>
		/// <returns>Die neue Breite.</returns>
		public int GetWidthWithoutScrollbars(int width)
		{
			// The bar width is subtracted only while the bar is Displayed, which SizeChanged keeps
			// equal to Visible.
			return (this.VerticalScrollBar.Displayed) ? width - this.VerticalScrollBar.Width : width;
		}

		/// <summary>
		/// Gibt die Höhe ohne die horizontale Scrollbar zurück.
		/// </summary>
		/// <param name="height">Die zurzeitige Höhe.</param>
		/// <returns>Die neue Höhe.</returns>
		public int GetHeightWithoutScrollbars(int height)
		{
			return (this.HorizontalScrollBar.Displayed) ? height - this.HorizontalScrollBar.Height : height;
		}

		/// <summary>
		/// Setzt den Wert der vertikalen Scrollbar.
		/// </summary>
		/// <param name="newValue">Der neue Wert</param>
		public void SetVerticalScrollbarValueWithoutChange(int newValue)
		{
			// canTimerRun stops the ValueChanged handler from starting the timer, and
			// verticalValue is synced right after. As a result, no tick moves the content for this
			// change.
			canTimerRun = false;

			this.VerticalScrollBar.Value = newValue;
			this.verticalValue = this.VerticalScrollBar.Value;

			canTimerRun = true;
		}

		/// <summary>
		/// Setzt den Wert der horizontalen Scrollbar.
		/// </summary>
		/// <param name="newValue">Der neue Wert</param>
		public void SetHorizontalScrollbarValueWithoutChange(int newValue)
		{
			// This works the same way as the vertical setter, with horizontalValue.
			canTimerRun = false;

			this.HorizontalScrollBar.Value = newValue;
			this.horizontalValue = this.HorizontalScrollBar.Value;

			canTimerRun = true;
		}

		/// <summary>
		/// Entfernt die vertikale Scrollbar.
		/// </summary>
		private void RemoveVerticalScrollbar()
		{
			if (this.VerticalScrollBar != null)
			{
				// Event ggf. entfernen
				this.VerticalScrollBar.ValueChanged -= vScrollBar_ValueChanged;

				// Scrollbar aus Containersteuerelement entfernen
				parentControl.Controls.Remove(verticalScrollBar);
				// The corner panel goes with either bar. Controls.Remove ignores a control that is
				// not in the collection, so removing it twice has no effect.
				parentControl.Controls.Remove(cornerPanel);

				// Eigenschaft setzen
				this.VerticalScrollBar.Displayed = false;
			}
		}

		/// <summary>
		/// Entfernt die horizontalen Scrollbar.
		/// </summary>
		private void RemoveHorizontalScrollbar()
		{
			if (this.HorizontalScrollBar != null)
			{
				// Event ggf. entfernen
				this.HorizontalScrollBar.ValueChanged -= hScrollBar_ValueChanged;

				// Scrollbar aus Containersteuerelement entfernen
				parentControl.Controls.Remove(horizontalScrollBar);
				parentControl.Controls.Remove(cornerPanel);

				// Eigenschaft setzen
				this.HorizontalScrollBar.Displayed = false;
			}
		}

		#endregion NotifyMethods

		/// <summary>
		/// Entsorgt den ScrollbarHelper.
		/// </summary>
		public void Dispose()
		{
			// Timer entsorgen
			if (timer != null)
			{
				// The timer is stopped and detached first so that no tick reaches SetTableLocation
				// after the bars are disposed below.
				timer.Stop();
				timer.Tick -= timer_Tick;
				timer.Dispose();
				timer = null;
			}

			// MouseWheel-Event entfernen
			if (parentControl != null)
			{
				parentControl.MouseWheel -= control_MouseWheel;
			}

			// Scrollbars entfernen
			RemoveVerticalScrollbar();
			// The bars are taken out of the parent before being disposed. parentControl is still
			// needed for that, so it is cleared last.
			RemoveHorizontalScrollbar();

			// verticalScrollBar entsorgen
			if (verticalScrollBar != null)
			{
				verticalScrollBar.Dispose();
				verticalScrollBar = null;
			}

			// horizontalScrollBar entsorgen
			if (horizontalScrollBar != null)
			{
				horizontalScrollBar.Dispose();
				horizontalScrollBar = null;
			}

			// parentControl nullen
			parentControl = null;
		}

		/// <summary>
		/// Ruft das IScrollableSizeControl ab.
		/// </summary>
		private IScrollableSizeControl IScrollableSizeControl
		{
			get
			{
				// The parent itself takes precedence over scrollableHelper. With neither, the
				// result is null and SizeChanged does nothing.
				if (this.parentControl is IScrollableSizeControl)
				{
					return this.parentControl as IScrollableSizeControl;
				}
				else if(scrollableHelper != null)
				{
					return scrollableHelper;
				}

				return null;
			}
		}

		#region IAppearance Members

		/// <summary>
		/// Das Aussehen des Controls setzen.
		/// </summary>
		/// <param name="appearance">Das Erscheinungsbild.</param>
		public void ApplyAppearance(IAppearance appearance)
		{
			AppearanceUtil.ApplyAppearance(verticalScrollBar, appearance, false);
			AppearanceUtil.ApplyAppearance(horizontalScrollBar, appearance, false);
			AppearanceUtil.ApplyAppearance(cornerPanel, appearance, false);
		}

		#endregion

		#endregion Methods
	}
}
