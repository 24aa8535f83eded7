/*
 * Response whose only added member is Result, holding a MetaData object, as UpdateResponse does.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class UpdateStructurePermissionResponse : Response
    {
        public MetaData Result { get; set; }
    }
}
