/*
 * Decides whether the user may use a UI piece by checking two lists of permissionable functions
 * against the shared Permissions instance. Callers fill the mandatory and optional lists through
 * the getters, then read IsPermissioned or call IsUserPermissioned to also get the granted
 * functions. Every mandatory function must be granted. When optional functions exist, at least one
 * of them must be granted. With both lists empty the user is permissioned.
 */
namespace MarketManager.Ui
{
    using static MarketManager.Core.AppUtils;
    using static MarketManager.Data.DataCore;
    using static MarketManager.Data.DataCore.Permissions;
    using System.Collections.Generic;

    public class UiPermission
    {
        /// <summary>
        /// Exposed only through getters, so callers add entries in place; the list objects are
        /// never replaced.
        /// </summary>
        private List<PermissionableFunction> mandatoryPermissionableFunctions;
        private List<PermissionableFunction> optionalPermissionableFunctions;

        public List<PermissionableFunction> MandatoryPermissionableFunctions
        {
            get { return mandatoryPermissionableFunctions; }
        }

        public List<PermissionableFunction> OptionalPermissionableFunctions
        {
            get { return optionalPermissionableFunctions; }
        }

        public UiPermission()
        {
            this.mandatoryPermissionableFunctions = new List<PermissionableFunction>();
            this.optionalPermissionableFunctions = new List<PermissionableFunction>();
        }

        public bool IsPermissioned
        {
            get
            {
                List<PermissionableFunction> permissionableFunctions = new List<PermissionableFunction>();
                // Keeps only the verdict and discards the granted functions.
                bool permissioned = IsUserPermissioned(out permissionableFunctions);
                return permissioned;
            }
        }

        /// <summary>
        /// A software piece will check the mandatory permissionable functions and the optional permissions
        /// </summary>
        /// <param name="permissionableFunctions">Return the allowed mandatory or optional permissionable functions to the software piece</param>
        /// <returns>True if user is permissionned False otherwise</returns>
        public bool IsUserPermissioned(out List<PermissionableFunction> permissionableFunctions)
        {
            permissionableFunctions = new List<PermissionableFunction>();
            bool isPermissioned = true;

            if (this.MandatoryPermissionableFunctions.Count == 0 && this.OptionalPermissionableFunctions.Count == 0)
            {
                isPermissioned = true;
            }

            if (this.MandatoryPermissionableFunctions.Count > 0)
            {
                // Stops at the first denied mandatory function; the ones granted before it are
                // cleared further down.
                foreach (PermissionableFunction permissionableFunction in this.MandatoryPermissionableFunctions)
                {
                    if (!Permissions.Instance.IsPermissioned(permissionableFunction))
                    {
                        isPermissioned = false;
                        break;
                    }
                    else
                    {
                        permissionableFunctions.Add(permissionableFunction);
                    }
                }
            }

            int nbOptionalPermittedFunctions = 0;
            bool hasOptional = false;
            // Optional functions are still checked after a mandatory failure, but what they add is
            // cleared below.
            foreach (PermissionableFunction permissionableFunction in this.OptionalPermissionableFunctions)
            {
                hasOptional = true;
                if (Permissions.Instance.IsPermissioned(permissionableFunction))
                {
                    nbOptionalPermittedFunctions++;
                    permissionableFunctions.Add(permissionableFunction);
                }
            }

            // Example: optional A is denied and B granted, so the count is 1 and the result
            // stands. If both are denied the count is 0, and the user is refused even though every
            // mandatory function passed.
            if (hasOptional && nbOptionalPermittedFunctions == 0)
            {
                isPermissioned = false;
            }

            if (!isPermissioned)
            {
                // On refusal the caller always receives an empty list, never a partial one.
                permissionableFunctions.Clear();
            }

            return isPermissioned;
        }
    }
}
