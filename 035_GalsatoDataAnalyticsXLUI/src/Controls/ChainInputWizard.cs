/*
 * Builds a galsatoChain worksheet formula from the child controls (chain name, selected output
 * fields, output options) and writes it into the active Excel cell. ApplyChanges calls
 * GetFormulaText and assigns the result, while name-input state changes are re-raised as
 * DaxlInputChanged so the host can re-check the input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public partial class ChainInputWizard : UserControl, IDaxlTreeControl, IParametersControl
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event EventHandler DaxlInputChanged = (e, l) => { };
        public event EventHandler InputSizeChanged = (e, l) => { };

        public ChainInputWizard()
        {
            InitializeComponent();
            // Subscribing must follow InitializeComponent, which creates chainNameInput1.
            chainNameInput1.OnInputStateChanged += OnInputChanged;
        }

        private void OnInputChanged(object sender, EventArgs eventArgs)
        {
            DaxlInputChanged(this, EventArgs.Empty);
        }

        public virtual string GetFormulaText()
        {
            var formula = string.Empty;

            if (ExcelAddin.Instance != null)
            {
                var quote = '"';
                var sep = ",";
                string range = "";
                // The range argument names the cell below the active cell, or the cell to its
                // right when line-wise output is checked. For example, with active cell C5 (column
                // 3, row 5): unchecked gives "C6"; checked gives column 4's letter followed by 5.
                if (!outputOptions1.CB_LINEWISE.Checked)
                {
                    range = string.Concat(ExcelHelper.GetColumnLetter(ExcelAddin.Instance.ExcelApp.ActiveCell.Column), (ExcelAddin.Instance.ExcelApp.ActiveCell.Row + 1));
                }
                else
                {
                    range = string.Concat(ExcelHelper.GetColumnLetter(ExcelAddin.Instance.ExcelApp.ActiveCell.Column + 1), ExcelAddin.Instance.ExcelApp.ActiveCell.Row);
                }
				
                // A "#" is prefixed only when missing, so "abc" and "#abc" both become "#abc".
                formula = "=galsatoChain(" + quote + (chainNameInput1.tbChainName.Text.StartsWith("#") ? chainNameInput1.tbChainName.Text : "#" + chainNameInput1.tbChainName.Text) + quote + sep + range + sep;

                //DATAANALYTICSXL-114
                if (!string.IsNullOrEmpty(chainOutputFields1.GetSelectedFields()))
                {
                    formula = formula + quote + chainOutputFields1.GetSelectedFields() + quote + sep;
                }
                else
                {
                    //if no fields added, add two "" as placeholder
                    formula = formula + quote+quote + sep;
                }
                
                // The options string follows the trailing separator already written.
                formula += outputOptions1.AdditionalParametersAsFormulaString;
                formula += ")";
            }
            // Returns an empty string when no add-in instance exists.
            return formula;
        }

        public void ApplyChanges()
        {
            if (ExcelAddin.Instance != null)
            {
                try
                {
                    string sFormula = GetFormulaText();
                    Logger.Instance.Debug("Setze Formel '" + sFormula + "' in Zelle '" + ExcelAddin.Instance.ExcelApp.ActiveCell.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + "'.");
                    ExcelAddin.Instance.ExcelApp.ActiveCell.Formula = sFormula;
                }
                catch (Exception ex)
                {
                    // Failures are only traced; the caller is not told the cell was left
                    // unchanged.
                    Trace.WriteLine(ex);
                }
            }
        }

        public bool CanApply
        {
            get { return true; }
        }

        public bool CanAssume
        {
            get { return true; }
        }

        public List<string> ValidateInput()
        {
            var result = new List<string>();
            // Only the chain name is validated; fields and options add no messages.
            result.AddRange(chainNameInput1.ValidateInput());
            return result;
        }

        /// <summary>
        /// Adds fixed padding to the table's size for the host's visible area.
        /// </summary>
        public int VisibilityHeight => tableLayoutPanel1.Height + 60;

        public int VisibilityWidth => tableLayoutPanel1.Width + 20;
    }
}
