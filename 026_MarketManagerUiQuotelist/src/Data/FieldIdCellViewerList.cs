/*
 * Groups cell viewer entries by field ID so menus can find the extra viewers for one field. The
 * constructor copies every entry of the governance data through Add, translating each display name
 * via AppUtils.Translations on the way in. Lookups then work by field ID alone or by field ID plus
 * menu key.
 */
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarketManager.Ui.Quotelist.Data
    {
    public class FieldIdCellViewerList
        {

        public FieldIdCellViewerList(QuoteListGovernanceData governanceData)
            {
            cellViewerList = new Dictionary<string, List<FieldIdAdditionalCellViewer>>();
            foreach ( FieldIdAdditionalCellViewer cl in governanceData.FieldIdCellViewerList )
                {
                // The stored DisplayName is the translated text, not the key from the governance
                // data; UseAsDefaultCellViewer is not among the values passed on.
                this.Add(cl.FieldId, cl.CellViewerTypeName, AppUtils.Translations[cl.DisplayName], cl.MenuKey, cl.DisplayImage, cl.CellViewerParameter);
                }
            }

        public void Add(string fieldId, string cellViewerTypeName, string displayName, string menuyKey, Image displayImage, string cellViewerParameter)
            {
            List<FieldIdAdditionalCellViewer> cellViewerListForFieldId = null;
            // The list for a field ID is created on its first use; later calls append, so repeated
            // entries for one ID are kept in insertion order.
            if (!cellViewerList.TryGetValue(fieldId, out cellViewerListForFieldId ))
                {
                cellViewerListForFieldId = new List<FieldIdAdditionalCellViewer>();
                cellViewerList.Add(fieldId, cellViewerListForFieldId);
                }

            FieldIdAdditionalCellViewer newCellViewerForFieldId = new FieldIdAdditionalCellViewer(fieldId, cellViewerTypeName);
            newCellViewerForFieldId.DisplayName = displayName;
            newCellViewerForFieldId.DisplayImage = displayImage;
            newCellViewerForFieldId.MenuKey = menuyKey;
            newCellViewerForFieldId.CellViewerParameter = cellViewerParameter;
            cellViewerListForFieldId.Add(newCellViewerForFieldId);
            
            }

        /// <summary>
        /// Returns null, not an empty list, for a field ID that has no entries.
        /// </summary>
        public List<FieldIdAdditionalCellViewer> GetCellViewerListFromFieldId (string fieldId)
            {
            List<FieldIdAdditionalCellViewer> retValue = null;
            cellViewerList.TryGetValue(fieldId, out retValue);
          
            return retValue;
            }

        public void Clear()
            {
            cellViewerList.Clear();
            }

        /// <summary>
        /// Returns the first entry, in insertion order, whose MenuKey equals menuKey by
        /// case-sensitive string comparison; null if the field ID is unknown or nothing matches.
        /// </summary>
        public FieldIdAdditionalCellViewer GetCellViewerFromMenuKeyAndFieldId (string fieldID, string menuKey)
            {
            FieldIdAdditionalCellViewer retValue = null;
            List<FieldIdAdditionalCellViewer> list = GetCellViewerListFromFieldId(fieldID);
            if( list != null )
                {
                foreach (FieldIdAdditionalCellViewer viewer in list)
                    {
                    if (viewer.MenuKey.Equals(menuKey))
                        {
                        retValue = viewer;
                        break;
                        }
                    }
                }
            return retValue;
            }

        private Dictionary<string, List<FieldIdAdditionalCellViewer>> cellViewerList;
        }
    }
