/*
 * Reads the specific-search mapping from SpecificSearchMapping.xml in the settings directory into
 * a shared typed dataset on first use. It exposes the two certificate tables as arrays of
 * SpecificSearchMappingInfo. Each property call builds a fresh array from the cached rows, and
 * each info object trims its strings when they are read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using MarketManager.Core;

using Schema = MarketManager.Ui.Search.SpecificSearchMapping.Schema;

namespace MarketManager.Ui.Search.SpecificSearchMapping
{
    public class SpecificSearchMappingInfos
    {
        /// <summary>
        /// Shared by all callers. Init does not read the file again once this is set.
        /// </summary>
        private static Schema.SpecificSearchMappings typedDataSet = null;

        /// <summary>
        /// Checked by both properties so that Init runs on first access only.
        /// </summary>
        private static Boolean isInitialized = false;

        private static void Init()
        {
            if (typedDataSet == null)
            {
                typedDataSet = new Schema.SpecificSearchMappings();

                // Reads from FullPath. No exception is caught here, so a read failure surfaces in
                // whichever property triggered Init.
                typedDataSet.ReadXml(FullPath);
            }

            isInitialized = true;
        }

        public static string FullPath
        {
            get
            {
                // Recomputed on each access from the configured settings directory.
                return Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Settings), "SpecificSearchMapping.xml");
            }
        }

        public static SpecificSearchMappingInfo[] CertificateType
        {
            get
            {
                if (!isInitialized)
                {
                    Init();
                }

                // Maps each certificateType row to an info object in table order. The array is new
                // on each call, so changing it does not affect later reads.
                List<SpecificSearchMappingInfo> result = new List<SpecificSearchMappingInfo>();

                if (typedDataSet != null)
                {
                    foreach (Schema.SpecificSearchMappings.certificateTypeRow row in typedDataSet.certificateType)
                    {
                        result.Add(new SpecificSearchMappingInfo(row.key, row.displayName, row.specificControl, row.hidden));
                    }
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Same as CertificateType, but reads the separate certificateTypeFENDAZO table.
        /// </summary>
        public static SpecificSearchMappingInfo[] CertificateTypeFENDAZO
        {
            get
            {
                if (!isInitialized)
                {
                    Init();
                }

                // Same pattern as CertificateType, with its own new list per call.
                List<SpecificSearchMappingInfo> result = new List<SpecificSearchMappingInfo>();

                if (typedDataSet != null)
                {
                    foreach (Schema.SpecificSearchMappings.certificateTypeFENDAZORow row in typedDataSet.certificateTypeFENDAZO)
                    {
                        result.Add(new SpecificSearchMappingInfo(row.key, row.displayName, row.specificControl, row.hidden));
                    }
                }

                return result.ToArray();
            }
        }
    }

    /// <summary>
    /// Read-only holder for one mapping row; its constructor is internal, so only this assembly can
    /// create instances.
    /// </summary>
    public class SpecificSearchMappingInfo
    {

        private String key;
        private String displayName;
        private String specificControl;
        private Boolean hidden;

        internal SpecificSearchMappingInfo(String key, String displayName, String specificControl, Boolean hidden)
        {
            this.key = key;
            this.displayName = displayName;
            this.specificControl = specificControl;
            this.hidden = hidden;
        }

        public String Key
        {
            get
            {
                // Whitespace is trimmed on every read rather than when the value is stored.
                return key.Trim();
            }
        }

        public String DisplayName
        {
            get
            {
                return displayName.Trim();
            }
        }

        public String SpecificControl
        {
            get
            {
                return specificControl.Trim();
            }
        }

        public Boolean Hidden
        {
            get
            {
                return hidden;
            }
        }

    }
}
