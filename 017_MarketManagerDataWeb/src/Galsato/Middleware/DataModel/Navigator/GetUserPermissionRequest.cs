/*
 * Request payload with the calling bank and user, plus a single target UserId and no BankId.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetUserPermissionRequest : Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }

        public string UserId { get; set; }
    }
}
