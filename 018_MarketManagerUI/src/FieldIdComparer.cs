/*
 * Sorts Infragistics grid cells by their values through AlphaNumericComparer, so numeric IDs order
 * by value. Pairs that are not both cells compare as equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MarketManager.Ui {
    public class FieldIdComparer : IComparer {

        AlphaNumericComparer alphaNumericComparer;

        public FieldIdComparer(IFormatProvider numberFormat) {
            // Building this also resets the number format shared by every AlphaNumericComparer.
            alphaNumericComparer = new AlphaNumericComparer(numberFormat);
        }

        public int Compare(object x, object y) {

            if (x is Infragistics.Win.UltraWinGrid.UltraGridCell && y is Infragistics.Win.UltraWinGrid.UltraGridCell) {
                return alphaNumericComparer.Compare(((Infragistics.Win.UltraWinGrid.UltraGridCell)x).Value, ((Infragistics.Win.UltraWinGrid.UltraGridCell)y).Value);
            }
            else {
                return 0;
            }
        }
    }
}
