/*
 * Request payload naming the calling bank and user, plus the UserId and UserName of the user it
 * concerns.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class CreateUserNodeIfNodeExistsRequest : Request
    {
        public string CallingBank { get; set; }
        public string CallingUser { get; set; }

        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
