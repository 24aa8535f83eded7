/*
 * Records, per control type, which permissionable functions are mandatory or optional, and answers
 * whether the current user may use that type. Types with no registered entry are treated as
 * permitted by both the indexer and IsUserPermissioned.
 */
using System;
using System.Collections.Generic;

using MarketManager.Core;
using static MarketManager.Data.DataCore.Permissions;

namespace MarketManager.Ui
{
	public class ControlPermission
       : UiPermission
	{
		#region Properties

		public ControlType ControlType
		{
			get { return this.controlType; }
			set { this.controlType = value; }
		}

		// Fields
		private ControlType controlType = ControlType.Unknown;
		#endregion
	}

    public class ControlPermissionList
       : UiPermissionList<ControlPermission>
    {
		/// <summary>
		/// Null arrays leave the respective list empty. A second registration for the same type is
		/// logged and dropped, so the first one wins.
		/// </summary>
		public void Add(ControlType controlType, PermissionableFunction[] mandatoryPermissions, PermissionableFunction[] optionalPermissions)
		{
			ControlPermission newControlPermission = new ControlPermission();
			newControlPermission.ControlType = controlType;

			if (mandatoryPermissions != null)
			{
				newControlPermission.MandatoryPermissionableFunctions.AddRange(mandatoryPermissions);
			}
			if (optionalPermissions != null)
			{
				newControlPermission.OptionalPermissionableFunctions.AddRange(optionalPermissions);
			}

			if (!this.Contains(controlType))
			{
				this.Add(newControlPermission);
			}
			else
			{
				AppUtils.Logger.Info("Duplicate permission for ControlType : " + controlType);
			}
		}

		private bool Contains(ControlType controlType)
		{
			bool contains = false;
			foreach (ControlPermission controlPermission in this)
			{
				if (controlPermission.ControlType == controlType)
				{
					contains = true;
					break;
				}
			}
			return contains;
		}

		public bool this[ControlType controlType]
		{
			get
			{
				// Starts true, so a type with no entry counts as permitted; only the first
				// matching entry is consulted.
				bool bIsUserPermissioned = true;
				foreach (ControlPermission controlPermission in this)
				{
					if (controlPermission.ControlType == controlType)
					{
						bIsUserPermissioned = controlPermission.IsPermissioned;
						break;
					}
				}

				return bIsUserPermissioned;
			}
		}

		public bool IsUserPermissioned(ControlType controlType, out List<PermissionableFunction> permissionableFunctions)
		{
			foreach (ControlPermission controlPermission in this)
			{
				if (controlPermission.ControlType == controlType)
				{
					return controlPermission.IsUserPermissioned(out permissionableFunctions);
				}
			}
			
			// No entry means permitted with an empty list of functions, matching the indexer.
			permissionableFunctions = new List<PermissionableFunction>();
			return true;
		}
	}
}
