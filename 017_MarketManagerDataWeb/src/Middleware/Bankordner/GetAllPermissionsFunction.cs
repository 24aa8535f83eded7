/*
 * Wraps one call of the /GET_ALL_PERMISSIONS service around a single reusable request object.
 * Callers may adjust InputData, RequestBlock stamps it with a fresh header and serializes it, and
 * the Response setter stores the whole parsed reply in ResponseData. Exceptions on either side are
 * turned into ErrorCode and ErrorMessage.
 */
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class GetAllPermissionsFunction : BankordnerFunctionBase
    {
        private byte[] response;

        /// <summary>
        /// Created with the instance and reused for every read of RequestBlock, which writes into
        /// it each time.
        /// </summary>
        private GetAllPermissionsRequest inputData = new GetAllPermissionsRequest();
        private GetAllPermissionsResponse responseData;

        public GetAllPermissionsRequest InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        public GetAllPermissionsResponse ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        protected override string FunctionName
        {
            get { return "/GET_ALL_PERMISSIONS"; }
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
                    // This replaces any Culture the caller set through InputData with an empty
                    // string, and the header is regenerated on every read.
                    inputData.Culture = "";
                    inputData.Header = this.CreateHeader();

                    return Serialize(inputData);
                }

                catch (System.Exception exception)
                {
                    ErrorCode = 99;
                    ErrorMessage = exception.Message;
                    // Null means no body could be built; ErrorCode 99 and the exception text say
                    // why.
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
                    response = value;
                    // This local hides the field of the same name; the next line copies it across.
                    GetAllPermissionsResponse responseData = Deserialize<GetAllPermissionsResponse>(value);

                    this.responseData = responseData;

                    // ResponseData was already set above, so it holds the full reply, including
                    // its Error part, even when the service reports a failure.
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
