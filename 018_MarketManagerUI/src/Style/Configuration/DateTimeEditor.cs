/*
 * Edits a DateTime held in a PropertyData through a masked date-time editor, syncing the editor
 * and the PropertyData value both ways. The isValueChanging flag is set only while the editor
 * writes its value out. It keeps the resulting ValueChanged notification from being pushed back
 * into the editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using MarketManager.Ui.Style;


namespace MarketManager.Ui.Style.Configuration
{
  /// <summary>Dient zur Eingabe eines Datums.</summary>
  public class DateTimeEditor : LabeledControlBase, IPropertyData
  {
    private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor ultraDateTimeEditor;
    private Infragistics.Win.UltraWinCalcManager.UltraCalcManager ultraCalcManager1;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>Erstellt die Instanz.</summary>
    public DateTimeEditor()
    {
      InitializeComponent();
    }

    /// <summary>Setzt bzw. gibt die Eingabemaske für die Uhrzeit.</summary>
    public string DateTimeMask
    {
      // Passed straight to the editor's input mask, which starts as day, month, year and a time
      // down to the second.
      set { ultraDateTimeEditor.MaskInput = value; }
      get { return ultraDateTimeEditor.MaskInput; }
    }

    PropertyData propertyData = null;
    bool isValueChanging = false;

    private void ultraDateTimeEditor_ValueChanged(object sender, EventArgs e)
    {
      // Ignores changes while no PropertyData is attached, or while the editor holds something
      // other than a DateTime, such as null.
      if (propertyData == null || !(ultraDateTimeEditor.Value is DateTime)) { return; }
      isValueChanging = true;
      try
      {
        // The value is only written out while the editor holds a DateTime.
        propertyData.Value = (DateTime)ultraDateTimeEditor.Value;
      }
      finally
      {
        // Resetting the flag in finally keeps it from staying true if the assignment throws. A
        // flag stuck at true would block every later update coming from the PropertyData.
        isValueChanging = false;
      }
    }

    private void propertyData_ValueChanged(object sender, EventArgs e)
    {
      if (!isValueChanging)
      {
        ultraDateTimeEditor.Value = propertyData.Value;
      }
    }

    /// <summary>Setzt bzw. gibt die PropertyData.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public PropertyData PropertyData
    {
      set
      {
        if (value != propertyData)
        {
          if (propertyData != null) { propertyData.ValueChanged -= new EventHandler(propertyData_ValueChanged); }
          propertyData = value;
          if (propertyData != null)
          {
            propertyData.ValueChanged += new EventHandler(propertyData_ValueChanged);
            // A null Value is not pushed, so the editor keeps whatever it showed before the
            // rebind.
            if (propertyData.Value != null)
            {
              ultraDateTimeEditor.Value = propertyData.Value;
            }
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
        // Detaches the ValueChanged handler from the bound PropertyData before the control goes
        // away.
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
      this.components = new System.ComponentModel.Container();
      this.ultraDateTimeEditor = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
      this.ultraCalcManager1 = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).BeginInit();
      this.SuspendLayout();
      // 
      // ultraDateTimeEditor
      // 
      this.ultraDateTimeEditor.AutoSize = false;
      this.ultraDateTimeEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraDateTimeEditor.FormatString = "";
      this.ultraDateTimeEditor.Location = new System.Drawing.Point(200, 0);
      this.ultraDateTimeEditor.MaskInput = "dd.mm.yyyy hh:mm:ss";
      this.ultraDateTimeEditor.Name = "ultraDateTimeEditor";
      this.ultraDateTimeEditor.Size = new System.Drawing.Size(200, 24);
      this.ultraDateTimeEditor.TabIndex = 3;
      this.ultraDateTimeEditor.ValueChanged += new System.EventHandler(this.ultraDateTimeEditor_ValueChanged);
      // 
      // ultraCalcManager1
      // 
      this.ultraCalcManager1.ContainingControl = this;
      // 
      // DateTimeEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ultraDateTimeEditor);
      this.Name = "DateTimeEditor";
      this.Controls.SetChildIndex(this.ultraDateTimeEditor, 0);
      ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ultraCalcManager1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

  }
}
