/*
 * Request payload holding the calling bank and user, kept separate from the target BankId and
 * UserId strings.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetAllPermissionsRequest : Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }

        public string BankId { get; set; }
        public string UserId { get; set; }
    }
}
