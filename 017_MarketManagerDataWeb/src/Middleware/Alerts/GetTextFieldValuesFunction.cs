/*
 * Fetches text field values for a language via GET_TEXT_FIELD_VALUES. Language is the only input:
 * RequestBlock places it with a new header into a GetTextFieldValuesRequest, and the reply
 * assigned to Response supplies FieldValueList from its FieldValues. Exceptions from building or
 * parsing are caught and recorded as ErrorCode 99 with the exception message.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class GetTextFieldValuesFunction : AlertFunctionBase
    {
        /// <summary>
        /// The reply exactly as assigned; returned by the Response getter without re-parsing.
        /// </summary>
        byte[] response;
        private string language;
        /// <summary>
        /// Remains null until a reply parses far enough to reach the assignment below.
        /// </summary>
        private FieldValueList fieldValueList;

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/GET_TEXT_FIELD_VALUES"; }
        }
        /// <summary>
        /// Gets the address to call.
        /// </summary>
        public override string Address
        {
            // Example: a base address B gives
            // B/GET_TEXT_FIELD_VALUES?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public FieldValueList FieldValueList
        {
            get { return fieldValueList; }
            set { fieldValueList = value; }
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
                    GetTextFieldValuesRequest req = new GetTextFieldValuesRequest();
                    req.Header = CreateHeader();
                    // Read at the moment RequestBlock is read, so Language must be set before
                    // that.
                    req.Language = language;
                    return Serialize<GetTextFieldValuesRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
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
                    GetTextFieldValuesResponse resp = this.Deserialize<GetTextFieldValuesResponse>(value);
                    // Replaces any earlier list, even when the reply also carries an error.
                    fieldValueList = resp.FieldValues;
                    if (HasError(resp.Error))
                    {
                        ErrorCode = (int)resp.Error.ErrorCode;
                        ErrorMessage = resp.Error.ErrorMessage;
                    }
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    // Nothing here rethrows, so callers must inspect ErrorCode after assigning
                    // Response.
                    ErrorMessage = ex.Message;
                }
            }
        }
    }
}
