/*
 * Response whose only added member is Result, holding a PermissionGroups object from
 * Common.DataModel.Navigator.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetControlGroupsResponse : Response
    {
        public PermissionGroups Result { get; set; }
    }
}
