/*
 * Retrieves user properties via GET_USER_PROPERTIES for the user set in UserId. RequestBlock
 * builds a GetUserPropertiesRequest from culture, a new header and UserId, and assigning the reply
 * to Response fills UserData with a ReturnUserDataV2; exceptions become ErrorCode 99, and
 * middleware errors keep their own code.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class GetUserPropertiesFunction : AlertFunctionBase
    {
        byte[] response;

        /// <summary>
        /// Starts as a new UserID so its members can be set without a null check.
        /// </summary>
        private UserID  userId = new UserID();
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        public UserID UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// Only filled by a successful parse; otherwise it keeps its prior value.
        /// </summary>
        private ReturnUserDataV2 userData;
        public ReturnUserDataV2 UserData
        {
            get { return userData; }
            set { userData = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/GET_USER_PROPERTIES"; }
        }
        /// <summary>
        /// Gets the address to call.
        /// </summary>
        public override string Address
        {
            // Example: base address B becomes
            // B/GET_USER_PROPERTIES?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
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
                    GetUserPropertiesRequest req = new GetUserPropertiesRequest();
                    req.Culture = "";
                    req.Header = CreateHeader();
                    // UserId is read when the request is built, so it must be set before
                    // RequestBlock is read.
                    req.UserId = userId;
                    return Serialize<GetUserPropertiesRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // Build failure: null body, code 99, exception text in ErrorMessage.
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        public override byte[] Response
        {
            get {
                return response;
            }
            set
            {
                try
                {
                    response = value;
                    GetUserPropertiesResponse resp = this.Deserialize<GetUserPropertiesResponse>(value);
                    // Taken before HasError is checked, so UserData can change even on an error
                    // reply.
                    userData = resp.UserData;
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
