// Stand-in for the event arguments and handlers of Infragistics.Win.UltraWinToolbars.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public delegate void ToolEventHandler(object sender, ToolEventArgs e);

    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);

    public delegate void ToolKeyEventHandler(object sender, ToolKeyEventArgs e);

    public delegate void ToolEditErrorEventHandler(object sender, ToolEditErrorEventArgs e);

    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; private set; }
    }

    /// <summary>An item of a list tool that was clicked (none in this stand-in's tools).</summary>
    public class ListToolItem
    {
    }

    public class ToolClickEventArgs : ToolEventArgs
    {
        public ToolClickEventArgs(ToolBase tool, ListToolItem listToolItem)
            : base(tool)
        {
            ListToolItem = listToolItem;
        }

        public ListToolItem ListToolItem { get; private set; }
    }

    public class ToolDropdownEventArgs : ToolEventArgs
    {
        public ToolDropdownEventArgs(ToolBase tool)
            : base(tool)
        {
        }
    }

    public class BeforeToolDropdownEventArgs : ToolDropdownEventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool, Control sourceControl)
            : base(tool)
        {
            SourceControl = sourceControl;
        }

        /// <summary>The control a context menu was opened for, else null.</summary>
        public Control SourceControl { get; private set; }

        public bool Cancel { get; set; }
    }

    public class ToolKeyEventArgs : ToolEventArgs
    {
        private readonly KeyEventArgs keyEventArgs;

        public ToolKeyEventArgs(ToolBase tool, KeyEventArgs keyEventArgs)
            : base(tool)
        {
            this.keyEventArgs = keyEventArgs;
        }

        public Keys KeyCode
        {
            get { return keyEventArgs.KeyCode; }
        }

        public Keys KeyData
        {
            get { return keyEventArgs.KeyData; }
        }

        public bool Handled
        {
            get { return keyEventArgs.Handled; }
            set { keyEventArgs.Handled = value; }
        }
    }

    public class BeforeToolExitEditModeEventArgs : ToolEventArgs
    {
        public BeforeToolExitEditModeEventArgs(ToolBase tool)
            : base(tool)
        {
        }

        public bool Cancel { get; set; }
    }

    public delegate void BeforeToolbarListDropdownEventHandler(object sender, BeforeToolbarListDropdownEventArgs e);

    public class BeforeToolbarListDropdownEventArgs : System.ComponentModel.CancelEventArgs
    {
    }

    public class ToolEditErrorEventArgs : ToolEventArgs
    {
        public ToolEditErrorEventArgs(ToolBase tool, Exception exception)
            : base(tool)
        {
            Exception = exception;
            ShowErrorMessage = true;
        }

        public Exception Exception { get; private set; }

        public bool ShowErrorMessage { get; set; }

        public bool RestoreOriginalValue { get; set; }
    }
}
