/*
 * Response whose Result holds a PermissionGroups object, the same result type
 * GetControlGroupsResponse uses.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetPermissionGroupsResponse : Response
    {
        public PermissionGroups Result { get; set; }
    }
}
