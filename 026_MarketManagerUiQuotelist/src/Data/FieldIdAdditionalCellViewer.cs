/*
 * Describes one extra cell viewer offered for a field ID, holding the viewer's full type name, a
 * display name and image, a menu key, an optional parameter and a default-viewer flag.
 * QuoteListGovernanceData keeps a list of these, and FieldIdCellViewerList builds grouped copies
 * of them.
 */
using System;
using System.Drawing;

namespace MarketManager.Ui.Quotelist.Data
    {
    public class FieldIdAdditionalCellViewer
        {

        /// <summary>
        /// Parameterless form, as XmlSerializer needs for the governance list: field ID "0", empty
        /// type name and empty parameter.
        /// </summary>
        public FieldIdAdditionalCellViewer()
            : this("0", String.Empty)
            {
            }

        public FieldIdAdditionalCellViewer(string fieldId, string cellViewerTypeName)
            : this(fieldId, cellViewerTypeName,String.Empty)
            {
            
            }

        private bool useAsDefaultCellViewer = false;
        /// <summary>
        /// DisplayName, DisplayImage and MenuKey stay null here and are filled by property setters
        /// afterwards.
        /// </summary>
        public FieldIdAdditionalCellViewer(string fieldId, string cellViewerTypeName, string cellViewerParameter)
            {
            this.fieldId = fieldId;
            this.cellViewerTypeName = cellViewerTypeName;
            this.cellViewerParameter = cellViewerParameter;
            }


        public string FieldId
            {
            get { return fieldId; }
            set { fieldId = value; }
            }
        private string fieldId;         // the field id
        public string CellViewerTypeName
            {
            get { return cellViewerTypeName; }
            set { cellViewerTypeName = value; }
            }
        private string cellViewerTypeName;    // the full name of the cell viewer type
        public string DisplayName
            {
            get { return displayName; }
            set{ displayName = value; }
            }
        private string displayName;     //the name to display
        public Image DisplayImage
            {
            get { return displayImage; }
            set { displayImage = value; }
            }
        private Image displayImage;     // the image
        public string MenuKey
            {
            get { return menuKey; }
            set { menuKey = value; }
            }
        private string menuKey;         // the menu key

        /// <summary>
        /// Only the AddCellViewer overload of QuoteListGovernanceData that takes a bool sets this;
        /// otherwise it stays false.
        /// </summary>
        public bool UseAsDefaultCellViewer 
            {
            get { return useAsDefaultCellViewer; }
            set { useAsDefaultCellViewer = value; }
            }

        public string CellViewerParameter
            {
            get { return cellViewerParameter; }
            set { cellViewerParameter = value; }
            }
        private string cellViewerParameter;
        }
    }
