/*
 * Settings for the quote list fields, saved as XML in the user directory: the extra cell viewers
 * offered per field ID and the field IDs whose min/max values are observed. Deserialize loads a
 * saved instance and Serialize writes the current one to the same file. FieldIdCellViewerList and
 * MinMaxList are each built from one of its two lists.
 */
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace MarketManager.Ui.Quotelist.Data
    {
    /// <summary>
    /// Holdes additional information about the quote list fields
    /// </summary>
    [Serializable]
    public class QuoteListGovernanceData
        {
        /// <summary>
        /// Read and written by XmlSerializer through the public property, so entries survive a save
        /// and load round trip.
        /// </summary>
        private List<FieldIdAdditionalCellViewer> m_fieldIdCellViewerList;
        public List<FieldIdAdditionalCellViewer> FieldIdCellViewerList
            {
            get { return m_fieldIdCellViewerList; }
            set { m_fieldIdCellViewerList = value; }
            }

        private List<string> m_fieldIdForMinMaxObserverList;
        public List<string> FieldIdForMinMaxObserverList
            {
            get { return m_fieldIdForMinMaxObserverList; }
            set { m_fieldIdForMinMaxObserverList = value; }
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public QuoteListGovernanceData()
            {
            this.m_fieldIdCellViewerList = new List<FieldIdAdditionalCellViewer>();
            this.m_fieldIdForMinMaxObserverList = new List<string>();
            }

        #region Methods

        /// <summary>
        /// Adde a new cell viewer to field id field id list
        /// </summary>
        /// <param name="fieldId">the field id</param>
        /// <param name="cellViewerTypeName">the cell viewer type name</param>
        ///  <param name="displayName">the name of the viewer type</param>
        /// <param name="displayImage">the image of the viewer type</param>
        /// <param name="menuyKey">the menu key</param>
        public void AddCellViewer(string fieldId, string cellViewerTypeName, string displayName,string menuyKey,Image displayImage)
            {
            // Entries added here keep an empty CellViewerParameter and a false
            // UseAsDefaultCellViewer.
            FieldIdAdditionalCellViewer newEntry = new FieldIdAdditionalCellViewer(fieldId, cellViewerTypeName);
            newEntry.DisplayName = displayName;
            newEntry.DisplayImage = displayImage;
            newEntry.MenuKey = menuyKey;
            m_fieldIdCellViewerList.Add(newEntry);
            }

        /// <summary>
        /// Same as the other overload, but also sets whether this viewer is the field's default.
        /// </summary>
        public void AddCellViewer(string fieldId, string cellViewerTypeName, string displayName, string menuyKey, Image displayImage, bool useAsDefaultCellViewer )
            {
            FieldIdAdditionalCellViewer newEntry = new FieldIdAdditionalCellViewer(fieldId, cellViewerTypeName);
            newEntry.DisplayName = displayName;
            newEntry.DisplayImage = displayImage;
            newEntry.MenuKey = menuyKey;
            newEntry.UseAsDefaultCellViewer = useAsDefaultCellViewer;
            m_fieldIdCellViewerList.Add(newEntry);
            }


        #endregion


        #region Xml Ser/Deserialization

        /// <summary>
        /// deserialization (static)
        /// </summary>
        /// <returns></returns>
        public static QuoteListGovernanceData Deserialize()
            {
            // Returns null when the file does not exist or cannot be read or parsed, the latter
            // being logged, so callers must handle a null result.
            QuoteListGovernanceData p = null;

            if (File.Exists(FileName))
                {
                try
                    {
                    XmlSerializer x = Serializer;
                    StreamReader reader = new StreamReader(FileName);
                    p = x.Deserialize(reader) as QuoteListGovernanceData;
                    reader.Close();
                    }
                catch (Exception ex)
                    {
                    AppUtils.Logger.Info(ex);
                    }
                }

            return p;
            }

        /// <summary>
        /// serialization
        /// </summary>
        /// <returns></returns>
        public bool Serialize()
            {
            // Overwrites any existing file; returns false, with the exception logged, when writing
            // fails.
            bool success = false;
            try
                {
                XmlSerializer s = Serializer;
                StreamWriter writer = new StreamWriter(FileName);
                s.Serialize(writer, this);
                writer.Close();
                success = true;
                }
            catch (Exception ex)
                {
                AppUtils.Logger.Info(ex);
                }
            return success;
            }

        private static XmlSerializer Serializer
            {
            get
                {
                // A new serializer is built on each access instead of being cached.
                return new XmlSerializer(typeof(QuoteListGovernanceData));
                }
            }

        private static string FileName
            {
            get
                {
                // The path is recomputed on every access from the user directory in
                // AppUtils.Settings and the fixed file name below, so Serialize and Deserialize
                // always use the same file.
                return Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User), m_fileName);
                }
            }

        private static string m_fileName = "QuoteListGovernance.xml";
        #endregion
        }
    }
