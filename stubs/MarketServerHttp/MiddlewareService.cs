// Part of the HTTP stand-in (see HttpServer): the middleware functions (alerts, bank folders and
// watchlists, permissions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Galsato.Middleware.Common.Auth;
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using Galsato.Middleware.DataModel.Alert;
using Galsato.Middleware.DataModel.Navigator;
using MarketManager.Data.Web.Middleware.GeneratedData;

namespace MarketServer.Http
{
    /// <summary>
    /// Answers POST /middleware/SERVICE/FUNCTION with the function's response document. A request
    /// whose header token is not the one AuthTokenGenerator makes for its user and path is refused
    /// with ErrorCode 401. Alerts are kept in users/USER/alerts.xml, watchlists in
    /// users/USER/watchlists.xml; GALSATO_USERSTAMM_BY_GALSATO_ID returns users/ID/permissions.xml; the bank-folder functions are BankFolderService's.
    /// Functions that keep no data answer with ErrorCode 0 and nothing else.
    /// </summary>
    public class MiddlewareService
    {
        public const long InvalidToken = 401;
        public const long NotFound = 404;
        private const string Alerts = "alerts.xml";
        private const string Watchlists = "watchlists.xml";
        private readonly DataFolder data;
        private readonly BankFolderService bankFolder;

        public MiddlewareService(DataFolder data)
        {
            this.data = data;
            this.bankFolder = new BankFolderService(data);
        }

        public Reply Answer(string path, byte[] body)
        {
            XElement root = XElement.Parse(Encoding.UTF8.GetString(body));
            string responseName = root.Name.LocalName.EndsWith("Request")
                ? root.Name.LocalName.Substring(0, root.Name.LocalName.Length - "Request".Length) + "Response"
                : root.Name.LocalName + "Response";
            XElement header = root.Element("Header");
            string token = header == null ? null : (string)header.Element("AuthToken");
            string user = header == null ? null : (string)header.Element("User");
            if (!AuthTokenGenerator.IsTokenValid(token, user, path))
            {
                return Xml(ErrorDocument(responseName, InvalidToken, "Invalid auth token for " + path + "."));
            }
            string function = path.Substring(path.LastIndexOf('/') + 1);
            object response = AnswerFunction(function, body);
            return response != null ? Xml(Serialize(response)) : Xml(ErrorDocument(responseName, 0, null));
        }

        private object AnswerFunction(string function, byte[] body)
        {
            switch (function)
            {
                case "INSERT_ALERT":
                    return InsertAlert(Read<InsertAlertRequest>(body).InsertAlertData);
                case "GET_ALERTS":
                    return GetAlerts(Read<GetAlertsRequest>(body).InputGetAlerts);
                case "INITIALIZE_USER":
                    return InitializeUser(Read<InitializeUserRequest>(body));
                case "DELETE_ALERT":
                    return DeleteAlert(Read<DeleteAlertRequest>(body).InputDeleteData);
                case "UPDATE_ALERT":
                    return UpdateAlert(Read<UpdateAlertRequest>(body).AlertUpdateData);
                case "REACTIVATE_ALERT":
                    return ReactivateAlert(Read<ReactivateAlertRequest>(body).InputReactivateData);
                case "GET_WATCHLISTS":
                    return WatchListsOf(Read<GetWatchListsOfUserRequest>(body).UserId);
                case "GET_WATCHLIST_DETAILS":
                    return ChangeWatchList(Read<GetWatchListDetailsRequest>(body).WatchListId, w => { });
                case "CREATE_WATCHLIST":
                    CreateWatchListRequest create = Read<CreateWatchListRequest>(body);
                    return CreateWatchList(create.GalsatoId, create.WatchListName, create.IsStandardWatchList, create.GalsatoCodeList, null);
                case "CREATE_WATCHLIST_WITH_POSITION":
                    CreateWatchListWithPositionRequest createAt = Read<CreateWatchListWithPositionRequest>(body);
                    return CreateWatchList(createAt.GalsatoId, createAt.WatchListName, createAt.IsStandardWatchList, createAt.GalsatoCodeList, createAt.WatchListPosition);
                case "UPDATE_WATCHLIST_ENTRIES":
                    UpdateWatchListEntriesRequest entries = Read<UpdateWatchListEntriesRequest>(body);
                    return ChangeWatchList(entries.WatchListId, w => w.GalsatoCodes = entries.NewGalsatoCodes);
                case "UPDATE_WATCHLIST_NAME":
                    UpdateWatchListNameRequest rename = Read<UpdateWatchListNameRequest>(body);
                    return ChangeWatchList(rename.WatchListId, w => w.Name = rename.NewWatchListName);
                case "UPDATE_WATCHLIST_POSITIONS":
                    UpdateWatchListPositionsRequest positions = Read<UpdateWatchListPositionsRequest>(body);
                    return data.Change<List<WatchList>, WatchListResponse>(positions.GalsatoId, Watchlists, lists =>
                    {
                        foreach (WatchList moved in positions.WatchListsWithModifiedOrder ?? new List<WatchList>())
                        {
                            lists.Where(w => w.Id == moved.Id).ToList().ForEach(w => w.Position = moved.Position);
                        }
                        return WatchListAnswer(lists.OrderBy(w => w.Position).ToList());
                    });
                case "DELETE_WATCHLIST":
                    return DeleteWatchList(Read<DeleteWatchListRequest>(body).WatchListId);
                case "GET_STRUCTURE":
                    return bankFolder.GetStructure(Read<GetStructureRequest>(body));
                case "GET_DATA_BY_NODE":
                    return bankFolder.GetDataByNode(Read<GetDataByNodeRequest>(body));
                case "CREATE_USERNODE":
                    return bankFolder.CreateUserNode(Read<CreateUserNodeIfNodeExistsRequest>(body));
                case "UPDATE":
                    return bankFolder.Update(Read<UpdateRequest>(body));
                case "GALSATO_USERSTAMM_BY_GALSATO_ID":
                    return Permissions(Read<EntitlementRequest>(body).GalsatoId);
                default:
                    return null;
            }
        }

        private static T Read<T>(byte[] body)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new MemoryStream(body));
        }

        private static byte[] Serialize(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new XmlSerializer(value.GetType()).Serialize(stream, value);
                return stream.ToArray();
            }
        }

        private static byte[] ErrorDocument(string responseName, long code, string message)
        {
            XElement error = new XElement("Error", new XElement("ErrorCode", code));
            if (message != null)
            {
                error.Add(new XElement("ErrorMessage", message));
            }
            return Encoding.UTF8.GetBytes(new XElement(responseName, error).ToString());
        }

        private static Reply Xml(byte[] body)
        {
            return new Reply(200, "application/xml; charset=utf-8", body);
        }

        private static MarketServerRRError Ok()
        {
            return new MarketServerRRError { ErrorCode = 0 };
        }

        private static MarketServerRRError Failed(long code, string message)
        {
            return new MarketServerRRError { ErrorCode = code, ErrorMessage = message };
        }

        private static ReturnMessage Message(string text)
        {
            return new ReturnMessage { ReturnCode = 0, ReturnText = text };
        }

        private InsertAlertResponse InsertAlert(AlertInsertData input)
        {
            string user = input.AlertDefinition.UserId;
            string id = data.Change<AlertReturnData, string>(user, Alerts, alerts =>
            {
                List<AlertReturnDataRow> rows = (alerts.DataRow ?? new AlertReturnDataRow[0]).ToList();
                int next = rows.Select(r => int.Parse(r.AlertID)).DefaultIfEmpty(0).Max() + 1;
                rows.Add(new AlertReturnDataRow
                {
                    AlertID = next.ToString(),
                    AlertStatus = AlertStatus.Active,
                    DateTimeInserted = DateTime.Now,
                    LastChangeDate = DateTime.Now,
                    AlertDefinition = input.AlertDefinition,
                    Item = input.Item
                });
                alerts.DataRow = rows.ToArray();
                return next.ToString();
            });
            return new InsertAlertResponse
            {
                Error = Ok(),
                ReturnMessage = new InsertAlertReturnMessage { AlertId = id, ReturnMessage = Message("Alert " + id + " inserted.") }
            };
        }

        private GetAlertsResponse GetAlerts(GetAlertsInput input)
        {
            AlertReturnData alerts = data.Read<AlertReturnData>(data.UserFile(input.UserId, Alerts));
            alerts.DataRow = (alerts.DataRow ?? new AlertReturnDataRow[0])
                .Where(r => string.IsNullOrEmpty(input.AlertID) || r.AlertID == input.AlertID).ToArray();
            // Code 100: no record found.
            alerts.ReturnMessage = alerts.DataRow.Length > 0 ? Message(alerts.DataRow.Length + " alerts.") : new ReturnMessage { ReturnCode = 100, ReturnText = "no alerts" };
            return new GetAlertsResponse { Error = Ok(), AlertData = alerts };
        }

        /// <summary>
        /// A user's start: the alert server's languages, text-field operators and values as the
        /// data folder's alerts/metadata.xml holds them (an InitializeUserResponse document), and
        /// the user's alerts. The stand-in keeps no user properties.
        /// </summary>
        private InitializeUserResponse InitializeUser(InitializeUserRequest input)
        {
            InitializeUserResponse response = data.Read<InitializeUserResponse>(Path.Combine(data.Folder, "alerts", "metadata.xml"));
            response.Error = Ok();
            response.AlertData = GetAlerts(new GetAlertsInput { UserId = input.UserId }).AlertData;
            response.UserInformation = new AlertUserInformation { UserId = input.UserId };
            response.UserData = new ReturnUserDataV2 { ReturnMessage = new ReturnMessage { ReturnCode = 100, ReturnText = "no user properties" } };
            return response;
        }

        /// <summary>
        /// Lets change alter the user's alert of that id; false when there is none.
        /// </summary>
        private bool ChangeAlert(string user, string alertId, Func<List<AlertReturnDataRow>, AlertReturnDataRow, bool> change)
        {
            return data.Change<AlertReturnData, bool>(user, Alerts, alerts =>
            {
                List<AlertReturnDataRow> rows = (alerts.DataRow ?? new AlertReturnDataRow[0]).ToList();
                AlertReturnDataRow row = rows.FirstOrDefault(r => r.AlertID == alertId);
                bool found = row != null && change(rows, row);
                alerts.DataRow = rows.ToArray();
                return found;
            });
        }

        private DeleteAlertResponse DeleteAlert(AlertUserInput input)
        {
            bool deleted = ChangeAlert(input.UserId, input.AlertID, (rows, row) => rows.Remove(row));
            return new DeleteAlertResponse
            {
                Error = deleted ? Ok() : Failed(NotFound, "No alert " + input.AlertID + "."),
                DeleteAlertResult = new AlertReturnMessage { AlertId = input.AlertID, ReturnMessage = Message(deleted ? "Alert " + input.AlertID + " deleted." : "") }
            };
        }

        private UpdateAlertResponse UpdateAlert(AlertUpdateData input)
        {
            bool updated = ChangeAlert(input.AlertDefinition.UserId, input.AlertID, (rows, row) =>
            {
                row.AlertDefinition = input.AlertDefinition;
                row.Item = input.Item;
                row.LastChangeDate = DateTime.Now;
                return true;
            });
            return new UpdateAlertResponse
            {
                Error = updated ? Ok() : Failed(NotFound, "No alert " + input.AlertID + "."),
                UpdateAlertResult = new AlertReturnMessage { AlertId = input.AlertID, ReturnMessage = Message(updated ? "Alert " + input.AlertID + " updated." : "") }
            };
        }

        private ReactivateAlertResponse ReactivateAlert(AlertUserInput input)
        {
            bool reactivated = ChangeAlert(input.UserId, input.AlertID, (rows, row) =>
            {
                row.AlertStatus = AlertStatus.Active;
                row.LastChangeDate = DateTime.Now;
                return true;
            });
            return new ReactivateAlertResponse
            {
                Error = reactivated ? Ok() : Failed(NotFound, "No alert " + input.AlertID + "."),
                ReactivateAlertResult = new InsertAlertReturnMessage { AlertId = input.AlertID, ReturnMessage = Message(reactivated ? "Alert " + input.AlertID + " reactivated." : "") }
            };
        }

        private static WatchListResponse WatchListAnswer(List<WatchList> watchLists)
        {
            return new WatchListResponse { Error = Ok(), CommandSucceeded = true, WatchLists = watchLists };
        }

        private WatchListResponse WatchListsOf(string user)
        {
            return WatchListAnswer(data.Read<List<WatchList>>(data.UserFile(user, Watchlists)).OrderBy(w => w.Position).ToList());
        }

        private WatchListResponse CreateWatchList(string user, string name, bool isStandard, List<string> codes, int? position)
        {
            int id = data.Users().SelectMany(u => data.Read<List<WatchList>>(data.UserFile(u, Watchlists))).Select(w => w.Id).DefaultIfEmpty(0).Max() + 1;
            return data.Change<List<WatchList>, WatchListResponse>(user, Watchlists, lists =>
            {
                WatchList watchList = new WatchList
                {
                    Id = id,
                    Name = name,
                    // The client sends its user name; a numeric one is the Galsato id.
                    GalsatoId = int.TryParse(user, out int galsatoId) ? galsatoId : 0,
                    IsStandardWatchList = isStandard,
                    Position = position ?? lists.Count,
                    GalsatoCodes = codes ?? new List<string>()
                };
                lists.Add(watchList);
                return WatchListAnswer(new List<WatchList> { watchList });
            });
        }

        private string OwnerOf(int watchListId)
        {
            return data.Users().FirstOrDefault(u => data.Read<List<WatchList>>(data.UserFile(u, Watchlists)).Any(w => w.Id == watchListId));
        }

        private WatchListResponse ChangeWatchList(int watchListId, Action<WatchList> change)
        {
            string owner = OwnerOf(watchListId);
            if (owner == null)
            {
                return new WatchListResponse { Error = Failed(NotFound, "No watchlist " + watchListId + "."), ErrorMessage = "No watchlist " + watchListId + "." };
            }
            return data.Change<List<WatchList>, WatchListResponse>(owner, Watchlists, lists =>
            {
                WatchList watchList = lists.First(w => w.Id == watchListId);
                change(watchList);
                return WatchListAnswer(new List<WatchList> { watchList });
            });
        }

        private WatchListResponse DeleteWatchList(int watchListId)
        {
            string owner = OwnerOf(watchListId);
            if (owner == null)
            {
                return new WatchListResponse { Error = Failed(NotFound, "No watchlist " + watchListId + "."), ErrorMessage = "No watchlist " + watchListId + "." };
            }
            return data.Change<List<WatchList>, WatchListResponse>(owner, Watchlists, lists =>
            {
                lists.RemoveAll(w => w.Id == watchListId);
                return WatchListAnswer(lists);
            });
        }

        private EntitlementResponse Permissions(int galsatoId)
        {
            string file = data.UserFile(galsatoId.ToString(), "permissions.xml");
            if (!File.Exists(file))
            {
                return new EntitlementResponse { Error = Failed(NotFound, "No permissions for " + galsatoId + ".") };
            }
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return new EntitlementResponse { Error = Ok(), Result = document.DocumentElement };
        }
    }
}
