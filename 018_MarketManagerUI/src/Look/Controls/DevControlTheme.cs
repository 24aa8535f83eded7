using System;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// The theme sample window (ControlType.DevControlThemeSample): a DevControlPainter filling the
    /// window, painting its sample cells with the active theme's DevControlThemeContentAppearance.
    /// </summary>
    public class DevControlTheme : UserControl
    {
        private readonly DevControlPainter painter;

        public DevControlTheme()
        {
            this.painter = new DevControlPainter();
            this.painter.Dock = DockStyle.Fill;
            this.Controls.Add(this.painter);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (MainUi.Instance != null && MainUi.Instance.ThemeManager != null)
                this.painter.ContentAppearance = MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<DevControlThemeContentAppearance>();
        }
    }
}
