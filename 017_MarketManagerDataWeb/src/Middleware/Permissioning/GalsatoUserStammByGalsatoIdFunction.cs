/*
 * Requests a user's entitlement data from the permissioning middleware and keeps the parsed answer
 * in ResponseData. RequestBlock stamps a single reusable EntitlementRequest with a new header and
 * serializes it. The Response setter deserializes the reply into an EntitlementResponse and copies
 * any server error into ErrorCode and ErrorMessage.
 */
using MarketManager.Data.Web.Middleware.GeneratedData;
using System;
using System.Web;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.Middleware.Permissioning
{
    /// <summary>
    /// Looks up a user's entitlements. AppId and GalsatoId are written straight into the request
    /// payload that RequestBlock serializes.
    /// </summary>
    public class GalsatoUserStammByGalsatoIdFunction : PermissioningFunctionBase
    {
		private byte[] response;
		private EntitlementResponse responseData;

		/// <summary>
		/// Created once per function instance, so its Header is overwritten on every read of
		/// RequestBlock.
		/// </summary>
		private EntitlementRequest inputData = new EntitlementRequest();
        public int AppId
        {
            get { return this.inputData.AppId; }
            set { this.inputData.AppId = value; }
        }

        public int GalsatoId
        {
            get { return this.inputData.GalsatoId; }
            set { this.inputData.GalsatoId = value; }
        }

		protected override string FunctionName
		{
			get
			{
				return "/GALSATO_USERSTAMM_BY_GALSATO_ID";
			}
		}

		public override string Address
        {
            get
            {
                return this.BaseUrl + this.FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
            }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    this.inputData.Header = this.CreateHeader();

                    this.inputData.Culture = "";

                    return this.Serialize(this.inputData);
                }
                catch (Exception ex)
                {
                    this.ErrorCode = 99;
                    this.ErrorMessage = ex.Message;
                    return null;
                }
            }
        }

		public override byte[] Response
		{
			get
			{
				return this.response;
			}
			set
			{
				try
				{
					// The raw bytes are stored before parsing, so Response returns them even when
					// deserialization fails and ErrorCode becomes 99.
					this.response = value;

					this.responseData = this.Deserialize<EntitlementResponse>(value);

					if (this.HasError(this.responseData.Error))
					{
						this.ErrorCode = (int)responseData.Error.ErrorCode;
						this.ErrorMessage = responseData.Error.ErrorMessage;
					}
				}
				catch (Exception ex)
				{
					this.ErrorCode = 99;
					this.ErrorMessage = ex.Message;
				}
            }
        }

        public EntitlementResponse ResponseData
        {
            get
            {
                return this.responseData;
            }
            // Setting ResponseData replaces the parsed reply without touching Response or
            // ErrorCode.
            set
            {
                this.responseData = value;
            }
        }
    }
}
