/*
 * Wraps one call of the /HAS_CHANGED service. It is the only request here besides UpdateFunction
 * that sends a BANKORDNER_GLOBAL data set, along with the calling bank and user, a bank id and a
 * user id. The service answers with a single flag, which the Response setter stores in HasChanged.
 * As with the other functions, exceptions and service errors are reported through ErrorCode and
 * ErrorMessage rather than thrown.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class HasChangedFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;

        private string callingUser;

        /// <summary>
        /// Supplied by the caller and sent unchanged as request.DataSet; the Response setter never
        /// modifies it.
        /// </summary>
        private BANKORDNER_GLOBAL dataSet;

        private string bankId;

        private string userId;

        /// <summary>
        /// Defaults to false, so a new instance whose reply fails to parse reports false together
        /// with ErrorCode 99.
        /// </summary>
        private bool hasChanged;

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

        public BANKORDNER_GLOBAL DataSet
        {
            get { return this.dataSet; }
            set { this.dataSet = value; }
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

        public bool HasChanged
        {
            get { return this.hasChanged; }
            set { this.hasChanged = value; }
        }

        protected override string FunctionName
        {
            get { return "/HAS_CHANGED"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields X/HAS_CHANGED?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    var request = new HasChangedRequest();

                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.BankId = this.bankId;
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;
                    request.UserId = this.userId;

                    // The whole data set goes into the body, so its size drives the request size.
                    request.DataSet = this.dataSet;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // If building the header or serializing, including serializing the data set,
                    // throws, the body is null and the error is code 99.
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
                    // Stored before parsing, so the raw reply is available even when Deserialize
                    // throws.
                    response = value;
                    HasChangedResponse responseData = Deserialize<HasChangedResponse>(value);

                    // Set before the error check, so an error reply still decides HasChanged; a
                    // parse exception leaves the previous flag.
                    hasChanged = responseData.Result;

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
