/*
 * A row control that pairs an UltraCheckEditor, docked to the left, with a MetaDataLabel showing a
 * search metadata entry. Clicking the label flips the check state. Every change of the check
 * editor is passed on through this control's own CheckedChanged event, with this control as
 * sender. Key is copied from the entry's Key whenever an entry is assigned, so callers can tell
 * rows apart without reaching the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls
{
  public class MetaDataCheckBox : UserControl
  {
    private string key;
    private SearchConfigAppearance searchConfigAppearance;

    private UltraCheckEditor checkEditor;
    private MetaDataLabel metaDataLabel;

    /// <summary>
    /// Raised for every change of the inner check editor, whether it comes from a click on the box,
    /// a click on the label or the Checked setter.
    /// </summary>
    public event EventHandler CheckedChanged;

    private void OnCheckedChanged(EventArgs e)
    {
      if (CheckedChanged != null)
      {
        CheckedChanged(this, e);
      }
    }

    /// <summary>
    /// The setter passes the new appearance only to the label. The check editor keeps whatever
    /// appearance the constructor applied.
    /// </summary>
    public SearchConfigAppearance SearchConfigAppearance
    {
      get { return searchConfigAppearance; }
      set
      {
        searchConfigAppearance = value;
        metaDataLabel.ApplyAppearance(value);
      }
    }

    /// <summary>
    /// Gets the text associated of the MetaDataLabel textvalue
    /// </summary>
    public new string Text
    {
      // Hides Control.Text and is read-only, so the shown text always comes from the label's
      // metadata entry.
      get { return (metaDataLabel.Text); }
    }

    /// <summary>Returns the Checked-State of the MetaDataCheckBox
    /// or configures it</summary>
    public bool Checked
    {
      get { return (checkEditor.Checked); }
      set { checkEditor.Checked = value; }
    }

    /// <summary>
    /// Change or Get the Key of the MetaDataCheckBox
    /// </summary>
    public string Key
    {
      get { return (key); }
      set { key = value; }
    }

    #region Constructors

    /// <summary>
    /// Used by <c>MetaDataMultiLabel</c> to store dummy data for a
    /// CheckBox, to which the MetaDataLabels can be assigned to.
    /// </summary>
    private MetaDataCheckBox(SearchConfigAppearance searchConfigAppearance)
      : this(new SearchMetadataEntry(""), searchConfigAppearance)
    {
      this.searchConfigAppearance = searchConfigAppearance;
      InitializeComponent();
    }

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// searchConfigAppearance has to be stored before InitializeComponent, because
    /// InitializeComponent builds the MetaDataLabel from that field. The event handlers are hooked
    /// last, after the entry and Key are set.
    /// </summary>
    public MetaDataCheckBox(SearchMetadataEntry metaDataEntry, SearchConfigAppearance searchConfigAppearance)
    {
      this.searchConfigAppearance = searchConfigAppearance;

      InitializeComponent();

      AppearanceUtil.ApplyAppearance(this.checkEditor, this.searchConfigAppearance);

      metaDataLabel.MetaDataEntry = metaDataEntry;
      this.Key = metaDataEntry.Key;

      this.Dock = DockStyle.Top;

      this.checkEditor.CheckedChanged += checkEditor_CheckedChanged;
      this.metaDataLabel.Click += metaDataLabel_Click;
    }



    #endregion Constructors

    #region Event Handler

    private void checkEditor_CheckedChanged(object sender, EventArgs e)
    {
      OnCheckedChanged(e);
    }

    /// <summary>
    /// Lets the whole label act as part of the check box. The toggle goes through
    /// checkEditor.Checked, so CheckedChanged is still raised.
    /// </summary>
    private void metaDataLabel_Click(object sender, EventArgs e)
    {
      ToggleCheckedStatus();
    }

    #endregion Event Handler

    #region Private Methods

    private void ToggleCheckedStatus()
    {
      checkEditor.Checked = !checkEditor.Checked;
    }

    #endregion Private Methods

    /// <summary>
    /// Unhooks both handlers before disposing each child and nulls the fields, so a later event
    /// cannot reach this control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        if (checkEditor != null)
        {
          checkEditor.CheckedChanged -= checkEditor_CheckedChanged;
          checkEditor.Dispose();
          checkEditor = null;
        }
        if (metaDataLabel != null)
        {
          metaDataLabel.Click -= metaDataLabel_Click;
          metaDataLabel.Dispose();
          metaDataLabel = null;
        }
      }
      base.Dispose(disposing);

    }

    /// <summary>
    /// Keeps the label and Key in step when the control is reused for another entry.
    /// </summary>
    public void SetSearchMetadataEntry(SearchMetadataEntry metaDataEntry)
    {
      metaDataLabel.MetaDataEntry = metaDataEntry;
      this.Key = metaDataEntry.Key;
    }

    #region Designer

    private void InitializeComponent()
    {
      this.checkEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.metaDataLabel = new MetaDataLabel(searchConfigAppearance);
      this.SuspendLayout();
      // 
      // checkEditor
      // 
      this.checkEditor.Dock = DockStyle.Left;
      this.checkEditor.Location = new System.Drawing.Point(0, 0);
      this.checkEditor.Name = "checkEditor";
      this.checkEditor.Size = new System.Drawing.Size(13, 19);
      this.checkEditor.TabIndex = 2;
      // 
      // metaDataLabel
      // 
      this.metaDataLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.metaDataLabel.Location = new System.Drawing.Point(19, 0);
      this.metaDataLabel.MetaDataEntry = null;
      this.metaDataLabel.Name = "metaDataLabel";
      this.metaDataLabel.Size = new System.Drawing.Size(155, 19);
      this.metaDataLabel.TabIndex = 3;
      //
      // MetaDataCheckBox
      //
      this.Controls.Add(this.metaDataLabel);
      this.Controls.Add(this.checkEditor);
      this.Name = "MetaDataCheckBox";
      this.Size = new System.Drawing.Size(174, 19);
      this.ResumeLayout(false);
    }


    #endregion Designer



  }
}
