/*
 * Wraps one call of the /GET_CONTROL_GROUPS service, which takes only the calling bank and calling
 * user and answers with PermissionGroups. RequestBlock builds and serializes a request from those
 * two values plus a header. The Response setter keeps the raw reply, places the parsed groups in
 * Result, and copies any service error into ErrorCode and ErrorMessage. Local exceptions are
 * reported the same way, with code 99.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class GetControlGroupsFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        /// <summary>
        /// Written by the Response setter from the reply; RequestBlock does not send it.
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
            get { return "/GET_CONTROL_GROUPS"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields
            // X/GET_CONTROL_GROUPS?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    var request = new GetControlGroupsRequest();

                    // Culture is always sent as an empty string.
                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // An exception while building the header or serializing gives code 99 and a
                    // null body.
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
                    // Kept before parsing, so the raw bytes remain available even if Deserialize
                    // throws.
                    response = value;
                    GetControlGroupsResponse responseData = Deserialize<GetControlGroupsResponse>(value);

                    // Set ahead of the error check, so an error reply still overwrites Result; a
                    // parse exception leaves the previous Result in place.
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
