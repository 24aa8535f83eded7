// Stand-in for DevExpress XtraReports' XRControl: a report element with a place and size in
// hundredths of an inch, a look that it takes from its parent unless set, child controls and data
// bindings. Written from the members the project's reporting code (027) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum VerticalAnchorStyles { None }

    /// <summary>Which of a control's own style values win over its parent's.</summary>
    public class StyleUsing
    {
        /// <summary>
        /// The three flags start true but are only stored: none of the look getters reads them, so
        /// a control's own value always wins once set. In DevExpress, a false flag makes the
        /// control take its parent's or style's value instead.
        /// </summary>
        public StyleUsing()
        {
            UseFont = true;
            UseTextAlignment = true;
            UsePadding = true;
        }

        public bool UseFont { get; set; }
        public bool UseTextAlignment { get; set; }
        public bool UsePadding { get; set; }
    }

    /// <summary>Binds a property of a control to a member of a data source.</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember)
            : this(propertyName, dataSource, dataMember, null)
        {
        }

        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            PropertyName = propertyName;
            DataSource = dataSource;
            DataMember = dataMember;
            FormatString = formatString;
        }

        internal string PropertyName { get; private set; }
        internal object DataSource { get; private set; }
        public string DataMember { get; private set; }
        internal string FormatString { get; private set; }

        /// <summary>The bound value, from the binding's own source or else from the current data row.</summary>
        internal object GetValue(object currentRow)
        {
            object source = DataSource ?? currentRow;
            if (source == null) return null;
            object value = source;
            if (!string.IsNullOrEmpty(DataMember))
            {
                // Only one property name is looked up, ignoring case. A dotted member, such as a
                // table and column pair, finds nothing and gives null, while DevExpress follows
                // such a path through related members.
                var property = TypeDescriptor.GetProperties(source).Find(DataMember, true);
                value = property == null ? null : property.GetValue(source);
            }
            if (value != null && !string.IsNullOrEmpty(FormatString))
            {
                return string.Format(FormatString, value);
            }
            return value;
        }
    }

    public class XRBindingCollection : IEnumerable
    {
        private readonly List<XRBinding> bindings = new List<XRBinding>();

        public int Count
        {
            get { return bindings.Count; }
        }

        public XRBinding this[int index]
        {
            get { return bindings[index]; }
        }

        public void Add(XRBinding binding)
        {
            bindings.Add(binding);
        }

        public void Add(string propertyName, object dataSource, string dataMember)
        {
            Add(new XRBinding(propertyName, dataSource, dataMember));
        }

        public IEnumerator GetEnumerator()
        {
            return bindings.GetEnumerator();
        }
    }

    /// <summary>The child controls of a control.</summary>
    public class XRControlCollection : IEnumerable
    {
        private readonly List<XRControl> controls = new List<XRControl>();
        private readonly XRControl owner;

        internal XRControlCollection(XRControl owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return controls.Count; }
        }

        public XRControl this[int index]
        {
            get { return controls[index]; }
        }

        public XRControl this[string name]
        {
            get { return controls.Find(c => c.Name == name); }
        }

        public int Add(XRControl control)
        {
            if (control.Parent != null && control.Parent != owner) control.Parent.Controls.Remove(control);
            if (!controls.Contains(control)) controls.Add(control);
            control.Parent = owner;
            owner.OnControlsChanged();
            return controls.IndexOf(control);
        }

        public void AddRange(XRControl[] newControls)
        {
            foreach (var control in newControls) Add(control);
        }

        public void Remove(XRControl control)
        {
            if (controls.Remove(control))
            {
                control.Parent = null;
                owner.OnControlsChanged();
            }
        }

        public void Clear()
        {
            foreach (var control in controls) control.Parent = null;
            controls.Clear();
            owner.OnControlsChanged();
        }

        internal List<XRControl> Items
        {
            get { return controls; }
        }

        public IEnumerator GetEnumerator()
        {
            return controls.GetEnumerator();
        }
    }

    public class XRControl : Component
    {
        private readonly XRControlCollection controls;
        private readonly XRBindingCollection dataBindings = new XRBindingCollection();
        private readonly StyleUsing stylePriority = new StyleUsing();
        private RectangleF bounds;
        private Font font;
        private Color? foreColor;
        private Color? backColor;
        private Color? borderColor;
        private float? borderWidth;
        private BorderSide? borders;
        private PaddingInfo padding;
        private TextAlignment? textAlignment;
        private string text = "";

        public XRControl()
        {
            controls = new XRControlCollection(this);
            Visible = true;
            CanGrow = true;
            WordWrap = true;
            KeepTogether = false;
            Dpi = 100f;
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; }
        public bool CanGrow { get; set; }
        public bool CanShrink { get; set; }
        public bool KeepTogether { get; set; }
        public bool WordWrap { get; set; }
        public bool Multiline { get; set; }
        public float Dpi { get; set; }
        public VerticalAnchorStyles AnchorVertical { get; set; }

        public XRControl Parent { get; internal set; }

        public XRControlCollection Controls
        {
            get { return controls; }
        }

        public XRBindingCollection DataBindings
        {
            get { return dataBindings; }
        }

        public StyleUsing StylePriority
        {
            get { return stylePriority; }
        }

        /// <summary>The nearest report or detail report band this control belongs to.</summary>
        public XtraReportBase Report
        {
            get
            {
                for (var c = Parent; c != null; c = c.Parent)
                {
                    var report = c as XtraReportBase;
                    if (report != null) return report;
                }
                return this as XtraReportBase;
            }
        }

        internal virtual void OnControlsChanged()
        {
        }

        #region Place and size (hundredths of an inch)

        public event ChangeEventHandler SizeChanged;

        public RectangleF BoundsF
        {
            get { return bounds; }
            set
            {
                var oldSize = bounds.Size;
                bounds = value;
                if (oldSize != value.Size)
                {
                    OnSizeChanged(oldSize, value.Size);
                }
            }
        }

        protected virtual void OnSizeChanged(SizeF oldSize, SizeF newSize)
        {
            if (SizeChanged != null) SizeChanged(this, new ChangeEventArgs(newSize));
        }

        public PointF LocationF
        {
            get { return bounds.Location; }
            set { BoundsF = new RectangleF(value, bounds.Size); }
        }

        public PointFloat LocationFloat
        {
            get { return new PointFloat(bounds.X, bounds.Y); }
            set { LocationF = new PointF(value.X, value.Y); }
        }

        public Point Location
        {
            get { return Point.Round(bounds.Location); }
            set { LocationF = value; }
        }

        public SizeF SizeF
        {
            get { return bounds.Size; }
            set { BoundsF = new RectangleF(bounds.Location, value); }
        }

        public Size Size
        {
            get { return Size.Round(bounds.Size); }
            set { SizeF = value; }
        }

        public virtual float WidthF
        {
            get { return bounds.Width; }
            set { SizeF = new SizeF(value, bounds.Height); }
        }

        public virtual float HeightF
        {
            get { return bounds.Height; }
            set { SizeF = new SizeF(bounds.Width, value); }
        }

        public int Width
        {
            get { return (int)Math.Round(WidthF); }
            set { WidthF = value; }
        }

        public int Height
        {
            get { return (int)Math.Round(HeightF); }
            set { HeightF = value; }
        }

        public int Left
        {
            get { return (int)Math.Round(bounds.X); }
            set { LocationF = new PointF(value, bounds.Y); }
        }

        public int Top
        {
            get { return (int)Math.Round(bounds.Y); }
            set { LocationF = new PointF(bounds.X, value); }
        }

        public int Right
        {
            get { return Left + Width; }
        }

        public int Bottom
        {
            get { return Top + Height; }
        }

        #endregion

        #region Look (own value, else the parent's)

        public virtual string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }

        public Font Font
        {
            get { return font ?? (Parent != null ? Parent.Font : DefaultFont); }
            set { font = value; }
        }

        internal static readonly Font DefaultFont = new Font("Times New Roman", 9.75f);

        public Color ForeColor
        {
            get { return foreColor ?? (Parent != null ? Parent.ForeColor : Color.Black); }
            set { foreColor = value; }
        }

        public Color BackColor
        {
            get { return backColor ?? (Parent != null && !(Parent is Band) ? Parent.BackColor : Color.Transparent); }
            set { backColor = value; }
        }

        public Color BorderColor
        {
            get { return borderColor ?? (Parent != null ? Parent.BorderColor : Color.Black); }
            set { borderColor = value; }
        }

        public float BorderWidth
        {
            get { return borderWidth ?? (Parent != null ? Parent.BorderWidth : 1f); }
            set { borderWidth = value; }
        }

        public BorderSide Borders
        {
            get { return borders ?? (Parent is XRTableRow || Parent is XRTable ? Parent.Borders : BorderSide.None); }
            set { borders = value; }
        }

        public PaddingInfo Padding
        {
            get { return padding ?? (Parent != null ? Parent.Padding : NoPadding); }
            set { padding = value; }
        }

        private static readonly PaddingInfo NoPadding = new PaddingInfo();

        public TextAlignment TextAlignment
        {
            get { return textAlignment ?? (Parent != null ? Parent.TextAlignment : TextAlignment.TopLeft); }
            set { textAlignment = value; }
        }

        #endregion

        #region Layout

        /// <summary>Sets the bound properties from the current data row.</summary>
        internal void ApplyBindings(object currentRow)
        {
            foreach (XRBinding binding in dataBindings)
            {
                var property = GetType().GetProperty(binding.PropertyName);
                if (property == null || !property.CanWrite) continue;
                object value = binding.GetValue(currentRow);
                if (property.PropertyType == typeof(string))
                {
                    value = value == null ? "" : Convert.ToString(value);
                }
                property.SetValue(this, value, null);
            }
            foreach (XRControl child in controls)
            {
                child.ApplyBindings(currentRow);
            }
        }

        /// <summary>The height the control needs in its width; only growing controls exceed their own.</summary>
        internal virtual float MeasureHeight(Graphics graphics)
        {
            return HeightF;
        }

        /// <summary>Adds what the control draws, placed at the rectangle on the page, then its children.</summary>
        internal virtual void Emit(Page page, RectangleF rect, Graphics graphics)
        {
            EmitChildren(page, rect, graphics);
        }

        internal void EmitChildren(Page page, RectangleF rect, Graphics graphics)
        {
            foreach (XRControl child in controls)
            {
                if (!child.Visible) continue;
                var childRect = new RectangleF(rect.X + child.bounds.X, rect.Y + child.bounds.Y, child.bounds.Width, child.bounds.Height);
                child.Emit(page, childRect, graphics);
            }
        }

        internal T Decorate<T>(T brick, RectangleF rect) where T : Brick
        {
            brick.Rect = rect;
            brick.BackColor = BackColor;
            brick.Borders = Borders;
            brick.BorderColor = BorderColor;
            brick.BorderWidth = BorderWidth;
            return brick;
        }

        #endregion
    }
}
