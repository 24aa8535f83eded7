using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Ui.DataObjects;

namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// List of tool settings read from configuration, searched by tool name; the first entry with a
    /// matching name wins.
    /// </summary>
    public class ToolDataObjectList : List<ToolDataObject>
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public ToolDataObjectList()
            : base()
        {
        }

        /// <summary>
        /// Versucht zu einem Tool (durch dessen Namen identitfiziert) currentObject zu ermitteln
        /// </summary>
        /// <param name="name">Name des Tools</param>
        /// <param name="dataObject">Passendes DataObject</param>
        /// <returns>false wenn kein Object zu dem Tool existiert</returns>
        public bool TryGetToolDataObject(string name, out DataObject dataObject)
        {
            // Returns false and leaves a plain empty DataObject in the out parameter when no entry
            // matches, so callers always get a non-null object.
            bool result = false;
            dataObject = new DataObject();
            foreach (ToolDataObject toolDataObject in this)
            {
                if (toolDataObject.Name == name)
                {
                    // An unparsable ControlType is only logged; the entry still counts as found
                    // and the raw string is handed to SetControlType below.
                    ControlType controlType = ControlType.Unknown;
                    try
                    {
                        controlType = (ControlType)Enum.Parse(typeof(ControlType), toolDataObject.ControlType);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info("MM.Ui.ToolDataObjectList.TryGetToolDataObject(string name, out DataObject dataObject) -> ControlType aus Tools.xml konnte nicht umgewandelt werden '" + name + "'.");
                        AppUtils.Logger.Info(ex.ToString());
                    }
                    dataObject = new ToolbarDataObject();
                    (dataObject as ToolbarDataObject).SetControlType(toolDataObject.ControlType);
                    if(toolDataObject.ParametersHasValue)
                    {
                        (dataObject as ToolbarDataObject).Parameters = toolDataObject.Parameters;
                    }
                    // ControlTitle is a translation key, so null or empty skips the lookup and
                    // leaves the title unset.
                    if (!String.IsNullOrEmpty(toolDataObject.ControlTitle))
                    {
                        (dataObject as ToolbarDataObject).ControlTitle = AppUtils.Translations[toolDataObject.ControlTitle];
                    }
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Versucht zu einem Tool (durch dessen Namen identitfiziert) currentObject zu ermitteln
        /// </summary>
        /// <param name="name">Name des Tools</param>
        /// <param name="sourceToolName">Name des passenden src-Tools</param>
        /// <returns>false wenn kein Object zu dem Tool existiert</returns>
        public bool TryGetSourceToolName(string name, ref string sourceToolName)
        {
            // Only reports whether a tool with this name exists; sourceToolName is never assigned,
            // so the caller's value passes through unchanged.
            bool result = false;
            foreach (ToolDataObject toolDataObject in this)
            {
                if (toolDataObject.Name == name)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
