/*
 * Binds one public instance property of an object through reflection, so editor controls can read
 * and write it via Value. Writes through Value raise ValueChanged, which the viewers and editors
 * subscribe to. Changes made to the object directly do not raise that event.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace MarketManager.Ui.Style.Configuration
{
  public class PropertyData
  {
    private object instance;
    private PropertyInfo propertyInfo = null;

    /// <summary>
    /// Both public constructors chain here, so a null instance is rejected before a property is
    /// resolved.
    /// </summary>
    private PropertyData(object instance)
    {
      if (instance == null)
      {
        throw new ArgumentNullException("instance");
      }

      this.instance = instance;
    }

    /// <summary>
    /// Erstellt eine neue Instanz von <see cref="PropertyData"/>.
    /// </summary>
    /// <param name="instance">Das Objekt, dessen Wert verwendet werden soll.</param>
    /// <param name="propertyInfo">Die <see cref="PropertyInfo"/>, die verwendet werden soll. </param>
    public PropertyData(object instance, PropertyInfo propertyInfo)
      : this(instance)
    {
      if (propertyInfo == null)
      {
        throw new ArgumentNullException("propertyInfo");
      }

      // Rejects an instance whose type neither is nor derives from the property's declaring type.
      ValidateInstance(instance, propertyInfo);
      this.propertyInfo = propertyInfo;
    }

    /// <summary>
    /// Erstellt eine neue Instanz von <see cref="PropertyData"/>
    /// </summary>
    /// <param name="instance">Das Objekt, von dem die Property-Info geholt werden soll.</param>
    /// <param name="propertyName">Der Name der Eigenschaft, dessen <see cref="PropertyInfo"/> es zu holen gilt.</param>
    public PropertyData(object instance, string propertyName)
      : this(instance)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        throw new ArgumentException("propertyName");
      }

      // Only public instance properties are found; an unknown name leaves propertyInfo null, so
      // Value reads null and ignores writes.
      propertyInfo = this.instance.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
    }

    public event EventHandler PropertyInfoChanged;

    private void OnPropertyInfoChanged()
    {
      if (PropertyInfoChanged != null)
      {
        PropertyInfoChanged(this, EventArgs.Empty);
      }
    }

    public event EventHandler ValueChanged;

    private void OnValueChanged()
    {
      if (ValueChanged != null)
      {
        ValueChanged(this, EventArgs.Empty);
      }
    }

    public object Instance
    {
      get
      {
        return this.instance;
      }
      set
      {
        // The new instance is checked against the current property before it is stored.
        ValidateInstance(value, this.propertyInfo);
        this.instance = value;
      }
    }

    public PropertyInfo PropertyInfo
    {
      get
      {
        return propertyInfo;
      }
    }

    public string PropertyName
    {
      get
      {
        return this.propertyInfo.Name;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object Value
    {
      get
      {
        if (this.propertyInfo != null)
        {
          // Reads from whatever Instance holds at call time, so swapping Instance changes what
          // Value returns.
          return this.propertyInfo.GetValue(this.instance, null);
        }
        return null;
      }
      set
      {
        if (this.propertyInfo != null)
        {
          // ValueChanged fires after every successful write, even when the new value equals the
          // old one; subscribers do their own comparison.
          this.propertyInfo.SetValue(this.instance, value, null);
          OnValueChanged();
        }
      }
    }

    private static void ValidateInstance(object instance, PropertyInfo propertyInfo)
    {
      // Example: a property declared on a base class accepts an instance of a subclass, but not
      // the reverse.
      if (!propertyInfo.DeclaringType.IsAssignableFrom(instance.GetType()))
      {
        throw new ArgumentException("Type of instance doesn't match propertyInfo .");
      }
    }
  }
}
