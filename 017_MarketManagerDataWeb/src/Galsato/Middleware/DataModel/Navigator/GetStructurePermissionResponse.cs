/*
 * Response whose Result holds an IdGroupCodes object, the same type
 * UpdateStructurePermissionRequest sends.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetStructurePermissionResponse : Response
    {
        public IdGroupCodes Result { get; set; }
    }
}
