/*
 * Turns controls, styles and templates into XML strings and back with XmlSerializer. File wrappers
 * around each operation log errors and swallow them. Types that supply XmlAttributeOverrides get
 * serializers cached in static dictionaries: by type for writing, and by type plus the document's
 * version for reading, so older documents can be read with version-specific overrides. Before
 * writing, the appearance manager pushes current styles into the properties. After reading, the
 * properties are finished and their appearances restored, and then the control is built from them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Diagnostics;

using MarketManager.Ui.Look;
using MarketManager.Ui.Style;
using MarketManager.Ui.Template;
using MarketManager.Core;

namespace MarketManager.Ui.Serialization
{
	public class SerializationHelper
	{
		/// <summary>
		/// The properties object is updated itself, and so is each element of a multi-element
		/// object that supports appearances.
		/// </summary>
		private static void ModifyOnSerialization(AppearanceManager appearanceManager, ISerializableProperties serializableProperties)
		{
			if (serializableProperties is ISerializablePropertiesWithAppearances)
				appearanceManager.UpdateStyle((ISerializablePropertiesWithAppearances) serializableProperties);
			if (serializableProperties is IMultipleSerializableProperties)
			{
				foreach (ISerializablePropertiesWithAppearances props in ((IMultipleSerializableProperties) serializableProperties).Elements.OfType<ISerializablePropertiesWithAppearances>())
					appearanceManager.UpdateStyle(props);
			}
		}


		#region Serialisation

		/// <summary>
		/// The framework does not cache serializers built with XmlAttributeOverrides, and each one
		/// generates code when it is created, so they are kept here for the process lifetime.
		/// Control properties and styles share controlSerializers, keyed by runtime type.
		/// </summary>
		private static readonly Dictionary<Type, XmlSerializer> controlSerializers = new Dictionary<Type, XmlSerializer>();
		private static readonly Dictionary<string, XmlSerializer> versionSerializers = new Dictionary<string, XmlSerializer>();
		private static readonly Dictionary<Tuple<Type, string>, XmlSerializer> deserializationSerializers = new Dictionary<Tuple<Type, string>, XmlSerializer>();

		public static string SerializeControl(AppearanceManager appearanceManager, ISerializableControl serializable)
		{
			if (appearanceManager == null)
				throw new ArgumentNullException("appearanceManager");
			if (serializable == null)
				throw new ArgumentNullException("serializable");

			ISerializableProperties serializableProperties = serializable.SerializableProperties;

			ModifyOnSerialization(appearanceManager, serializableProperties);

			XmlAttributeOverrides xaoAppearances = null;
			XmlSerializer xmlSerializer = null;

			// Types without overrides get a plain XmlSerializer, which the framework caches
			// internally.
			if (serializableProperties is ISerializableWithAttributeOverrides)
			{
				lock (controlSerializers)
				{
					if (!controlSerializers.TryGetValue(serializableProperties.GetType(), out xmlSerializer))
					{
						xaoAppearances = ((ISerializableWithAttributeOverrides) serializableProperties).GetSerializationOverrides();
						xmlSerializer = new XmlSerializer(serializableProperties.GetType(), xaoAppearances);
						controlSerializers.Add(serializableProperties.GetType(), xmlSerializer);
					}
				}
			}
			else
				xmlSerializer = new XmlSerializer(serializableProperties.GetType());


			using (MemoryStream stream = new MemoryStream())
			{
				xmlSerializer.Serialize(stream, serializableProperties);
				return GetSerializedData(stream);
			}
		}

		public static bool SerializeControl(AppearanceManager appearanceManager, ISerializableControl serializable, string fileName)
		{
			try
			{
				// Any exception, including those from the argument checks, is logged and turned
				// into false; an existing file is overwritten.
				using (StreamWriter sw = new StreamWriter(fileName))
				{
					sw.Write(SerializeControl(appearanceManager, serializable));
				}

				return true;
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("SerializationHelper: Control-Serialisierung fehlgeschlagen für '" + serializable.GetType().Name + "' aus '" + fileName + "' (" + ex.ToString() + ").");
				return false;
			}
		}

		#endregion

		#region Deserialisation

		/// <summary>
		/// Order matters: first the OnDeserializationCompleting hook, then the static
		/// AppearanceManager pass, then this manager's UpdateAppearances, all before
		/// DeserializeControl calls OnDeserializationCompleted.
		/// </summary>
		private static void ModifyOnDeserialization(AppearanceManager appearanceManager, ISerializablePropertiesWithAppearances serializableProperties)
		{
			serializableProperties.OnDeserializationCompleting();

			AppearanceManager.UpdateSerializableProperties(serializableProperties);
			appearanceManager.UpdateAppearances(serializableProperties);
		}

		private static void ModifyOnDeserialization(AppearanceManager appearanceManager, ISerializableProperties serializableProperties)
		{
			if (serializableProperties is ISerializablePropertiesWithAppearances)
				ModifyOnDeserialization(appearanceManager, (ISerializablePropertiesWithAppearances) serializableProperties);
			if (serializableProperties is IMultipleSerializableProperties)
			{
				foreach (ISerializablePropertiesWithAppearances props in ((IMultipleSerializableProperties) serializableProperties).Elements.OfType<ISerializablePropertiesWithAppearances>())
					ModifyOnDeserialization(appearanceManager, props);
			}
		}

		public static ISerializableControl DeserializeControl(AppearanceManager appearanceManager, Type controlType, string serialization)
		{
			if (appearanceManager == null)
				throw new ArgumentNullException("appearanceManager");
			if (controlType == null)
				throw new ArgumentNullException("controlType");
			if (string.IsNullOrEmpty(serialization))
				throw new ArgumentNullException("serialization");

			// The interface is matched by its simple name. The type excluded by full name, and any
			// type without the interface, yields null without parsing.
			if ((controlType.GetInterface("ISerializableControl") != null) && (controlType.FullName != "BRANODOR.Workspace.QuickAccessPanel"))
            {
				// The properties type comes from the declared type of the control's public
				// SerializableProperties property, not from the XML root.
				Type propsType = controlType.GetProperty("SerializableProperties").PropertyType;

				XmlAttributeOverrides xaoAppearances = null;
				XmlSerializer xmlSerializer = null;

				if (propsType.GetInterface("ISerializableWithAttributeOverrides") != null)
				{
					// The version is read before a serializer is chosen, so each document version
					// is parsed with its own overrides; a document without a Version element uses
					// null as its version.
					string version = SerializationHelper.GetVersion(serialization);


					lock (deserializationSerializers)
					{
						if (!deserializationSerializers.TryGetValue(Tuple.Create(propsType, version), out xmlSerializer))
						{
							// This instance, created through the public parameterless constructor
							// that the properties type needs, only supplies the overrides.
							ISerializableWithAttributeOverrides s = (ISerializableWithAttributeOverrides) Activator.CreateInstance(propsType);
							xaoAppearances = s.GetDeserializationOverrides(version);
							xmlSerializer = new XmlSerializer(propsType, xaoAppearances);
							deserializationSerializers.Add(Tuple.Create(propsType, version), xmlSerializer);
						}
					}
				}
				else
					xmlSerializer = new XmlSerializer(propsType);

				ISerializableProperties props;
				using (StringReader stringReader = new StringReader(serialization))
				{
					props = (ISerializableProperties) xmlSerializer.Deserialize(stringReader);
				}

				if (props != null)
				{
					ModifyOnDeserialization(appearanceManager, props);

					props.OnDeserializationCompleted();

					try
					{
						// The control type needs a public constructor that takes the properties
						// object; a failure here is logged and gives null.
						ISerializableControl control = (ISerializableControl) Activator.CreateInstance(controlType, new object[] { props });
						return control;
					}
					catch (Exception ex)
					{
						AppUtils.Logger.Info("SerializationHelper: Fehler beim Erstellen einer Controlinstanz: " + ex.ToString());
					}

				}
			}

			return null;
		}

		/// <summary>
		/// Read, parse and argument errors all give null, so null cannot tell a missing file from
		/// an unsupported type.
		/// </summary>
		public static ISerializableControl DeserializeControlFromFile(AppearanceManager appearanceManager, Type controlType, string fileName)
		{
			try
			{
				using (StreamReader sr = new StreamReader(fileName))
				{
					string serialization = sr.ReadToEnd();
					return DeserializeControl(appearanceManager, controlType, serialization);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("SerializationHelper: Control-Deserialisierung fehlgeschlagen für '" + controlType.Name + "' aus '" + fileName + "' (" + ex.ToString() + ").");
				return null;
			}
		}
		#endregion


		#region StyleSerialisation

		/// <summary>
		/// Serialized by the Style's runtime type using the shared control cache; unlike controls,
		/// no appearance update runs first.
		/// </summary>
		public static string SerializeStyle(IStylable stylable)
		{
			IStyle style = stylable.Style;

			XmlAttributeOverrides xaoAppearances = null;
			XmlSerializer xmlSerializer = null;

			if (style is ISerializableWithAttributeOverrides)
			{
				lock (controlSerializers)
				{
					if (!controlSerializers.TryGetValue(style.GetType(), out xmlSerializer))
					{
						xaoAppearances = ((ISerializableWithAttributeOverrides) style).GetSerializationOverrides();
						xmlSerializer = new XmlSerializer(style.GetType(), xaoAppearances);
						controlSerializers.Add(style.GetType(), xmlSerializer);
					}
				}
			}
			else
				xmlSerializer = new XmlSerializer(style.GetType());


			using (MemoryStream stream = new MemoryStream())
			{
				xmlSerializer.Serialize(stream, style);
				return GetSerializedData(stream);
			}
		}

		public static bool SerializeStyle(IStylable stylable, string fileName)
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(fileName))
				{
					sw.Write(SerializeStyle(stylable));
				}

				return true;
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("SerializationHelper: Style-Serialisierung fehlgeschlagen für '" + stylable.GetType().Name + "' aus '" + fileName + "' (" + ex.ToString() + ").");
				return false;
			}
		}

		/// <summary>
		/// The current Style provides only the runtime type and the overrides, so it must be
		/// non-null and of the type the XML was written from.
		/// </summary>
		public static void DeserializeStyle(IStylable stylable, string serialization)
		{
			IStyle styleDummy = stylable.Style;

			XmlAttributeOverrides xaoAppearances = null;
			XmlSerializer xmlSerializer = null;

			if (styleDummy is ISerializableWithAttributeOverrides)
			{  
				string version = SerializationHelper.GetVersion(serialization);

				lock (deserializationSerializers)
				{
					if (!deserializationSerializers.TryGetValue(Tuple.Create(styleDummy.GetType(), version), out xmlSerializer))
					{
						xaoAppearances = ((ISerializableWithAttributeOverrides) styleDummy).GetDeserializationOverrides(version);
						xmlSerializer = new XmlSerializer(styleDummy.GetType(), xaoAppearances);
						deserializationSerializers.Add(Tuple.Create(styleDummy.GetType(), version), xmlSerializer);
					}
				}
			}
			else
				xmlSerializer = new XmlSerializer(styleDummy.GetType());

			// The Style is replaced only after parsing succeeds, so a failure keeps the previous
			// style.
			using (StringReader stringReader = new StringReader(serialization))
				stylable.Style = (IStyle) xmlSerializer.Deserialize(stringReader);
		}

		/// <summary>
		/// Errors are only logged, so the caller gets no signal of failure.
		/// </summary>
		public static void DeserializeStyleFromFile(IStylable stylable, string fileName)
		{
			try
			{
				using (StreamReader sr = new StreamReader(fileName))
				{
					string serialization = sr.ReadToEnd();
					DeserializeStyle(stylable, serialization);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("SerializationHelper: Style-Deserialisierung fehlgeschlagen für '" + stylable.GetType().Name + "' aus '" + fileName + "' (" + ex.ToString() + ").");
			}
		}

		#endregion


		#region TemplateSerialisation

		/// <summary>
		/// The template's runtime type is used as the control type, so it must implement
		/// ISerializableControl and the result must be an ITemplate, or the cast throws.
		/// </summary>
		public static ITemplate DeserializeTemplate(AppearanceManager appearanceManager, ITemplate iTemplate, string serialization)
		{
			return (ITemplate) DeserializeControl(appearanceManager, iTemplate.GetType(), serialization);
		}

		public static ITemplate DeserializeTemplateFromFile(AppearanceManager appearanceManager, ITemplate iTemplate, string fileName)
		{
			try
			{
				using (StreamReader sr = new StreamReader(fileName))
				{
					string serialization = sr.ReadToEnd();
					return DeserializeTemplate(appearanceManager, iTemplate, serialization);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("SerializationHelper: Template-Deserialisierung fehlgeschlagen für '" + iTemplate.GetType().Name + "' aus '" + fileName + "' (" + ex.ToString() + ").");
				return null;
			}
		}

		public static string SerializePattern(AppearanceManager appearanceManager, ITemplate iTemplate)
		{
			// Serializes the object built by CreateTemplate, not the template itself.
			return SerializeControl(appearanceManager, (ISerializableControl) iTemplate.CreateTemplate());
		}

		#endregion


		#region private methods
		private static string GetSerializedData(MemoryStream memoryStream)
		{
			StreamReader stringReader = new StreamReader(memoryStream);
			// Serialize leaves the stream at its end, so it is rewound here; otherwise ReadToEnd
			// would return an empty string.
			memoryStream.Position = 0;
			string serializedData = stringReader.ReadToEnd();
			stringReader.Close();

			return serializedData;
		}

		private static string GetRootElementName(string serialization)
		{
			using (StringReader stringReader = new StringReader(serialization))
			{
				XmlReader xmlReader = XmlReader.Create(stringReader);
				// IsStartElement skips the declaration, whitespace and comments before it checks,
				// so the element found is the root.
				if (xmlReader.IsStartElement())
				{
					return xmlReader.LocalName;
				}
			}
			throw new ArgumentException("Unable to find root element.", "serialization");
		}


		public class VersionDummy
		{
			private string version;

			public string Version
			{
				get
				{
					return version;
				}
				set
				{
					version = value;
				}
			}
		}

		private static string GetVersion(string serialization)
		{
			// Version bestimmen (falls möglich)
			string rootName = GetRootElementName(serialization);
			XmlSerializer xmlSerializerDummy;
			lock (versionSerializers)
			{
				if (!versionSerializers.TryGetValue(rootName, out xmlSerializerDummy))
				{
					XmlAttributeOverrides xaoDummy = new XmlAttributeOverrides();
					XmlAttributes xAttributes = new XmlAttributes();
					// Setting the root override to the document's own root name lets one dummy
					// type read any document, with one serializer per root name. It reads only
					// Version and skips everything else. Example:
					// <Settings><Version>3</Version>…</Settings> gives "3".
					xAttributes.XmlRoot = new XmlRootAttribute(rootName);
					xaoDummy.Add(typeof(VersionDummy), xAttributes);
					xmlSerializerDummy = new XmlSerializer(typeof(VersionDummy), xaoDummy);
					versionSerializers.Add(rootName, xmlSerializerDummy);
				}
			}
			using (StringReader stringReader = new StringReader(serialization))
			{
				VersionDummy vd = (VersionDummy) xmlSerializerDummy.Deserialize(stringReader);
				return vd.Version;
			}
		}
		#endregion


		/// <summary>
		/// True whenever the call chain passes through any XmlSerializer.Deserialize, so setters
		/// and constructors that run while XML loads can detect this; the whole stack trace text is
		/// searched.
		/// </summary>
		public static bool IsDeserializing
		{
			get
			{
				// !!! da das Verfahren über StackTrace läuft, darf die Methode nicht umbenannt werden und es dürfen keine Namensräume eingefügt werden --> der StackTrace muss immer gleich bleiben!

				// funktioniert, solange xml-Deserialisierung zum Laden der Controls/Templates verwendet wird:
				return System.Environment.StackTrace.Contains("System.Xml.Serialization.XmlSerializer.Deserialize");
			}
		}
	}
}
