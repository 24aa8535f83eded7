// Stand-in for the containers of Infragistics.Win.Misc: UltraPanel (a scrollable panel whose
// children sit in its ClientArea), UltraGroupBox, UltraExpandableGroupBox with its panel, and
// UltraSplitter.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.Misc
{
    public class UltraPanel : Panel, System.ComponentModel.ISupportInitialize
    {
        private readonly UltraPanelClientArea clientArea = new UltraPanelClientArea();
        private readonly Appearance appearance = new Appearance();

        public UltraPanel()
        {
            clientArea.Dock = DockStyle.Fill;
            Controls.Add(clientArea);
            appearance.Changed += delegate { AppearanceApplier.Apply(clientArea, appearance); };
            clientArea.MouseDown += delegate(object sender, MouseEventArgs e) { if (MouseDownClient != null) MouseDownClient(this, e); };
            clientArea.MouseMove += delegate(object sender, MouseEventArgs e) { if (MouseMoveClient != null) MouseMoveClient(this, e); };
            clientArea.MouseUp += delegate(object sender, MouseEventArgs e) { if (MouseUpClient != null) MouseUpClient(this, e); };
        }

        public event MouseEventHandler MouseDownClient;

        public event MouseEventHandler MouseMoveClient;

        public event MouseEventHandler MouseUpClient;

        public UltraPanelClientArea ClientArea
        {
            get { return clientArea; }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { UltraLabel.CopyAppearance(value, appearance); AppearanceApplier.Apply(clientArea, appearance); }
        }

        public new UIElementBorderStyle BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid; }
            set { base.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        /// <summary>Scrolling happens in the client area, which grows with its children.</summary>
        public override bool AutoScroll
        {
            get { return clientArea.AutoScroll; }
            set { clientArea.AutoScroll = value; }
        }

        public ScrollProperties HorizontalScrollProperties
        {
            get { return clientArea.HorizontalScroll; }
        }

        public ScrollProperties VerticalScrollProperties
        {
            get { return clientArea.VerticalScroll; }
        }

        public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class UltraPanelClientArea : Panel
    {
    }

    public class UltraGroupBox : GroupBox, System.ComponentModel.ISupportInitialize
    {
        private readonly Appearance appearance = new Appearance();

        public Appearance Appearance
        {
            get { return appearance; }
            set { UltraLabel.CopyAppearance(value, appearance); AppearanceApplier.Apply(this, appearance); }
        }

        public Appearance ContentAreaAppearance { get; set; } = new Appearance();

        public Appearance HeaderAppearance { get; set; } = new Appearance();

        public GroupBoxBorderStyle BorderStyle { get; set; }

        public GroupBoxViewStyle ViewStyle { get; set; }

        public bool UseMnemonic { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class UltraExpandableGroupBox : UltraGroupBox
    {
        public GroupBoxExpansionIndicator ExpansionIndicator { get; set; }

        public Image ExpansionIndicatorCollapsed { get; set; }

        public Image ExpansionIndicatorExpanded { get; set; }

        public bool ShowFocus { get; set; }
    }

    public class UltraExpandableGroupBoxPanel : Panel
    {
    }

    public class UltraSplitter : Splitter
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public UIElementButtonStyle ButtonStyle { get; set; }

        public CollapseUIType CollapseUIType { get; set; }

        public int RestoreExtent { get; set; }

        public bool UseAppStyling { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }
    }
}
