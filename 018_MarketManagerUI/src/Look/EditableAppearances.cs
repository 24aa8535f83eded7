/*
 * Builds, by reflection, a catalogue of the editable properties on one object's config and content
 * appearances, grouped by the theme-values property each maps to, and runs a single edit session
 * over them. The constructor fills propertyBundles once. GetValuesFromDefaults or
 * GetValuesFromInstance then opens a session by building a Values collection that reads one typed
 * value per bundle, or per pair of colour bundles, and records properties whose current value
 * disagrees. Accept writes the edited values back to the matching properties on both appearances
 * and hands the result to the appearance manager as user defaults or as an instance edit; Cancel
 * discards it. The values field allows only one open session at a time.
 */
using Raldator.Util;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace MarketManager.Ui.Look
{
	internal partial class EditableAppearances
	{
		private readonly AppearanceManager appearanceManager;
		private readonly ISerializablePropertiesWithAppearances serializableProperties;
		private readonly ThemeValuesId themeValuesId;
		/// <summary>
		/// Keyed by theme-values property name; each bundle gathers every config or content
		/// property that maps to that name.
		/// </summary>
		private Dictionary<string, PropertyBundle> propertyBundles;

		/// <summary>
		/// Name of the theme returned by ThemeManager.SupportsOldStyle, or null; copied into every
		/// bundle and value so that reads on that theme choose a reference property and check the
		/// others against it.
		/// </summary>
		private string specialThemeName = null;
		/// <summary>
		/// The open edit session; non-null from GetValues until Accept or Cancel, and GetValues
		/// refuses to open a second one while it is set.
		/// </summary>
		private Values values = null;

		/// <summary>
		/// Private; TryCreate only calls it with non-null arguments and a ValuesId other than None.
		/// </summary>
		private EditableAppearances(AppearanceManager appearanceManager, ISerializablePropertiesWithAppearances serializableProperties, ThemeValuesId themeValuesId)
		{
			if (appearanceManager == null)
				throw new ArgumentNullException("appearanceManager");
			if (serializableProperties == null)
				throw new ArgumentNullException("serializableProperties");
			if (themeValuesId == ThemeValuesId.None)
				throw new ArgumentNullException("themeValuesId");

			this.appearanceManager = appearanceManager;
			this.serializableProperties = serializableProperties;
			this.themeValuesId = themeValuesId;

			// Must be set before CreatePropertyBundles, because AddProperty copies it into each
			// bundle it creates.
			Theme theme = this.appearanceManager.ThemeManager.SupportsOldStyle;
			if (theme != null)
				this.specialThemeName = theme.Name;

			this.CreatePropertyBundles();
		}

		public bool HasValues
		{
			get { return this.values != null; }
		}

		/// <summary>
		/// True when the defaults store holds a user appearance for the active theme under either
		/// the content or the config appearance type.
		/// </summary>
		public bool HasUserAppearance
		{
			get
			{
				string activeThemeName = this.appearanceManager.ActiveTheme.Name;
				return
					this.appearanceManager.Defaults.ContainsUserAppearance(activeThemeName, this.serializableProperties.Appearances.Content.GetType()) ||
					this.appearanceManager.Defaults.ContainsUserAppearance(activeThemeName, this.serializableProperties.Appearances.Config.GetType());
			}
		}

		public bool HasCustomization
		{
			get { return this.serializableProperties.Appearances.IsCustomized(this.appearanceManager.ActiveTheme); }
		}

		/// <summary>
		/// Returns false with a null result when either argument is null, when ThemeManager does
		/// not know the theme named by the appearances, or when that theme's ValuesId is None;
		/// exceptions from building the bundles still propagate.
		/// </summary>
		public static bool TryCreate(AppearanceManager appearanceManager, ISerializablePropertiesWithAppearances serializableProperties, out EditableAppearances editableAppearances)
		{
			editableAppearances = null;
			if (appearanceManager != null && serializableProperties != null)
			{
				Theme theme;
				if (appearanceManager.ThemeManager.TryGet(serializableProperties.Appearances.ThemeName, out theme))
				{
					ThemeValuesId themeValuesId = theme.ValuesId;
					if (themeValuesId != ThemeValuesId.None)
						editableAppearances = new EditableAppearances(appearanceManager, serializableProperties, themeValuesId);
				}
			}
			return editableAppearances != null;
		}

		/// <summary>
		/// Looks the property up on the concrete appearance type; it is editable unless it carries
		/// NonEditableAppearancePropertyAttribute listing this themeValuesId. The names come from
		/// interfaces the type implements, via CreateProperties.
		/// </summary>
		private static bool IsPropertyEditable(ThemeValuesId themeValuesId, Type type, string propertyName)
		{
			PropertyInfo pi = type.GetProperty(propertyName);
			NonEditableAppearancePropertyAttribute nepa = (NonEditableAppearancePropertyAttribute)(pi.GetCustomAttributes(typeof(NonEditableAppearancePropertyAttribute), false)).FirstOrDefault();
			if (nepa != null)
				return !nepa.Contains(themeValuesId);
			return true;
		}

		/// <summary>
		/// Both is Config | Content; AddProperty produces it by OR-ing in a target when a bundle
		/// already holds a property of the same name.
		/// </summary>
		[Flags]
		internal enum PropertyTarget
		{
			None = 0x0,
			Config = 0x1,
			Content = 0x2,
			Both = 0x3
		}

		/// <summary>
		/// Only a single flag maps to a theme sub-type; None and Both throw. CreateProperties
		/// passes the single target it was called with.
		/// </summary>
		private static Type GetThemeSubType(PropertyTarget target)
		{
			if (target == PropertyTarget.Config)
				return typeof(Config);
			if (target == PropertyTarget.Content)
				return typeof(Content);
			throw new ArgumentOutOfRangeException("Invalid target '" + target.ToString() + "' in EditableAppearances.GetThemeSubType.");
		}

		/// <summary>
		/// Resolves a dotted path such as "A.B" one segment at a time, looking each segment up on
		/// the type of the previous property, starting from type, and examines the last property
		/// found. Every path that returns sets a non-null name, so the result is true whenever the
		/// method returns; failures surface as exceptions.
		/// </summary>
		private static bool TryGetThemeValuesPropertyName(ThemeValuesId themeValuesId, Type type, string propertyName, out string themeValuesPropertyName)
		{
			themeValuesPropertyName = null;
			if (!string.IsNullOrEmpty(propertyName))
			{
				string[] ns = propertyName.Split('.');

				PropertyInfo pi = null;
				foreach (string n in ns)
				{
					if (pi != null)
						type = pi.PropertyType;

					// A segment not found as a public instance property throws, and the message
					// names the type reached so far.
					pi = type.GetProperty(n, BindingFlags.Instance | BindingFlags.Public);
					if (pi == null)
						throw new ArgumentException("Failed to find '" + propertyName + "' in '" + type.Name + "'.");
				}

				// Only attributes that apply to this themeValuesId count; attributes meant for
				// other theme value sets are ignored.
				ThemeValuesAttributeBase[] thanas = pi.GetCustomAttributes(typeof(ThemeValuesAttributeBase), false).Cast<ThemeValuesAttributeBase>().Where(a => a.AppliesTo(themeValuesId)).ToArray();
				if (thanas.Length == 0)
				{
					// With no applicable attribute, the last property's own name is the bundle
					// name.
					themeValuesPropertyName = pi.Name;
				}
				else
				{
					ThemeValuesAttributeBase thana = null;
					if (thanas.Length == 1)
						thana = thanas[0];
					else
					{
						// With several applicable attributes, the one whose ParentName is null
						// wins; if none has a null ParentName, resolution fails.
						thana = thanas.Where(a => a.ParentName == null).FirstOrDefault();
						if (thana == null)
							throw new InvalidOperationException("Failed to resolve theme value property name because of multiple ThemeValuesAttributes.");
					}

					if (thana is ThemeValuesSourceAttribute)
					{
						themeValuesPropertyName = ((ThemeValuesSourceAttribute)thana).Source;
						if (themeValuesPropertyName == null)
							themeValuesPropertyName = ns[ns.Length - 1];
					}
					else if (thana is ThemeValuesIgnoreAttribute)
						throw new InvalidOperationException("Failed to resolve theme value property name because of ThemeValuesIgnoreAttribute.");
					else
						throw new NotSupportedException("Failed to resolve theme value property name because of unsupported ThemeValuesAttribute of type '" + thana.GetType().Name + "'.");
				}
			}
			else
				throw new ArgumentNullException("propertyName");
			return themeValuesPropertyName != null;
		}

		/// <summary>
		/// Groups the appearance properties that map to one theme-values name. The set compares by
		/// reference, so AddProperty uses the name indexer to avoid adding the same property name
		/// twice.
		/// </summary>
		internal class PropertyBundle
		{
			public readonly string Name;
			internal readonly string SpecialThemeName;
			public readonly HashSet<Property> Properties = new HashSet<Property>();

			public PropertyBundle(string themeValue, string specialThemeName)
			{
				if (string.IsNullOrEmpty("themeValue"))
					throw new ArgumentNullException("themeValue");
				this.Name = themeValue;
				this.SpecialThemeName = specialThemeName;
			}

			/// <summary>
			/// First property with the given name, or null.
			/// </summary>
			public Property this[string name]
			{
				get { return this.Properties.FirstOrDefault(p => p.Name == name); }
			}

			/// <summary>
			/// Type of whichever property the set enumerates first, or null when the bundle is
			/// empty; CreateValues uses it to choose the kind of value to build.
			/// </summary>
			public Type Type
			{
				get
				{
					Property p = this.Properties.FirstOrDefault();
					if (p != null)
						return p.Type;
					return null;
				}
			}

			/// <summary>
			/// Picks the property a value is read from. On any theme other than the special one, it
			/// takes the first property. On the special theme, it prefers the property whose name
			/// equals the bundle name, then the only property if there is just one, then, for chart
			/// content, the first property among the four chart names. Otherwise it returns false.
			/// </summary>
			public bool TryGetReference(IAppearances appearances, out Property property)
			{
				property = null;

				if (this.SpecialThemeName != null && this.SpecialThemeName == appearances.ThemeName)
				{
					property = this.Properties.Where(p => p.Name == this.Name).FirstOrDefault();
					if (property == null)
					{
						if (this.Properties.Count == 1)
							property = this.Properties.First();
						else if (appearances.Content is IChartAppearance)
						{
							List<string> names = new List<string> { "ChartBackground", "ChartForeground", "ChartLegendBackground", "ChartGrid" };
							property = this.Properties.Where(p => names.Contains(p.Name)).FirstOrDefault();
						}
					}
				}
				else
					property = this.Properties.FirstOrDefault();

				return property != null;
			}
		}

		/// <summary>
		/// Wraps a property declared on an appearance interface; Target gains the Config flag, the
		/// Content flag or both as the same name is found on each appearance type.
		/// </summary>
		internal class Property
		{
			public readonly PropertyInfo PropertyInfo;
			internal PropertyTarget Target;

			internal Property(PropertyInfo propertyInfo, PropertyTarget target)
			{
				if (propertyInfo == null)
					throw new ArgumentNullException("propertyInfo");
				this.PropertyInfo = propertyInfo;
				this.Target = target;
			}

			public string Name
			{
				get { return this.PropertyInfo.Name; }
			}

			public Type Type
			{
				get { return this.PropertyInfo.PropertyType; }
			}
		}

		/// <summary>
		/// Decides in Accept whether the written appearances become user defaults or an instance
		/// edit.
		/// </summary>
		internal enum ValuesSource
		{
			Defaults = 1,
			Instance
		}

		/// <summary>
		/// Edits one FontInfo shared by every property in one bundle.
		/// </summary>
		internal class FontInfoValue : ValueBase
		{
			private PropertyBundle propertyBundle;
			private FontInfo fontInfo;

			private FontInfoValue(IAppearances appearances, PropertyBundle propertyBundle)
				: base(GetName(propertyBundle), propertyBundle.SpecialThemeName)
			{
				this.propertyBundle = propertyBundle;
			}

			public FontInfo FontInfo
			{
				get { return this.fontInfo; }
				set { this.fontInfo = value; }
			}

			/// <summary>
			/// Constructs, then reads; returns false with a null value when the bundle yields no
			/// reference property.
			/// </summary>
			internal static bool TryCreate(IAppearances appearances, PropertyBundle propertyBundle, out FontInfoValue value)
			{
				value = new FontInfoValue(appearances, propertyBundle);
				if (!value.ReadFontInfo(appearances))
					value = null;
				return value != null;
			}

			private bool ReadFontInfo(IAppearances appearances)
			{
				return this.ReadFontInfo(appearances, ref this.fontInfo, this.propertyBundle);
			}

			/// <summary>
			/// Single-bundle values only know index 0; any other index throws.
			/// </summary>
			protected override PropertyBundle GetPropertyBundle(int index)
			{
				if (index == 0)
					return this.propertyBundle;
				throw new IndexOutOfRangeException();
			}

			public override IEnumerable<Property> GetAllProperties()
			{
				return this.propertyBundle.Properties;
			}

			public override void Set(IAppearances appearances)
			{
				this.Set(appearances, this.propertyBundle, this.fontInfo);
			}
		}

		/// <summary>
		/// Edits one int shared by every property in one bundle; it is created, read and written
		/// back in the same way as FontInfoValue.
		/// </summary>
		internal class IntegerValue : ValueBase
		{
			private PropertyBundle propertyBundle;
			private int integer;

			private IntegerValue(IAppearances appearances, PropertyBundle propertyBundle)
				: base(GetName(propertyBundle), propertyBundle.SpecialThemeName)
			{
				this.propertyBundle = propertyBundle;
			}

			public int Integer
			{
				get { return this.integer; }
				set { this.integer = value; }
			}

			internal static bool TryCreate(IAppearances appearances, PropertyBundle propertyBundle, out IntegerValue value)
			{
				value = new IntegerValue(appearances, propertyBundle);
				if (!value.ReadInteger(appearances))
					value = null;
				return value != null;
			}

			private bool ReadInteger(IAppearances appearances)
			{
				return this.ReadInteger(appearances, ref this.integer, this.propertyBundle);
			}

			protected override PropertyBundle GetPropertyBundle(int index)
			{
				if (index == 0)
					return this.propertyBundle;
				throw new IndexOutOfRangeException();
			}

			public override IEnumerable<Property> GetAllProperties()
			{
				return this.propertyBundle.Properties;
			}

			public override void Set(IAppearances appearances)
			{
				this.Set(appearances, this.propertyBundle, this.integer);
			}
		}

		/// <summary>
		/// Edits one Color shared by every property in one bundle.
		/// </summary>
		internal class ColorValue : ValueBase
		{
			private PropertyBundle propertyBundle;
			private Color color;

			private ColorValue(IAppearances appearances, PropertyBundle propertyBundle)
				: base(GetName(propertyBundle), propertyBundle.SpecialThemeName)
			{
				this.propertyBundle = propertyBundle;
			}

			public Color Color
			{
				get { return this.color; }
				set { this.color = value; }
			}

			internal static bool TryCreate(IAppearances appearances, PropertyBundle propertyBundle, out ColorValue value)
			{
				value = new ColorValue(appearances, propertyBundle);
				if (!value.ReadColor(appearances))
					value = null;
				return value != null;
			}

			private bool ReadColor(IAppearances appearances)
			{
				return this.ReadColor(appearances, ref this.color, this.propertyBundle);
			}

			protected override PropertyBundle GetPropertyBundle(int index)
			{
				if (index == 0)
					return this.propertyBundle;
				throw new IndexOutOfRangeException();
			}

			public override IEnumerable<Property> GetAllProperties()
			{
				return this.propertyBundle.Properties;
			}

			public override void Set(IAppearances appearances)
			{
				this.Set(appearances, this.propertyBundle, this.color);
			}
		}

		/// <summary>
		/// Edits two colour-only bundles that share a name prefix as a pair. For example,
		/// "GridBackground" and "GridForeground" give Name "Grid", and Name0 and Name1 rebuild the
		/// two bundle names.
		/// </summary>
		internal class ColorCoupleValue : ValueBase
		{
			private string suffix0;
			private PropertyBundle propertyBundle0;

			private string suffix1;
			private PropertyBundle propertyBundle1;

			private Color color0;
			private Color color1;

			private ColorCoupleValue(IAppearances appearances, string name, string suffix0, PropertyBundle propertyBundle0, string suffix1, PropertyBundle propertyBundle1)
				: base(name, propertyBundle0.SpecialThemeName)
			{
				if (string.IsNullOrEmpty(suffix0))
					throw new ArgumentNullException("suffix0");
				if (propertyBundle0 == null)
					throw new ArgumentNullException("propertyBundle0");

				if (string.IsNullOrEmpty(suffix1))
					throw new ArgumentNullException("suffix1");
				if (propertyBundle1 == null)
					throw new ArgumentNullException("propertyBundle1");

				this.suffix0 = suffix0;
				this.propertyBundle0 = propertyBundle0;
				this.suffix1 = suffix1;
				this.propertyBundle1 = propertyBundle1;
			}

			public string Suffix0
			{
				get { return this.suffix0; }
			}

			public string Suffix1
			{
				get { return this.suffix1; }
			}

			public string Name0
			{
				get { return this.Name + this.suffix0; }
			}

			public string Name1
			{
				get { return this.Name + this.suffix1; }
			}

			public Color Color0
			{
				get { return this.color0; }
				set { this.color0 = value; }
			}

			public Color Color1
			{
				get { return this.color1; }
				set { this.color1 = value; }
			}

			internal static bool TryCreate(IAppearances appearances, string name, string suffix0, PropertyBundle propertyBundle0, string suffix1, PropertyBundle propertyBundle1, out ColorCoupleValue value)
			{
				value = new ColorCoupleValue(appearances, name, suffix0, propertyBundle0, suffix1, propertyBundle1);
				if (!value.ReadColors(appearances))
					value = null;
				return value != null;
			}

			private bool ReadColors(IAppearances appearances)
			{
				// The second read runs only if the first one succeeds; if either read fails,
				// TryCreate drops the pair.
				return this.ReadColor(appearances, ref this.color0, this.propertyBundle0) && this.ReadColor(appearances, ref this.color1, this.propertyBundle1);
			}

			protected override PropertyBundle GetPropertyBundle(int index)
			{
				switch (index)
				{
					case 0:
						return this.propertyBundle0;
					case 1:
						return this.propertyBundle1;
				}
				throw new IndexOutOfRangeException();
			}

			public override IEnumerable<Property> GetAllProperties()
			{
				List<Property> all = this.propertyBundle0.Properties.ToList();
				all.AddRange(this.propertyBundle1.Properties);
				return all;
			}

			public override void Set(IAppearances appearances)
			{
				// Each colour goes only to the properties of its own bundle.
				this.Set(appearances, this.propertyBundle0, this.color0);
				this.Set(appearances, this.propertyBundle1, this.color1);
			}
		}

		internal abstract partial class ValueBase
		{
			/// <summary>
			/// Prefix for translation keys; for example, property "ChartGrid" is looked up as
			/// "EditableAppearances.ValueBase.ChartGrid".
			/// </summary>
			private const string translationPrefix = "EditableAppearances.ValueBase.";

			public readonly string Name;
			private readonly string specialThemeName;

			protected ValueBase(string name, string specialThemeName)
			{
				if (string.IsNullOrEmpty(name))
					throw new ArgumentNullException("name");
				this.Name = name;
				this.specialThemeName = specialThemeName;
			}

			protected static string GetName(PropertyBundle propertyBundle)
			{
				if (propertyBundle == null)
					throw new ArgumentNullException("propertyBundle");
				return propertyBundle.Name;
			}

			protected static IAppearance GetAppearance(IAppearances appearances, PropertyTarget target)
			{
				if ((target & PropertyTarget.Content) == PropertyTarget.Content)
					return appearances.Content;
				if ((target & PropertyTarget.Config) == PropertyTarget.Config)
					return appearances.Config;
				throw new ArgumentException("Invalid target '" + target.ToString() + "' in ValueBase.GetAppearance.");
			}

			/// <summary>
			/// Index selects a bundle: 0 for single values, 0 or 1 for colour pairs.
			/// </summary>
			protected abstract PropertyBundle GetPropertyBundle(int index);

			/// <summary>
			/// Builds display text for one bundle: it skips names recorded in mismatchingProperties
			/// under the property's own Target value, translates each name when translations are
			/// available, sorts them and joins them with commas. Returns null if the bundle is
			/// null.
			/// </summary>
			public string GetPropertyNames(int index)
			{
				PropertyBundle pb = this.GetPropertyBundle(index);
				if (pb != null)
				{
					Translations translations = AppUtils.Translations;
					string output = string.Join(", ", pb.Properties.Where(p => { HashSet<string> mms; if (this.mismatchingProperties.TryGetValue(p.Target, out mms)) return !mms.Contains(p.Name); return true; }).Select(p => { string pin = p.PropertyInfo.Name; if (translations != null) return translations[translationPrefix + pin]; return pin; }).OrderBy(n => n).ToArray());
					// Capitalises the first letter, for example "background, grid" becomes
					// "Background, grid"; empty and one-character results are left as they are.
					if (output.Length > 1)
						output = output.Substring(0, 1).ToUpperInvariant() + output.Substring(1);
					return output;
				}
				return null;
			}

			public abstract IEnumerable<Property> GetAllProperties();

			/// <summary>
			/// Looks the property up on the runtime type; an unknown name throws instead of
			/// returning null.
			/// </summary>
			private PropertyInfo GetPropertyInfo(IAppearance appearance, string name)
			{
				Type type = appearance.GetType();
				PropertyInfo pi = type.GetProperty(name);
				if (pi == null)
					throw new ArgumentException("Unknown property '" + name + "' on '" + type.Name + "'.");
				return pi;
			}

			/// <summary>
			/// Requires the exact declared type, so a property of type int? read as int throws.
			/// </summary>
			protected T Get<T>(IAppearance appearance, string name)
			{
				PropertyInfo pi = this.GetPropertyInfo(appearance, name);

				Type type = typeof(T);
				if (pi.PropertyType != type)
					throw new ArgumentException("Property '" + name + "' on '" + appearance.GetType().Name + "' is not of type '" + type.ToString() + "'.");

				return (T)pi.GetValue(appearance, null);
			}

			/// <summary>
			/// Per target, the names of properties whose value differed from the reference value
			/// during Read on the special theme. Set skips them and GetPropertyNames hides them, so
			/// edits only reach properties that agreed with the reference.
			/// </summary>
			private Dictionary<PropertyTarget, HashSet<string>> mismatchingProperties = new Dictionary<PropertyTarget, HashSet<string>>();

			/// <summary>
			/// Only a single Config or Content flag is accepted; None and Both throw.
			/// </summary>
			protected void AddMismatch(PropertyTarget target, string name)
			{
				if (target == PropertyTarget.Config || target == PropertyTarget.Content)
				{
					HashSet<string> hs;
					if (!this.mismatchingProperties.TryGetValue(target, out hs))
					{
						hs = new HashSet<string>();
						this.mismatchingProperties.Add(target, hs);
					}
					hs.Add(name);
				}
				else
					throw new ArgumentOutOfRangeException("target");
			}

			/// <summary>
			/// Writes through the reflection setter of the runtime type; SetValue throws if value
			/// does not fit the property type.
			/// </summary>
			private void Set(ref IAppearance appearance, string name, object value)
			{
				this.GetPropertyInfo(appearance, name).SetValue(appearance, value, null);
			}

			/// <summary>
			/// Writes value to each property whose Target includes target and that is not recorded
			/// as mismatching for target. A property marked Both is written once in the Config pass
			/// and once in the Content pass.
			/// </summary>
			private void Set(ref IAppearance appearance, PropertyBundle propertyBundle, PropertyTarget target, object value)
			{
				HashSet<string> hs;
				if (!this.mismatchingProperties.TryGetValue(target, out hs))
					hs = null;
				foreach (Property p in propertyBundle.Properties)
				{
					if ((p.Target & target) == target)
					{
						if (hs == null || !hs.Contains(p.Name))
							this.Set(ref appearance, p.Name, value);
					}
				}
			}

			public abstract void Set(IAppearances appearances);

			/// <summary>
			/// Config pass first, then Content pass. Each appearance is taken from the container,
			/// changed, and assigned back through the container's Config and Content setters.
			/// </summary>
			protected void Set(IAppearances appearances, PropertyBundle propertyBundle, object value)
			{
				IAppearance a = appearances.Config;
				this.Set(ref a, propertyBundle, PropertyTarget.Config, value);
				appearances.Config = (IConfigAppearance)a;

				a = appearances.Content;
				this.Set(ref a, propertyBundle, PropertyTarget.Content, value);
				appearances.Content = (IContentAppearance)a;
			}

			/// <summary>
			/// Typed entry points for the private generic ValidateProperty&lt;T&gt;.
			/// </summary>
			protected void ValidateProperty(Color color, IAppearance appearance, PropertyTarget propertyTarget, string propertyName)
			{
				this.ValidateProperty<Color>(color, appearance, propertyTarget, propertyName);
			}

			/// <summary>
			/// Typed entry points for Read&lt;T&gt;, used by the value classes.
			/// </summary>
			protected bool ReadColor(IAppearances appearances, ref Color color, PropertyBundle propertyBundle)
			{
				return this.Read<Color>(appearances, ref color, propertyBundle);
			}

			protected void ValidateProperty(FontInfo fontInfo, IAppearance appearance, PropertyTarget propertyTarget, string propertyName)
			{
				this.ValidateProperty<FontInfo>(fontInfo, appearance, propertyTarget, propertyName);
			}

			protected bool ReadFontInfo(IAppearances appearances, ref FontInfo fontInfo, PropertyBundle propertyBundle)
			{
				return this.Read<FontInfo>(appearances, ref fontInfo, propertyBundle);
			}

			protected void ValidateProperty(int integer, IAppearance appearance, PropertyTarget propertyTarget, string propertyName)
			{
				this.ValidateProperty<int>(integer, appearance, propertyTarget, propertyName);
			}

			protected bool ReadInteger(IAppearances appearances, ref int integer, PropertyBundle propertyBundle)
			{
				return this.Read<int>(appearances, ref integer, propertyBundle);
			}

			/// <summary>
			/// Copies the reference property's value into valueRef. On the special theme, it then
			/// compares every bundle property, on each target it carries, with that value. For
			/// example, if Background is Red and ChartGrid is Blue, ChartGrid is recorded as a
			/// Content mismatch. Returns false and leaves valueRef untouched when there is no
			/// reference property.
			/// </summary>
			private bool Read<T>(IAppearances appearances, ref T valueRef, PropertyBundle propertyBundle)
			{
				Property prop;
				if (propertyBundle.TryGetReference(appearances, out prop))
				{
					// A property marked Both is read from Content, because GetAppearance checks
					// Content first.
					valueRef = this.Get<T>(GetAppearance(appearances, prop.Target), prop.Name);

					if (this.specialThemeName != null && this.specialThemeName == appearances.ThemeName)
					{
						foreach (Property p in propertyBundle.Properties)
						{
							if ((p.Target & PropertyTarget.Content) == PropertyTarget.Content)
								this.ValidateProperty<T>(valueRef, appearances.Content, PropertyTarget.Content, p.Name);
							if ((p.Target & PropertyTarget.Config) == PropertyTarget.Config)
								this.ValidateProperty<T>(valueRef, appearances.Config, PropertyTarget.Config, p.Name);
						}
					}

					return true;
				}
				return false;
			}

			/// <summary>
			/// Records the property as mismatching for the target when its value differs from the
			/// given one.
			/// </summary>
			private void ValidateProperty<T>(T value, IAppearance appearance, PropertyTarget propertyTarget, string propertyName)
			{
				// For Color, default equality also compares how the colour was named, so Color.Red
				// and the same ARGB value built with FromArgb are counted as a mismatch.
				if (!EqualityComparer<T>.Default.Equals(value, this.Get<T>(appearance, propertyName)))
					this.AddMismatch(propertyTarget, propertyName);
			}
		}

		/// <summary>
		/// One edit session: the typed values built from a private copy of the bundle list, plus
		/// the appearances they read from and write to.
		/// </summary>
		internal class Values : IEnumerable<ValueBase>
		{
			private readonly ValuesSource source;
			private readonly IAppearances appearances;
			/// <summary>
			/// Copy made in GetValues; CreateColorCouples removes paired bundles from it so that
			/// the later pass does not build them again as single values.
			/// </summary>
			private readonly List<PropertyBundle> propertyBundles;

			/// <summary>
			/// Pairs are added before single values, so Set writes pairs first.
			/// </summary>
			private List<ValueBase> values = new List<ValueBase>();

			internal Values(ValuesSource source, IAppearances appearances, List<PropertyBundle> propertyBundles)
			{
				if (appearances == null)
					throw new ArgumentNullException("appearances");
				if (propertyBundles == null)
					throw new ArgumentNullException("propertyBundles");
				this.source = source;
				this.appearances = appearances;
				this.propertyBundles = propertyBundles;
				this.CreateValues();
			}

			public ValuesSource Source
			{
				get { return this.source; }
			}

			public IAppearances Appearances
			{
				get { return this.appearances; }
			}

			/// <summary>
			/// For each colour-only bundle ending in suffix0, looks for the colour-only bundle with
			/// the same prefix and suffix1, and tries to build a pair from them.
			/// </summary>
			private void CreateColorCouples(List<PropertyBundle> bundles, string suffix0, string suffix1)
			{
				if (suffix0.EndsWith(suffix1))
					throw new ArgumentException("Suffix0 may not end with suffix1.");

				// ToArray takes a snapshot, so bundles can be removed from the list inside the
				// loop.
				foreach (PropertyBundle pb0 in bundles.Where(b => b.Name.EndsWith(suffix0)).ToArray())
				{
					if (IsBundleColorOnly(pb0))
					{
						// Example: "GridBackground" with suffix0 "Background" gives prefix "Grid",
						// and the partner looked for is "GridForeground".
						string pref = pb0.Name.Substring(0, pb0.Name.Length - suffix0.Length);
						PropertyBundle pb1 = bundles.FirstOrDefault(b => b.Name == pref + suffix1);
						if (pb1 != null)
						{
							if (IsBundleColorOnly(pb1))
							{
								ColorCoupleValue ccv;
								if (ColorCoupleValue.TryCreate(this.appearances, pref, suffix0, pb0, suffix1, pb1, out ccv))
									this.values.Add(ccv);

								// Both bundles are removed even if TryCreate failed, so such a
								// pair yields no value at all.
								bundles.Remove(pb0);
								bundles.Remove(pb1);
							}
						}
					}
				}
			}

			#region IEnumerable<ValueBase>

			public IEnumerator<ValueBase> GetEnumerator()
			{
				return this.values.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			#endregion

			/// <summary>
			/// Only changes appearances; storing or notifying is done by
			/// EditableAppearances.Accept.
			/// </summary>
			public void Set()
			{
				foreach (ValueBase v in this.values)
					v.Set(this.appearances);
			}

			/// <summary>
			/// An empty bundle counts as colour-only.
			/// </summary>
			private bool IsBundleColorOnly(PropertyBundle propertyBundle)
			{
				bool colorOnly = true;
				foreach (Property property in propertyBundle.Properties)
				{
					if (property.Type != typeof(Color))
					{
						colorOnly = false;
						break;
					}
				}
				return colorOnly;
			}

			/// <summary>
			/// Pairs are formed in three passes, then each remaining bundle is classified by its
			/// Type. Bundles of any other type, or empty bundles whose Type is null, produce no
			/// value.
			/// </summary>
			private void CreateValues()
			{
				this.CreateColorCouples(this.propertyBundles, "Background", "Foreground");
				this.CreateColorCouples(this.propertyBundles, "Primary", "Secondary");
				this.CreateColorCouples(this.propertyBundles, "Active", "Inactive");

				// Add any other bundles.
				foreach (PropertyBundle bundle in this.propertyBundles)
				{
					if (bundle.Type == typeof(FontInfo))
					{
						FontInfoValue fiv;
						if (FontInfoValue.TryCreate(this.appearances, bundle, out fiv))
							this.values.Add(fiv);
					}
					else if (bundle.Type == typeof(Color))
					{
						ColorValue cv;
						if (ColorValue.TryCreate(this.appearances, bundle, out cv))
							this.values.Add(cv);
					}
					else if (bundle.Type == typeof(int))
					{
						IntegerValue iv;
						if (IntegerValue.TryCreate(this.appearances, bundle, out iv))
							this.values.Add(iv);
					}
				}
			}
		}

		#region Properties

		/// <summary>
		/// Scans every interface of the concrete type that derives from IAppearance, excluding
		/// IAppearance itself. Each editable public property must carry ThemePropertyAttribute,
		/// otherwise construction throws. Its PropertyName is resolved against the Config or
		/// Content theme type to find the bundle name.
		/// </summary>
		private void CreateProperties(ThemeValuesId themeValuesId, Type type, PropertyTarget target)
		{
			IEnumerable<Type> interfaces = type.GetInterfaces().Where(t => t != typeof(IAppearance) && typeof(IAppearance).IsAssignableFrom(t));
			foreach (Type intrface in interfaces)
			{
				foreach (PropertyInfo pi in intrface.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (IsPropertyEditable(themeValuesId, type, pi.Name))
					{
						ThemePropertyAttribute tpa = pi.GetCustomAttributes(typeof(ThemePropertyAttribute), false).Cast<ThemePropertyAttribute>().FirstOrDefault();
						if (tpa != null)
						{
							Type themeType = GetThemeSubType(target);
							string themeValuesPropertyName;
							if (TryGetThemeValuesPropertyName(themeValuesId, themeType, tpa.PropertyName, out themeValuesPropertyName))
								this.AddProperty(themeValuesPropertyName, pi, target);
						}
						else
							throw new ArgumentException("Appearance interface property '" + intrface.Name + "." + pi.Name + "' has no ThemePropertyAttribute.");
					}
				}
			}
		}

		/// <summary>
		/// Finds or creates the bundle. If the bundle already holds a property of the same name,
		/// the new target is OR-ed into it: a name found first for Config and then for Content ends
		/// up as Both.
		/// </summary>
		private Property AddProperty(string themeValuesPropertyName, PropertyInfo propertyInfo, PropertyTarget target)
		{
			Property property = null;

			PropertyBundle pb;
			if (!this.propertyBundles.TryGetValue(themeValuesPropertyName, out pb))
			{
				pb = new PropertyBundle(themeValuesPropertyName, this.specialThemeName);
				this.propertyBundles.Add(pb.Name, pb);
			}
			else
				property = pb[propertyInfo.Name];

			if (property == null)
			{
				property = new Property(propertyInfo, target);
				pb.Properties.Add(property);
			}
			else
				property.Target |= target;

			return property;
		}

		/// <summary>
		/// Config is scanned before Content; Empty* appearance types contribute no bundles.
		/// </summary>
		private void CreatePropertyBundles()
		{
			this.propertyBundles = new Dictionary<string, PropertyBundle>();

			Type config = this.serializableProperties.Appearances.Config.GetType();
			if (config != typeof(EmptyConfigAppearance))
				this.CreateProperties(this.themeValuesId, config, PropertyTarget.Config);

			Type content = this.serializableProperties.Appearances.Content.GetType();
			if (content != typeof(EmptyContentAppearance))
				this.CreateProperties(this.themeValuesId, content, PropertyTarget.Content);
		}

		#endregion

		#region Values

		/// <summary>
		/// Hands Values a list copy so that its removals leave the dictionary intact for later
		/// sessions.
		/// </summary>
		private Values GetValues(ValuesSource source, IAppearances appearances)
		{
			if (this.values != null)
				throw new InvalidOperationException("This instance already has an active values instance. Call Accept() or Cancel() before requesting another values instance.");

			this.values = new Values(source, appearances, this.propertyBundles.Values.ToList());
			return this.values;
		}

		/// <summary>
		/// Builds a separate container from the manager's stored appearances for the same runtime
		/// types. It takes ThemeName from the config so that the special-theme checks compare
		/// against it.
		/// </summary>
		public Values GetValuesFromDefaults()
		{
			IAppearances appearances = new Appearances<IContentAppearance, IConfigAppearance>();
			appearances.Config = (IConfigAppearance)this.appearanceManager.GetAppearance(this.serializableProperties.Appearances.Config.GetType());
			appearances.Content = (IContentAppearance)this.appearanceManager.GetAppearance(this.serializableProperties.Appearances.Content.GetType());
			appearances.ThemeName = appearances.Config.ThemeName;

			return this.GetValues(ValuesSource.Defaults, appearances);
		}

		/// <summary>
		/// Values read from and are later written straight into the object's own appearances.
		/// </summary>
		public Values GetValuesFromInstance()
		{
			return this.GetValues(ValuesSource.Instance, this.serializableProperties.Appearances);
		}

		/// <summary>
		/// Any open session is closed first, without writing anything.
		/// </summary>
		public void DeleteUserDefaults()
		{
			if (this.HasValues)
				this.Cancel();
			this.appearanceManager.RemoveUserDefaults(this.serializableProperties.Appearances);
		}

		public void DeleteInstanceValues()
		{
			if (this.HasValues)
				this.Cancel();
			this.appearanceManager.RemoveCustomization(this.serializableProperties);
		}

		/// <summary>
		/// Throws when no session is open; otherwise drops the session without calling Set, so the
		/// appearances are not changed.
		/// </summary>
		public void Cancel()
		{
			if (this.values == null)
				throw new InvalidOperationException("No values created.");
			this.values = null;
		}

		/// <summary>
		/// Writes into the separate defaults container, then stores the whole container as user
		/// defaults.
		/// </summary>
		private void AcceptDefaults()
		{
			this.values.Set();
			this.appearanceManager.SetUserDefaults(this.values.Appearances);
			this.values = null;
		}

		/// <summary>
		/// Writes into the object's own appearances, then notifies the manager of the edit.
		/// </summary>
		private void AcceptInstance()
		{
			this.values.Set();
			this.appearanceManager.AppearanceEditNotification(this.serializableProperties);
			this.values = null;
		}

		/// <summary>
		/// Throws when no session is open. Source is always Defaults or Instance, set by the two
		/// public getters; both accept paths clear the session.
		/// </summary>
		public void Accept()
		{
			if (this.values == null)
				throw new InvalidOperationException("No values created.");

			switch (this.values.Source)
			{
				case ValuesSource.Defaults:
					this.AcceptDefaults();
					break;
				case ValuesSource.Instance:
					this.AcceptInstance();
					break;
			}
		}

		#endregion
	}
}
