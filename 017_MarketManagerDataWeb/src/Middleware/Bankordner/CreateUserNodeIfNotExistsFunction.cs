/*
 * Wraps one call of the /CREATE_USERNODE service. Callers fill the calling bank, calling user,
 * user id and user name through properties. RequestBlock packs those values with a header into a
 * request and serializes it, and the Response setter parses the reply into the MetaData kept in
 * DataSet. Address, RequestBlock and Response override BaseUrl-based members of
 * BankordnerFunctionBase, so that base class or its callers decide when each is read. Failures on
 * either side are reported through ErrorCode and ErrorMessage instead of being thrown.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class CreateUserNodeIfNotExistsFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        private string userId;
        private string userName;
        private MetaData dataSet;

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

        /// <summary>
        /// Backs the userName field, which RequestBlock copies into request.UserName.
        /// </summary>
        public string UserName1
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Written from the reply's Result by the Response setter; RequestBlock does not send it.
        /// </summary>
        public MetaData DataSet
        {
            get { return this.dataSet; }
            set { this.dataSet = value; }
        }

        protected override string FunctionName
        {
            get { return "/CREATE_USERNODE"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields
            // X/CREATE_USERNODE?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    // A new request is built on every read, so the body reflects the property
                    // values at that moment; unlike the other requests here, no Culture is set.
                    var request = new CreateUserNodeIfNodeExistsRequest();

                    request.Header = this.CreateHeader();
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;
                    request.UserId = this.userId;
                    request.UserName = this.userName;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // Any exception from CreateHeader or Serialize becomes error code 99 with the
                    // exception text, and null is returned in place of a body.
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
                    // The raw bytes are stored before parsing, so the getter still returns them
                    // when deserialization throws.
                    response = value;
                    CreateUserNodeIfNotExistsResponse responseData = Deserialize<CreateUserNodeIfNotExistsResponse>(value);

                    // Assigned before the error check, so a reply that carries an error still
                    // replaces DataSet; if parsing throws, DataSet keeps its earlier value.
                    dataSet = responseData.Result;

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
