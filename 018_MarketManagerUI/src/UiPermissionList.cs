/*
 * A List-based collection with a static helper. The helper reads an XML file from the UiPerso
 * settings directory and deserializes it into any type U with XmlSerializer. Errors during
 * deserialization are logged at info level and yield default(U).
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Raldator.Util;
using MarketManager.Core;

namespace MarketManager.Ui
{
    /// <summary>
    /// Collection of a defined class T with a load from file capability.
    /// </summary>
    public class UiPermissionList<T> : List<T>
    {
        /// <summary>
        /// Separate for each closed type T; set by the first successful Deserialize and never
        /// reset.
        /// </summary>
        private static bool loaded = false;

        public static bool Loaded
        {
            get
            {
                return loaded;
            }
        }

        public UiPermissionList()
        {
        }

        #region Static functions

        public static U Deserialize<U>(string fileName)
        {
            U items = default(U);
            XmlSerializer serializer = new XmlSerializer(typeof(U));
            string uiPersoDir = AppUtils.Settings.GetDirectory(Settings.Directory.UiPerso);
            string xmlFile = Path.Combine(uiPersoDir, fileName);
            // The reader is opened outside the try, so a missing file throws to the caller instead
            // of being logged.
            StreamReader sReader = new StreamReader(xmlFile);
            try
            {
                items = (U)serializer.Deserialize(sReader);
                loaded = true;
            }
            catch (Exception exception)
            {
                AppUtils.Logger.Info(exception);
            }
            finally
            {
                sReader.Close();
            }
            return items;
        }
        #endregion // Static functions
    }
}
