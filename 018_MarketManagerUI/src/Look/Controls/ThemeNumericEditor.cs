/*
 * Numeric editor that keeps focus while its input fails validation and lets Escape bring back an
 * earlier valid value. The ValidationError handler stores the event's last valid value, and
 * OnKeyDown restores that value once on Escape before the base editor handles the key. If nothing
 * is stored, Escape uses lastValidValue instead.
 */
using System;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
  public class ThemeNumericEditor : Infragistics.Win.UltraWinEditors.UltraNumericEditor, IError, IHighlight
  {
    private bool isError = false;
    private bool isHighlighted = false;
    private Object localLastValidValue = null;

    public ThemeNumericEditor()
    {
      ValidationError += ThemeNumericEditor_ValidationError;
    }

    private void ThemeNumericEditor_ValidationError(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
    {
      // The value is stored only when it is not the very object that Value already holds, so a
      // later Escape has something different to restore.
      if (!Object.ReferenceEquals(Value, e.LastValidValue))
        localLastValidValue = e.LastValidValue;

      // Focus stays in the editor, so the user must correct the entry or press Escape before
      // leaving.
      e.RetainFocus = true;
    }

    public bool IsHighlighted
    {
      get
      {
        return isHighlighted;
      }

      set
      {
        isHighlighted = value;
      }
    }

    public bool IsError
    {
      get
      {
        return isError;
      }

      set
      {
        isError = value;
      }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        if (localLastValidValue != null)
        {
          Value = localLastValidValue;
          // Clearing the stored value makes a second Escape fall back to lastValidValue.
          localLastValidValue = null;
        }
        else
        {
          Value = lastValidValue;
        }
      }
      base.OnKeyDown(e);
    }
  }
}
