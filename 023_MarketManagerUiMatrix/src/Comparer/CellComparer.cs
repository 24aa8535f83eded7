using System;
using System.Collections;

using MarketManager.Core;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.Comparer
{
    /// <summary>
    /// Implemetiert den allgemeinen Vergleich auf Zellebene für die Sortierung
    /// einer Matrix in auf- oder absteigender  Reihenfolge. Basis ist es die Größergleicl-Prüfung zu implementieren.
    /// Für Spezielle Vergleiche ist es notwendig die Comparer-Klasse von dieser abzuleiten und
    /// die Methode Compare zu überladen und die Sortierrichtung (SortDirection setzen zu initialisieren.
    /// </summary>
    public class CellComparer : IComparer
    {
        
        #region Properties, Class Fields etc.
        /// <summary>
        /// Only a setter is offered; the direction is read solely inside Compare.
        /// </summary>
        private SortDirection sortDirection;
		/// <summary>
		/// Sets the sort direction.
		/// </summary>
		public SortDirection SortDirection
		{
			set{ sortDirection = value; }
		}

        #endregion

        #region Constructors, Destructor etc.
        /// <summary>
        /// Creates a comparer sorting in ascending order.
        /// </summary>
        public CellComparer() : this(SortDirection.Ascending)
		{
			
		}

        /// <summary>
        /// Creates a comparer sorting in the given direction.
        /// </summary>
        /// <param name="sortDirection"></param>
		public CellComparer(SortDirection sortDirection)
		{
			this.sortDirection = sortDirection;
		}

        #endregion

        #region IComparer Members
        /// <summary>
        /// Vergleich auf Zellebene. Der Vergleich richtet sich nach der 
        /// Sortierrichtung die im Konstruktor über Ascending, Decending,None
        /// die Sortierrichtung anzeigt.
        /// </summary>
        /// <param name="x">Die erste Zelle mit Wert für den Vergleich</param>
        /// <param name="y">Die zweite Zelle mit Wert für den Vergleich</param>
        /// <returns>x ist kleiner, gleich oder größer als y</returns>
        public virtual int Compare(object x, object y)
		{
			// None leaves every pair equal, so a sort keeps no defined order.
			if(sortDirection==SortDirection.None )
			{
				return 0;
			}
			if(x == null && y== null)
			{
				return 0;
			}
			// Null sorts after any value, and this holds in both directions because the check
			// comes before the direction switch.
			if(x == null)
			{
				return 1;
			}
			if(y == null)
			{
				return -1;
			}
			// Values of different runtime types are logged and treated as equal rather than
			// throwing.
			if(x.GetType() != y.GetType())
			{
				AppUtils.Logger.Info("Matrix.CellComparer: es werden ZellValues mit unterschiedlichen Typen verglichen: x-Type: " + x.GetType().ToString() + ", y-Type: "+ y.GetType().ToString() + ". Dieser Vergleich wird zurzeit nicht unterstützt. Vervollständigen Sie bitte die Methode.");
				return 0;
			}
			switch(sortDirection)
			{
				case SortDirection.Ascending:
                        //x kleiner
						return CompareValues(x,y);
				case SortDirection.Descending:
                    //y kleiner
						return CompareValues(y,x);
				default:
					break;
			}
			return 0;
		}
        /// <summary>
        /// Implementierung der allgemeinen Größer / Kleiner Prüfung. Beide Operanden x und y sind
        /// Objekte, auf Zellebene. Feinteilige Typ Prüfung für jeden Typ
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>x kleiner, gleich, groesser als y</returns>
		protected virtual int CompareValues(object x, object y) 
		{
            #region Vergleich für bestimmte Typen, die in der Matrix verwendet werden
            // Each branch requires both values to have the same type; a boxed int is never
            // compared with a double here.
            if (x is double && y is double)
            {
                return ((double)x).CompareTo((double)y);
            }
            if (x is int && y is int)
            {
                return ((int)x).CompareTo(((int)y));
            }
            if (x is DateTime && y is DateTime)
            {
                return ((DateTime)x).CompareTo((DateTime)y);
            }
            if (x is string && y is string)
            {
                // String comparison uses string.CompareTo, which is culture-sensitive.
                return ((string)x).CompareTo((string)y);
            }
            #region überladene Felder
            if (x is Field && y is Field)
            {
                return ((Field)x).CompareTo((Field)y);
            }
            #endregion
            #endregion

            // Unsupported types are logged on every comparison and count as equal, so large sorts
            // of such values write many log entries.
            AppUtils.Logger.Info("Matrix.CellComparer: Der Vergleich von " + x.GetType().ToString() + " und " + y.GetType().ToString() + " wird zurzeit nicht unterstützt. Vervollständigen Sie bitte die Methode.");

            return 0;
		}

        #endregion
    }
}
