/*
 * Response whose only added member is Result, holding a MetaData object.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class UpdateResponse : Response
    {
        public MetaData Result { get; set; }
    }
}
