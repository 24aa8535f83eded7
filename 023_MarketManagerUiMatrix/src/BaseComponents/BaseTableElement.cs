/*
 * Holds one table row or column: a size clamped between a minimum and maximum, absolute and
 * relative positions, a cell viewer and editor, an instrument name, visibility, a split gap and
 * optional string parameters. Changes that affect layout raise OnElementSizeChanged or
 * OnPropertyChanged. BaseTableElementCollection subscribes to these when the element is added, so
 * it can re-position the elements that follow. Hidden elements report a size of zero.
 */
using System;
using System.Collections.Generic;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class BaseTableElement : IDisposable
    {
        public event SizeChangedHandler OnElementSizeChanged;

        /// <summary>
        /// Empty means no id; the owning collection assigns and clears it through AddIdToElement
        /// and RemoveId so its lookup dictionary stays consistent.
        /// </summary>
        private string id = String.Empty;

        public string Id
        {
            get { return id; }
            internal set
            {
                id = value;
            }
        }

        /// <summary>
        /// absolute is the position from the collection's start; relative is absolute minus the
        /// collection's scroll offset. Both receive the size whenever SizeInPoints changes.
        /// </summary>
        Position absolute = new Position(0, 0), relative = new Position(0, 0);

        int index;

        int sizeInPoints = 0,
            minSizeInPoints = 0,
            maxSizeInPoints = 1000;

        /// <summary>
        /// Default defers to the collection-level modes in GetAutoSizeMode.
        /// </summary>
        AutoSizeMode autoSizeMode = AutoSizeMode.Default;

        /// <summary>
        /// Gap placed before the element while it is visible; the collection adds it to the
        /// previous element's end.
        /// </summary>
        private int split = 0;

        bool visibleProperty = true,
            canAutoSizeChange = true;

        CellViewer cellViewer;
        CellEditor cellEditor;

        string instrument = "";

        /// <summary>
        /// Set to 0 or 1 by CheckBorder from the border flags.
        /// </summary>
        internal int DifferenceCellBegin { get; set; }

        internal int DifferenceCellEnd { get; set; }

        internal Position Relative
        {
            get { return relative; }
            set { relative = value; }
        }

        internal Position Absolute
        {
            get { return absolute; }
            set { absolute = value; }
        }

        public AutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                if (autoSizeMode != value)
                {
                    autoSizeMode = value;
                    if (OnPropertyChanged != null)
                    {
                        OnPropertyChanged(this, ElementPropertyEvent.AutoSizeModeChanged);
                    }
                }
            }
        }

        public int Index
        {
            get { return index; }
            internal set { index = value; }
        }

        /// <summary>
        /// Base elements report no content size; derived types return the width their content needs
        /// for fitted and optimized sizing.
        /// </summary>
        internal virtual int GetFittedSize()
        {
            return 0;
        }

        /// <summary>
        /// Reads 0 while hidden. Writes are raised to the minimum, then capped at the maximum, or
        /// forced to 0 when hidden: with min 20 and max 1000, 5 becomes 20 and 2000 becomes 1000.
        /// The event fires only when the clamped value differs from both the stored size and the
        /// absolute position's size, and the collection re-lays the following elements on it.
        /// </summary>
        internal int SizeInPoints
        {
            get
            {
                return Visible ? sizeInPoints : 0;
            }
            set
            {
                int sizes = (Visible ? Math.Min(Math.Max(value, minSizeInPoints), maxSizeInPoints) : 0);
                if (sizeInPoints != sizes && absolute.SizeInPoints != sizes)
                {
                    sizeInPoints = sizes;
                    absolute.SizeInPoints = sizes;
                    relative.SizeInPoints = sizes;
                    if (OnElementSizeChanged != null)
                    {
                        OnElementSizeChanged(this, sizeInPoints);
                    }
                }
            }
        }

        /// <summary>
        /// Raising the minimum above the current size grows a visible element through the
        /// SizeInPoints setter, which raises the size event.
        /// </summary>
        internal int MinSizeInPoints
        {
            get { return minSizeInPoints; }
            set
            {
                minSizeInPoints = value;
                if (Visible && sizeInPoints < minSizeInPoints)
                {
                    SizeInPoints = minSizeInPoints;
                }
            }
        }

        /// <summary>
        /// Lowering the maximum below the stored size shrinks the element through the SizeInPoints
        /// setter, which stores 0 instead when the element is hidden.
        /// </summary>
        internal int MaxSizeInPoints
        {
            get { return maxSizeInPoints; }
            set
            {
                maxSizeInPoints = value;
                if (sizeInPoints > maxSizeInPoints)
                {
                    SizeInPoints = maxSizeInPoints;
                }
            }
        }

        /// <summary>
        /// The change event is raised on every assignment, even when the same viewer is set again.
        /// </summary>
        public CellViewer CellViewer
        {
            get { return cellViewer; }
            set
            {
                cellViewer = value;
                if (OnPropertyChanged != null)
                {
                    OnPropertyChanged(this, ElementPropertyEvent.CellViewerChanged);
                }
            }
        }

        public CellEditor CellEditor
        {
            get { return cellEditor; }
            set
            {
                cellEditor = value;
                if (OnPropertyChanged != null)
                {
                    OnPropertyChanged(this, ElementPropertyEvent.CellEditorChanged);
                }
            }
        }

        public bool CanAutoSizeChange
        {
            get { return canAutoSizeChange; }
            set { canAutoSizeChange = value; }
        }

        /// <summary>
        /// Only an actual change raises VisibleChanged, on which the collection re-lays from this
        /// element.
        /// </summary>
        public virtual bool Visible
        {
            get { return visibleProperty; }
            set
            {
                if (visibleProperty != value)
                {
                    visibleProperty = value;
                    if (OnPropertyChanged != null)
                    {
                        OnPropertyChanged(this, ElementPropertyEvent.VisibleChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Only an actual change raises SplitChanged, which makes the collection re-position this
        /// element and every later one.
        /// </summary>
        public int Split
        {
            get
            {
                return split;
            }
            set
            {
                if (split != value)
                {
                    split = value;
                    if (OnPropertyChanged != null)
                    {
                        OnPropertyChanged(this, ElementPropertyEvent.SplitChanged);
                    }
                }
            }
        }

        /// <summary>True for a row or column that the table made itself rather than the user.</summary>
        public bool IsElementAutoGenerated { get; set; }

        /// <summary>
        /// BeforeInstrumentChanging fires before any change, including a change to empty.
        /// InstrumentChanged fires afterwards only when the new value is non-empty, so clearing the
        /// instrument raises only the first event.
        /// </summary>
        public string Instrument
        {
            get { return instrument; }
            set
            {
                if (instrument != value)
                {
                    if (OnPropertyChanged != null)
                    {
                        OnPropertyChanged(this, ElementPropertyEvent.BeforeInstrumentChanging);
                    }
                    instrument = value;

                    if (OnPropertyChanged != null && !String.IsNullOrEmpty(instrument))
                    {
                        OnPropertyChanged(this, ElementPropertyEvent.InstrumentChanged);
                    }
                }
            }
        }

        private bool instrumentAvailable = true;

        public bool InstrumentAvailable
        {
            get { return instrumentAvailable; }
            set { instrumentAvailable = value; }
        }


        public event PropertyChangedHandler OnPropertyChanged;

        public BaseTableElement()
        {
        }

        /// <summary>
        /// Clearing Instrument first raises BeforeInstrumentChanging for any subscribers still
        /// attached. The viewer reference is only dropped, while the editor is disposed.
        /// </summary>
        public virtual void Dispose()
        {
            Instrument = String.Empty;
            if (cellViewer != null)
            {
                cellViewer = null;
            }
            if (cellEditor != null)
            {
                cellEditor.Dispose();
                cellEditor = null;
            }
            parentGrid = null;
        }
        protected ITableControl parentGrid;

        /// <summary>
        /// Created on the first AddParameter; until then the lookup methods behave as if it were
        /// empty.
        /// </summary>
        Dictionary<string, string> parameters;
        /// <summary>
        /// Adds the key, or overwrites the value it already has.
        /// </summary>
        public void AddParameter(string key, string value)
        {
            CheckParameters();
            if (parameters.ContainsKey(key))
            {
                parameters[key] = value;
            }
            else
            {
                parameters.Add(key, value);
            }
        }

        public void RemoveParameter(string key)
        {
            if (parameters != null && parameters.ContainsKey(key))
            {
                parameters.Remove(key);
            }
        }

        /// <summary>
        /// With no parameters at all, value is set to the empty string and false is returned.
        /// </summary>
        public bool TryGetParameterValue(string key, out string value)
        {
            if (parameters == null)
            {
                value = String.Empty;
                return false;
            }
            return parameters.TryGetValue(key, out value);
        }

        /// <summary>
        /// Returns the empty string for a missing key, so a missing key and an empty value look the
        /// same.
        /// </summary>
        public string GetParameterValue(string key)
        {
            if (parameters != null && parameters.ContainsKey(key))
            {
                return parameters[key];
            }
            else
                return "";
        }

        private void CheckParameters()
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }
        }

        public delegate void PropertyChangedHandler(BaseTableElement element, ElementPropertyEvent propertyEvent);

        public delegate void SizeChangedHandler(BaseTableElement element, int sizeInPoint);
    }
}
