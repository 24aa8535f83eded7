using System;
using Infragistics.Win.UltraWinScrollBar;
using System.Windows.Forms;
using System.Drawing;

namespace MarketManager.Ui.Scrolling
{
	/// <summary>
	/// This is an UltraScrollBar fixed to vertical orientation. It remembers the last page step and
	/// carries a Displayed flag separate from Visible. Its explicit IScrollBar members forward to
	/// the base control, so ScrollbarHelper can work through the interface alone.
	/// </summary>
	public class VerticalScrollBar : UltraScrollBar, IScrollBar
	{
		#region Events

        public event EventHandler DisplayedChanged;

        #endregion Events


		#region Members

        /// <summary>
        ///     Gibt an, ob eine vertikale Scrollbar sichtbar ist, wenn sie sichtbar sein sollte
        /// </summary>
        #region displayed

        private bool displayed = false;

        #endregion displayed


        /// <summary>
        ///     Indikator, was der letzte Scrollevent war (große Schritten nach unten/oben o.ä.)
        /// </summary>
        #region lastScrollEvent

        private ScrollEventType lastScrollEvent = ScrollEventType.None;

        #endregion lastScrollEvent


        #endregion Members


		#region Konstruktor

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="VerticalScrollBar"/>-Klasse.
		/// </summary>
		public VerticalScrollBar()
		{
			base.Orientation = System.Windows.Forms.Orientation.Vertical;
		}

		#endregion Konstruktor


		#region Methods

        /// <summary>
        /// Wird aufgerufen, wenn ein Scrollevent ausgelöst wird.
        /// </summary>
        /// <param name="e">Die Scrollparameter.</param>
        protected override void OnScroll(ScrollEventArgs e)
        {
            // Only page steps are remembered, for ScrollbarHelper's fixed-header correction. Other
            // scroll types such as arrows or thumb drags reset the value to None.
            switch (e.Type)
            {
                case System.Windows.Forms.ScrollEventType.LargeDecrement:
                    lastScrollEvent = ScrollEventType.LargeDecrement;
                    break;

                case System.Windows.Forms.ScrollEventType.LargeIncrement:
                    lastScrollEvent = ScrollEventType.LargeIncrement;
                    break;

                // EndScroll leaves the value untouched, so a page step recorded just before it
                // survives.
                case System.Windows.Forms.ScrollEventType.EndScroll:
                    break;

                default:
                    lastScrollEvent = ScrollEventType.None;
                    break;
            }


            // The value is set before base.OnScroll, so handlers of the Scroll event raised there
            // already see it.
            base.OnScroll(e);
        }

		#endregion Methods


		#region Properties

        /// <summary>
        ///     Gibt an, ob eine vertikale Scrollbar sichtbar ist, wenn sie sichtbar sein sollte
        /// </summary>
        #region Displayed

        public bool Displayed
        {
            get
            {
                return displayed;
            }
            set
            {
                // DisplayedChanged is raised only on an actual change, never when the same value
                // is set again.
                if (this.displayed != value)
                {
                    this.displayed = value;

                    if (DisplayedChanged != null)
                    {
                        DisplayedChanged(this, new EventArgs());
                    }
                }
            }
        }

        #endregion Displayed

        
        /// <summary>
        ///     Indikator, was der letzte Scrollevent war (große Schritten nach unten/oben o.ä.)
        /// </summary>
        #region LastScrollEvent

        public ScrollEventType LastScrollEvent
        {
            get
            {
                return lastScrollEvent;
            }
            set
            {
                // ScrollbarHelper clears this to None after handling a page step.
                lastScrollEvent = value;
            }
        }

        #endregion LastScrollEvent


		#endregion Properties


		#region IScrollBar Member

		/// <summary>
		/// Tritt ein bei änderung des Wertes.
		/// </summary>
		event EventHandler IScrollBar.ValueChanged
		{
			add
			{
				base.ValueChanged += value;
			}
			remove
			{
				base.ValueChanged -= value;
			}
		}

		/// <summary>
		/// Tritt ein wenn gescrollt wird.
		/// </summary>
		event ScrollEventHandler IScrollBar.Scroll
		{
			add
			{
				base.Scroll += value;
			}
			remove
			{
				base.Scroll -= value;
			}
		}

		/// <summary>
		/// Ruft den Wert ab oder legt diesen fest, der angibt, ob die Scrollbar angezeigt wird.
		/// </summary>
		bool IScrollBar.Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		/// <summary>
		/// Ruft die Höhe der Scrollbar ab oder legt diese fest.
		/// </summary>
		int IScrollBar.Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		/// <summary>
		///  Ruft die Breite der Scrollbar ab oder legt diese fest.
		/// </summary>
		int IScrollBar.Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// Ruft die obere, linke Koordinate der Scrollbar relativ zur Oberfläche des Steuerelements ab oder legt diese fest.
		/// </summary>
		Point IScrollBar.Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		/// <summary>
		/// Ruft einen Wert ab, der den Minimalwert des Bereichs der Scrollbar angibt, oder legt diesen Minimalwert fest.
		/// </summary>
		int IScrollBar.Minimum
		{
			get
			{
				return base.Minimum;
			}
			set
			{
				base.Minimum = value;
			}
		}

		/// <summary>
		/// Ruft einen Wert ab, der den Maximalwert des Bereichs der Scrollbar angibt, oder legt diesen Maximalwert fest.
		/// </summary>
		int IScrollBar.Maximum
		{
			get
			{
				return base.Maximum;
			}
			set
			{
				base.Maximum = value;
			}
		}

		/// <summary>
		/// Ruft die Zahl der Schritte ab oder legt diese fest, die für eine Zeile vorgenommen werden.
		/// </summary>
		int IScrollBar.SmallChange
		{
			get
			{
				return base.SmallChange;
			}
			set
			{
				base.SmallChange = value;
			}
		}

		/// <summary>
		/// Ruft die Zahl der Schritte ab oder legt diese fest, die für eine Seite vorgenommen werden.
		/// </summary>
		int IScrollBar.LargeChange
		{
			get
			{
				return base.LargeChange;
			}
			set
			{
				base.LargeChange = value;
			}
		}

		/// <summary>
		/// Ruft einen numerischen Wert für die aktuelle Position der Bildlaufleiste ab oder legt diesen fest.
		/// </summary>
		int IScrollBar.Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				base.Value = value;
			}
		}

		/// <summary>
		/// Setzt die Layoutlogik für das Steuerelement aus.
		/// </summary>
		void IScrollBar.SuspendLayout()
		{
			base.SuspendLayout();
		}

		/// <summary>
		/// Wird aufgerufen, um die Layoutlogik wieder aufzunehmen.
		/// </summary>
		void IScrollBar.ResumeLayout()
		{
			base.ResumeLayout();
		}

		#endregion
	}
}
