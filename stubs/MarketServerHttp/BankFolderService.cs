// Part of the HTTP stand-in (see HttpServer): the middleware's bank-folder (Bankordner) functions.
using System.Data;
using System.Linq;
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketServer.Http
{
    /// <summary>
    /// The bank folder of a bank: the rows of its BANKORDNER_GLOBAL table, kept in
    /// users/BANK/bankordner.xml. A row belongs to the user named in USER_ID, a row without one
    /// to the bank. GET_STRUCTURE gives the bank's rows and the user's, GET_DATA_BY_NODE one row,
    /// CREATE_USERNODE adds the user's folder (ID and USER_ID the user, TYPE "0000") when it is
    /// not there, UPDATE takes the rows sent: changed and added ones are written, deleted ones
    /// removed.
    /// </summary>
    public class BankFolderService
    {
        private const string File = "bankordner.xml";
        private const string Table = "BANKORDNER_GLOBAL";
        private readonly DataFolder data;

        public BankFolderService(DataFolder data)
        {
            this.data = data;
        }

        public GetStructureResponse GetStructure(GetStructureRequest request)
        {
            BANKORDNER_GLOBAL rows = Select(request.BankId, r => string.IsNullOrEmpty(r["USER_ID"] as string) || (string)r["USER_ID"] == request.UserId);
            return new GetStructureResponse { Error = Ok(), Result = rows };
        }

        public GetDataByNodeResponse GetDataByNode(GetDataByNodeRequest request)
        {
            return new GetDataByNodeResponse { Error = Ok(), Result = Select(request.BankId, r => (string)r["ID"] == request.NodeId) };
        }

        public CreateUserNodeIfNotExistsResponse CreateUserNode(CreateUserNodeIfNodeExistsRequest request)
        {
            data.Change<BANKORDNER_GLOBAL, bool>(request.CallingBank, File, set =>
            {
                DataTable table = TableOf(set);
                if (table.Rows.Cast<DataRow>().Any(r => (string)r["ID"] == request.UserId))
                {
                    return false;
                }
                foreach (string column in new[] { "NAME", "TYPE", "USER_ID" })
                {
                    if (!table.Columns.Contains(column))
                    {
                        table.Columns.Add(column, typeof(string));
                    }
                }
                DataRow row = table.NewRow();
                row["ID"] = request.UserId;
                row["NAME"] = request.UserName;
                row["TYPE"] = "0000";
                row["USER_ID"] = request.UserId;
                table.Rows.Add(row);
                set.AcceptChanges();
                return true;
            });
            return new CreateUserNodeIfNotExistsResponse { Error = Ok(), Result = new MetaData() };
        }

        public UpdateResponse Update(UpdateRequest request)
        {
            DataTable sent = request.DataSet == null ? null : request.DataSet.Tables[Table];
            data.Change<BANKORDNER_GLOBAL, bool>(request.BankId, File, set =>
            {
                DataTable table = TableOf(set);
                foreach (DataColumn column in sent == null ? new DataColumn[0] : sent.Columns.Cast<DataColumn>())
                {
                    if (!table.Columns.Contains(column.ColumnName))
                    {
                        table.Columns.Add(column.ColumnName, column.DataType);
                    }
                }
                foreach (DataRow row in sent == null ? new DataRow[0] : sent.Rows.Cast<DataRow>())
                {
                    bool deleted = row.RowState == DataRowState.Deleted;
                    string id = (string)(deleted ? row["ID", DataRowVersion.Original] : row["ID"]);
                    DataRow stored = table.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["ID"] == id);
                    if (deleted)
                    {
                        stored?.Delete();
                        continue;
                    }
                    if (stored == null)
                    {
                        stored = table.NewRow();
                        table.Rows.Add(stored);
                    }
                    foreach (DataColumn column in sent.Columns)
                    {
                        stored[column.ColumnName] = row[column];
                    }
                }
                set.AcceptChanges();
                return true;
            });
            return new UpdateResponse { Error = Ok(), Result = new MetaData() };
        }

        private BANKORDNER_GLOBAL Select(string bank, System.Func<DataRow, bool> which)
        {
            BANKORDNER_GLOBAL stored = data.Read<BANKORDNER_GLOBAL>(data.UserFile(bank, File));
            DataTable table = TableOf(stored);
            BANKORDNER_GLOBAL result = new BANKORDNER_GLOBAL();
            DataTable rows = TableOf(result);
            foreach (DataRow row in table.Rows.Cast<DataRow>().Where(which))
            {
                rows.ImportRow(row);
            }
            result.AcceptChanges();
            return result;
        }

        private static DataTable TableOf(DataSet set)
        {
            DataTable table = set.Tables[Table] ?? set.Tables.Add(Table);
            if (!table.Columns.Contains("ID"))
            {
                table.Columns.Add("ID", typeof(string));
            }
            if (!table.Columns.Contains("USER_ID"))
            {
                table.Columns.Add("USER_ID", typeof(string));
            }
            return table;
        }

        private static Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses.MarketServerRRError Ok()
        {
            return new Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses.MarketServerRRError { ErrorCode = 0 };
        }
    }
}
