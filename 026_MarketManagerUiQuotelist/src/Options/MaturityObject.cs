using System;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;
using MarketManager.Data;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Quotelist.Options
{
    /// <summary>
    /// Kapselt ein Fälligkeitsdatum für die Benutzung in TypeConvertern.
    /// </summary>
    [Obsolete("Benutzen Sie stattdessen das neue MultiInstrumentOptionPanel")]
    public class MaturityObject : StrikeOrMaturityObject
    {
        private DateTime maturity = DateTime.MinValue;

        /// <summary>
        /// Erstellt ein neues MaturityObject.
        /// </summary>
        /// <param name="maturity">Das Fälligkeitsdatum.</param>
        public MaturityObject(DateTime maturity)
        {
            this.maturity = maturity;
        }

        /// <summary>
        /// Liefert oder setzt das Datum.
        /// </summary>
        public DateTime Maturity
        {
            get
            {
                return maturity;
            }
            set
            {
                maturity = value;
            }
        }

        /// <summary>
        /// Liefert ein String-Repräsentation des Wertes zurück.
        /// </summary>
        public override string Value
        {
            // Day and two-digit year as numbers, with the month as the current culture's
            // abbreviated name, joined by dots; there is no time part.
            get { return maturity.ToString("dd.MMM.yy"); }
        }
    }
}
