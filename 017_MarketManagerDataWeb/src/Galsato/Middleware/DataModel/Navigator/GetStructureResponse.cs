/*
 * Response whose Result holds a BANKORDNER_GLOBAL, the same type GetDataByNodeResponse returns and
 * UpdateRequest sends.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetStructureResponse : Response
    {
        public BANKORDNER_GLOBAL Result { get; set; }
    }
}
