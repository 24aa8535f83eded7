// Stand-in for Infragistics.Win.UIElement and its drawing hooks: the element tree that the
// library's controls draw themselves with, and that creation and draw filters look at. The
// stand-in's controls are WinForms controls that draw themselves, so an element tree is only
// built where the project's code builds one; the protected virtual members are those the
// project's classes override.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public abstract class UIElement
    {
        private readonly UIElementsCollection childElements = new UIElementsCollection();
        private Rectangle rect;

        protected UIElement(UIElement parent)
        {
            Parent = parent;
        }

        public UIElement Parent { get; private set; }

        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }

        public virtual Rectangle RectInsideBorders
        {
            get { return rect; }
        }

        public UIElementsCollection ChildElements
        {
            get { return childElements; }
        }

        public virtual Control Control
        {
            get { return Parent != null ? Parent.Control : null; }
        }

        public virtual object Tag { get; set; }

        public IToolTipItem ToolTipItem { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public bool IsFullyVisible
        {
            get
            {
                Control control = Control;
                return control == null || control.ClientRectangle.Contains(rect);
            }
        }

        public void Invalidate(bool invalidateChildren)
        {
            Invalidate();
        }

        public virtual void Invalidate()
        {
            Control control = Control;
            if (control != null)
            {
                control.Invalidate(rect);
            }
        }

        public UIElement GetAncestor(Type type)
        {
            for (UIElement element = Parent; element != null; element = element.Parent)
            {
                if (type.IsInstanceOfType(element))
                {
                    return element;
                }
            }
            return null;
        }

        public UIElement GetDescendant(Type type)
        {
            foreach (UIElement child in childElements)
            {
                if (type.IsInstanceOfType(child))
                {
                    return child;
                }
                UIElement found = child.GetDescendant(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public object GetContext(Type type)
        {
            for (UIElement element = this; element != null; element = element.Parent)
            {
                if (element.Tag != null && (type == null || type.IsInstanceOfType(element.Tag)))
                {
                    return element.Tag;
                }
            }
            return null;
        }

        public object GetContext()
        {
            return GetContext(null);
        }

        /// <summary>As GetContext(type); the stand-in's elements always look up their ancestors.</summary>
        public object GetContext(Type type, bool checkParentElementContexts)
        {
            return GetContext(type);
        }

        public UIElement ElementFromPoint(Point point)
        {
            if (!rect.Contains(point))
            {
                return null;
            }
            UIElement built = HitTest(point);
            if (built != null)
            {
                return built;
            }
            foreach (UIElement child in childElements)
            {
                UIElement hit = child.ElementFromPoint(point);
                if (hit != null)
                {
                    return hit;
                }
            }
            return this;
        }

        /// <summary>An element of a control that builds its elements on demand; null to search the children.</summary>
        internal virtual UIElement HitTest(Point point)
        {
            return null;
        }

        protected virtual bool DrawTheme(ref UIElementDrawParams drawParams)
        {
            return false;
        }

        protected virtual void DrawBackColor(ref UIElementDrawParams drawParams)
        {
            drawParams.DrawBackColor();
        }

        protected virtual void DrawBorders(ref UIElementDrawParams drawParams)
        {
        }

        protected virtual void OnMouseEnterElement(UIElementEventArgs e)
        {
        }

        protected virtual void OnMouseLeaveElement(UIElementEventArgs e)
        {
        }

        protected virtual bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
        {
            return false;
        }

        protected virtual bool OnMouseUp(MouseEventArgs e)
        {
            return false;
        }

        protected virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        /// <summary>A press on the element, as the control that hosts it passes it on.</summary>
        internal bool RaiseMouseDown(MouseEventArgs e)
        {
            UIElement capture = null;
            return OnMouseDown(e, false, ref capture);
        }

        internal bool RaiseMouseUp(MouseEventArgs e)
        {
            return OnMouseUp(e);
        }

        /// <summary>Draws this element and its children onto the given graphics.</summary>
        public void Draw(Graphics graphics)
        {
            UIElementDrawParams drawParams = new UIElementDrawParams(this, graphics);
            if (!DrawTheme(ref drawParams))
            {
                DrawBackColor(ref drawParams);
                DrawBorders(ref drawParams);
            }
            foreach (UIElement child in childElements)
            {
                child.Draw(graphics);
            }
        }
    }

    public class UIElementsCollection : System.Collections.Generic.List<UIElement>
    {
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element)
        {
            Element = element;
        }

        public UIElement Element { get; private set; }
    }

    /// <summary>How a check box or option button glyph is drawn.</summary>
    public class GlyphInfo
    {
    }

    /// <summary>The state of one draw of an element: graphics, bounds and appearance.</summary>
    public struct UIElementDrawParams
    {
        public static readonly GlyphInfo Office2007CheckBoxGlyphInfo = new GlyphInfo();

        public static readonly GlyphInfo Office2007RadioButtonGlyphInfo = new GlyphInfo();

        private readonly UIElement element;
        private readonly Graphics graphics;

        /// <summary>The resolved appearance the element is drawn with; filters change it in place.</summary>
        public AppearanceData AppearanceData;

        public UIElementDrawParams(UIElement element, Graphics graphics)
        {
            this.element = element;
            this.graphics = graphics;
            AppearanceData = new AppearanceData();
        }

        public UIElement Element
        {
            get { return element; }
        }

        public Graphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>The element of the control being drawn (the root of the element tree).</summary>
        public UIElement ControlElement
        {
            get
            {
                UIElement root = element;
                while (root != null && root.Parent != null)
                {
                    root = root.Parent;
                }
                return root;
            }
        }

        /// <summary>Fills rect with the back colour of the given appearance data.</summary>
        public void DrawBackColor(ref AppearanceData appearance, Rectangle rect, Rectangle invalidRect, bool noGradient)
        {
            DrawUtility.DrawBackColor(null, graphics, ref appearance, rect, invalidRect, noGradient);
        }

        public void DrawBackColor()
        {
            if (graphics != null && element != null && !AppearanceData.BackColor.IsEmpty)
            {
                using (Brush brush = new SolidBrush(AppearanceData.BackColor))
                {
                    graphics.FillRectangle(brush, element.Rect);
                }
            }
        }
    }

    /// <summary>Resolved colours and alignment of an element while it is drawn.</summary>
    public struct AppearanceData
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor3DBase { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color BackColorDisabled2 { get; set; }
        public Color ForeColorDisabled { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public object Image { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public FontData FontData { get; set; }

        /// <summary>Which values are set (not left to their defaults).</summary>
        public AppearancePropFlags NonDefaultSettings
        {
            get
            {
                AppearancePropFlags flags = 0;
                if (!BackColor.IsEmpty)
                {
                    flags |= AppearancePropFlags.BackColor;
                }
                if (!ForeColor.IsEmpty)
                {
                    flags |= AppearancePropFlags.ForeColor;
                }
                if (FontData != null)
                {
                    flags |= AppearancePropFlags.FontData;
                }
                return flags;
            }
        }

        /// <summary>Takes the set values of an appearance that are not set here yet.</summary>
        internal void MergeFrom(AppearanceBase appearance)
        {
            if (appearance == null)
            {
                return;
            }
            if (BackColor.IsEmpty)
            {
                BackColor = appearance.BackColor;
            }
            if (ForeColor.IsEmpty)
            {
                ForeColor = appearance.ForeColor;
            }
            if (BorderColor.IsEmpty)
            {
                BorderColor = appearance.BorderColor;
            }
            if (TextHAlign == HAlign.Default)
            {
                TextHAlign = appearance.TextHAlign;
            }
            if (TextVAlign == VAlign.Default)
            {
                TextVAlign = appearance.TextVAlign;
            }
            if (FontData == null && appearance.FontData.HasValues)
            {
                FontData = appearance.FontData;
            }
        }
    }

    [Flags]
    public enum AppearancePropFlags : long
    {
        BackColor = 1,
        ForeColor = 2,
        FontData = 4
    }

    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);

        bool BeforeCreateChildElements(UIElement parent);
    }

    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);

        /// <summary>Called in each phase that GetPhasesToFilter asked for; true when the filter drew it itself.</summary>
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }
}
