// Stand-in for the ribbon components of the Excel add-in framework (ObroVik.MSO.ADXRibbon*): a tab of
// groups of buttons, check boxes, galleries, labels and separators. They hold their state; ADXLoader.Click
// raises OnClick / OnAction as the ribbon does when the user clicks a control.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void ADXRibbonOnActionSelected_EventHandler(object sender, IRibbonControl control, string selectedId, int selectedIndex);

    public enum ADXRibbons
    {
        Excel = 1
    }

    public enum ADXRibbonXControlSize
    {
        Regular = 0,
        RibbonXControlSizeLarge = 1
    }

    /// <summary>The ribbon control that a click handler receives.</summary>
    public interface IRibbonControl
    {
    }

    public interface IADXRibbonComponent
    {
        bool Enabled { get; set; }
    }

    /// <summary>What every ribbon component holds.</summary>
    public class ADXRibbonComponent : Component, IADXRibbonComponent, IRibbonControl
    {
        public ADXRibbonComponent()
        {
            this.Enabled = true;
            this.Visible = true;
            this.ShowCaption = true;
        }

        public ADXRibbonComponent(IContainer container) : this()
        {
            container.Add(this);
        }

        public string Id { get; set; }

        public bool Enabled { get; set; }

        public bool Visible { get; set; }

        public string Caption { get; set; }

        public string SuperTip { get; set; }

        public bool ShowCaption { get; set; }

        public ADXRibbons Ribbons { get; set; }

        public ADXRibbonXControlSize Size { get; set; }

        public int Image { get; set; }

        public ImageList ImageList { get; set; }

        public Color ImageTransparentColor { get; set; }

        /// <summary>Asks the ribbon to read the control's state again; the stand-in reads it when asked.</summary>
        public void Invalidate()
        {
        }

        /// <summary>Raises the control's click event, as the ribbon does; false when it has none.</summary>
        internal virtual bool Click(string selectedId)
        {
            return false;
        }
    }

    /// <summary>A tab or group: holds the controls shown in it.</summary>
    public class ADXRibbonContainer : ADXRibbonComponent
    {
        private readonly List<ADXRibbonComponent> controls = new List<ADXRibbonComponent>();

        public ADXRibbonContainer(IContainer container) : base(container)
        {
        }

        public List<ADXRibbonComponent> Controls
        {
            get { return this.controls; }
        }
    }

    public class ADXRibbonTab : ADXRibbonContainer
    {
        public ADXRibbonTab(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonGroup : ADXRibbonContainer
    {
        public ADXRibbonGroup(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonButton : ADXRibbonComponent
    {
        public ADXRibbonButton(IContainer container) : base(container)
        {
        }

        public event ADXRibbonOnAction_EventHandler OnClick;

        internal override bool Click(string selectedId)
        {
            if (this.OnClick != null)
            {
                this.OnClick(this, this, false);
            }
            return true;
        }
    }

    public class ADXRibbonCheckBox : ADXRibbonComponent
    {
        public ADXRibbonCheckBox(IContainer container) : base(container)
        {
        }

        public bool Pressed { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;

        // A click toggles the check box, then tells the handler the new state.
        internal override bool Click(string selectedId)
        {
            this.Pressed = !this.Pressed;
            if (this.OnClick != null)
            {
                this.OnClick(this, this, this.Pressed);
            }
            return true;
        }
    }

    public class ADXRibbonItem : ADXRibbonComponent
    {
        public ADXRibbonItem(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonGallery : ADXRibbonComponent
    {
        private readonly List<ADXRibbonItem> items = new List<ADXRibbonItem>();

        public ADXRibbonGallery(IContainer container) : base(container)
        {
        }

        public List<ADXRibbonItem> Items
        {
            get { return this.items; }
        }

        public int Rows { get; set; }

        public event ADXRibbonOnActionSelected_EventHandler OnAction;

        // Selecting an item passes its Id and its position in Items.
        internal override bool Click(string selectedId)
        {
            int index = this.items.FindIndex(item => item.Id == selectedId);
            if (this.OnAction != null)
            {
                this.OnAction(this, this, selectedId, index);
            }
            return true;
        }
    }

    public class ADXRibbonLabel : ADXRibbonComponent
    {
        public ADXRibbonLabel(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonSeparator : ADXRibbonComponent
    {
        public ADXRibbonSeparator(IContainer container) : base(container)
        {
        }
    }
}
