/*
 * Request payload holding only the calling bank and user, with no further parameters.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class GetControlGroupsRequest : Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }
    }
}
