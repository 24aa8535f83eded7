/*
 * Dialog for editing the active theme: a ThemeTree fills the left side, and the tree's current
 * edit control is docked into the right-hand panel above the buttons. Attaching a ThemeManager
 * subscribes to its ActiveThemeChanged event and shows its active theme; Apply stays enabled only
 * while a manager is attached. Apply can reinitialize the theme's values and then tells the
 * manager the active theme was edited, while Copy Code places the tree's generated code on the
 * clipboard.
 */
using System;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls.Dev
{
    public partial class ThemeEditDialog : Form
    {
        public ThemeEditDialog()
        {
            InitializeComponent();
        }

        public bool UseThemeHelper { get { return tree.UseThemeHelper; } set { tree.UseThemeHelper = value; } }

        private ThemeManager themeManager = null;
        public ThemeManager ThemeManager
        {
            get { return themeManager; }
            set
            {
                // Detaches from the old manager first so it no longer drives the tree after being
                // replaced.
                if (themeManager != null)
                {
                    themeManager.ActiveThemeChanged -= new Raldator.Util.EventDelegate<ThemeManager,Theme>(themeManager_ActiveThemeChanged);

                    tree.Theme = null;
                    butApply.Enabled = false;
                }

                themeManager = value;

                if (themeManager != null)
                {
                    themeManager.ActiveThemeChanged += new Raldator.Util.EventDelegate<ThemeManager, Theme>(themeManager_ActiveThemeChanged);

                    tree.Theme = themeManager.ActiveTheme;
                    butApply.Enabled = true;
                }
            }
        }

        private void themeManager_ActiveThemeChanged(ThemeManager sender, Theme activeTheme)
        {
            tree.Theme = activeTheme;
        }

        private void tree_EditControlChanged(ThemeTree themeTree, Control editControl)
        {
            // Clearing removes the previous editor from the panel before the new one is docked; a
            // null control leaves the panel empty.
            panelEdit.Controls.Clear();
            if (editControl != null)
            {
                editControl.Dock = DockStyle.Fill;
                panelEdit.Controls.Add(editControl);
            }
        }

        private void butCode_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws if GetCode returns null or an empty string.
            Clipboard.SetText(tree.GetCode());
        }

        private void butApply_Click(object sender, EventArgs e)
        {
            if (themeManager != null)
            {
                // Only in helper mode is ThemeValuesBase.Initialize rerun on the theme's values
                // before the manager is notified.
                if (tree.UseThemeHelper)
                {
                    Theme theme = tree.Theme;
                    ThemeValuesBase values = theme.Values;
                    if (values != null)
                        ThemeValuesBase.Initialize(theme, values);
                }

                themeManager.OnActiveThemeEdited();
            }
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
