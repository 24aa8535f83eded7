/*
 * Holds WebProxies.xml as two tables joined by a nested relation. Each WebProxy row carries an
 * auto-numbered hidden key, and each UrlId row stores that key in its own hidden WebProxy_Id
 * column. Because the relation is nested and both key columns are hidden, the key never appears in
 * the file: on write each UrlId element goes inside its WebProxy element, and on read the nesting
 * supplies the parent key. Callers reach a proxy's urls through GetUrlIdRows and test optional
 * attributes with the Is...Null methods before reading them.
 */
using System;
using System.Data;

namespace MarketManager.Core.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of WebProxies.xml: WebProxy elements (Id, ProxyType, Url, Port, BypassLocal,
    /// AuthenticationType, User, Pass, PassEncrypted, Domain as attributes), each holding the UrlId
    /// elements of the urls that use it.
    /// </summary>
    public class WebProxies : DataSet
    {
        private WebProxyDataTable tableWebProxy = new WebProxyDataTable();
        private UrlIdDataTable tableUrlId = new UrlIdDataTable();

        public WebProxies()
        {
            DataSetName = "WebProxies";
            Tables.Add(tableWebProxy);
            Tables.Add(tableUrlId);
            // Relations.Add with two columns also creates a unique constraint on the parent key
            // and a foreign key on the child. While constraints are enforced, a UrlId row whose
            // non-null WebProxy_Id matches no WebProxy row is therefore rejected.
            Relations.Add("WebProxy_UrlId", tableWebProxy.Columns["WebProxy_Id"], tableUrlId.Columns["WebProxy_Id"]).Nested = true;
        }

        public WebProxyDataTable WebProxy { get { return tableWebProxy; } }

        public UrlIdDataTable UrlId { get { return tableUrlId; } }

        public class WebProxyDataTable : DataTable
        {
            internal WebProxyDataTable() : base("WebProxy")
            {
                foreach (string name in new string[] { "Id", "ProxyType", "Url", "Port", "BypassLocal", "AuthenticationType", "User", "Pass", "PassEncrypted", "Domain" })
                {
                    // Port becomes int and BypassLocal and PassEncrypted become bool, so ReadXml
                    // converts those attribute texts; every other attribute stays a string.
                    Type type = name == "Port" ? typeof(int) : name == "BypassLocal" || name == "PassEncrypted" ? typeof(bool) : typeof(string);
                    Columns.Add(name, type).ColumnMapping = MappingType.Attribute;
                }

                DataColumn key = Columns.Add("WebProxy_Id", typeof(int));
                key.ColumnMapping = MappingType.Hidden;
                // AutoIncrement starts at 0 and steps by 1 by default, so the first proxy gets key
                // 0 and the next gets 1. The values exist only in memory, because the column is
                // hidden.
                key.AutoIncrement = true;
                PrimaryKey = new DataColumn[] { key };
            }

            /// <summary>
            /// The cast holds because NewRow goes through NewRowFromBuilder, which builds a
            /// WebProxyRow.
            /// </summary>
            public WebProxyRow NewWebProxyRow() { return (WebProxyRow)NewRow(); }
            protected override Type GetRowType() { return typeof(WebProxyRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new WebProxyRow(builder); }
        }

        public class WebProxyRow : DataRow
        {
            internal WebProxyRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// These getters cast the raw cell, so reading an absent attribute throws
            /// InvalidCastException; check the matching Is...Null method first. Only Url, Port,
            /// User, Pass and Domain can be set back to null.
            /// </summary>
            public string Id { get { return (string)this["Id"]; } set { this["Id"] = value; } }
            public string ProxyType { get { return (string)this["ProxyType"]; } set { this["ProxyType"] = value; } }
            public string Url { get { return (string)this["Url"]; } set { this["Url"] = value; } }
            public int Port { get { return (int)this["Port"]; } set { this["Port"] = value; } }
            public bool BypassLocal { get { return (bool)this["BypassLocal"]; } set { this["BypassLocal"] = value; } }
            public string AuthenticationType { get { return (string)this["AuthenticationType"]; } set { this["AuthenticationType"] = value; } }
            public string User { get { return (string)this["User"]; } set { this["User"] = value; } }
            public string Pass { get { return (string)this["Pass"]; } set { this["Pass"] = value; } }
            public bool PassEncrypted { get { return (bool)this["PassEncrypted"]; } set { this["PassEncrypted"] = value; } }
            public string Domain { get { return (string)this["Domain"]; } set { this["Domain"] = value; } }

            public bool IsIdNull() { return IsNull("Id"); }
            public bool IsProxyTypeNull() { return IsNull("ProxyType"); }
            public bool IsUrlNull() { return IsNull("Url"); }
            public bool IsPortNull() { return IsNull("Port"); }
            public bool IsBypassLocalNull() { return IsNull("BypassLocal"); }
            public bool IsAuthenticationTypeNull() { return IsNull("AuthenticationType"); }
            public bool IsUserNull() { return IsNull("User"); }
            public bool IsPassNull() { return IsNull("Pass"); }
            public bool IsPassEncryptedNull() { return IsNull("PassEncrypted"); }
            public bool IsDomainNull() { return IsNull("Domain"); }

            public void SetUrlNull() { this["Url"] = DBNull.Value; }
            public void SetPortNull() { this["Port"] = DBNull.Value; }
            public void SetUserNull() { this["User"] = DBNull.Value; }
            public void SetPassNull() { this["Pass"] = DBNull.Value; }
            public void SetDomainNull() { this["Domain"] = DBNull.Value; }

            /// <summary>
            /// Returns the UrlId rows whose hidden WebProxy_Id equals this row's key, following the
            /// relation made in the WebProxies constructor; the cast relies on UrlIdDataTable's
            /// GetRowType.
            /// </summary>
            public UrlIdRow[] GetUrlIdRows() { return (UrlIdRow[])GetChildRows("WebProxy_UrlId"); }
        }

        public class UrlIdDataTable : DataTable
        {
            internal UrlIdDataTable() : base("UrlId")
            {
                Columns.Add("Id", typeof(string)).ColumnMapping = MappingType.Attribute;
                // Has no AutoIncrement and no property of its own; when the file is read, its
                // value is taken from the enclosing WebProxy element through the nested relation.
                Columns.Add("WebProxy_Id", typeof(int)).ColumnMapping = MappingType.Hidden;
            }

            protected override Type GetRowType() { return typeof(UrlIdRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UrlIdRow(builder); }
        }

        public class UrlIdRow : DataRow
        {
            internal UrlIdRow(DataRowBuilder builder) : base(builder) { }

            public string Id { get { return (string)this["Id"]; } }
            public bool IsIdNull() { return IsNull("Id"); }
        }
    }
}
