/*
 * Builds the title text for matrix cells whose value is a Field, putting the field's id or name
 * first depending on the sort criterion set through the property, and returns the same text for
 * DDE. Title cells report no field change.
 */
using System;
using System.Drawing.Drawing2D;

using Raldator.Gdi;

using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.AllFields
{
    public class FieldTitleCellViewer : CellViewer
    {
        public FieldTitleCellViewer(Painters painters, TextOptions textOptions)
            : base(painters, textOptions)
        {

        }

        protected override FieldChange GetFieldChange(MatrixCell cell)
        {
            return FieldChange.Undefined;
        }

        private SortCriterionType sortCriterion = SortCriterionType.FieldID;
        public SortCriterionType SortCriterionType
        {
            get
            {
                return this.sortCriterion;
            }
            set
            {
                this.sortCriterion = value;
            }
        }

        public override string GetCellText(MatrixCell cell)
        {
            if (cell.Value is Field)
            {
                Field field = cell.Value as Field;
                string id = field.MetaData.Id;
                string name = field.MetaData.Name;
                // Fallback "id - name" form, kept only when the criterion is neither FieldID nor
                // FieldName.
                string result = field.MetaData.Id + " - " + field.MetaData.Name;
                if (this.sortCriterion == SortCriterionType.FieldID)
                {
                    // For id "12" and name "Bid" this gives "12 (Bid)".
                    result = String.Format("{0} ({1})", id, name);
                }
                else if (this.sortCriterion == SortCriterionType.FieldName)
                {
                    // The same field gives "Bid (12)" when sorting by name.
                    result = String.Format("{0} ({1})", name, id);
                }
                return result;
            }
            // Null or non-Field values fall through to an empty title.
            return "";
        }

        public override object GetCellValueForDDE(MatrixCell cell)
        {
            return this.GetCellText(cell);
        }
    }
}
