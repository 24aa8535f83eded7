// Stand-in for Infragistics.Win.UltraWinStatusBar: UltraStatusBar with its panels, shown as a
// WinForms StatusStrip (text panels as labels, progress panels as progress bars, control panels
// hosting their control).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    // ProgressBar is the name the browser's status bar (021) gives the progress style that the themes (018) read as Progress.
    public enum PanelStyle { Text, Progress, ProgressBar = Progress, ControlContainer }

    public enum PanelSizingMode { Fixed, Automatic, Spring }

    public class UltraStatusBar : UltraControlBase
    {
        private readonly StatusStrip strip = new StatusStrip();
        private readonly StatusPanelsCollection panels;

        public UltraStatusBar()
        {
            panels = new StatusPanelsCollection(this);
            strip.SizingGrip = false;
            HostInner(strip);
            Dock = DockStyle.Bottom;
            Height = strip.PreferredSize.Height;
        }

        public Appearance Appearance { get; set; } = new Appearance();

        /// <summary>
        /// PanelAppearance, BorderStyle, BorderStylePanel and InterPanelSpacing are only stored
        /// here and the StatusStrip keeps its own drawing, whereas Infragistics draws panels,
        /// borders and gaps from these settings.
        /// </summary>
        public Appearance PanelAppearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public UIElementBorderStyle BorderStylePanel { get; set; }

        public int InterPanelSpacing { get; set; }

        public DefaultableBoolean SizeGripVisible
        {
            get { return strip.SizingGrip ? DefaultableBoolean.True : DefaultableBoolean.False; }
            set { strip.SizingGrip = value == DefaultableBoolean.True; }
        }

        /// <summary>The space around the panels.</summary>
        public new UIElementMargins Padding { get; set; }

        public StatusPanelsCollection Panels
        {
            get { return panels; }
        }

        /// <summary>A bar without panels shows its own text, in its appearance's colours.</summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (panels.Count == 0)
                {
                    strip.Items.Clear();
                    strip.Items.Add(new ToolStripStatusLabel(value));
                    AppearanceApplier.Apply(strip, Appearance);
                }
            }
        }

        /// <summary>Shows the panels again.</summary>
        internal void RefreshPanels()
        {
            strip.Items.Clear();
            foreach (UltraStatusPanel panel in panels)
            {
                panel.UltraStatusBar = this;
                strip.Items.Add(panel.CreateItem());
            }
        }
    }

    public class UltraStatusPanel
    {
        private string text;

        public UltraStatusPanel()
        {
        }

        public string Key { get; set; }

        /// <summary>The status bar showing this panel.</summary>
        public UltraStatusBar UltraStatusBar { get; internal set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (Item != null && !(Item is ToolStripProgressBar) && !(Item is ToolStripControlHost))
                {
                    Item.Text = value;
                }
            }
        }

        public PanelStyle Style { get; set; }

        public PanelSizingMode SizingMode { get; set; }

        public int Width { get; set; }

        public Control Control { get; set; }

        /// <summary>
        /// In this stub a panel's Appearance is never applied to its item, and a progress panel
        /// copies only Maximum and Value from ProgressBarInfo when the panels are rebuilt, so
        /// setting ProgressBarInfo.Value later leaves the shown bar unchanged, unlike Infragistics,
        /// where the panel follows its ProgressBarInfo.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public ProgressBarInfo ProgressBarInfo { get; set; } = new ProgressBarInfo();

        internal ToolStripItem Item { get; private set; }

        internal ToolStripItem CreateItem()
        {
            if (Style == PanelStyle.Progress || Style == PanelStyle.ProgressBar)
            {
                ToolStripProgressBar bar = new ToolStripProgressBar();
                bar.Maximum = ProgressBarInfo.Maximum;
                bar.Value = System.Math.Min(ProgressBarInfo.Value, bar.Maximum);
                Item = bar;
            }
            else if (Style == PanelStyle.ControlContainer && Control != null)
            {
                Item = new ToolStripControlHost(Control);
            }
            else
            {
                ToolStripStatusLabel label = new ToolStripStatusLabel(text);
                label.Spring = SizingMode == PanelSizingMode.Spring;
                label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                Item = label;
            }
            if (Width > 0 && SizingMode != PanelSizingMode.Spring)
            {
                Item.AutoSize = SizingMode == PanelSizingMode.Automatic;
                Item.Width = Width;
            }
            return Item;
        }
    }

    public struct UIElementMargins
    {
        public UIElementMargins(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }
    }

    public class ProgressBarInfo
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance FillAppearance { get; set; } = new Appearance();

        public int Maximum { get; set; } = 100;

        public int Value { get; set; }
    }

    public class StatusPanelsCollection : IEnumerable
    {
        private readonly UltraStatusBar owner;
        private readonly List<UltraStatusPanel> list = new List<UltraStatusPanel>();

        internal StatusPanelsCollection(UltraStatusBar owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public UltraStatusPanel this[int index]
        {
            get { return list[index]; }
        }

        public UltraStatusPanel this[string key]
        {
            get { return list.Find(p => p.Key == key); }
        }

        public UltraStatusPanel Add(string key)
        {
            UltraStatusPanel panel = new UltraStatusPanel();
            panel.Key = key;
            list.Add(panel);
            owner.RefreshPanels();
            return panel;
        }

        public void AddRange(UltraStatusPanel[] panels)
        {
            list.AddRange(panels);
            owner.RefreshPanels();
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }
}
