using System;
using System.Collections.Generic;

using MarketManager.Core;

namespace MarketManager.Ui.Settings.Classes
{
    /// <summary>
    /// Klasse für die Konfiguration der ArbitrageList 
    /// welche mehrere Expcahnge-Namen in einem String übergeben bekommt. 
    /// </summary>
    public class ArbitrageList : ControlListSettings
    {
        /// <summary>
        /// Exchange names are stored under this key as one comma-separated string, empty by
        /// default.
        /// </summary>
        public ArbitrageList() :
            base("ARBITAGE_LIST_EXCHANGES_SORT", string.Empty, ',') {}

        /// <summary>
        /// gibt die Exchange-Namen  aus einer Liste zurück
        /// </summary>
        public List<string> SelectedExchanges
        {
            // The list order is the exchange sort order.
            get { return this.ValueList; }
            set { this.ValueList = value; }
        }
    }
}
