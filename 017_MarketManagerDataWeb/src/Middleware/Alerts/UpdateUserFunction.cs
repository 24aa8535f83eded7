/*
 * Sends a user update from a UserInsertUpdateV2 and checks the reply only for an error, keeping no
 * result object apart from the raw bytes in Response. Success is therefore judged by ErrorCode and
 * ErrorMessage alone, after the reply has been assigned to Response.
 */
using System;
using Google.ProtocolBuffers;
using Galsato.Middleware.DataModel.Alert;


namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class UpdateUserFunction : AlertFunctionBase
    {
        /// <summary>
        /// Empty until set; RequestBlock serializes whatever this holds when it is read.
        /// </summary>
        private UserInsertUpdateV2 inputData = new UserInsertUpdateV2();
        public UserInsertUpdateV2 InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private byte[] response;

        protected override string FunctionName
        {
            get { return "/UPDATE_USER"; }
        }

        public override string Address
        {
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    UpdateUserRequest request = new UpdateUserRequest();

                    request.Culture = "";
                    request.Header = CreateHeader();
                    request.UserUserData = inputData;

                    return Serialize<UpdateUserRequest>(request);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // A null return marks a request that could not be built, with the cause in
                    // ErrorCode 99 and ErrorMessage.
                    return null;
                }
            }
        }
        public override byte[] Response
        {
            get { return response; }
            set
            {
                try
                {
                    response = value;
                    // The deserialized reply is used only for its Error; no return message is
                    // stored.
                    UpdateUserResponse res = Deserialize<UpdateUserResponse>(value);

                    // Without an error in the reply, the earlier ErrorCode and ErrorMessage stay
                    // as they were.
                    if (HasError(res.Error))
                    {
                        ErrorCode = (int)res.Error.ErrorCode;
                        ErrorMessage = res.Error.ErrorMessage;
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
