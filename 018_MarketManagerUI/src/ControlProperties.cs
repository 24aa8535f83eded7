using System;
using System.Drawing;

namespace MarketManager.Ui
{
    /// <summary>
    /// Serializable window settings of a control: its bounds, scroll positions and the placement
    /// of its container.
    /// </summary>
    [Serializable]
    public class ControlProperties
    {
        public Rectangle Bounds { get; set; }

        public ContainerProperties ContainerProperties { get; set; } = new ContainerProperties();

        public int HorizontalScrollPosition { get; set; }

        public int VerticalScrollPosition { get; set; }
    }
}
