/*
 * Keeps one permission entry per tool name, built from mandatory and optional
 * permissionable-function arrays, and answers whether a tool is permissioned. Names are compared
 * by upper-casing both sides, so adding and lookup both treat "Chart" and "CHART" as the same
 * tool.
 */
using MarketManager.Core;
using static MarketManager.Data.DataCore.Permissions;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MarketManager.Ui.Tools
{
    public class ToolPermissionList : UiPermissionList<ToolPermission> 
    {
        public ToolPermissionList()
        {
        }

        /// <summary>
        /// A null array leaves that list of the entry empty.
        /// </summary>
        public void Add(string toolName, PermissionableFunction[] mandatoryPermissions, PermissionableFunction[] optionalPermissions)
        {
            ToolPermission permission = new ToolPermission();
            permission.Name = toolName;
            if (mandatoryPermissions != null)
            {
                permission.MandatoryPermissionableFunctions.AddRange(mandatoryPermissions);
            }

            if (optionalPermissions != null)
            {
                permission.OptionalPermissionableFunctions.AddRange(optionalPermissions);
            }

            // The first entry for a name wins: after Add("Chart", ...), a later Add("CHART", ...)
            // builds its entry, logs it as a duplicate and throws it away.
            if (!Contains(toolName))
            {
                base.Add(permission);
            }
            else
            {
                AppUtils.Logger.Info("Duplicate permission for tool: " + toolName);
            }
        }

        private bool Contains(string toolName)
        {
            bool toolNameExits = false;
        
            foreach (ToolPermission toolPermission in this)
            {
                if (toolPermission.Name.ToUpper().Equals(toolName.ToUpper()))
                {
                    toolNameExits = true;
                    break;
                }
            }
            
            return toolNameExits;
        }

        /// <summary>
        /// Returns the IsPermissioned value of the first entry with a matching name, and true for a
        /// name that has no entry, so unlisted tools count as permitted.
        /// </summary>
        public bool this[string toolName]
        {
            get 
            {
                bool permissioned = true;

                foreach (ToolPermission toolPermission in this)
                {
                    if (toolPermission.Name.ToUpper().Equals(toolName.ToUpper()))
                    {
                        permissioned = toolPermission.IsPermissioned;
                        break;
                    }
                }

                return permissioned;
            }
        }
    }
}
