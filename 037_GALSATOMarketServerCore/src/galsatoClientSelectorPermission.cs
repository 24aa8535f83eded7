/*
 * Records which data qualities a client may receive for one selector rule, and in which delivery
 * mode. A five-slot array indexed by quality holds one attribute entry per granted quality. The
 * constructor fills the first slot, and AddPermissionAttributes adds further slots or replaces
 * existing ones. IsPermissioned answers a request by checking the rule's all-permission flag, then
 * the slot for the requested quality, then the delivery mode.
 */
namespace GALSATO.MarketServer.Core
{
    using System;

    public class galsatoClientSelectorPermission
    {
        /// <summary>
        /// The index is the quality value 0 to 4; null means that quality is not granted.
        /// </summary>
        private PermissionsAttributes[] m_PermissionAttributes = new PermissionsAttributes[5];
        private galsatoPermission m_Permission;
        public const ushort PERMISSIONS_DELIVERYMODE_ANY = 0;
        public const ushort PERMISSIONS_DELIVERYMODE_PULL = 2;
        public const ushort PERMISSIONS_DELIVERYMODE_PUSH = 1;

        /// <summary>
        /// Overwrites any entry already at that quality, and returns true whenever it does not
        /// throw.
        /// </summary>
        public bool AddPermissionAttributes(ushort usQuality, ushort usMode)
        {
            if (usQuality >= 5)
            {
                throw new MarketServerException("Invalid data quality specified for selector " + this.Permission.ToString(), -30);
            }
            this.m_PermissionAttributes[usQuality] = new PermissionsAttributes();
            this.m_PermissionAttributes[usQuality].mode = usMode;
            this.m_PermissionAttributes[usQuality].quality = usQuality;
            return true;
        }

        /// <summary>
        /// Returns the first filled slot, scanning up from quality 1, so slot 0 is never returned;
        /// gives null when slots 1 to 4 are empty.
        /// </summary>
        public PermissionsAttributes HighestQuality()
        {
            for (ushort i = 1; i < 5; i = (ushort)(i + 1))
            {
                if (this.m_PermissionAttributes[i] != null)
                {
                    return this.m_PermissionAttributes[i];
                }
            }
            return null;
        }

        public enumPermissionState IsPermissioned(ushort usQuality, ushort usMode)
        {
            if (usQuality >= 5)
            {
                throw new MarketServerException("Invalid data quality specified for selector " + this.Permission.ToString(), -30);
            }
            // AllPerm grants everything before the Type check, so such rules never throw the -60
            // error.
            if (this.m_Permission.AllPerm)
            {
                return enumPermissionState.Permissioned;
            }
            if (this.Permission.Type != PermissionType.Selector)
            {
                throw new MarketServerException("galsatoClientSelectorPermissions: Unsupported Feature, Client rule has multiple selectors", -60);
            }
            PermissionsAttributes attributes = this.m_PermissionAttributes[usQuality];
            // When the requested slot is empty, a grant at any quality from 1 to 4 gives
            // NotPermissionedForQuality; otherwise the result is NotPermissioned.
            if (attributes == null)
            {
                for (ushort i = 1; i < 5; i = (ushort)(i + 1))
                {
                    if (this.m_PermissionAttributes[i] != null)
                    {
                        return enumPermissionState.NotPermissionedForQuality;
                    }
                }
                return enumPermissionState.NotPermissioned;
            }
            if (attributes.mode == usMode)
            {
                return enumPermissionState.Permissioned;
            }
            // A PULL (2) request is met by a PUSH (1) grant, and an ANY (0) request by any grant.
            // For example, a stored mode of 2 with a request mode of 1 gives
            // NotPermissionedForMode.
            if ((usMode == 2) && (attributes.mode == 1))
            {
                return enumPermissionState.Permissioned;
            }
            if (usMode == 0)
            {
                return enumPermissionState.Permissioned;
            }
            return enumPermissionState.NotPermissionedForMode;
        }

        public galsatoClientSelectorPermission(string strSelectors, string strName, ushort usQuality, ushort usMode)
        {
            // The message uses strSelectors because m_Permission has not been set yet.
            if (usQuality >= 5)
            {
                throw new MarketServerException("Invalid data quality specified for selector " + strSelectors, -30);
            }
            this.m_Permission = new galsatoPermission(strSelectors, usQuality);
            this.m_Permission.Name = strName;
            this.m_PermissionAttributes[usQuality] = new PermissionsAttributes();
            this.m_PermissionAttributes[usQuality].mode = usMode;
            this.m_PermissionAttributes[usQuality].quality = usQuality;
        }

        public galsatoPermission Permission
        {
            get
            {
                return this.m_Permission;
            }
        }

        /// <summary>
        /// Returns the internal array itself, so changes a caller makes alter this rule.
        /// </summary>
        public PermissionsAttributes[] Qualities
        {
            get
            {
                return this.m_PermissionAttributes;
            }
        }

        public class PermissionsAttributes
        {
            public ushort mode = 0;
            public ushort quality = 1;

            /// <summary>
            /// For example, quality 3 with mode 1 gives "q,3,m,1".
            /// </summary>
            public override string ToString()
            {
                return ("q," + this.quality.ToString() + ",m," + this.mode.ToString());
            }
        }
    }
}
