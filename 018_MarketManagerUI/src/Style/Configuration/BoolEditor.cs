/*
 * Edits a bool held in a PropertyData through a two-item option set, keeping the selection and the
 * PropertyData value in sync in both directions. The first item carries true (YES) and the second
 * false (NO). The isValueChanging flag keeps a change made by the user from being echoed back into
 * the option set when PropertyData raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace MarketManager.Ui.Style.Configuration
{
  /// <summary>Dient zur Eingabe eines bool-Wertes.</summary>
  public class BoolEditor : LabeledControlBase, IPropertyData
  {
    /// <summary>Erstellt die Instanz.</summary>
    public BoolEditor()
    {
      InitializeComponent();
    }

    PropertyData propertyData = null;
    bool isValueChanging = false;

    private void ultraOptionSetAutoFit_ValueChanged(object sender, EventArgs e)
    {
      // The raised flag makes propertyData_ValueChanged ignore the notification that this
      // assignment triggers.
      isValueChanging = true;
      propertyData.Value = (bool)ultraOptionBoolSelector.CheckedItem.DataValue;
      isValueChanging = false;
    }

    private void propertyData_ValueChanged(object sender, EventArgs e)
    {
      if (!isValueChanging)
      {
        int selectedIndex = 0;
        // Index 0 holds true and index 1 holds false, so a false value selects the second item.
        // Value must hold a bool, or the cast throws.
        if (!(bool)propertyData.Value)
        {
          selectedIndex = 1;
        }
        ultraOptionBoolSelector.CheckedItem = ultraOptionBoolSelector.Items[selectedIndex];
      }
    }

    /// <summary>Setzt bzw. gibt die PropertyData.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public virtual PropertyData PropertyData
    {
      set
      {
        if (value != propertyData)
        {
          // Unhooks from the previous PropertyData before switching, so the old instance no longer
          // drives this control.
          if (propertyData != null) { propertyData.ValueChanged -= new EventHandler(propertyData_ValueChanged); }
          propertyData = value;
          if (propertyData != null)
          {
            propertyData.ValueChanged += new EventHandler(propertyData_ValueChanged);
            int selectedIndex = 0;
            if (!(bool)propertyData.Value)
            {
              selectedIndex = 1;
            }
            ultraOptionBoolSelector.CheckedItem = ultraOptionBoolSelector.Items[selectedIndex];
          }
        }
      }
      get { return propertyData; }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Setting null detaches the ValueChanged handler, so the PropertyData stops calling into a
        // disposed control.
        this.PropertyData = null;
        if (components != null)
        {
          components.Dispose();
          components = null;
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.ultraOptionBoolSelector = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
      ((System.ComponentModel.ISupportInitialize)(this.ultraOptionBoolSelector)).BeginInit();
      this.SuspendLayout();
      // 
      // ultraOptionBoolSelector
      // 
      this.ultraOptionBoolSelector.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
      this.ultraOptionBoolSelector.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraOptionBoolSelector.ItemOrigin = new System.Drawing.Point(5, 5);
      Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
      valueListItem1.DataValue = true;
      valueListItem1.DisplayText = "YES";
      valueListItem2.DataValue = false;
      valueListItem2.DisplayText = "NO";
      this.ultraOptionBoolSelector.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
      this.ultraOptionBoolSelector.ItemSpacingHorizontal = 5;
      this.ultraOptionBoolSelector.Location = new System.Drawing.Point(200, 0);
      this.ultraOptionBoolSelector.Name = "ultraOptionBoolSelector";
      this.ultraOptionBoolSelector.Size = new System.Drawing.Size(200, 24);
      this.ultraOptionBoolSelector.TabIndex = 3;
      this.ultraOptionBoolSelector.ValueChanged += new System.EventHandler(this.ultraOptionSetAutoFit_ValueChanged);
      // 
      // BoolEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ultraOptionBoolSelector);
      this.Name = "BoolEditor";
      this.Controls.SetChildIndex(this.ultraOptionBoolSelector, 0);
      ((System.ComponentModel.ISupportInitialize)(this.ultraOptionBoolSelector)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private Infragistics.Win.UltraWinEditors.UltraOptionSet ultraOptionBoolSelector;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
  }
}
