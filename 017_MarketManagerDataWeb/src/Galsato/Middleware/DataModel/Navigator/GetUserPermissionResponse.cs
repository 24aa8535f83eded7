/*
 * Response whose only added member is Result, holding a TerminalIdGroups object.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetUserPermissionResponse : Response
    {
        public TerminalIdGroups Result { get; set; }
    }
}
