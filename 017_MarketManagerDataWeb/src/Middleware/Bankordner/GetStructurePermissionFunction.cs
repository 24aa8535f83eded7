/*
 * Wraps one call of the /GET_STRUCTURE_PERMISSION service. It sends the calling bank and user plus
 * a bank id and user id, and receives IdGroupCodes. RequestBlock turns the four strings, an empty
 * Culture and a fresh header into a serialized request. The Response setter keeps the raw bytes,
 * places the parsed codes into Result, and copies any service error into ErrorCode and
 * ErrorMessage; local exceptions use code 99.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class GetStructurePermissionFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        private string bankId;
        private string userId;
        /// <summary>
        /// Written only by the Response setter from the reply's Result.
        /// </summary>
        private IdGroupCodes result;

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

        public string BankId
        {
            get { return this.bankId; }
            set { this.bankId = value; }
        }

        public string UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }

        public IdGroupCodes Result
        {
            get { return this.result; }
            set { this.result = value; }
        }

        protected override string FunctionName
        {
            get { return "/GET_STRUCTURE_PERMISSION"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields
            // X/GET_STRUCTURE_PERMISSION?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    // A new request is created on each read, so the body always carries the
                    // current property values; unset ones stay null.
                    var request = new GetStructurePermissionRequest();

                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;
                    request.BankId = this.bankId;
                    request.UserId = this.userId;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // Any exception while building or serializing gives code 99, the exception
                    // text, and a null body.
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
                    // Stored ahead of parsing, so the raw reply survives a failed Deserialize.
                    response = value;
                    GetStructurePermissionResponse responseData = Deserialize<GetStructurePermissionResponse>(value);

                    // Assigned before the error check, so Result is replaced even by a reply that
                    // reports an error; a parse exception keeps the previous Result.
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
