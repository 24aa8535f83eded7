/*
 * Wraps one call of the /GET_USER_PERMISSIONS service. It sends the calling bank and user and the
 * id of the user being queried, and receives TerminalIdGroups. RequestBlock serializes those three
 * strings with an empty Culture and a fresh header. The Response setter keeps the raw reply,
 * exposes the parsed groups through TerminalIdGroups, and maps service errors and local exceptions
 * onto ErrorCode and ErrorMessage.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class GetUserPermissionFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        private string userId;
        /// <summary>
        /// Set from the reply's Result by the Response setter; it is not part of the request.
        /// </summary>
        private TerminalIdGroups terminalIdGroups;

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

        public string UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }

        public TerminalIdGroups TerminalIdGroups
        {
            get { return this.terminalIdGroups; }
            set { this.terminalIdGroups = value; }
        }

        protected override string FunctionName
        {
            // The path ends in PERMISSIONS, plural, although the class name is singular.
            get { return "/GET_USER_PERMISSIONS"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields
            // X/GET_USER_PERMISSIONS?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    // Each read builds a new request, so changes to the three properties take
                    // effect on the next body.
                    var request = new GetUserPermissionRequest();

                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;
                    request.UserId = this.userId;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // An exception in CreateHeader or Serialize is recorded as code 99 with its
                    // message, and null is returned.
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
                    // The bytes are kept before parsing so they stay readable after a parse
                    // failure.
                    response = value;
                    GetUserPermissionResponse responseData = Deserialize<GetUserPermissionResponse>(value);

                    // Updated before HasError runs, so an error reply still replaces
                    // TerminalIdGroups; if parsing throws, the old value remains.
                    terminalIdGroups = responseData.Result;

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
