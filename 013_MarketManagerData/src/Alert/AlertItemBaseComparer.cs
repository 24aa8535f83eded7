#region Using directives

using System.Collections.Generic;

#endregion Using directives

namespace MarketManager.Data.Alert
{
    /// <summary>
    /// Die AlertItemBaseComparer-Klasse implementiert das IComparer-Interface und vergleicht zwei Alerts. Die
    /// Sortierung liefert das Ergebnis, auf welcher der Alerts vor bzw. nach dem anderen Alert in einer Liste sein
    /// soll. Die Sortierregeln sind über die Enumeration SortableAttributes einstellbar. Die Sortierung bezieht
    /// sich hierbei allerdings nur auf die gemeinsamen Felder der Alerts.
    /// </summary>
    public abstract class AlertItemComparer<T> : IComparer<T> where T : AlertItemBase
    {
        // Es kann über verschiedene Werte sortiert werden. Diese Enumeration stellt diese dar.
        public enum SortableAttributes
        {
            Field = 0,
            ValidTo = 1,
            ServerState = 2,
            LowerLimit = 10,
            UpperLimit = 11,
            Comment = 12,
            CompareValue = 20,
            Value = 21,
        };

        /// <summary>
        /// Aktuelle Sortierprämisse.
        /// </summary>
        private SortableAttributes sortBy;

        /// <summary>
        /// Gibt die aktuelle Sortierprämisse an bzw. setzt sie neu.
        /// </summary>
        /// <remarks>
        /// Die Sortierung bezieht sich nur auf die Felder, die von beiden Alerts unterstützt werden.
        /// </remarks>
        public SortableAttributes SortBy
        {
            get { return sortBy; }
            set { sortBy = value; }
        }

        /// <summary>
        /// Der Konstruktor setzt die Sortierregel auf den angegebenen Wert.
        /// </summary>
        /// <param name="sortBy">Sortierregel.</param>
        public AlertItemComparer(SortableAttributes sortBy)
        {
            this.sortBy = sortBy;
        }

        /// <summary>
        /// Vergleicht zwei Alerts. Dieser Kompator berücksichtigt nur die Werte, die in beiden Alerts enthalten ist.
        /// </summary>
        /// <param name="x">Erster Alert.</param>
        /// <param name="y">Zweiter Alert.</param>
        /// <returns>Gibt Ergebnis der Sortierung an.</returns>
        public virtual int Compare(T x, T y)
        {
            int result;

            switch (sortBy)
            {
                default:
                    result = 0;
                    break;
                case SortableAttributes.Field:
                    // Throws if x has a null FieldName; the same applies to Comment below.
                    result = x.FieldName.CompareTo(y.FieldName);
                    break;
                case SortableAttributes.ValidTo:
                    result = x.ValidTo.CompareTo(y.ValidTo);
                    break;
                case SortableAttributes.ServerState:
                    // Status is ordered by its name text, not its numeric value.
                    result = x.Status.ToString().CompareTo(y.Status.ToString());
                    break;
                case SortableAttributes.Comment:
                    result = x.Comment.CompareTo(y.Comment);
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// Sortiert ein NumericAlertItem. Diese Klasse implementiert das IComparer-Interface und erweitert die AlertItemComparer-Klasse um die
    /// numerischen Sortierparameter. Die gemeinsamen Sortierparameter, die alle Alerts besitzen werden von der AlertItemComparer-Klasse
    /// getestet.
    /// "Sortierregeln sind über die Enumeration SortableAttributes einstellbar."
    /// </summary>
    public class NumericAlertComparer : AlertItemComparer<NumericAlertItem>
    {
        /// <summary>
        /// Der Konstruktor setzt die Sortierregel auf den angegebenen Wert.
        /// </summary>
        /// <param name="sortBy">Sortierregel.</param>
        public NumericAlertComparer(SortableAttributes sortBy)
            : base(sortBy)
        {
        }

        /// <summary>
        /// Vergleicht zwei Alerts. Dieser Kompator berücksichtigt die gemeinsamen Werte der Alerts, welche im AlertItemComparer
        /// Kompator behandelt werden so als auch die im NumericAlert zusätzlich definierten Attribute.
        /// </summary>
        /// <param name="x">Erster Alert.</param>
        /// <param name="y">Zweiter Alert.</param>
        /// <returns>Gibt Ergebnis der Sortierung an.</returns>
        public override int Compare(NumericAlertItem x, NumericAlertItem y)
        {
            // The base result is kept unless it is 0; for LowerLimit and UpperLimit the base
            // always returns 0.
            int result = base.Compare(x, y);
            if (0 == result)
            {
                switch (SortBy)
                {
                    default:
                        result = 0;
                        break;
                    case SortableAttributes.LowerLimit:
                        result = NullableDoubleCompare(x.LowBoundary, y.LowBoundary);
                        break;
                    case SortableAttributes.UpperLimit:
                        result = NullableDoubleCompare(x.HighBoundary, y.HighBoundary);
                        break;
                }
            }

            return result;
        }
        /// <summary>
        /// A value sorts before a missing one: (1.5, null) gives -1, (null, 2.0) gives 1, (null,
        /// null) gives 0.
        /// </summary>
        private int NullableDoubleCompare(double? x, double? y)
        {
            if (x.HasValue && y.HasValue)
            {
                return x.Value.CompareTo(y.Value);
            }
            else if (x.HasValue && !y.HasValue)
            {
                return -1;
            }
            else if (!x.HasValue && y.HasValue)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Sortiert ein TextAlert. Diese Klasse implementiert das IComparer-Interface und erweitert die AlertItemComparer-Klasse um die
    /// zusätzlichen Sortierparameter. Die gemeinsamen Sortierparameter, die alle Alerts besitzen werden von der AlertItemComparer-Klasse
    /// getestet.
    /// Sortierregeln sind über die Enumeration SortableAttributes einstellbar.
    /// </summary>
    public class TextAlertComparer : AlertItemComparer<TextAlertItem>
    {
        /// <summary>
        /// Der Konstruktor setzt die Sortierregel auf den angegebenen Wert.
        /// </summary>
        /// <param name="sortBy">Sortierregel.</param>
        public TextAlertComparer(SortableAttributes sortBy)
            : base(sortBy)
        {
        }

        /// <summary>
        /// Vergleicht zwei Alerts. Dieser Kompator berücksichtigt die gemeinsamen Werte der Alerts, welche im AlertItemComparer
        /// Kompator behandelt werden so als auch die im TextAlert zusätzlich definierten Attribute.
        /// </summary>
        /// <param name="x">Erster Alert.</param>
        /// <param name="y">Zweiter Alert.</param>
        /// <returns>Gibt Ergebnis der Sortierung an.</returns>
        public override int Compare(TextAlertItem x, TextAlertItem y)
        {
            // The base result is overwritten only for CompareValue and Value; every other
            // attribute keeps it.
            int result = base.Compare(x, y);

            switch (SortBy)
            {
                default:
                    break;
                case SortableAttributes.CompareValue:
                    result = x.AlertCharValues.BoundaryValue.CompareTo(y.AlertCharValues.BoundaryValue);
                    break;
                case SortableAttributes.Value:
                    result = x.AlertCharValues.InitialValue.CompareTo(y.AlertCharValues.InitialValue);
                    break;
            }

            return result;
        }
    }
}
