/*
 * Hosts a single field-map navigator and exposes it as a configuration dialog page. Callers pass
 * type filters through LoadFields, and the user's choice is read back from SelectedItems, which
 * always reflects the navigator's live selection. The dialog offers OK and Cancel but reacts to
 * neither button nor to check changes, so the host decides what to do with the selection.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Navigator
{
    /// <summary>
    /// ColumnDialog lets the user select fields from a field map navigator.
    /// </summary>
    public class ColumnDialog : UserControl, IConfigDialogControl, IThemeMyself
    {
        private FieldmapNavigator fieldmapNavigator1;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ColumnDialog()
        {
            InitializeComponent();

            // This runs after InitializeComponent because ApplyResources may set Text there; that
            // resource text is then used as the key into AppUtils.Translations and replaced by its
            // translation.
            this.Text = AppUtils.Translations[this.Text];
        }

        public void LoadFields(List<FieldDataType> typeFilters, List<int> secTypeFilters)
        {
            // Both filter lists go to the navigator unchanged; this control keeps no field list of
            // its own.
            fieldmapNavigator1.LoadFields(typeFilters, secTypeFilters);
        }

        public FieldMetaDataList SelectedItems
        {
            get
            {
                // Reads the navigator on each access, so the result is whatever is selected at the
                // moment of the call.
                return fieldmapNavigator1.SelectedItems;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Children are released only on explicit disposal; the navigator reference is set to
            // null so a repeated Dispose skips it.
            if (disposing)
            {
                // Dispose Child Controls if not already disposed:
                if (fieldmapNavigator1 != null) {fieldmapNavigator1.Dispose(); fieldmapNavigator1 = null;}             
               
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnDialog));
            this.fieldmapNavigator1 = new MarketManager.Ui.Navigator.FieldmapNavigator();
            this.SuspendLayout();
            // 
            // fieldmapNavigator1
            // 
            resources.ApplyResources(this.fieldmapNavigator1, "fieldmapNavigator1");
            this.fieldmapNavigator1.Name = "fieldmapNavigator1";
            this.Controls.Add(this.fieldmapNavigator1);
            // 
            // ColumnDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ColumnDialog";
            this.Load += new System.EventHandler(this.ColumnDialog_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void ColumnDialog_Load(object sender, EventArgs e)
        {
            // Changing Width and then calling PerformLayout forces a resize and a layout pass once
            // loaded; the control ends one pixel wider than its resource size.
            this.Width += 1;
            this.PerformLayout();
        }

        #region IConfigDialogControl implementation

        /// <summary>
        /// Does nothing for any buttonId, so OK and Cancel run no work inside this control.
        /// </summary>
        public void ButtonClicked(string buttonId)
        {
        }

        // Buttons shown by the dialog.
        public System.Collections.Generic.ICollection<CustomButtonDefinition> ButtonCollection
        {
            // The dialog shows only the predefined OK and Cancel pair.
            get { return CustomButtonDefinition.Sets.OkCancel; }
        }

        /// <summary>
        /// Ignored; check state has no effect on this control.
        /// </summary>
        public void CheckChanged(bool isChecked)
        {
        }

        #endregion

    }
}
