/*
 * Response whose only added member is Result, holding a BANKORDNER_GLOBAL object from
 * Common.DataModel.Navigator.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetDataByNodeResponse : Response
    {
        public BANKORDNER_GLOBAL Result { get; set; }
    }
}
