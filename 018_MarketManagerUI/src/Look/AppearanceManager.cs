/*
 * Builds appearance objects by reflection and moves values between themes, defaults, per-control
 * styles and serialized user data. An appearance is created from its type and filled from the
 * theme properties named by ThemePropertyAttribute. It is then overlaid with factory or user
 * defaults and finally with stored per-theme raw data, so later layers win. Style objects carry
 * attributes that map their properties onto appearance properties in either direction, which lets
 * style-based settings become appearances and back. Differences against a reference appearance are
 * what gets persisted, as per-control raw data and as user defaults, and edits are reported to the
 * ThemeManager after raw data is stored.
 */
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Style;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace MarketManager.Ui.Look
{
  /// <summary>
  /// Holds the ThemeManager it serves, and every instance-level read of the active theme or
  /// defaults goes through it.
  /// </summary>
  public class AppearanceManager
  {
    /// <summary>
    /// Pairs a public property with the attribute of type T found for it; only GetProperties builds
    /// these, and it skips properties without such an attribute.
    /// </summary>
    struct PropertyWithAttribute<T> where T : Attribute
    {
      public readonly PropertyInfo PropertyInfo;
      public readonly T Attribute;

      public PropertyWithAttribute(PropertyInfo propertyInfo, T attribute)
      {
        if (propertyInfo == null)
          throw new ArgumentNullException("propertyInfo");
        if (attribute == null)
          throw new ArgumentNullException("attribute");
        this.PropertyInfo = propertyInfo;
        Attribute = attribute;
      }

      public string Name
      {
        get { return PropertyInfo.Name; }
      }

      public bool IsEmpty
      {
        get
        {
          return PropertyInfo == null && Attribute == null;
        }
      }
    }

    /// <summary>
    /// Value types an appearance property may hold; AppearanceValuesEqual rejects any other type,
    /// so a new theme property type must be added here and handled there.
    /// </summary>
    static HashSet<Type> validTypes = new HashSet<Type>();
    Dictionary<Type, IAppearance> buffer = new Dictionary<Type, IAppearance>();
    ThemeManager themeManager;

    static AppearanceManager()
    {
      validTypes.Add(typeof(FontInfo));
      validTypes.Add(typeof(Color));
      validTypes.Add(typeof(bool));
      validTypes.Add(typeof(Gradient));
      validTypes.Add(typeof(int));
    }

    /// <summary>
    /// ActiveTheme and Defaults below are read through themeManager on each access, so they follow
    /// a theme switch without any cached copy.
    /// </summary>
    internal AppearanceManager(ThemeManager themeManager)
    {
      if (themeManager == null)
        throw new ArgumentNullException("themeManager");

      this.themeManager = themeManager;
    }

    public ThemeManager ThemeManager
    {
      get { return themeManager; }
    }

    public Theme ActiveTheme
    {
      get { return themeManager.ActiveTheme; }
    }

    public MarketManager.Ui.Serialization.Defaults Defaults
    {
      get { return themeManager.Defaults; }
    }

    public static bool IsValidType(Type type)
    {
      return validTypes.Contains(type);
    }

    /// <summary>
    /// Looks for ThemePropertyAttribute on a same-named public property of an interface that the
    /// property's class implements and that itself extends IAppearance. Only the first such
    /// interface having the property is inspected: if that property has no attribute, the search
    /// stops with false. A found attribute is cloned with the prefix, so one interface declaration
    /// can serve both config and content appearances. The cast to T holds because
    /// GetCustomAttribute calls this only when T is ThemePropertyAttribute.
    /// </summary>
    static bool FindAttributeInInterface<T>(PropertyInfo propertyInfo, string prefix, out T attribute) where T : Attribute
    {
      attribute = null;
      foreach (Type interfaceType in from type in propertyInfo.DeclaringType.GetInterfaces() where type.GetInterfaces().Contains(typeof(IAppearance)) select type)
      {
        PropertyInfo interfacePropertyInfo = interfaceType.GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public);
        if (interfacePropertyInfo != null)
        {
          object[] interfaceAttributes = interfacePropertyInfo.GetCustomAttributes(typeof(ThemePropertyAttribute), false);
          if (interfaceAttributes != null && interfaceAttributes.Length != 0)
          {
            Attribute customAttribute = (Attribute)interfaceAttributes[0];
            if (customAttribute is ThemePropertyAttribute)
            {
              customAttribute = ((ThemePropertyAttribute)customAttribute).Clone(prefix);
              attribute = (T)customAttribute;
              return true;
            }
          }
          break;
        }
      }
      return false;
    }

    /// <summary>
    /// Config is tested first, so a type implementing both interfaces gets the Config prefix; any
    /// other appearance throws, which also makes the interface attribute lookup throw for it.
    /// </summary>
    static string GetThemeElementPrefix(IAppearance appearance)
    {
      if (appearance is IConfigAppearance)
        return "Config";
      if (appearance is IContentAppearance)
        return "Content";

      throw new ArgumentException("Invalid Appearance in GetThemeElementPrefix. IConfigAppearance or IContentAppearance expected.");
    }

    /// <summary>
    /// Lazy query over public instance properties that reruns reflection on each enumeration and
    /// yields only properties with an attribute of type T.
    /// </summary>
    static IEnumerable<PropertyWithAttribute<T>> GetProperties<T>(object obj) where T : Attribute
    {
      return from propertyInfo in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
             let attribute = GetCustomAttribute<T>(obj, propertyInfo)
             where attribute != null
             select new PropertyWithAttribute<T>(propertyInfo, attribute);
    }

    /// <summary>
    /// An attribute declared directly on the property wins, and inherited ones are not searched.
    /// Only for ThemePropertyAttribute on an IAppearance does it fall back to the interface
    /// declaration, cloned with the Config or Content prefix.
    /// </summary>
    static T GetCustomAttribute<T>(object obj, PropertyInfo propertyInfo) where T : Attribute
    {
      object[] attributes = propertyInfo.GetCustomAttributes(typeof(T), false);
      if (attributes != null && attributes.Length != 0)
        return (T)attributes[0];

      if (typeof(T) == typeof(ThemePropertyAttribute) && obj is IAppearance)
      {
        string prefix = GetThemeElementPrefix((IAppearance)obj);

        T attribute;
        if (FindAttributeInInterface<T>(propertyInfo, prefix, out attribute))
          return attribute;
      }

      return null;
    }

    /// <summary>
    /// Walks a dotted path such as Fonts.Header: for each segment after the first, obj is replaced
    /// by the previous property's value. On success obj is therefore the owner of the returned
    /// property (theme.Fonts here) and propertyInfo is Header. It returns false for a null or empty
    /// path, a missing segment or a null intermediate value, and obj is left at whatever object was
    /// reached.
    /// </summary>
    static bool GetPropertyInfo(ref object obj, string propertyName, out PropertyInfo propertyInfo)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      propertyInfo = null;
      if (!string.IsNullOrEmpty(propertyName))
      {
        string[] splitNames = propertyName.Split('.');
        foreach (string name in splitNames)
        {
          if (propertyInfo != null)
          {
            obj = propertyInfo.GetValue(obj, null);
            if (obj == null)
            {
              propertyInfo = null;
              break;
            }
          }
          propertyInfo = obj.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
          if (propertyInfo == null)
            break;
        }
      }

      return propertyInfo != null;
    }

    /// <summary>
    /// Copies only between properties of exactly the same declared type; no conversion is
    /// attempted, and a mismatch throws naming both sides.
    /// </summary>
    static void CopyValue(object source, PropertyInfo sourceProperty, object target, PropertyInfo targetProperty)
    {
      if (sourceProperty.PropertyType == targetProperty.PropertyType)
        targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
      else
      {
        string sourcePropertyName = source.GetType().Name + "." + sourceProperty.Name;
        string targetPropertyName = target.GetType().Name + "." + targetProperty.Name;
        throw new InvalidOperationException("Source '" + sourcePropertyName + "' / target '" + targetPropertyName + "' property type mismatch.");
      }
    }

    /// <summary>
    /// Identifier used to key defaults: the Id of an AppearanceIdAttribute, searched including
    /// inherited attributes, or the type's simple name when none is present. More than one
    /// attribute throws.
    /// </summary>
    internal static string GetAppearanceId(Type appearanceType)
    {
      if (appearanceType == null)
        throw new ArgumentNullException("appearanceType");
      if (!typeof(IAppearance).IsAssignableFrom(appearanceType))
        throw new ArgumentException(appearanceType.FullName + " is not IAppearance.");

      object[] attributes = appearanceType.GetCustomAttributes(typeof(AppearanceIdAttribute), true);
      if (attributes != null)
      {
        if (attributes.Length == 1)
          return ((AppearanceIdAttribute)attributes[0]).Id;
        if (attributes.Length > 1)
          throw new ApplicationException("Multiple AppearanceIdAttributes defined for '" + appearanceType.FullName + "'.");
      }
      return appearanceType.Name;
    }

    internal static string GetAppearanceId(IAppearance appearance)
    {
      if (appearance == null)
        throw new ArgumentNullException("appearance");
      return GetAppearanceId(appearance.GetType());
    }

    internal void ClearBuffer()
    {
      buffer.Clear();
    }

    internal void RemoveFromBuffer(Type[] appearanceTypes)
    {
      foreach (Type type in appearanceTypes)
        buffer.Remove(type);
    }

    /// <summary>
    /// Core construction, so type must be an IAppearance creatable without arguments. Each theme
    /// property is filled in three layers, each overwriting the last. First comes the theme value
    /// at the attribute's dotted PropertyName, then the defaults stored for this theme and
    /// appearance id (factory only when ignoreUserDefaults is true), then userAppearance. A theme
    /// path that cannot be resolved throws. Passing null defaults or a null userAppearance skips
    /// that layer, which is how theme-only appearances are built.
    /// </summary>
    static IAppearance GetAppearance(Theme theme, MarketManager.Ui.Serialization.Defaults defaults, bool ignoreUserDefaults, Type type, SerializableAppearance userAppearance)
    {
      IAppearance appearance = (IAppearance)Activator.CreateInstance(type);
      appearance.ThemeName = theme.Name;

      SerializableAppearance themeDefaults = null;
      // With no defaults object themeDefaults stays null, and the loop below skips that layer.
      if (defaults != null)
        defaults.TryGet(theme.Name, GetAppearanceId(appearance), ignoreUserDefaults, out themeDefaults);

      foreach (PropertyWithAttribute<ThemePropertyAttribute> property in AppearanceManager.GetProperties<ThemePropertyAttribute>(appearance))
      {
        object sourceObj = theme;
        PropertyInfo sourcePropertyInfo;
        if (GetPropertyInfo(ref sourceObj, property.Attribute.PropertyName, out sourcePropertyInfo))
          CopyValue(sourceObj, sourcePropertyInfo, appearance, property.PropertyInfo);
        else
          throw new InvalidOperationException("Failed to resolve source subproperty '" + property.Attribute.PropertyName + "' in theme.");

        // A default or user layer replaces the theme value only for properties it holds;
        // appearance is passed by ref so the call may replace the instance.
        if (themeDefaults != null && !themeDefaults.IsEmpty)
          themeDefaults.TryCopyValueToAppearance(property.PropertyInfo, ref appearance);

        if (userAppearance != null && !userAppearance.IsEmpty)
          userAppearance.TryCopyValueToAppearance(property.PropertyInfo, ref appearance);
      }

      return appearance;
    }

    static IAppearance GetAppearance(Theme theme, MarketManager.Ui.Serialization.Defaults defaults, Type type, SerializableAppearance userAppearance)
    {
      return GetAppearance(theme, defaults, false, type, userAppearance);
    }

    /// <summary>
    /// Active theme with its stored defaults; the fresh SerializableAppearance supplies the user
    /// layer for this object.
    /// </summary>
    internal IAppearance GetAppearance(Type type)
    {
      return GetAppearance(ActiveTheme, Defaults, type, new SerializableAppearance());
    }

    public T GetAppearance<T>() where T : struct, IAppearance
    {
      return (T)GetAppearance(ActiveTheme, Defaults, typeof(T), new SerializableAppearance());
    }

    /// <summary>
    /// Builds the appearance from the theme the ThemeManager reports for old-style support; returns
    /// false with default(T) when there is none.
    /// </summary>
    public bool TryGetOldStyleAppearance<T>(out T appearance) where T : struct, IAppearance
    {
      Theme theme = themeManager.SupportsOldStyle;
      if (theme != null)
      {
        appearance = (T)GetAppearance(theme, Defaults, typeof(T), new SerializableAppearance());
        return true;
      }
      appearance = default(T);
      return false;
    }

    /// <summary>
    /// Builds an appearance from a style, starting from theme and factory defaults only, with user
    /// defaults and user data ignored. It then copies every style property tagged with attribute T
    /// whose direction includes StyleToAppearance. The attribute's AppearancePropertyNames,
    /// SubPropertyNames and Directions are parallel arrays read with one index, so the other two
    /// must be at least as long as the first. Empty config or content appearances are returned
    /// unchanged.
    /// </summary>
    static IAppearance GetAppearance<T>(Theme theme, MarketManager.Ui.Serialization.Defaults defaults, Type type, IStyle style) where T : AppearancePropertyAttribute
    {
      IAppearance appearance = GetAppearance(theme, defaults, true, type, null);

      if (appearance is EmptyConfigAppearance || appearance is EmptyContentAppearance)
        return appearance;

      foreach (PropertyWithAttribute<T> property in GetProperties<T>(style))
      {
        for (int i = 0; i < property.Attribute.AppearancePropertyNames.Length; i++)
        {
          string subPropertyName = property.Attribute.SubPropertyNames[i];
          string appearancePropertyName = property.Attribute.AppearancePropertyNames[i];
          AppearancePropertyDirection direction = property.Attribute.Directions[i];

          if (direction.IsSet(AppearancePropertyDirection.StyleToAppearance))
          {
            PropertyInfo sourcePropertyInfo = property.PropertyInfo;
            object sourceObj = style;

            // A sub-property name means the real source is a member of the style property's
            // current value, so the dotted path is resolved from that value rather than from the
            // style.
            if (!string.IsNullOrEmpty(subPropertyName))
            {
              // resolve the navigated source property info
              sourceObj = sourcePropertyInfo.GetValue(sourceObj, null);
              if (!GetPropertyInfo(ref sourceObj, subPropertyName, out sourcePropertyInfo))
                throw new InvalidOperationException("Failed to resolve source subproperty '" + subPropertyName + "' in style.");
            }

            // The target path is resolved from the appearance itself, so dotted names reach nested
            // members; failure throws instead of skipping the entry.
            object targetObj = appearance;
            PropertyInfo targetPropertyInfo;
            if (!GetPropertyInfo(ref targetObj, appearancePropertyName, out targetPropertyInfo))
              throw new InvalidOperationException("Failed to resolve target property '" + appearancePropertyName + "' in appearance.");
            CopyValue(sourceObj, sourcePropertyInfo, targetObj, targetPropertyInfo);
          }
        }
      }

      return appearance;
    }
    /// <summary>
    /// Outside terminal mode, when the negative, positive and neutral primary colors are all the
    /// same, the secondary colors are promoted to primary and all three secondaries take the old
    /// neutral primary. Example: primaries all Gray with secondaries Red, Green and Black become
    /// primaries Red, Green and Black with secondaries all Gray. The interface cast refers to the
    /// same object as appearance, so the caller sees the changes.
    /// </summary>
    static void CorrectFieldChangeValues(ref IAppearance appearance)
    {
      if (appearance is IFieldChangeColorsAppearance && !AppUtils.Settings.TerminalMode)
      {
        IFieldChangeColorsAppearance fieldChange = (IFieldChangeColorsAppearance)appearance;
        Color nv = fieldChange.NeutralValuePrimary;
        if (fieldChange.NegativeValuePrimary == nv && fieldChange.PositiveValuePrimary == nv)
        {
          fieldChange.NegativeValuePrimary = fieldChange.NegativeValueSecondary;
          fieldChange.NegativeValueSecondary = nv;
          fieldChange.NeutralValuePrimary = fieldChange.NeutralValueSecondary;
          fieldChange.NeutralValueSecondary = nv;
          fieldChange.PositiveValuePrimary = fieldChange.PositiveValueSecondary;
          fieldChange.PositiveValueSecondary = nv;
        }
      }
    }
    /// <summary>
    /// Style-derived content appearance with the field-change color correction applied;
    /// GetConfigAppearance below is the config counterpart.
    /// </summary>
    IContentAppearance GetContentAppearance(Theme theme, Type type, IStyle style)
    {
      IAppearance appearance = GetAppearance<ContentAppearancePropertyAttribute>(theme, Defaults, type, style);
      CorrectFieldChangeValues(ref appearance);
      return (IContentAppearance)appearance;
    }

    IConfigAppearance GetConfigAppearance(Theme theme, Type type, IStyle style)
    {
      IAppearance appearance = GetAppearance<ConfigAppearancePropertyAttribute>(theme, Defaults, type, style);
      CorrectFieldChangeValues(ref appearance);
      return (IConfigAppearance)appearance;
    }

    /// <summary>
    /// Reverse of the style-to-appearance copy: for each entry whose direction includes
    /// AppearanceToStyle, it reads the dotted appearance path and writes into the style property or
    /// its sub-property. A null appearance does nothing.
    /// </summary>
    static void ModifyStyle<T>(IStyle style, IAppearance appearance) where T : AppearancePropertyAttribute
    {
      if (appearance != null)
      {
        foreach (PropertyWithAttribute<T> property in GetProperties<T>(style))
        {
          for (int i = 0; i < property.Attribute.AppearancePropertyNames.Length; i++)
          {
            string subPropertyName = property.Attribute.SubPropertyNames[i];
            string appearancePropertyName = property.Attribute.AppearancePropertyNames[i];
            AppearancePropertyDirection direction = property.Attribute.Directions[i];

            if (direction.IsSet(AppearancePropertyDirection.AppearanceToStyle))
            {
              object sourceObj = appearance;
              PropertyInfo sourcePropertyInfo;
              if (!GetPropertyInfo(ref sourceObj, appearancePropertyName, out sourcePropertyInfo))
                throw new InvalidOperationException("Failed to resolve source property in appearance.");

              object targetObj = style;
              PropertyInfo targetPropertyInfo = property.PropertyInfo;
              // With a sub-property the target is a member of the style property's current value,
              // which must be non-null or GetPropertyInfo throws.
              if (!string.IsNullOrEmpty(subPropertyName))
              {
                // resolve the navigated target property info
                targetObj = targetPropertyInfo.GetValue(targetObj, null);
                if (!GetPropertyInfo(ref targetObj, subPropertyName, out targetPropertyInfo))
                  throw new InvalidOperationException("Failed to resolve target subproperty in style.");
              }

              CopyValue(sourceObj, sourcePropertyInfo, targetObj, targetPropertyInfo);
            }
          }
        }
      }
    }

    /// <summary>
    /// Copies into each style property tagged SerializablePropertyAttribute the value found at the
    /// attribute's path in serializableProperties; UpdateSerializableProperties copies the other
    /// way.
    /// </summary>
    static void ModifyStyle(IStyle style, ISerializableProperties serializableProperties)
    {
      if (serializableProperties != null)
      {
        foreach (PropertyWithAttribute<SerializablePropertyAttribute> property in GetProperties<SerializablePropertyAttribute>(style))
        {
          string propertyName = property.Attribute.PropertyName;
          object sourceObj = serializableProperties;
          PropertyInfo sourcePropertyInfo;
          if (!GetPropertyInfo(ref sourceObj, propertyName, out sourcePropertyInfo))
            throw new InvalidOperationException("Failed to resolve source property in serializableProperties.");

          PropertyInfo targetPropertyInfo = property.PropertyInfo;
          CopyValue(sourceObj, sourcePropertyInfo, style, targetPropertyInfo);
        }
      }
    }

    /// <summary>
    /// Style-to-serializable copy, done only for objects flagged as deserialized without
    /// appearances and having a style, so their serializable properties hold the style's values
    /// before appearances are built.
    /// </summary>
    internal static void UpdateSerializableProperties(ISerializableProperties serializableProperties)
    {
      if (serializableProperties is ISerializablePropertiesWithStyle)
      {
        var propertiesWithStyle = (ISerializablePropertiesWithStyle)serializableProperties;
        if (propertiesWithStyle.WasDeserializedWithoutAppearances)
        {
          IStyle style = ((ISerializablePropertiesWithStyle)serializableProperties).Style;
          if (style != null)
          {
            foreach (PropertyWithAttribute<SerializablePropertyAttribute> property in GetProperties<SerializablePropertyAttribute>(style))
            {
              string propertyName = property.Attribute.PropertyName;
              PropertyInfo sourcePropertyInfo = property.PropertyInfo;
              object targetObj = serializableProperties;
              PropertyInfo targetPropertyInfo;
              if (!GetPropertyInfo(ref targetObj, propertyName, out targetPropertyInfo))
                throw new InvalidOperationException("Failed to resolve target property in serializableProperties.");
              CopyValue(style, sourcePropertyInfo, targetObj, targetPropertyInfo);
            }
          }
        }
      }
    }

    /// <summary>
    /// Produces what a style changes relative to the plain theme: each appearance is built from the
    /// style over theme and factory defaults, then compared with a theme-only build that has no
    /// defaults. Each out value stays null when nothing differs.
    /// </summary>
    internal void GetDifferences(Theme theme, IStyle style, Type contentType, Type configType, out SerializableAppearance contentAppearance, out SerializableAppearance configAppearance)
    {
      contentAppearance = null;
      configAppearance = null;

      IContentAppearance contentAppearanceFromStyle = GetContentAppearance(theme, contentType, style);
      if (contentAppearanceFromStyle != null)
      {
        IAppearance contentAppearanceFromTheme = GetAppearance(theme, null, contentType, null);
        contentAppearance = GetDifference(contentAppearanceFromTheme, contentAppearanceFromStyle);
      }

      IConfigAppearance configAppearanceFromStyle = GetConfigAppearance(theme, configType, style);
      if (configAppearanceFromStyle != null)
      {
        IAppearance configAppearanceFromTheme = GetAppearance(theme, null, configType, null);
        configAppearance = GetDifference(configAppearanceFromTheme, configAppearanceFromStyle);
      }
    }

    /// <summary>
    /// True when the appearance equals the factory default (user defaults ignored) or the user
    /// default for this theme, checked in that order.
    /// </summary>
    bool MatchesFactoryOrUserDefault(Theme theme, IAppearance appearance)
    {
      Type type = appearance.GetType();
      IAppearance factoryDefault = GetAppearance(theme, Defaults, true, type, null);
      if (GetDifference(factoryDefault, appearance) == null)
        return true;

      IAppearance userDefault = GetAppearance(theme, Defaults, false, type, null);
      if (GetDifference(userDefault, appearance) == null)
        return true;

      return false;
    }

    /// <summary>
    /// Rebuilds both appearances of serializableProperties for theme. ThemeName is set first
    /// because SetAppearanceRawData looks the theme up by that name. On the style path the
    /// appearances come from the style, and any deviation from factory and user defaults is kept as
    /// raw data. The flag is then cleared so this path runs once per deserialization. On the other
    /// path appearances are rebuilt from theme, defaults and the raw data stored for this theme.
    /// </summary>
    void UpdateAppearances(Theme theme, ISerializablePropertiesWithAppearances serializableProperties)
    {
      IAppearances appearances = serializableProperties.Appearances;

      appearances.ThemeName = theme.Name;
      Type contentType = appearances.Content.GetType();
      Type configType = appearances.Config.GetType();
      if (theme.SupportsOldStyles && serializableProperties is ISerializablePropertiesWithStyle && serializableProperties.WasDeserializedWithoutAppearances)
      {
        IStyle style = ((ISerializablePropertiesWithStyle)serializableProperties).Style;
        appearances.Content = GetContentAppearance(theme, contentType, style);
        appearances.Config = GetConfigAppearance(theme, configType, style);
        if (!MatchesFactoryOrUserDefault(theme, appearances.Content) || !MatchesFactoryOrUserDefault(theme, appearances.Config))
          SetAppearanceRawData(serializableProperties);
        else
        {
          // Not customized, so no raw data is stored and the appearances are rebuilt for the
          // active theme with its defaults.
          appearances.Content = (IContentAppearance)GetAppearance(contentType);
          appearances.Config = (IConfigAppearance)GetAppearance(configType);
        }

        ((ISerializablePropertiesWithAppearancesEx)serializableProperties).WasDeserializedWithoutAppearances = false;
      }
      else
      {
        // themeData is reset between the two lookups so the config appearance never receives
        // content data.
        string themeData = null;
        if (appearances.ContentRawData != null)
          themeData = appearances.ContentRawData[theme];

        appearances.Content = (IContentAppearance)GetAppearance(theme, Defaults, contentType, new SerializableAppearance(themeData));

        themeData = null;
        if (appearances.ConfigRawData != null)
          themeData = appearances.ConfigRawData[theme];

        appearances.Config = (IConfigAppearance)GetAppearance(theme, Defaults, configType, new SerializableAppearance(themeData));
      }
    }

    /// <summary>
    /// Valid only for a known theme whose appearances are not customized, and both other cases
    /// throw; the rebuild picks up that theme's current defaults.
    /// </summary>
    internal void UpdateAppearancesByDefaults(string themeName, ISerializablePropertiesWithAppearances serializableProperties)
    {
      Theme theme;
      if (themeManager.TryGet(themeName, out theme))
      {
        if (serializableProperties.Appearances.IsCustomized(theme))
          throw new InvalidOperationException("UpdateAppearancesByDefaults is not valid for serializable properties with customized appearances.");

        UpdateAppearances(theme, serializableProperties);
      }
      else
        throw new InvalidOperationException("Unknown theme '" + themeName + "'.");
    }

    internal void UpdateAppearances(ISerializablePropertiesWithAppearances serializableProperties)
    {
      UpdateAppearances(ActiveTheme, serializableProperties);
    }

    /// <summary>
    /// Both values must share one exact type from validTypes. Colors compare by ARGB value only, so
    /// a named and an unnamed color with the same channels count as equal, which Color's own
    /// equality does not do.
    /// </summary>
    static bool AppearanceValuesEqual(object lhs, object rhs)
    {
      Type type = lhs.GetType();
      if (type != rhs.GetType())
        throw new ArgumentException("Type mismatch (lhs, rhs) in AppearanceManager.AppearanceValuesEqual.");
      if (!IsValidType(type))
        throw new ArgumentException("Invalid type (lhs) in AppearanceManager.AppearanceValuesEqual.");

      if (lhs is FontInfo)
        return (FontInfo)lhs == (FontInfo)rhs;
      if (lhs is Color)
        return ((Color)lhs).ToArgb() == ((Color)rhs).ToArgb();
      if (lhs is bool)
        return (bool)lhs == (bool)rhs;
      if (lhs is Gradient)
        return (Gradient)lhs == (Gradient)rhs;
      if (lhs is int)
        return (int)lhs == (int)rhs;

      throw new NotSupportedException("Valid but not supported type '" + type.Name + "' in AppearanceManager.AppearanceValuesEqual.");
    }

    /// <summary>
    /// Collects, by property name, the actual value of each theme property that differs from the
    /// reference; one PropertyInfo reads both, so both appearances must be of the same type.
    /// Returns null instead of an empty object when nothing differs, and callers treat null as
    /// equal.
    /// </summary>
    static SerializableAppearance GetDifference(IAppearance referenceAppearance, IAppearance actualAppearance)
    {
      SerializableAppearance difference = new SerializableAppearance();
      foreach (PropertyWithAttribute<ThemePropertyAttribute> property in GetProperties<ThemePropertyAttribute>(referenceAppearance))
      {
        object referenceValue = property.PropertyInfo.GetValue(referenceAppearance, null);
        object actualValue = property.PropertyInfo.GetValue(actualAppearance, null);
        if (!AppearanceValuesEqual(actualValue, referenceValue))
          difference.SetValue(property.Name, actualValue);
      }

      if (difference.IsEmpty)
        difference = null;

      return difference;
    }

    /// <summary>
    /// Serializes every theme property value, not just differences, into the SerializableAppearance
    /// raw string.
    /// </summary>
    string GetAppearanceRawData(Theme theme, IAppearance appearance)
    {
      SerializableAppearance serializableAppearance = new SerializableAppearance();
      foreach (PropertyWithAttribute<ThemePropertyAttribute> property in GetProperties<ThemePropertyAttribute>(appearance))
        serializableAppearance.SetValue(property.Name, property.PropertyInfo.GetValue(appearance, null));

      return serializableAppearance.RawData;
    }

    /// <summary>
    /// Stores the current content and config appearances as full raw data under the theme named in
    /// Appearances.ThemeName, creating both containers on first use; an unknown name throws.
    /// </summary>
    void SetAppearanceRawData(ISerializablePropertiesWithAppearances serializableProperties)
    {
      IAppearances appearances = serializableProperties.Appearances;
      Theme theme;
      if (themeManager.TryGet(appearances.ThemeName, out theme))
      {
        if (appearances.ContentRawData == null)
          appearances.ContentRawData = new AppearanceRawData();
        appearances.ContentRawData[theme] = GetAppearanceRawData(theme, appearances.Content);

        if (appearances.ConfigRawData == null)
          appearances.ConfigRawData = new AppearanceRawData();
        appearances.ConfigRawData[theme] = GetAppearanceRawData(theme, appearances.Config);
      }
      else
        throw new InvalidOperationException("Unknown theme '" + appearances.ThemeName + "'.");
    }

    /// <summary>
    /// Pushes serializable values and then, for themes supporting old styles, appearance values
    /// back into the style; because of this order, appearance-mapped values overwrite any style
    /// property both touch.
    /// </summary>
    internal void UpdateStyle(ISerializablePropertiesWithAppearances serializableProperties)
    {
      if (serializableProperties is ISerializablePropertiesWithStyle)
      {
        var propertiesWithStyle = (ISerializablePropertiesWithStyle)serializableProperties;
        ModifyStyle(propertiesWithStyle.Style, propertiesWithStyle);

        string themeName = serializableProperties.Appearances.ThemeName;
        Theme theme;
        if (themeManager.TryGet(themeName, out theme))
        {
          if (theme.SupportsOldStyles)
          {
            ModifyStyle<ContentAppearancePropertyAttribute>(propertiesWithStyle.Style, propertiesWithStyle.Appearances.Content);
            ModifyStyle<ConfigAppearancePropertyAttribute>(propertiesWithStyle.Style, propertiesWithStyle.Appearances.Config);
          }
        }
        else
          throw new InvalidOperationException("Unknown theme '" + themeName + "'.");
      }
    }

    /// <summary>
    /// Rebuilds appearances for the given theme, then notifies the ThemeManager of the direct
    /// assignment.
    /// </summary>
    void SetTheme(Theme theme, ISerializablePropertiesWithAppearances serializableProperties)
    {
      if (theme == null)
        throw new ArgumentNullException("theme");
      if (serializableProperties == null)
        throw new ArgumentNullException("serializableProperties");

      UpdateAppearances(theme, serializableProperties);
      themeManager.OnDirectThemeAssignment(serializableProperties);
    }

    /// <summary>
    /// Applies theme to an object with appearances and, for a composite, to each element
    /// recursively. The two checks are independent, so an object of both kinds gets both
    /// treatments, and objects of neither kind are ignored.
    /// </summary>
    public void SetTheme(Theme theme, ISerializableProperties serializableProperties)
    {
      if (theme == null)
        throw new ArgumentNullException("theme");
      if (serializableProperties == null)
        throw new ArgumentNullException("serializableProperties");

      if (serializableProperties is ISerializablePropertiesWithAppearances)
        SetTheme(theme, (ISerializablePropertiesWithAppearances)serializableProperties);
      if (serializableProperties is IMultipleSerializableProperties)
      {
        foreach (ISerializableProperties element in ((IMultipleSerializableProperties)serializableProperties).Elements)
          SetTheme(theme, element);
      }
    }

    /// <summary>
    /// Adds one entry to the parallel lists passed to Defaults.Set. The stored difference is null
    /// when the appearance matches the factory default. Otherwise it is the difference against the
    /// theme alone, with no defaults applied. Empty appearances add nothing to either list, keeping
    /// both aligned.
    /// </summary>
    void SetUserDefault(List<Type> types, List<SerializableAppearance> differences, IAppearance appearance)
    {
      if (!(appearance is EmptyConfigAppearance) && !(appearance is EmptyContentAppearance))
      {
        Type type = appearance.GetType();
        types.Add(type);

        SerializableAppearance difference = null;
        IAppearance factoryDefault = GetAppearance(ActiveTheme, Defaults, true, type, null);
        SerializableAppearance factoryDefaultDifference = GetDifference(factoryDefault, appearance);
        if (factoryDefaultDifference != null)
        {
          IAppearance userDefault = GetAppearance(ActiveTheme, null, false, type, null);
          difference = GetDifference(userDefault, appearance);
        }
        differences.Add(difference);
      }
    }

    /// <summary>
    /// Config is recorded before content, and both are written to Defaults and saved in one step.
    /// </summary>
    internal void SetUserDefaults(IAppearances appearances)
    {
      List<Type> types = new List<Type>();
      List<SerializableAppearance> differences = new List<SerializableAppearance>();
      SetUserDefault(types, differences, appearances.Config);
      SetUserDefault(types, differences, appearances.Content);
      Defaults.Set(types.ToArray(), differences.ToArray());
      Defaults.Save();
    }

    void RemoveUserDefault(List<Type> types, IAppearance appearance)
    {
      if (!(appearance is EmptyConfigAppearance) && !(appearance is EmptyContentAppearance))
        types.Add(appearance.GetType());
    }

    /// <summary>
    /// Passes a null difference for each type, the same value SetUserDefault stores for an
    /// appearance equal to its factory default.
    /// </summary>
    internal void RemoveUserDefaults(IAppearances appearances)
    {
      List<Type> types = new List<Type>();
      RemoveUserDefault(types, appearances.Config);
      RemoveUserDefault(types, appearances.Content);
      Defaults.Set(types.ToArray(), new SerializableAppearance[types.Count]);
      Defaults.Save();
    }

    /// <summary>
    /// Drops customization for the active theme only: appearances are rebuilt from theme and
    /// defaults, and raw data under that theme's name is removed while data for other themes stays.
    /// </summary>
    internal void RemoveCustomization(ISerializablePropertiesWithAppearances serializableProperties)
    {
      IAppearances appearances = serializableProperties.Appearances;

      appearances.Config = (IConfigAppearance)GetAppearance(appearances.Config.GetType());
      appearances.Content = (IContentAppearance)GetAppearance(appearances.Content.GetType());

      string themeName = ActiveTheme.Name;
      if (appearances.ConfigRawData != null)
        appearances.ConfigRawData.Remove(themeName);
      if (appearances.ContentRawData != null)
        appearances.ContentRawData.Remove(themeName);

      themeManager.OnDirectAppearanceEdit(serializableProperties);
    }

    /// <summary>
    /// Records the edited appearances as full raw data for their theme, then notifies the
    /// ThemeManager.
    /// </summary>
    internal void AppearanceEditNotification(ISerializablePropertiesWithAppearances serializableProperties)
    {
      SetAppearanceRawData(serializableProperties);
      themeManager.OnDirectAppearanceEdit(serializableProperties);
    }

    /// <summary>
    /// The preview uses theme values only, with no defaults and no user data.
    /// </summary>
    internal void SetAppearance(ThemePreviewControl control, Theme theme)
    {
      control.ContentAppearance = (IContentAppearance)GetAppearance(theme, null, typeof(ThemePreviewControlContentAppearance), null);
    }

    /// <summary>
    /// Toolbar and context menu appearances come from the active theme with its stored defaults.
    /// </summary>
    public void ApplyAppearance(Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager)
    {
      AppearanceUtil.ApplyAppearance(toolbarsManager,
                                     GetAppearance<ToolBarAppearance>(),
                                     GetAppearance<ContextMenuAppearance>());
    }

    /// <summary>
    /// This method is not part of the Look And Feel API, but a hack to integrate the old MMF2 Controls
    /// since they are using the IMainUi.Instance indirectly, instead of an explicitly passed IMainUi.
    /// The method must be called indirectly from the implementing control's ISerializableProperties
    /// setter.
    /// </summary>
    public static void ModifyMmf2Control(ISerializablePropertiesWithAppearances serializableProperties)
    {
      // The flag is set before UpdateSerializableProperties, which acts only on flagged objects,
      // and UpdateAppearances then takes the style path if the active theme supports old styles.
      // If there is no main UI, ThemeManager or AppearanceManager, only the flag changes.
      if (serializableProperties is ISerializablePropertiesWithAppearancesEx)
      {
        ((ISerializablePropertiesWithAppearancesEx)serializableProperties).WasDeserializedWithoutAppearances = true;

        IMainUi mainUi = MainUi.Instance;
        if (mainUi != null)
        {
          ThemeManager themeManager = mainUi.ThemeManager;
          if (themeManager != null)
          {
            AppearanceManager appearanceManager = themeManager.AppearanceManager;
            if (appearanceManager != null)
            {
              AppearanceManager.UpdateSerializableProperties(serializableProperties);

              appearanceManager.UpdateAppearances(serializableProperties);
              themeManager.OnDirectAppearanceEdit(serializableProperties);
            }
          }
        }
      }
    }
  }
}
