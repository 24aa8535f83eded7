using MarketManager.Core;
using MarketManager.Data.Fields;
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.AllFields
{
    /// <summary>
    /// Stellt die Methode zum Vergleichen der Felder zur Verfügung
    /// </summary>
    public class CustomFieldComparer : IComparer<Field>
    {
        #region Fields (2)

        private SortCriterionType sortCriterion = SortCriterionType.UnSpecified;
        private SortDirectionType sortDirection = SortDirectionType.UnSpecified;

        #endregion Fields
        #region Methods (2)

        #region Public Methods (2)

        /// <summary>
        /// Methode zum Vergleichen der Felder
        /// </summary>
        public int Compare(Field x, Field y)
        {
            // Null fields are rejected rather than ordered, so a list containing null cannot be
            // sorted.
            if (x == null || y == null)
            {
                throw new NullReferenceException("Einen der zu vergleichenden Felder ist null");
            }
            // entweder kein Sortierkriterium gewählt ...
            if (this.sortCriterion == SortCriterionType.UnSpecified)
            {
                //... dann gleich
                return 0;
            }
            // oder nach Feldnummer sortieren ...
            else if (this.sortCriterion == SortCriterionType.FieldID)
            {
                //... in aufsteigender Richtung ...
                if (this.sortDirection == SortDirectionType.Ascending)
                {
                    //... dann als Integer ausgeben
                    int integer;
                    int integer2 = -1;
                    // Ids that do not parse become 0, because TryParse resets the output on
                    // failure; e.g. "abc" sorts alongside "0" and before "5" ascending.
                    int.TryParse(x.MetaData.Id, out integer);
                    int.TryParse(y.MetaData.Id, out integer2);

                    return integer.CompareTo(integer2);
                }
                //... oder in abnehmender Richtung
                else
                {
                    //... ebenfalls als Integer, aber negativ ausgeben
                    int integer;
                    int integer2 = -1;
                    int.TryParse(x.MetaData.Id, out integer);
                    int.TryParse(y.MetaData.Id, out integer2);

                    return integer.CompareTo(integer2) * -1;
                }
            }
            // oder nach Name sortiert werden ...
            else if (this.sortCriterion == SortCriterionType.FieldName)
            {
                //... in aufsteigender Richtung ...
                if (this.sortDirection == SortDirectionType.Ascending)
                {
                    //...dann das Ergebnis des Vergleichs als string-Typ zurückgeben
                    return string.Compare(x.MetaData.Name, y.MetaData.Name);
                }
                //... oder in abnehmender Richtung
                else
                {
                    //... dann das KehrErgebnis des Vergleichs als string-Typen zurückgeben
                    return string.Compare(x.MetaData.Name, y.MetaData.Name) * -1;
                }
            }
            // in allen anderen Fällen ... werden nicht spezifizierte Felder oder grundsätzlich falsche oder fehlende Einstellung
            else
            {
                // Reached only for criterion values other than the three handled ones.
                throw new Exception("Fehler beim Vergleichen von Feldern");
            }
        }

        /// <summary>
        /// Methode zum Initialisieren.
        /// </summary>
        /// <param name="sortCriterion">Sortierkriterium</param>
        /// <param name="sortDirection">Sortierrichtung</param>
        public void Init(SortCriterionType sortCriterion, SortDirectionType sortDirection)
        {
            // Must be called before sorting; the defaults give equality for all pairs.
            this.sortCriterion = sortCriterion;
            this.sortDirection = sortDirection;
        }

        #endregion Public Methods

        #endregion Methods
    }
}
