/*
 * Shows the entries of a BankTreeData as an UltraTree whose node keys are the entry IDs, and
 * writes changes back through the same data object. Every change, whether a new bookmark, an
 * update or a rename, edits the entry row and saves the data. It then rebuilds all nodes from the
 * rows through UpdateDataSet, which restores the active node by its key. Where a new bookmark goes
 * depends on the active node. A double click reads the active entry's TYPE to choose which of two
 * open requests to raise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using MarketManager.Data.Bankordner;
using MarketManager.Ui.Frame.Appearance;
using MarketManager.Ui.Serialization;

namespace MarketManager.Ui.Bankordner
{
    /// <summary>
    /// The navigator's bank folder (Bankordner): the entries of BankTreeData as a tree of folders
    /// and bookmarks. Windows and worksheets are filed under the active folder as bookmarks and
    /// updated in place; a double click on a bookmark asks the main window to open it.
    /// </summary>
    public class BankTree : UltraTree
    {
        public delegate void OpenControlRequestHandler(string bankordnerId);
        public delegate void OpenWorksheetRequestHandler(string bankordnerId);
        public delegate void BookmarkCreatedHandler(string bankordnerId, Control control);

        /// <summary>
        /// Values of an entry's TYPE column; the double-click handler compares against them to
        /// choose the event to raise.
        /// </summary>
        public const string ControlBookmarkType = "0001";
        public const string WorksheetBookmarkType = "0002";

        /// <summary>
        /// Outcomes of an update: NotFound when no entry has the ID, NotWritePermitted when the
        /// data refuses writes for it, and Failed when saving returns false.
        /// </summary>
        public enum UpdateBookMarkResultEnum
        {
            Updated,
            NotFound,
            NotWritePermitted,
            Failed
        }

        /// <summary>
        /// Pairs the outcome with an entry name: the stored name, or the title that was passed in
        /// when the entry was not found.
        /// </summary>
        public class UpdateBookMarkResult
        {
            public UpdateBookMarkResult(UpdateBookMarkResultEnum state, string entryName)
            {
                this.State = state;
                this.EntryName = entryName;
            }

            public UpdateBookMarkResultEnum State { get; private set; }

            public string EntryName { get; private set; }
        }

        public event OpenControlRequestHandler OpenControlRequest;
        public event OpenWorksheetRequestHandler OpenWorksheetRequest;
        public event BookmarkCreatedHandler BookmarkCreated;

        /// <summary>
        /// Holds the entry rows, the permissions, loading and saving; the tree only mirrors it.
        /// </summary>
        private readonly BankTreeData data;

        public BankTree(BankTreeData data)
        {
            this.data = data;
            this.DoubleClick += new EventHandler(BankTree_DoubleClick);
        }

        public NavigationBarContentAppearance ContentAppearance { get; set; }

        public Image ControlImage { get; set; }

        public Image WorksheetImage { get; set; }

        public Image FolderOpenImage { get; set; }

        public Image FolderClosedImage { get; set; }

        /// <summary>
        /// Reads the entries anew from the service and shows them.
        /// </summary>
        public void LoadData(bool updatePermissions)
        {
            // Reloads the entries, then rebuilds every node from them.
            this.data.Load();
            Exception exception;
            UpdateDataSet(false, out exception);
        }

        /// <summary>
        /// Builds the nodes from the entries held; the active entry stays active.
        /// </summary>
        public void UpdateDataSet(bool keepExpanded, out Exception exception)
        {
            exception = null;
            // The active key is read before the nodes are cleared, because clearing leaves no
            // active node.
            string activeId = this.ActiveNode == null ? null : this.ActiveNode.Key;
            try
            {
                this.BeginUpdate();
                this.Nodes.Clear();
                Dictionary<string, UltraTreeNode> nodes = new Dictionary<string, UltraTreeNode>();
                List<DataRow> rows = new List<DataRow>();
                // The first pass creates one node per live row, keyed by ID, so the second pass
                // can attach a child whatever the order of the rows. Deleted rows are skipped
                // because their values can no longer be read.
                foreach (DataRow row in this.data.Entries.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        rows.Add(row);
                        nodes[(string)row["ID"]] = new UltraTreeNode((string)row["ID"], row["NAME"] as string);
                    }
                }
                foreach (DataRow row in rows)
                {
                    UltraTreeNode parent;
                    string parentId = row["PARENT_ID"] as string;
                    // A row with no PARENT_ID, or whose PARENT_ID names no live row, becomes a
                    // root node. For example, rows A (no parent), B (parent A) and C (parent X)
                    // give roots A and C, with B under A.
                    if (parentId != null && nodes.TryGetValue(parentId, out parent))
                    {
                        parent.Nodes.Add(nodes[(string)row["ID"]]);
                    }
                    else
                    {
                        this.Nodes.Add(nodes[(string)row["ID"]]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building is handed back through exception instead of being
                // thrown, and the nodes built so far remain.
                exception = ex;
            }
            finally
            {
                // EndUpdate sits in finally, so the tree always leaves update mode, even after a
                // failure.
                this.EndUpdate();
            }
            if (activeId != null)
            {
                // Reactivates the node with the old key. If that entry no longer exists, the call
                // returns false and changes nothing.
                TryActivateNode(GetNodeFromID(activeId));
            }
        }

        public UltraTreeNode GetNodeFromID(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return Find(this.Nodes, id);
        }

        private static UltraTreeNode Find(TreeNodesCollection nodes, string id)
        {
            foreach (UltraTreeNode node in nodes)
            {
                // The search is depth-first: a node is checked before its children, and the first
                // match is returned.
                UltraTreeNode found = node.Key == id ? node : Find(node.Nodes, id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public bool TryActivateNode(UltraTreeNode node)
        {
            if (node == null)
            {
                return false;
            }
            this.ActiveNode = node;
            return true;
        }

        public bool IsWritePermissionedForActiveNode()
        {
            return this.ActiveNode != null && IsWritePermissionedForSpecificNode(this.ActiveNode.Key);
        }

        public bool IsWritePermissionedForSpecificNode(string id)
        {
            return this.data.IsWritePermissioned(id);
        }

        /// <summary>
        /// The position of the active watch list among the watch lists of its folder; -1 when no
        /// watch list is active.
        /// </summary>
        public int GetSelectedWatchlistIndex()
        {
            // Only watch-list siblings placed before the active node are counted, while folders
            // and other bookmarks are skipped. For example, with siblings WatchList, Folder,
            // WatchList and the last one active, the result is 1.
            UltraTreeNode node = this.ActiveNode;
            // MMF_TYPE holds the ControlType name as text, so it is compared with the string form
            // of the enum value.
            if (node == null || GetMmfType(node.Key) != ControlType.WatchList.ToString())
            {
                return -1;
            }
            TreeNodesCollection siblings = node.Parent == null ? this.Nodes : node.Parent.Nodes;
            int index = 0;
            foreach (UltraTreeNode sibling in siblings)
            {
                if (sibling == node)
                {
                    return index;
                }
                if (GetMmfType(sibling.Key) == ControlType.WatchList.ToString())
                {
                    index++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Files the window as a new bookmark under the active folder and tells who listens.
        /// </summary>
        public string CreateBookMark(string type, string className, string controlType, string title, ISerializableControl control)
        {
            // The control is serialized with the theme manager's AppearanceManager, and the
            // resulting text becomes the new entry's content.
            string content = SerializationHelper.SerializeControl(MainUi.Instance.ThemeManager.AppearanceManager, control);
            string id = CreateWorksheetOrWorkspaceBookMark(type, className, controlType, title, content);
            // Raised only when an entry was created. It passes the control, or null when the
            // control is not a Control.
            if (id != null && BookmarkCreated != null)
            {
                BookmarkCreated(id, control as Control);
            }
            return id;
        }

        /// <summary>
        /// Files the stored worksheet or workspace as a new bookmark under the active folder;
        /// returns its id, null when the active folder may not be written.
        /// </summary>
        public string CreateWorksheetOrWorkspaceBookMark(string type, string className, string controlType, string title, string content)
        {
            // Requires an active node with write permission, which also guarantees ActiveNode is
            // non-null on the next line.
            if (!IsWritePermissionedForActiveNode())
            {
                return null;
            }
            string parentId = this.ActiveNode.Key;
            // When the active node is a bookmark rather than a folder, the new entry goes to that
            // bookmark's parent, so it lands beside it. A bookmark at root level is used as the
            // parent as it stands.
            if (GetString(parentId, "TYPE") != BankTreeData.FolderType && this.ActiveNode.Parent != null)
            {
                parentId = this.ActiveNode.Parent.Key;
            }
            string id = this.data.AddEntry(parentId, type, className, controlType, title, content);
            Exception exception;
            // Saves, then rebuilds the tree so the new entry shows up as a node.
            this.data.Save(out exception);
            UpdateDataSet(true, out exception);
            return id;
        }

        public UpdateBookMarkResult UpdateBookMark(string id, string className, string controlType, string title, ISerializableControl control,
            bool showMessageOnUpdateException, out Exception exception)
        {
            string content = SerializationHelper.SerializeControl(MainUi.Instance.ThemeManager.AppearanceManager, control);
            // Both overloads end in Update; this one also writes CLASS_NAME and MMF_TYPE, while
            // the other leaves them unchanged.
            return Update(id, className, controlType, title, content, out exception);
        }

        public UpdateBookMarkResult UpdateBookMark(string id, string title, string content, bool showMessageOnUpdateException, out Exception exception)
        {
            return Update(id, null, null, title, content, out exception);
        }

        /// <summary>
        /// Gives the entry a new name and saves it.
        /// </summary>
        public UpdateBookMarkResult RenameBookMark(string id, string name)
        {
            Exception exception;
            // Only the name is passed, so the entry's class, type and content stay as they are.
            return Update(id, null, null, name, null, out exception);
        }

        private UpdateBookMarkResult Update(string id, string className, string controlType, string title, string content, out Exception exception)
        {
            exception = null;
            DataRow row = this.data.GetEntry(id);
            // A missing entry or a missing permission returns before anything is written, so
            // nothing is saved in those cases.
            if (row == null)
            {
                return new UpdateBookMarkResult(UpdateBookMarkResultEnum.NotFound, title);
            }
            if (!IsWritePermissionedForSpecificNode(id))
            {
                return new UpdateBookMarkResult(UpdateBookMarkResultEnum.NotWritePermitted, row["NAME"] as string);
            }
            // A null argument leaves its column unchanged. className also decides whether MMF_TYPE
            // is written, taking its value from controlType.
            if (className != null)
            {
                row["CLASS_NAME"] = className;
                row["MMF_TYPE"] = controlType;
            }
            if (title != null)
            {
                row["NAME"] = title;
            }
            if (content != null)
            {
                row["DATA"] = content;
            }
            // The tree is rebuilt even when saving fails. The outcome follows the save's result,
            // and any rebuild error is kept in treeException rather than reported to the caller.
            bool saved = this.data.Save(out exception);
            Exception treeException;
            UpdateDataSet(true, out treeException);
            return new UpdateBookMarkResult(saved ? UpdateBookMarkResultEnum.Updated : UpdateBookMarkResultEnum.Failed, row["NAME"] as string);
        }

        private string GetString(string id, string column)
        {
            DataRow row = this.data.GetEntry(id);
            // Returns null when the entry is missing or the column does not hold a string, such as
            // DBNull.
            return row == null ? null : row[column] as string;
        }

        private string GetMmfType(string id)
        {
            return GetString(id, "MMF_TYPE");
        }

        private void BankTree_DoubleClick(object sender, EventArgs e)
        {
            UltraTreeNode node = this.ActiveNode;
            // Folders and entries of any other TYPE do nothing on double click, and neither does a
            // request that has no listener.
            string type = node == null ? null : GetString(node.Key, "TYPE");
            if (type == ControlBookmarkType && OpenControlRequest != null)
            {
                OpenControlRequest(node.Key);
            }
            else if (type == WorksheetBookmarkType && OpenWorksheetRequest != null)
            {
                OpenWorksheetRequest(node.Key);
            }
        }
    }
}
