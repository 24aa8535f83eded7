/*
 * Response whose only added member is Result, a plain boolean flag.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class HasChangedResponse : Response
    {
        public bool Result { get; set; }
    }
}
