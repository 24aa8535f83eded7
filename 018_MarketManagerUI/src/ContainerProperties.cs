using System;
using System.Drawing;

namespace MarketManager.Ui
{
    /// <summary>
    /// Placement of the dock pane that hosts a control, as the host (IMainUi) reads and restores
    /// it; only valid properties are applied.
    /// </summary>
    [Serializable]
    public class ContainerProperties
    {
        public ContainerProperties()
        {
        }

        public ContainerProperties(bool isValid)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; set; }

        public Rectangle Bounds { get; set; }
    }
}
