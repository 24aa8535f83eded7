/*
 * Request payload with the calling bank and user, the target BankId and UserId, and a
 * BANKORDNER_GLOBAL DataSet, the type GetStructureResponse returns.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class UpdateRequest : Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }

        public string BankId { get; set; }
        public string UserId { get; set; }
        public BANKORDNER_GLOBAL DataSet { get; set; }
    }
}
