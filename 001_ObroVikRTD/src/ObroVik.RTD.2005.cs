/*
 * Implements a designer-visible component for one real-time data topic, along with a static
 * registry of every topic instance not yet disposed. The topic is identified by 28 string slots.
 * Each constructor adds the instance to the shared Topics list and Dispose removes it. Three
 * internal methods drive the topic. DoConnect builds the concatenated Text from the slots and
 * raises Connect. DoRefreshData pulls a value through the RefreshData handler and records whether
 * it differs from the previous one. DoDisconnect clears the cached text and raises Disconnect.
 * CalculateParamCount counts the leading non-empty slots into ParamCount.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ObroVik.Projects.Common;

namespace ObroVik.RTD
{
    /// <summary>
    /// Holds process-wide state shared by all topics through static fields; the instance
    /// constructor does nothing.
    /// </summary>
    internal class ADXTopicCollection
    {
        /// <summary>
        /// Every ADXRTDTopic adds itself here in InitializeComponent and removes itself in Dispose.
        /// Neither ADXRTDTopic nor Component overrides Equals, so IndexOf matches by reference.
        /// </summary>
        public static readonly ArrayList Topics = new ArrayList();

        public static readonly SortedList TopicsID = new SortedList();

        public ADXTopicCollection()
        {
        }
    }

    /// <summary>
    /// A topic keeps its identifying strings in 28 fixed slots. The three events let user code
    /// supply values and react to connect and disconnect, while the fields below cache the last
    /// value and the joined string.
    /// </summary>
    [DesignTimeVisible(true)]
    [ToolboxItem(false)]
    [ADXToolBoxItem(typeof(ADXRTDTopic), new string[] { "RTDTopic.bmp", "RTDTopic-11.bmp" })]
    [Designer("ObroVik.Design.ADXRTDTopicDesigner, ObroVik.Design.2005")]
    [ComVisible(false)]
    public sealed class ADXRTDTopic : Component, ICloneable
    {
        // Guards Dispose so the teardown of slots, nested topics and the registry entry runs at
        // most once.
        private bool disposed;

        private Container components;

        // The container given to the first constructor, or null with the parameterless one; Clone
        // passes it on so a copy joins the same container.
        private IContainer container;

        // Holds exactly 28 entries after InitializeComponent, and every setter turns null into
        // empty, so slots read through this class are non-null strings until Dispose sets the list
        // to null.
        private EquatableList<string> strings;

        private bool useStoredValue;

        // Child topics that are disposed together with this one; callers fill it through
        // NestedTopics.
        private ArrayList nestedTopics;

        // Last value returned by the RefreshData handler, kept so the next DoRefreshData can
        // decide whether the value changed.
        private object oldValue;

        // Reset at the start of each DoRefreshData, so it only describes the most recent refresh
        // unless set through IsValueChanged.
        private bool valueChanged;

        private bool enabled = true;

        private string defaultValue = "";

        private bool checkOldValue;

        // Stays -1 until assigned through InternalTopicID; Clone copies it, so a clone carries the
        // same ID.
        private int topicID = -1;

        private string tag = "";

        // Number of leading non-empty slots, computed by CalculateParamCount or copied by Clone;
        // it is not updated when a slot changes.
        private int paramCount;

        // Cache of all slots joined together. An empty value means "not built yet", and the cache
        // is reset by DoConnect and DoDisconnect.
        private string fullString = string.Empty;

        // Its return value becomes the topic value in DoRefreshData; with no handler attached,
        // DoRefreshData returns the string "Unrecognized" instead.
        [Description("This event fires on refreshing data of the RTD topic.")]
        public event ADXRefreshData_EventHandler RefreshData;

        [Description("This event fires before the RTD topic is disconnected.")]
        public event EventHandler Disconnect;

        [Description("This event fires after the RTD topic is connected.")]
        public event EventHandler Connect;

        // The container must be non-null. The component is added to it before InitializeComponent
        // creates the slots and registers the topic in ADXTopicCollection.Topics.
        public ADXRTDTopic(IContainer container) : base()
        {
            container.Add(this);
            this.container = container;
            InitializeComponent();
        }

        // Leaves the container null, but the topic is still registered in the shared Topics list.
        public ADXRTDTopic() : base()
        {
            InitializeComponent();
        }

        // On the first disposing call, this unregisters the topic, disposes its nested topics
        // recursively and drops the slot list. Afterwards Strings, the indexer and the StringNN
        // accessors have no list to work on, so the topic must not be used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                this.disposed = true;
                // The topic is added once per construction, so removing one occurrence by index is
                // enough.
                int topicIndex = ADXTopicCollection.Topics.IndexOf(this);
                if (topicIndex >= 0)
                {
                    ADXTopicCollection.Topics.RemoveAt(topicIndex);
                }
                // Each child's own Dispose removes it from the shared list and disposes its
                // children in turn, so whole trees are torn down from the top.
                for (int i = 0; i < this.nestedTopics.Count; i++)
                {
                    ADXRTDTopic aDXRTDTopic = this.nestedTopics[i] as ADXRTDTopic;
                    aDXRTDTopic.Dispose();
                }
                this.nestedTopics.Clear();
                this.nestedTopics = null;
                this.strings.Clear();
                this.strings = null;
            }
            // Runs on every call, including repeated ones, leaving container removal and the
            // Disposed event to Component.
            base.Dispose(disposing);
        }

        // Creates a topic in the same container with the same settings, ID, event handlers and all
        // 28 slots. The previous value, change flag, nested topics and cached Text are not copied,
        // so the first refresh of a clone compares against null.
        public object Clone()
        {
            ADXRTDTopic aDXRTDTopic = new ADXRTDTopic(this.container);
            aDXRTDTopic.Tag = this.Tag;
            aDXRTDTopic.InternalTopicID = this.TopicID;
            aDXRTDTopic.Enabled = this.Enabled;
            aDXRTDTopic.UseStoredValue = this.UseStoredValue;
            aDXRTDTopic.DefaultValue = this.DefaultValue;
            // Delegates are immutable, so these assignments share the current handler lists; a
            // handler added later to either topic affects only that topic.
            aDXRTDTopic.RefreshData = this.RefreshData;
            aDXRTDTopic.Disconnect = this.Disconnect;
            aDXRTDTopic.Connect = this.Connect;
            aDXRTDTopic.CheckOldValue = this.CheckOldValue;
            aDXRTDTopic.ParamCount = this.paramCount;
            // Copies through the indexer, whose valid range 0..27 matches this loop; slots are
            // never null, so the values arrive unchanged.
            for (int i = 0; i < 28; i++)
            {
                aDXRTDTopic[i] = this[i];
            }
            return aDXRTDTopic;
        }

        // The setters assign slots by position and never add entries, so the list is pre-filled
        // with 28 empty strings here. This method also registers the topic in the shared list,
        // which Dispose undoes.
        private void InitializeComponent()
        {
            components = new Container();
            strings = new EquatableList<string>();
            for (int i = 0; i < 28; i++)
            {
                strings.Add(string.Empty);
            }
            nestedTopics = new ArrayList();
            ADXTopicCollection.Topics.Add(this);
        }

        [Browsable(true)]
        [Description("Enables or disables the RTD topic.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        [Browsable(true)]
        [Description("Specifies the default value of the RTD topic.")]
        [DefaultValue("")]
        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }

        [Browsable(true)]
        [Description("If false, the RTD topic returns the default value when Excel starts. If true, the RTD topic returns the last value shown in the previous session.")]
        [DefaultValue(false)]
        public bool UseStoredValue
        {
            get
            {
                return this.useStoredValue;
            }
            set
            {
                this.useStoredValue = value;
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Add-in Express uses this property to decide if the cell contents should be refreshed when the new topic value is equal to the currently displayed one.")]
        public bool CheckOldValue
        {
            get
            {
                return this.checkOldValue;
            }
            set
            {
                this.checkOldValue = value;
            }
        }

        // Read-only to outside code; internal callers and Clone set it through InternalTopicID.
        [Browsable(false)]
        public int TopicID
        {
            get
            {
                return this.topicID;
            }
        }

        internal IContainer ParentContainer
        {
            get
            {
                return this.container;
            }
        }

        // Not kept in step with the slots; call CalculateParamCount after changing them to refresh
        // it.
        internal int ParamCount
        {
            get
            {
                return this.paramCount;
            }
            set
            {
                this.paramCount = value;
            }
        }

        // Returns the live list, so writes through it skip the null-to-empty rule the setters
        // enforce.
        internal EquatableList<string> Strings
        {
            get
            {
                return this.strings;
            }
        }

        internal int InternalTopicID
        {
            set
            {
                this.topicID = value;
            }
        }

        // Null before the first DoRefreshData that has a handler, and afterwards whatever that
        // handler last returned, including null.
        internal object OldValue
        {
            get
            {
                return this.oldValue;
            }
        }

        [DefaultValue("Returns or sets a custom string value associated with the component.")]
        [Browsable(true)]
        public string Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }

        // Builds the joined string lazily and caches it in fullString, e.g. slots "A" and "B" with
        // the rest empty give "AB". Because empty also means "not built", a topic whose slots are
        // all empty repeats the loop on each read and returns empty. Once built, slot edits are
        // not reflected until DoConnect or DoDisconnect resets the cache.
        [Browsable(false)]
        public string Text
        {
            get
            {
                string result;
                if (this.fullString == string.Empty)
                {
                    for (int i = 0; i < this.strings.Count; i++)
                    {
                        this.fullString += this.strings[i];
                    }
                }
                result = this.fullString;
                return result;
            }
        }

        // Positional access to the 28 slots. An index outside 0..27 throws a plain Exception
        // naming the index; for example, 28 gives "List index out of bounds (28).".
        [Browsable(false)]
        public string this[int index]
        {
            get
            {
                if (index < 0 || index > 27)
                {
                    throw new Exception(string.Format("List index out of bounds ({0}).", index));
                }
                return this.strings[index];
            }
            set
            {
                if (index < 0 || index > 27)
                {
                    throw new Exception(string.Format("List index out of bounds ({0}).", index));
                }
                // Storing empty instead of null keeps Text, CalculateParamCount and the readers
                // free of null checks.
                if (null == value)
                {
                    this.strings[index] = string.Empty;
                    return;
                }
                this.strings[index] = value;
            }
        }

        // String01 through String28 map to slots 0 through 27 (StringNN is slot NN-1). They apply
        // the indexer's null-to-empty rule but need no range check, since each index is fixed.
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        public string String01
        {
            get
            {
                return this.strings[0];
            }
            set
            {
                if (value == null)
                {
                    this.strings[0] = string.Empty;
                    return;
                }
                this.strings[0] = value;
            }
        }

        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        public string String02
        {
            get
            {
                return this.strings[1];
            }
            set
            {
                if (value == null)
                {
                    this.strings[1] = string.Empty;
                    return;
                }
                this.strings[1] = value;
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        public string String03
        {
            get
            {
                return this.strings[2];
            }
            set
            {
                if (value == null)
                {
                    this.strings[2] = string.Empty;
                    return;
                }
                this.strings[2] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        [Browsable(true)]
        public string String04
        {
            get
            {
                return this.strings[3];
            }
            set
            {
                if (value == null)
                {
                    this.strings[3] = string.Empty;
                    return;
                }
                this.strings[3] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        [Browsable(true)]
        public string String05
        {
            get
            {
                return this.strings[4];
            }
            set
            {
                if (value == null)
                {
                    this.strings[4] = string.Empty;
                    return;
                }
                this.strings[4] = value;
            }
        }

        [DefaultValue("")]
        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        public string String06
        {
            get
            {
                return this.strings[5];
            }
            set
            {
                if (value == null)
                {
                    this.strings[5] = string.Empty;
                    return;
                }
                this.strings[5] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        [Browsable(true)]
        public string String07
        {
            get
            {
                return this.strings[6];
            }
            set
            {
                if (value == null)
                {
                    this.strings[6] = string.Empty;
                    return;
                }
                this.strings[6] = value;
            }
        }

        [DefaultValue("")]
        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        public string String08
        {
            get
            {
                return this.strings[7];
            }
            set
            {
                if (value == null)
                {
                    this.strings[7] = string.Empty;
                    return;
                }
                this.strings[7] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        [DefaultValue("")]
        public string String09
        {
            get
            {
                return this.strings[8];
            }
            set
            {
                if (value == null)
                {
                    this.strings[8] = string.Empty;
                    return;
                }
                this.strings[8] = value;
            }
        }

        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        public string String10
        {
            get
            {
                return this.strings[9];
            }
            set
            {
                if (value == null)
                {
                    this.strings[9] = string.Empty;
                    return;
                }
                this.strings[9] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        [DefaultValue("")]
        public string String11
        {
            get
            {
                return this.strings[10];
            }
            set
            {
                if (value == null)
                {
                    this.strings[10] = string.Empty;
                    return;
                }
                this.strings[10] = value;
            }
        }

        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        public string String12
        {
            get
            {
                return this.strings[11];
            }
            set
            {
                if (value == null)
                {
                    this.strings[11] = string.Empty;
                    return;
                }
                this.strings[11] = value;
            }
        }

        [DefaultValue("")]
        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        public string String13
        {
            get
            {
                return this.strings[12];
            }
            set
            {
                if (value == null)
                {
                    this.strings[12] = string.Empty;
                    return;
                }
                this.strings[12] = value;
            }
        }

        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        public string String14
        {
            get
            {
                return this.strings[13];
            }
            set
            {
                if (value == null)
                {
                    this.strings[13] = string.Empty;
                    return;
                }
                this.strings[13] = value;
            }
        }

        [DefaultValue("")]
        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        public string String15
        {
            get
            {
                return this.strings[14];
            }
            set
            {
                if (value == null)
                {
                    this.strings[14] = string.Empty;
                    return;
                }
                this.strings[14] = value;
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        public string String16
        {
            get
            {
                return this.strings[15];
            }
            set
            {
                if (value == null)
                {
                    this.strings[15] = string.Empty;
                    return;
                }
                this.strings[15] = value;
            }
        }

        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        public string String17
        {
            get
            {
                return this.strings[16];
            }
            set
            {
                if (value == null)
                {
                    this.strings[16] = string.Empty;
                    return;
                }
                this.strings[16] = value;
            }
        }

        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        public string String18
        {
            get
            {
                return this.strings[17];
            }
            set
            {
                if (value == null)
                {
                    this.strings[17] = string.Empty;
                    return;
                }
                this.strings[17] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        [Browsable(true)]
        public string String19
        {
            get
            {
                return this.strings[18];
            }
            set
            {
                if (value == null)
                {
                    this.strings[18] = string.Empty;
                    return;
                }
                this.strings[18] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        [DefaultValue("")]
        public string String20
        {
            get
            {
                return this.strings[19];
            }
            set
            {
                if (value == null)
                {
                    this.strings[19] = string.Empty;
                    return;
                }
                this.strings[19] = value;
            }
        }

        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        public string String21
        {
            get
            {
                return this.strings[20];
            }
            set
            {
                if (value == null)
                {
                    this.strings[20] = string.Empty;
                    return;
                }
                this.strings[20] = value;
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        public string String22
        {
            get
            {
                return this.strings[21];
            }
            set
            {
                if (value == null)
                {
                    this.strings[21] = string.Empty;
                    return;
                }
                this.strings[21] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        [Browsable(true)]
        public string String23
        {
            get
            {
                return this.strings[22];
            }
            set
            {
                if (value == null)
                {
                    this.strings[22] = string.Empty;
                    return;
                }
                this.strings[22] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        [DefaultValue("")]
        public string String24
        {
            get
            {
                return this.strings[23];
            }
            set
            {
                if (value == null)
                {
                    this.strings[23] = string.Empty;
                    return;
                }
                this.strings[23] = value;
            }
        }

        [DefaultValue("")]
        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        public string String25
        {
            get
            {
                return this.strings[24];
            }
            set
            {
                if (value == null)
                {
                    this.strings[24] = string.Empty;
                    return;
                }
                this.strings[24] = value;
            }
        }

        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        [Browsable(true)]
        public string String26
        {
            get
            {
                return this.strings[25];
            }
            set
            {
                if (value == null)
                {
                    this.strings[25] = string.Empty;
                    return;
                }
                this.strings[25] = value;
            }
        }

        [DefaultValue("")]
        [Description("Returns or sets the topic's string.")]
        [Browsable(true)]
        public string String27
        {
            get
            {
                return this.strings[26];
            }
            set
            {
                if (value == null)
                {
                    this.strings[26] = string.Empty;
                    return;
                }
                this.strings[26] = value;
            }
        }

        // Last slot, index 27, which is also the upper bound used by the indexer and
        // CalculateParamCount.
        [Browsable(true)]
        [Description("Returns or sets the topic's string.")]
        [DefaultValue("")]
        public string String28
        {
            get
            {
                return this.strings[27];
            }
            set
            {
                if (value == null)
                {
                    this.strings[27] = string.Empty;
                    return;
                }
                this.strings[27] = value;
            }
        }

        // Live list of child topics; anything added here is disposed when this topic is disposed.
        internal ArrayList NestedTopics
        {
            get
            {
                return this.nestedTopics;
            }
        }

        // Set by DoRefreshData after each comparison and writable directly, so callers can clear
        // or force the flag between refreshes.
        internal bool IsValueChanged
        {
            set
            {
                this.valueChanged = value;
            }
            get
            {
                return this.valueChanged;
            }
        }

        // Calls the RefreshData handler and compares the result with the previous one. The value
        // counts as changed if only one of the two is null, if their runtime types differ, or if
        // Equals returns false. For example, old 5 (int) and new 5.0 (double) differ by type, so
        // the value changed; old "x" and new "x" are equal, so it did not.
        internal object DoRefreshData()
        {
            // Cleared first so that a topic without a handler reports no change.
            this.valueChanged = false;
            object result;
            if (this.RefreshData != null)
            {
                // With several handlers attached, only the last handler's return value is used.
                object newValue = this.RefreshData(this);
                if (this.oldValue == null)
                {
                    if (newValue != null)
                    {
                        this.valueChanged = true;
                    }
                }
                else if (newValue == null)
                {
                    this.valueChanged = true;
                }
                else if (!newValue.GetType().Equals(this.oldValue.GetType()))
                {
                    this.valueChanged = true;
                }
                else if (!newValue.Equals(this.oldValue))
                {
                    this.valueChanged = true;
                }
                // Stored even when unchanged, so the next refresh compares against this result.
                this.oldValue = newValue;
                result = newValue;
            }
            else
            {
                // No handler: the previous value and the change flag stay as they were, and this
                // fixed string is returned.
                result = "Unrecognized";
            }
            return result;
        }

        // Clears the cached text before raising Disconnect, so the next Text read or DoConnect
        // rebuilds it from the current slots.
        internal void DoDisconnect()
        {
            this.fullString = string.Empty;
            if (this.Disconnect != null)
            {
                this.Disconnect(this, EventArgs.Empty);
            }
        }

        // Counts the leading run of non-empty slots and stops at the first empty one or after 28.
        // For example, slots "a","b","","d" give 2, because counting stops at index 2 and "d" is
        // never reached.
        internal void CalculateParamCount()
        {
            this.paramCount = 0;
            // The bound check runs first, so the indexer is never called with 28 when all slots
            // are filled.
            while (this.paramCount <= 27 && !string.IsNullOrEmpty(this[this.paramCount]))
            {
                this.paramCount++;
            }
        }

        // Rebuilds the joined string from all 28 slots before raising Connect, so Connect handlers
        // read the current Text rather than a stale cache.
        internal void DoConnect()
        {
            this.fullString = string.Empty;
            for (int i = 0; i < this.strings.Count; i++)
            {
                string text = this.strings[i];
                this.fullString += text;
            }
            if (this.Connect != null)
            {
                this.Connect(this, EventArgs.Empty);
            }
        }
    }
}
