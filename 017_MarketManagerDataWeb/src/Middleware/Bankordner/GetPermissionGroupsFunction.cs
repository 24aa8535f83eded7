/*
 * Wraps one call of the /GET_PERMISSION_GROUPS service, sending only the calling bank and calling
 * user and receiving PermissionGroups. RequestBlock serializes a request built from those two
 * values, an empty Culture and a new header. The Response setter keeps the raw reply, puts the
 * parsed groups into Result, and maps any reported error onto ErrorCode and ErrorMessage. Local
 * failures become code 99.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class GetPermissionGroupsFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        /// <summary>
        /// Filled only by the Response setter; the request does not include it.
        /// </summary>
        private PermissionGroups result;

        public string CallingBank
        {
            get { return this.callingBank; }
            set { this.callingBank = value; }
        }

        public string CallingUser
        {
            get { return this.callingUser; }
            set { this.callingUser = value; }
        }

        public PermissionGroups Result
        {
            get { return this.result; }
            set { this.result = value; }
        }

        protected override string FunctionName
        {
            get { return "/GET_PERMISSION_GROUPS"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields
            // X/GET_PERMISSION_GROUPS?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    // A new request is built on each read, so later changes to CallingBank or
                    // CallingUser show up in the next body.
                    var request = new GetPermissionGroupsRequest();

                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // On an exception the body is null and ErrorCode is 99, with the exception
                    // text in ErrorMessage.
                    ErrorCode = 99;
                    ErrorMessage = exception.Message;
                    return null;
                }
            }
        }

        public override byte[] Response
        {
            get
            {
                return response;
            }

            set
            {
                try
                {
                    // The bytes are stored before parsing, so they can be read back even after a
                    // parse failure.
                    response = value;
                    GetPermissionGroupsResponse responseData = Deserialize<GetPermissionGroupsResponse>(value);

                    // Replaced before the error check, so an error reply still updates Result; if
                    // Deserialize throws, Result keeps its old value.
                    result = responseData.Result;

                    if (HasError(responseData.Error))
                    {
                        ErrorCode = (int)responseData.Error.ErrorCode;
                        ErrorMessage = responseData.Error.ErrorMessage;
                    }
                }
                catch (System.Exception exception)
                {
                    ErrorCode = 99;
                    ErrorMessage = exception.Message;
                }
            }
        }
    }
}
