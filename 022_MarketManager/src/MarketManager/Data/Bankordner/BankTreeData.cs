using System;
using System.Data;
using Galsato.Middleware.Common.DataModel.Navigator;
using MarketManager.Data.MasterDataUser;
using MarketManager.Data.Web;
using MarketManager.Data.Web.Middleware.Bankordner;

namespace MarketManager.Data.Bankordner
{
    /// <summary>
    /// The bank folder (Bankordner) of a bank and its user: the entries of the BANKORDNER_GLOBAL
    /// table as the middleware's bank-folder service keeps them (GET_STRUCTURE, GET_DATA_BY_NODE,
    /// CREATE_USERNODE, UPDATE through the web request server). An entry (ID, PARENT_ID, NAME,
    /// TYPE, MMF_TYPE, CLASS_NAME, DATA, USER_ID) is a folder, a window bookmark ("0001") or a
    /// worksheet or workspace bookmark ("0002"); an entry without a user is the bank's (global)
    /// one, which only the admin mode may change.
    /// </summary>
    public partial class BankTreeData
    {
        public const string TableName = "BANKORDNER_GLOBAL";
        public const string FolderType = "0000";

        private static readonly string[] Columns = { "ID", "PARENT_ID", "NAME", "TYPE", "MMF_TYPE", "CLASS_NAME", "DATA", "USER_ID" };

        private readonly WebRequestServer web;
        private readonly string bankId;
        private readonly string userId;
        private readonly GalsatoMasterData masterData;
        private BANKORDNER_GLOBAL dataSet = new BANKORDNER_GLOBAL();

        public BankTreeData(WebRequestServer web, string bankId, string userId, GalsatoMasterData masterData)
        {
            this.web = web;
            this.bankId = bankId;
            this.userId = userId;
            this.masterData = masterData;
        }

        /// <summary>
        /// The admin mode edits the bank's own (global) entries too; off unless it is set.
        /// </summary>
        public bool IsAdminMode { get; set; }

        /// <summary>
        /// The entries held, in the order the service gave them.
        /// </summary>
        public DataTable Entries
        {
            get
            {
                DataTable table = this.dataSet.Tables[TableName];
                if (table == null)
                {
                    table = this.dataSet.Tables.Add(TableName);
                }
                foreach (string column in Columns)
                {
                    if (!table.Columns.Contains(column))
                    {
                        table.Columns.Add(column, typeof(string));
                    }
                }
                return table;
            }
        }

        /// <summary>
        /// The user's own folder under the bank's tree, made by the service when it is not there.
        /// </summary>
        public void CreateUserNodeIfNotExists(string userId, string userDescription)
        {
            CreateUserNodeIfNotExistsFunction function = new CreateUserNodeIfNotExistsFunction();
            function.CallingBank = this.bankId;
            function.CallingUser = this.userId;
            function.UserId = userId;
            function.UserName1 = userDescription;
            Request(function);
        }

        /// <summary>
        /// Reads the tree of the bank and user anew.
        /// </summary>
        public void Load()
        {
            GetStructureFunction function = new GetStructureFunction();
            function.CallingBank = this.bankId;
            function.CallingUser = this.userId;
            function.BankId = this.bankId;
            function.UserId = this.userId;
            if (Request(function) && function.DataSet != null)
            {
                this.dataSet = function.DataSet;
            }
        }

        public DataRow GetEntry(string id)
        {
            return Find(Entries, id);
        }

        private static DataRow Find(DataTable table, string id)
        {
            if (table != null && table.Columns.Contains("ID"))
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && id == row["ID"] as string)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The stored window or worksheet of an entry, read from the service; empty when the entry
        /// holds none.
        /// </summary>
        public string GetControlData(string id)
        {
            GetDataByNodeFunction function = new GetDataByNodeFunction();
            function.CallingBank = this.bankId;
            function.CallingUser = this.userId;
            function.BankId = this.bankId;
            function.UserId = this.userId;
            function.NodeId = id;
            DataRow row = Request(function) && function.DataSet != null ? Find(function.DataSet.Tables[TableName], id) : null;
            return row == null ? string.Empty : row["DATA"] as string ?? string.Empty;
        }

        public bool IsGlobalEntry(string id)
        {
            DataRow row = GetEntry(id);
            return row != null && string.IsNullOrEmpty(row["USER_ID"] as string);
        }

        public bool IsWritePermissioned(string id)
        {
            DataRow row = GetEntry(id);
            return row != null && (this.IsAdminMode || this.userId == row["USER_ID"] as string);
        }

        /// <summary>
        /// A new entry under the parent, in the parent's owner's part of the tree; returns its id.
        /// </summary>
        public string AddEntry(string parentId, string type, string className, string mmfType, string name, string data)
        {
            DataRow parent = GetEntry(parentId);
            DataRow row = Entries.NewRow();
            row["ID"] = Guid.NewGuid().ToString("N");
            row["PARENT_ID"] = parentId;
            row["TYPE"] = type;
            row["CLASS_NAME"] = className;
            row["MMF_TYPE"] = mmfType;
            row["NAME"] = name;
            row["DATA"] = data;
            row["USER_ID"] = parent == null ? this.userId : parent["USER_ID"];
            Entries.Rows.Add(row);
            return (string)row["ID"];
        }

        /// <summary>
        /// Sends the changed entries to the service (UPDATE) and takes them as saved.
        /// </summary>
        public bool Save(out Exception exception)
        {
            exception = null;
            UpdateFunction function = new UpdateFunction();
            function.CallingBank = this.bankId;
            function.CallingUser = this.userId;
            function.BankId = this.bankId;
            function.UserId = this.userId;
            function.DataSet = this.dataSet;
            if (!Request(function))
            {
                exception = new InvalidOperationException(function.ErrorMessage);
                return false;
            }
            this.dataSet.AcceptChanges();
            return true;
        }

        private bool Request(BankordnerFunctionBase function)
        {
            return this.web.Request(function) && function.ErrorCode == 0;
        }
    }
}
