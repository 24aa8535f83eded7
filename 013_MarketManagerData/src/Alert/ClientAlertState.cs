using System;

namespace MarketManager.Data.Alert
{
    /// <summary>
    /// Carries an alert's display state, text and trigger boundary.
    /// </summary>
    public class ClientAlertState : IComparable<ClientAlertState>
    {
        /// <summary>
        /// Enumeration, die Werte des ClientAlertStateEnum enthält.
        /// </summary>
        private ClientAlertStateEnum state = ClientAlertStateEnum.None;
        /// <summary>
        /// Enumeration, die Werte des ClientAlertStateEnum enthält.
        /// </summary>
        public ClientAlertStateEnum State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
            }
        }

        private string text;
        /// <summary>
        /// Text, der im AlertControl angezeigt wird.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }
        private double tiggerBoundary;
        public double TiggerBoundary
        {
            get
            {
                return this.tiggerBoundary;
            }
            set
            {
                this.tiggerBoundary = value;
            }
        }
        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public ClientAlertState()
            : this(ClientAlertStateEnum.None)
        {
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="_state">Status mit Werten aus der ClientAlertStateEnum.</param>
        public ClientAlertState(ClientAlertStateEnum _state)
        {
            this.state = _state;
        }

        /// <summary>
        /// Implementierung des Inteface IComparable<ClientAlertState> zur Sortierung
        /// nach ClientAlertState asc.
        /// </summary>
        public int CompareTo(ClientAlertState other)
        {
            var result = 0;
            if (!State.Equals(other.State))
            {
                result = State.CompareTo(other.State);
            }
            return result;
        }
    }
}
