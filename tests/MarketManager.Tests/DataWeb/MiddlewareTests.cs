/*
 * Exercises the alerts middleware through AsyncWebRequestServer against the StandIn HTTP server.
 * An alert is inserted, listed for its user, deleted, and then refused on a second delete. A
 * request whose auth token was altered is refused with 401.
 */
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Galsato.Middleware.DataModel.Alert;
using MarketManager.Data.Web;
using MarketManager.Data.Web.Middleware.Alerts;
using Xunit;

namespace MarketManager.Tests.DataWeb
{
    [Collection("AppUtils")]
    public class MiddlewareTests
    {
        /// <summary>
        /// Sends a list request for one user and asserts that the transport call succeeded; the
        /// caller reads ResponseData.
        /// </summary>
        private static GetAlertsFunction ListAlerts(AsyncWebRequestServer server, string user)
        {
            GetAlertsFunction list = new GetAlertsFunction();
            list.InputData.UserId = user;
            Assert.True(server.Request(list));
            return list;
        }

        [Fact]
        public void AnInsertedAlertIsListedUntilItIsDeleted()
        {
            using (new StandIn())
            {
                AsyncWebRequestServer server = new AsyncWebRequestServer();
                InsertAlertFunction insert = new InsertAlertFunction();
                insert.InputData.AlertDefinition = new AlertDefinition { UserId = "4711", AlertName = "Siemens over 200", ApplicationID = "6", AlertType = AlertType.numeric };
                insert.InputData.Item = new AlertNumericValues { galsatoSymbol = "723610.ETR", FieldId = "80", Currency = "EUR" };
                Assert.True(server.Request(insert));
                // The list and the delete below must both match the id that the service assigned
                // here.
                string id = insert.ResponseData.AlertId;

                AlertReturnDataRow row = ListAlerts(server, "4711").ResponseData.DataRow.Single();
                Assert.Equal(id, row.AlertID);
                Assert.Equal("Siemens over 200", row.AlertDefinition.AlertName);
                Assert.Equal("723610.ETR", ((AlertNumericValues)row.Item).galsatoSymbol);
                // No rows come as no DataRow elements at all.
                Assert.Null(ListAlerts(server, "0815").ResponseData.DataRow);

                DeleteAlertFunction delete = new DeleteAlertFunction();
                delete.InputData.AlertID = id;
                delete.InputData.UserId = "4711";
                Assert.True(server.Request(delete));
                Assert.Equal(id, delete.ResponseData.AlertId);
                Assert.Null(ListAlerts(server, "4711").ResponseData.DataRow);

                // A second delete of the same alert is an error of the service.
                Assert.False(server.Request(delete));
                Assert.Equal(404, delete.ErrorCode);
            }
        }

        [Fact]
        public void ARequestWithAWrongAuthTokenIsRefused()
        {
            using (new StandIn())
            {
                GetAlertsFunction list = new GetAlertsFunction();
                list.InputData.UserId = "4711";
                // The body is taken exactly as the request would be sent, and only the AuthToken
                // element's content is swapped for a different base64 value, so a refusal can only
                // come from the token.
                string body = Regex.Replace(Encoding.UTF8.GetString(list.RequestBlock), "<AuthToken>[^<]*</AuthToken>", "<AuthToken>bm90IHRoZSB0b2tlbg==</AuthToken>");
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/xml";
                    // WebClient.UploadData throws on an HTTP error status, so this assignment only
                    // runs when the refusal comes back in a successful response. Setting Response
                    // is what the asserts below rely on to fill ErrorCode, ErrorMessage and
                    // ResponseData.
                    list.Response = client.UploadData(list.Address, Encoding.UTF8.GetBytes(body));
                }
                Assert.Equal(401, list.ErrorCode);
                Assert.Contains("auth token", list.ErrorMessage);
                Assert.Null(list.ResponseData);
            }
        }
    }
}
