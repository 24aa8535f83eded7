/*
 * Passes theme appearance changes from one ThemeManagerHelper to a main control's callback and to
 * a list of registered ThemeSubForms. A constructor or Initialize links the manager to the main
 * control's appearance properties and creates the helper with ApplyAppearanceChanges as its
 * callback. AddThemeSubForm registers a subform and applies the current appearance to it at once.
 * PreventThemeChangeForControls and ResumeThemeChangeForControls restrict changes for a time: with
 * no sender, all changes are blocked; with a sender, only that control receives them. When the
 * main control has been disposed and no subforms remain, the manager releases its helper and
 * references.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace MarketManager.Ui.Look.Controls
{
  public class ThemeSubFormManager
  {
    #region Delegates

    public delegate void ThemeSubFormManagerApplyAppearanceChangesDelegate(ThemeManagerHelper themeManagerHelper);

    #endregion Delegates

    #region Variables

    /// <summary>
    /// Invoked for the main control only while that control has not been disposed.
    /// </summary>
    private ThemeSubFormManagerApplyAppearanceChangesDelegate applyAppearanceChangesCallback;

    /// <summary>
    /// Subforms are removed as they are disposed, and the list is set to null when the manager
    /// releases itself.
    /// </summary>
    List<ThemeSubForm> controls = new List<ThemeSubForm>();

    ISerializablePropertiesWithAppearances serializableProperties;
    ThemeManagerHelper themeManagerHelper = null;

    Control mainControl = null;
    /// <summary>
    /// A null sender together with preventThemeChange set means every change is blocked. A non-null
    /// sender means only that control receives changes.
    /// </summary>
    Control senderForPreventThemeChange = null;
    bool preventThemeChange = false;

    #endregion Variables

    #region Constructor

    /// <summary>
    /// Leaves the callback, main control and helper unset, so Initialize has to be called before
    /// the manager is used.
    /// </summary>
    public ThemeSubFormManager()
    {
    }

    public ThemeSubFormManager(ThemeSubFormManagerApplyAppearanceChangesDelegate applyAppearanceChangesCallback, Control control)
    {
      if (applyAppearanceChangesCallback == null)
        throw new ArgumentNullException("applyAppearanceChangesCallback");

      this.applyAppearanceChangesCallback = applyAppearanceChangesCallback;

      // The control must be an ISerializableControl whose properties carry appearances; otherwise
      // a plain Exception is thrown.
      if (control is ISerializableControl)
      {
        mainControl = control;
        mainControl.Disposed += mainControl_Disposed;

        if ((control as ISerializableControl).SerializableProperties is ISerializablePropertiesWithAppearances)
          serializableProperties = (control as ISerializableControl).SerializableProperties as ISerializablePropertiesWithAppearances;
        else
          throw new Exception("SerializableProperties not implements ISerializablePropertiesWithAppearances.");

        themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, serializableProperties);
      }
      else
        throw new Exception("Control not implements ISerializableControl.");
    }

    /// <summary>
    /// Takes the properties explicitly, so the control does not need to be an ISerializableControl.
    /// A null control throws when its Disposed event is subscribed.
    /// </summary>
    public ThemeSubFormManager(ThemeSubFormManagerApplyAppearanceChangesDelegate applyAppearanceChangesCallback, Control control, ISerializableProperties serializableProperties)
    {
      if (applyAppearanceChangesCallback == null)
        throw new ArgumentNullException("applyAppearanceChangesCallback");

      this.applyAppearanceChangesCallback = applyAppearanceChangesCallback;

      mainControl = control;
      mainControl.Disposed += mainControl_Disposed;

      if (serializableProperties is ISerializablePropertiesWithAppearances)
        this.serializableProperties = serializableProperties as ISerializablePropertiesWithAppearances;
      else
        throw new Exception("SerializableProperties not implements ISerializablePropertiesWithAppearances.");

      themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);
    }

    #endregion Constructor

    #region Methodes

    public void UpdateSerializableProperties()
    {
      foreach (var item in controls)
      {
        // Only subforms that are also ISerializableControl get their serializable properties
        // applied again.
        if (item is ISerializableControl)
          item.ApplySerializablePropertiesChanges();
      }
    }

    public void ApplyAppearanceChanges(ThemeManagerHelper helper)
    {
      // Changes are blocked with no sender, so nothing is applied.
      if (senderForPreventThemeChange == null && preventThemeChange)
        return;

      if (!preventThemeChange)
      {
        if (mainControl != null)
          applyAppearanceChangesCallback.Invoke(helper);

        foreach (var item in controls)
        {
          item.ApplyAppearanceChanges(helper);
        }
      }
      else
      {
        // While changes are restricted to one sender, only that control is updated: the main
        // control through the callback, or the first matching subform. A sender that matches
        // neither gets nothing.
        if (mainControl != null && mainControl == senderForPreventThemeChange)
          applyAppearanceChangesCallback.Invoke(helper);
        else
          foreach (var item in controls)
          {
            if (item == senderForPreventThemeChange)
            {
              item.ApplyAppearanceChanges(helper);
              break;
            }
          }
      }
    }

    public void AddThemeSubForm(ThemeSubForm themeSubForm)
    {
      themeSubForm.Disposed += control_Disposed;
      controls.Add(themeSubForm);

      // The new subform receives the current appearance immediately instead of waiting for the
      // next theme change.
      themeSubForm.ApplyAppearanceChanges(themeManagerHelper);
    }

    private void CheckForDispose()
    {
      // The manager releases itself only when both the subform list is empty and the main control
      // has been disposed.
      if (controls.Count == 0)
        if (mainControl == null)
          Dispose();
    }

    public void PreventThemeChangeForControls(Control sender)
    {
      senderForPreventThemeChange = sender;
      preventThemeChange = true;
    }

    public void PreventThemeChangeForControls()
    {
      PreventThemeChangeForControls(null);
    }

    public void ResumeThemeChangeForControls()
    {
      senderForPreventThemeChange = null;
      preventThemeChange = false;
    }
    #endregion Methodes

    #region Events

    /// <summary>
    /// Does the same work as the three-argument constructor, for a manager created with the
    /// parameterless one.
    /// </summary>
    public void Initialize(ThemeSubFormManagerApplyAppearanceChangesDelegate applyAppearanceChangesCallback, Control control, ISerializableProperties serializableProperties)
    {
      if (applyAppearanceChangesCallback == null)
        throw new ArgumentNullException("applyAppearanceChangesCallback");

      this.applyAppearanceChangesCallback = applyAppearanceChangesCallback;

      mainControl = control;
      mainControl.Disposed += mainControl_Disposed;

      if (serializableProperties is ISerializablePropertiesWithAppearances)
        this.serializableProperties = serializableProperties as ISerializablePropertiesWithAppearances;
      else
        throw new Exception("SerializableProperties not implements ISerializablePropertiesWithAppearances.");

      themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);
    }

    private void control_Disposed(object sender, EventArgs e)
    {
      // The cast holds because this handler is subscribed only in AddThemeSubForm.
      ThemeSubForm control = (ThemeSubForm)sender;
      control.Disposed -= control_Disposed;

      controls.Remove(control as ThemeSubForm);

      CheckForDispose();
    }

    private void mainControl_Disposed(object sender, EventArgs e)
    {
      // Unsubscribing and clearing the field stops the callback from being invoked, and allows the
      // release check.
      mainControl.Disposed -= mainControl_Disposed;
      mainControl = null;

      CheckForDispose();
    }

    /// <summary>
    /// Relâche les ressources utilisées. 
    /// </summary>
    private void Dispose()
    {
      // Afterwards controls is null, so the manager must not receive further calls.
      if (themeManagerHelper != null)
      {
        themeManagerHelper.Dispose();
        themeManagerHelper = null;
      }

      if (controls != null)
        controls = null;

      if (serializableProperties != null)
        serializableProperties = null;

      if (mainControl != null)
        mainControl = null;

      if (senderForPreventThemeChange != null)
        senderForPreventThemeChange = null;
    }

    #endregion Events
  }
}
