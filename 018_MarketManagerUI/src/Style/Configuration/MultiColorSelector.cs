/*
 * Edits a bound Color[] as a stack of ColorEditor rows, with buttons that append a white color or
 * drop the last one. Every change is written back as a new array through PropertyData.Value, whose
 * ValueChanged event calls LoadPropertyValueToControl to rebuild the rows when the array length
 * differs. Each row's Tag holds its array index, so an edit in any row replaces just that slot.
 * The number of child controls drives whether the add and remove buttons are enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Ui.Style.Configuration
{
  public partial class MultiColorSelector : UserControl, IPropertyData
  {
    private PropertyData propertyData = null;
    private int maxColorCount = 10;

    public MultiColorSelector()
    {
      InitializeComponent();
      Translator.TranslateComponent(this);
      CheckButtonAvailability();
    }

    public int MaximumColorCount
    {
      get { return maxColorCount; }
      set
      {
        // Values outside 2 to 25 are ignored and the previous limit is kept.
        if (value >= 2 && value <= 25)
        {
          if (maxColorCount != value)
          {
            maxColorCount = value;
            CheckButtonAvailability();
          }
        }
      }
    }

    private void propertyData_ValueChanged(object sender, EventArgs e)
    {
      LoadPropertyValueToControl();
    }

    private void LoadPropertyValueToControl()
    {
      var colors = (Color[])propertyData.Value;

      // Controls holds the bottom panel plus one editor per color, so this compares the editor
      // count with the array length. An edit that keeps the length therefore leaves the existing
      // rows in place.
      if (colors.Length == this.Controls.Count - 1)
        return;

      this.SuspendLayout();

      // Removes everything above index 0, including the designer's ColorEditor, leaving only the
      // bottom panel.
      while (this.Controls.Count > 1)
        RemoveControl(this.Controls.Count - 1);

      // Example: 3 colors with a limit of 10 gives 2, so rows are added for indices 2, 1 and 0.
      int mohintCount = Math.Min(colors.Length - 1, maxColorCount);

      // Each SendToBack moves the new row to the end of Controls, so index 0 ends up docked first
      // and the rows read top to bottom in array order.
      for (int i = mohintCount; i > -1; i--)
        AddControl(colors[i], i);

      CheckButtonAvailability();

      this.ResumeLayout();
      this.Refresh();
    }

    private void colorSelector_selectedColorChanged(object sender, EventArgs e)
    {
      if (propertyData != null && propertyData.PropertyInfo != null)
      {
        var editor = (ColorEditor)sender;
        // Clones the array so the bound property receives a new instance rather than a mutated
        // one.
        var colors = (Color[])((Array)propertyData.Value).Clone();
        colors[((int)editor.Tag)] = ((ColorEditor)sender).SelectedColor;

        // Setting Value raises ValueChanged, but the length is unchanged, so the reload returns
        // early and keeps the rows.
        propertyData.Value = colors;
        Refresh();
      }
    }

    private void AddControl(Color color, int index)
    {
      var control = new ColorEditor();
      control.LabelVisible = false;
      control.SelectedColor = color;
      control.Dock = DockStyle.Top;
      // The Tag records which array slot this row edits.
      control.Tag = index;
      control.SelectedColorChanged += colorSelector_selectedColorChanged;
      this.Controls.Add(control);
      control.SendToBack();
    }

    private void RemoveControl(int index)
    {
      var control = (ColorEditor)this.Controls[index];
      control.SelectedColorChanged -= colorSelector_selectedColorChanged;
      this.Controls.RemoveAt(index);
    }

    private void ultraButtonRemoveColor_Click(object sender, EventArgs e)
    {
      // More than 3 controls means at least 3 color rows, so removal never goes below 2 colors.
      if (Controls.Count > 3)
      {
        var ltColorObject = (Color[])propertyData.Value;
        // Copies all but the last element, so the last color is the one removed.
        var new_ColorArr = new Color[ltColorObject.Length - 1];
        for (int i = 0; i < new_ColorArr.Length; i++)
        {
          new_ColorArr[i] = ltColorObject[i];
        }
        propertyData.Value = new_ColorArr;
        LoadPropertyValueToControl();
      }
      CheckButtonAvailability();
    }

    private void ultraButtonAddColor_Click(object sender, EventArgs e)
    {
      var colors = (Color[])propertyData.Value;
      var newcolors = new Color[colors.Length + 1];
      colors.CopyTo(newcolors,0);

      // New slots are always appended as white.
      newcolors[newcolors.Length - 1] = Color.White;

      propertyData.Value = newcolors;
      LoadPropertyValueToControl();
      CheckButtonAvailability();
    }

    private void CheckButtonAvailability()
    {
      // Counting the bottom panel, adding stays enabled while there are fewer rows than
      // maxColorCount; with the default of 10, the tenth color is the last one that can be added.
      ultraButtonAddColor.Enabled = Controls.Count <= maxColorCount;
      ultraButtonRemoveColor.Enabled = Controls.Count > 3;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PropertyData PropertyData
    {
      get
      {
        return propertyData;
      }
      set
      {
        if (ReferenceEquals(value, propertyData))
        {
          return;
        }

        if (propertyData != null)
        {
          propertyData.ValueChanged -= propertyData_ValueChanged;
        }
        propertyData = value;
        if (propertyData != null)
        {
          propertyData.ValueChanged += propertyData_ValueChanged;

          if (propertyData.Value is Color[])
          {
            LoadPropertyValueToControl();
            // Only Color[] values are loaded; other types leave the rows untouched and are logged.
            ultraButtonRemoveColor.Enabled = Controls.Count > 3;
          }
          else
          {
            Logger.Info("MultiColorSelector: Value der zugewiesenen PropertyData ist kein Color[].");
          }
        }
      }
    }
  }
}
