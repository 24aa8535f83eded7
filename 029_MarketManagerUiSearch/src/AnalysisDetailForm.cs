/*
 * Provides a themed tool window that shows analysis details and restyles itself from the content
 * appearance of the properties given at construction. A hosted detail control is restyled too, but
 * only if it was registered through AddAnalysisDetailControl, because that method both records the
 * control and adds it to the form.
 */
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Look;
using System.Windows.Forms;
using System.ComponentModel;
using MarketManager.Core;
using MarketManager.Ui.Search.Analysis;
namespace MarketManager.Ui.Search
{
  public class AnalysisDetailForm : ThemeSubForm
  {
    #region Variablen

    MainSearchControlProperties serializableProperties;
    private Analysis.AnalysisDetailControl analysisDetailControl = null;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    #endregion

    #region Methode

    public AnalysisDetailForm(MainSearchControlProperties serializableProperties)
    {
      this.serializableProperties = serializableProperties;
      InitializeComponent();
    }

    public override void ApplyAppearanceChanges(ThemeManagerHelper helper)
    {
      // The properties object is dereferenced here, so it must be non-null whenever a theme change
      // is applied.
      AppearanceUtil.ApplyAppearance(this, serializableProperties.Appearances.Content);
      if (analysisDetailControl != null)
      {
        analysisDetailControl.ApplyAppearance(helper, serializableProperties.Appearances.Content);
      }
    }

    public void AddAnalysisDetailControl(AnalysisDetailControl control)
    {
      // The control is kept in this field so that ApplyAppearanceChanges can restyle it; a control
      // added through Controls.Add directly is not tracked.
      analysisDetailControl = control;
      this.Controls.Add(control);
    }

    #endregion

    #region Implementations

    #region Overrides

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // Only the reference is dropped; the properties object itself is not disposed here.
      if (serializableProperties != null)
      {
        serializableProperties = null;
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Text = "AnalysisDetailForm";
    }
    #endregion

    #endregion
  }
}
