/*
 * Keeps per-panel floating dock state for QuickAccessPanel instances and the identity of one
 * maximized dockable window. FloatingDockCollection holds one FloatingDockInformation per panel
 * when entries are added through its panel-based members, and its indexer creates entries on
 * demand. FloatingDockManager owns one such collection and derives screen and pane-element lists
 * from it. It also records the maximized window both as a live object and as a Guid. The live
 * references are marked XmlIgnore, so XML output carries the Guid and the entries' screen and
 * pane-element data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Infragistics.Win.UltraWinDock;
using MarketManager.Ui.Frame.Workspace;
using MarketManager.Core;
using System.Xml.Serialization;

namespace MarketManager.Ui.Frame
{
    public class FloatingDockCollection : List<FloatingDockInformation>
    {
        public FloatingDockCollection()
        { }

        public FloatingDockCollection(IEnumerable<FloatingDockInformation> collection)
            : base(collection)
        { }
        /// <summary>
        /// Get-or-create lookup: returns the entry for the panel, or adds a new one and returns it,
        /// so merely reading the indexer can grow the list. Single throws if two entries share the
        /// panel, which can only happen through the inherited Add. Any exception is logged and
        /// yields null.
        /// </summary>
        public FloatingDockInformation this[BRANODOR.Workspace.QuickAccessPanel quickAccessPanel]
        {
            get
            {
                try
                {
                    if (this.Contains(quickAccessPanel))
                    {
                        return this.Single(p => p.QuickAccessPanel == quickAccessPanel);
                    }
                    else
                    {
                        FloatingDockInformation floatingDockInformation = new FloatingDockInformation(quickAccessPanel);
                        base.Add(floatingDockInformation);
                        return floatingDockInformation;
                    }
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex.Message);
                    AppUtils.Logger.Info(ex.StackTrace);
                    return null;
                }
            }
        }

        public bool Contains(BRANODOR.Workspace.QuickAccessPanel quickAccessPanel)
        {
            return this.Any(p => p.QuickAccessPanel == quickAccessPanel);
        }

        /// <summary>
        /// Goes through the indexer, so for a panel that is not in the list an entry is first
        /// created and then removed again, leaving the list unchanged.
        /// </summary>
        public void Remove(BRANODOR.Workspace.QuickAccessPanel quickAccessPanel)
        {
            base.Remove(this[quickAccessPanel]);
        }

        /// <summary>
        /// Duplicates are refused and only logged, which keeps the indexer's Single lookup from
        /// ever seeing two matches for a panel.
        /// </summary>
        public void Add(BRANODOR.Workspace.QuickAccessPanel quickAccessPanel)
        {
            if (!this.Contains(quickAccessPanel))
            {
                base.Add(new FloatingDockInformation(quickAccessPanel));
            }
            else
            {
                AppUtils.Logger.Info("FloatingDockCollection: Es wurde versucht ein QuickAccessPanel einzufügen, das sich bereits in der Colletion befindet.");
            }
        }
    }

    [Serializable]
    public class FloatingDockInformation
    {
        /// <summary>
        /// The panel is not written to XML, so after deserialization this is null and panel-based
        /// lookups will not find the entry until it is set again.
        /// </summary>
        [XmlIgnore]
        public BRANODOR.Workspace.QuickAccessPanel QuickAccessPanel { get; set; }
        public FloatingPaneElement FloatingPaneElement { get; set; }
        public string OccupiedScreen { get; set; }

        public FloatingDockInformation(BRANODOR.Workspace.QuickAccessPanel quickAccessPanel)
            : this()
        {
            this.QuickAccessPanel = quickAccessPanel;
            this.FloatingPaneElement = new FloatingPaneElement(quickAccessPanel);
        }
        
        public FloatingDockInformation(Guid dockingControlId, UltraDockManager dockManager)
            : this()
        {
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// reading.
        /// </summary>
        public FloatingDockInformation()
        {
        }
    }

    [Serializable]
    public class FloatingDockManager
    {
        #region Fields

        private DockableWindow maximizedWindow;
        private Guid maximizedWindowId;
        private FloatingDockCollection list;

        #endregion

        #region c´tor

        public FloatingDockManager()
        {
            this.list = new FloatingDockCollection();
        }

        /// <summary>
        /// The copy gets its own list but shares the same FloatingDockInformation objects, so
        /// editing an entry affects both managers. The maximized window and its id are not copied.
        /// </summary>
        public FloatingDockManager(FloatingDockManager floatingDockManager)
        {
            this.list = new FloatingDockCollection(floatingDockManager.List);
        }
        #endregion

        #region Properties

        public FloatingDockCollection List
        {
            get
            {
                return list;
            }
            set
            {
                list = value;
            }
        }
        public Guid MaximizedWindowId
        {
            get
            {
                return maximizedWindowId;
            }
            set
            {
                maximizedWindowId = value;
            }
        }
        [XmlIgnore]
        public DockableWindow MaximizedWindow
        {
            get
            {
                return maximizedWindow;
            }
            set
            {
                this.maximizedWindow = value;
                if (this.maximizedWindow != null)
                {
                    // PaneId is read by reflection, including non-public members, and parsed as a
                    // Guid. This way the serialized MaximizedWindowId mirrors the window that is
                    // not serialized.
                    PropertyInfo propPaneId = typeof(DockableWindow).GetProperty("PaneId", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                    string paneId = propPaneId.GetValue(this.MaximizedWindow, null).ToString();
                    this.maximizedWindowId = new Guid(paneId);
                }
                else
                {
                    // A null window resets the id, so the id never outlives the window set through
                    // this property.
                    this.maximizedWindowId = Guid.Empty;
                }
            }
        }

        [XmlIgnore]
        public List<string> OccupiedScreens
        {
            get
            {
                return List.Select(p => p.OccupiedScreen).ToList();
            }
        }

        [XmlIgnore]
        public List<FloatingPaneElement> FloatingPaneElements
        {
            get
            {
                return List.Select(p => p.FloatingPaneElement).ToList();
            }
        }

        [XmlIgnore]
        public bool IsEmpty
        {
            get
            {
                // Looks only at the live window, not at MaximizedWindowId, so a manager restored
                // from XML with only an id and an empty list counts as empty.
                return this.list.Count == 0 && this.maximizedWindow == null;
            }
        }
        #endregion

        #region Methods

        public bool IsScreenOccupied(string screenName)
        {
            return this.List.Any(p => p.OccupiedScreen == screenName);
        }

        public void ReleaseScreen(string screenName)
        {
            try
            {
                // Single throws when no entry, or more than one entry, occupies the screen. The
                // exception is logged, and in either case no screen is released.
                this.List.Single(p => p.OccupiedScreen == screenName).OccupiedScreen = string.Empty;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex.Message);
                AppUtils.Logger.Info(ex.StackTrace);
            }
        }

        #endregion
    }
}
