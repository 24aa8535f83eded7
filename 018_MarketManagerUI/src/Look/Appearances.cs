/*
 * Holds one typed content appearance and one typed config appearance, each paired with an
 * AppearanceRawData counterpart, plus a theme name. The typed objects and the theme name are
 * marked XmlIgnore, so XmlSerializer writes only the two raw data properties. The IAppearances
 * members pass through to the typed properties, casting on set. IsCustomized looks only at the raw
 * data, not at the typed objects.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// 提供类型安全的外观访问
    /// </summary>
    public class Appearances<ContentType, ConfigType> : IAppearances
        where ContentType : IContentAppearance
        where ConfigType : IConfigAppearance
    {
        /// <summary>
        /// Typed content object; its serialized counterpart is contentRawData, and this class does
        /// not copy between them.
        /// </summary>
        private ContentType content;
        private AppearanceRawData contentRawData;
        private ConfigType config;
        private AppearanceRawData configRawData;
        /// <summary>
        /// Starts null and is never serialized, so it must be set again after deserializing.
        /// </summary>
        private String themeName = null;

        public Appearances()
            : base()
        {
        }

        [XmlIgnore]
        public String ThemeName
        {
            get
            {
                return themeName;
            }
            set
            {
                themeName = value;
            }
        }

        [XmlIgnore]
        public ContentType Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        /// <summary>
        /// The setter casts to ContentType, so a value of another implementing type throws
        /// InvalidCastException.
        /// </summary>
        IContentAppearance IAppearances.Content
        {
            get
            {
                return Content;
            }
            set
            {
                Content = (ContentType)value;
            }
        }

        /// <summary>
        /// Not XmlIgnore, so this is the content data XmlSerializer persists.
        /// </summary>
        public AppearanceRawData ContentRawData
        {
            get
            {
                return contentRawData;
            }
            set
            {
                contentRawData = value;
            }
        }

        [XmlIgnore]
        public ConfigType Config
        {
            get
            {
                return config;
            }
            set
            {
                config = value;
            }
        }

        IConfigAppearance IAppearances.Config
        {
            get
            {
                return Config;
            }
            set
            {
                Config = (ConfigType)value;
            }
        }

        public AppearanceRawData ConfigRawData
        {
            get
            {
                return configRawData;
            }
            set
            {
                configRawData = value;
            }
        }

        /// <summary>
        /// Checks content raw data first, then config raw data; a null raw data counts as not
        /// customized. For example, if contentRawData is null and configRawData contains
        /// theme.Name, the result is true.
        /// </summary>
        public bool IsCustomized(Theme theme)
        {
            if (contentRawData != null && contentRawData.Contains(theme.Name))
            {
                return true;
            }
            else if (configRawData != null && configRawData.Contains(theme.Name))
            {
                return true;
            }

            return false;
        }
    }
}
