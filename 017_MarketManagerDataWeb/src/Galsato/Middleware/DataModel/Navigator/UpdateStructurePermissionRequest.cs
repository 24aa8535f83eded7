/*
 * Request payload with the calling bank and user plus an IdGroupCodes object, the type
 * GetStructurePermissionResponse returns.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class UpdateStructurePermissionRequest : Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }

        public IdGroupCodes IdGroupCodes { get; set; }
    }
}
