/*
 * Request payload holding the calling bank and user, kept apart from the target BankId, UserId and
 * NodeId strings.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetDataByNodeRequest : Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }

        public string BankId { get; set; }
        public string UserId { get; set; }
        public string NodeId { get; set; }
    }
}
