/*
 * Reads a list of flag field ids from an XML file in the configured config directory.
 * LoadConfigOrDefault always returns a config with a non-null list: it is empty when the file is
 * missing or has no list. IsConfigured then answers whether a given field id appears in that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALSATO.MarketServer.Core;
using Gev = Raldator.Common.Data;
using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Data.Fields;
using System.Xml.Serialization;

namespace MarketManager.Data.Fields
{
	[XmlRoot(ElementName = "MiscFieldProviderConfig")]
	[Serializable]
	public class MiscFieldProviderConfig
	{
		const string TraceClassId = "MiscFieldProviderConfig";
		const string ConfigFileName = "MiscFieldProviderConfig.xml";

		private List<string> configuratedFlagFieldIds;
		public List<string> ConfiguratedFlagFieldIds
		{
			get { return configuratedFlagFieldIds; }
			set { configuratedFlagFieldIds = value; }
		}

		/// <summary>
		/// Deserialization errors from an existing but malformed file are not caught here and reach
		/// the caller.
		/// </summary>
		public static MiscFieldProviderConfig LoadConfigOrDefault()
		{
			MiscFieldProviderConfig config = null;

			string uri = GetConfigFileUri();
			if (File.Exists(uri))
			{
				// A file that exists but holds no list is treated as an empty list.
				config = XmlSerializationHelper.Deserialize<MiscFieldProviderConfig>(File.ReadAllText(uri));
				if (config.ConfiguratedFlagFieldIds == null)
				{
					config.ConfiguratedFlagFieldIds = new List<string>();
				}
			}
			else
			{
				config = new MiscFieldProviderConfig();
				config.ConfiguratedFlagFieldIds = new List<string>();
			}

			return config;
		}

		private static string GetConfigFileUri()
		{
			return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Config), ConfigFileName);
		}

		/// <summary>
		/// Matching is exact and case-sensitive. The list must be non-null, as LoadConfigOrDefault
		/// guarantees; an instance built with the default constructor alone has a null list.
		/// </summary>
		public bool IsConfigured(string fieldId)
		{
			return ConfiguratedFlagFieldIds.Contains(fieldId);
		}
	}
}
