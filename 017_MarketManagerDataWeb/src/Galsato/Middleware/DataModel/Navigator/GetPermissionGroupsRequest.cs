/*
 * Request payload with only the calling bank and user; it carries no target identifiers.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetPermissionGroupsRequest:Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }
    }
}
