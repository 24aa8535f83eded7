/*
 * Loads alert user information from the middleware's GET_USER_INFORMATIONS function. The
 * GetAlertUserInformationInput in InputData is wrapped with culture and a new header into a
 * GetUserInformationsRequest when RequestBlock is read; the reply given to Response is
 * deserialized and its UserInformation exposed as ResponseData. Errors from the middleware and
 * from local serialization both end up in ErrorCode and ErrorMessage.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class GetUserInformationsFunction : AlertFunctionBase
    {
        /// <summary>
        /// Raw reply, stored before parsing so it survives a failed deserialization.
        /// </summary>
        byte[] response;

        /// <summary>
        /// Created up front so callers can set its fields directly through InputData.
        /// </summary>
        private GetAlertUserInformationInput inputData = new GetAlertUserInformationInput();
        /// <summary>
        /// Gets or sets the input data.
        /// </summary>
        public GetAlertUserInformationInput InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private AlertUserInformation responseData;
        /// <summary>
        /// Null until the first parsed reply; the public setter lets callers clear or replace it.
        /// </summary>
        public AlertUserInformation ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/GET_USER_INFORMATIONS"; }
        }
        /// <summary>
        /// Gets the address to call.
        /// </summary>
        public override string Address
        {
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        /// <summary>
        /// Gets the request block.
        /// </summary>
        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    GetUserInformationsRequest req = new GetUserInformationsRequest();
                    req.Culture = "";
                    req.Header = CreateHeader();
                    // Whatever InputData holds at read time is placed into the request.
                    req.AlertUserInformationInput= inputData;
                    return Serialize<GetUserInformationsRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // A null body goes with ErrorCode 99 and the exception message.
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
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
                    response = value;
                    GetUserInformationsResponse resp = this.Deserialize<GetUserInformationsResponse>(value);
                    // Stored ahead of the error check, so ResponseData is overwritten by every
                    // parsed reply.
                    responseData = resp.UserInformation;
                    if (HasError(resp.Error))
                    {
                        ErrorCode = (int)resp.Error.ErrorCode;
                        ErrorMessage = resp.Error.ErrorMessage;
                    }
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                }
            }
        }
    }
}
