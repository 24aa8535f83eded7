/*
 * Keeps a running minimum and maximum per observed field and remembers the row that last moved
 * either bound. The set of observed field IDs comes from the governance data and gets a zeroed
 * ColumnMinMax per ID. Each Update call folds one numeric field value into its entry and reports
 * through the returned ColumnMinMax whether a bound changed.
 */
using MarketManager.Core;
using MarketManager.Data.Fields;
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Ui.Quotelist.CellViewer;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Data
    {
    /// <summary>
    /// Minimum and Maximum list to observe from
    /// </summary>
    public class MinMaxList :Dictionary<string, ColumnMinMax>
        {
        /// <summary>
        /// Constructor. Create a new minmax list
        /// </summary>
        /// <param name="governanceData">the governance data</param>
        public MinMaxList(QuoteListGovernanceData governanceData)
            {
            minMaxFilterFields = new List<string>();
            foreach (string entry in governanceData.FieldIdForMinMaxObserverList)
                {
                // Dictionary.Add throws on a repeated ID, so the governance list must hold each
                // field ID once.
                this.Add(entry, new ColumnMinMax());
                minMaxFilterFields.Add(entry);
                }
            }

        /// <summary>
        /// Updates the minmax values from the cells
        /// </summary>
        /// <param name="field">the field</param>
        /// <param name="cells">the cells</param>
        /// <returns>a ColumnMinMax object with changed data</returns>
        public ColumnMinMax Update(Field field, List<Cell> cells)
            {
            // With no cells, the call logs and returns a fresh, unchanged ColumnMinMax instead of
            // null.
            if (cells.Count > 0)
                {
                return Update(field, cells[0].ParentRow);
                }
            AppUtils.Logger.Info("Fehler in MinMaxList: cells enthält keine Zellen!!!"); 
            return new ColumnMinMax();
            }

        /// <summary>
        /// Updates the minmax values from rows
        /// </summary>
        /// <param name="field">the field</param>
        /// <param name="row">the row</param>
        /// <returns>a ColumnMinMax object with changed data</returns>
        public ColumnMinMax Update(Field field, CellRow row)
            {           
            bool doMinMaxTreatment = false;
            string fieldID = String.Empty;
            // A dynamic field is checked against the observed list by the ID that IsDynamicField
            // returns, while its bounds are stored below under the field's own metadata ID.
            if (MainUi.Instance.DataCore.FieldServer.IsDynamicField(field.MetaData.Id, out fieldID))
                {
                doMinMaxTreatment = minMaxFilterFields.Contains(fieldID);
                }
            else
                {
                doMinMaxTreatment = minMaxFilterFields.Contains(field.MetaData.Id);
                }

            // Fields that are not observed give null, as do observed fields that are neither
            // double nor integer, since colMinMax then stays null.
            if (!doMinMaxTreatment)
                {
                return null;
                }

            ColumnMinMax colMinMax = null;
            if (field.IsDoubleValue || field.IsIntegerValue)
                {
                // An entry is created on first use for IDs not added by the constructor, such as
                // dynamic fields.
                if (!TryGetValue(field.MetaData.Id, out colMinMax))
                    {
                    colMinMax = new ColumnMinMax();
                    Add(field.MetaData.Id, colMinMax);
                    }
                // Reset on every call so the flag describes only this update.
                colMinMax.changed = false;
                if (field.HasValidValue)
                    {
                    double oldMax = colMinMax.max;
                    double oldMin = colMinMax.min;
                    if (field.IsDoubleValue)
                        {
                        colMinMax.max = Math.Max(colMinMax.max, field.DoubleValue);
                        colMinMax.min = Math.Min(colMinMax.min, field.DoubleValue);
                        }
                    else if (field.IsIntegerValue)
                        {
                        colMinMax.max = Math.Max(colMinMax.max, field.IntegerValue);
                        colMinMax.min = Math.Min(colMinMax.min, field.IntegerValue);
                        }

                    // Example: starting from min 0 and max 0, the value 12.5 raises max to 12.5
                    // and sets maxRow; a later -3 leaves max alone, lowers min and sets minRow; a
                    // further 5 changes neither, so changed stays false.
                    if (colMinMax.max != oldMax)
                        {
                        colMinMax.changed = true;
                        colMinMax.maxRow = row;
                        }
                    else if (colMinMax.min != oldMin)
                        {
                        colMinMax.changed = true;
                        colMinMax.minRow = row;
                        }
                    }
                }

            return colMinMax;
            }

        public List<string> minMaxFilterFields;
        }

    /// <summary>
    /// Holds the min max values
    /// </summary>
    public class ColumnMinMax
        {
        /// <summary>
        /// Both bounds start at 0 and both rows at null until Update records a value.
        /// </summary>
        public ColumnMinMax() { }

        public double min = 0, max = 0;
        public bool changed = false;
        public CellRow minRow = null, maxRow = null;
        }
    }
