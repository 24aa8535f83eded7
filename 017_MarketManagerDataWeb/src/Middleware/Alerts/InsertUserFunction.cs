/*
 * Sends a user insertion built from a UserInsertUpdateV2, the same input type the update-user call
 * takes, and unpacks the reply's ReturnMessage into ResponseData. The order matches alert
 * insertion: set InputData, read RequestBlock and send it to Address, then assign the reply bytes
 * to Response.
 */
using System;
using Google.ProtocolBuffers;
using Galsato.Middleware.DataModel.Alert;


namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class InsertUserFunction : AlertFunctionBase
    {
        /// <summary>
        /// This is the same type as UpdateUserFunction's input, so one filled object can be passed
        /// to either call.
        /// </summary>
        private UserInsertUpdateV2 inputData = new UserInsertUpdateV2();

        public UserInsertUpdateV2 InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private byte[] response;
        private ReturnMessage responseData;
        public ReturnMessage ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        protected override string FunctionName
        {
            get { return "/INSERT_USER"; }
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
                    InsertUserRequest request = new InsertUserRequest();

                    request.Culture = "";
                    request.Header = CreateHeader();

                    // Only the input data comes from the caller; the header is rebuilt by
                    // CreateHeader each time RequestBlock is read.
                    request.InsertUserData = inputData;

                    return Serialize<InsertUserRequest>(request);
                }
                catch (Exception ex)
                {
                    // A null return means the request could not be built; ErrorCode 99 and the
                    // exception message tell the caller why.
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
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
                    InsertUserResponse res = Deserialize<InsertUserResponse>(value);
                    responseData = res.ReturnMessage;
                    // Error fields are set only when the reply reports an error, so a successful
                    // reply does not clear values left by an earlier failure.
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
