/*
 * Builds a themed right-click menu for text editors with four translated entries, Cut, Copy, Paste
 * and Select All, whose click handlers are abstract. The base constructor creates the items and
 * wires them to those handlers. Each subclass forwards every handler to the Infragistics editor it
 * was given. Colors stay with the default renderer until SetRendererColors installs a professional
 * renderer over a private color table that overrides only the hover background, hover border and
 * menu border.
 */
using System;

namespace MarketManager.Ui.Look
{
    public abstract class CustomContextMenuStripBase : System.Windows.Forms.ContextMenuStrip
    {
        /// <summary>
        /// Holds the table made by the latest SetRendererColors call; it stays null until then.
        /// </summary>
        private CustomColorTable colorTable;

        protected CustomContextMenuStripBase()
        {
            // The items are added with no images and no check states, so the image, check and
            // tooltip areas are switched off to keep the menu compact.
            ShowImageMargin = false;
            ShowItemToolTips = false;
            ShowCheckMargin = false;

            //Initialize Context Menu for textbox
            Items.Add(Translator.Translation("CONTEXT_MENU.Cut"), null, CutClicked);
            // Items are added in display order. The delegates bind to the subclass overrides even
            // though the subclass constructor has not run yet; they are only invoked on a click,
            // after parent has been assigned.
            Items.Add(Translator.Translation("CONTEXT_MENU.Copy"), null, CopyClicked);
            Items.Add(Translator.Translation("CONTEXT_MENU.Paste"), null, PasteClicked);
            Items.Add(Translator.Translation("CONTEXT_MENU.SelectAll"), null, SelectAllClicked);
        }

        /// <summary>
        /// Each call builds a fresh color table and renderer, replacing whatever renderer was set
        /// before.
        /// </summary>
        public void SetRendererColors(System.Drawing.Color hoverBackground, System.Drawing.Color hoverBorder, System.Drawing.Color menuBorder)
        {
            colorTable = new CustomColorTable(hoverBackground, hoverBorder, menuBorder);
            Renderer = new System.Windows.Forms.ToolStripProfessionalRenderer(colorTable);
        }

        /// <summary>
        /// Handler hooks for the four entries; each subclass decides which control receives the
        /// command.
        /// </summary>
        protected abstract void CutClicked(object sender, EventArgs eventArgs);

        protected abstract void CopyClicked(object sender, EventArgs eventArgs);

        protected abstract void PasteClicked(object sender, EventArgs eventArgs);

        protected abstract void SelectAllClicked(object sender, EventArgs eventArgs);

        private class CustomColorTable : System.Windows.Forms.ProfessionalColorTable
        {
            private readonly System.Drawing.Color menuItemSelected;
            private readonly System.Drawing.Color menuItemBorder;
            private readonly System.Drawing.Color menuBorder;

            public CustomColorTable()
            {
                // Is required to use custom colors instead of the system ones
                this.UseSystemColors = false;
            }

            /// <summary>
            /// Chains to the parameterless constructor first, so UseSystemColors is already false
            /// when the three colors are stored.
            /// </summary>
            public CustomColorTable(System.Drawing.Color hoverBackground, System.Drawing.Color hoverBorder, System.Drawing.Color menuBorder)
                : this()
            {
                this.menuBorder = menuBorder;
                this.menuItemBorder = hoverBorder;
                this.menuItemSelected = hoverBackground;
            }

            /// <summary>
            /// Only these three colors are overridden; every other menu color falls back to the
            /// ProfessionalColorTable values.
            /// </summary>
            public override System.Drawing.Color MenuItemBorder { get { return menuItemBorder; } }
            public override System.Drawing.Color MenuItemSelected { get { return menuItemSelected; } }
            public override System.Drawing.Color MenuBorder { get { return menuBorder; } }
        }
    }

    public class TextEditorContextMenuStrip : CustomContextMenuStripBase
    {
        /// <summary>
        /// Editor that receives every menu command; it is fixed at construction.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.TextEditorControlBase parent;

        public TextEditorContextMenuStrip(Infragistics.Win.UltraWinEditors.TextEditorControlBase parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Only defers to the base behavior when an item is added.
        /// </summary>
        protected override void OnItemAdded(System.Windows.Forms.ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);
        }

        protected override void CutClicked(object sender, EventArgs eventArgs)
        {
            parent.Cut();
        }

        protected override void CopyClicked(object sender, EventArgs eventArgs)
        {
            parent.Copy();
        }

        protected override void PasteClicked(object sender, EventArgs eventArgs)
        {
            parent.Paste();
        }

        protected override void SelectAllClicked(object sender, EventArgs eventArgs)
        {
            parent.SelectAll();
        }
    }

    public class UltraWinEditorMaskedContextMenuStrip : CustomContextMenuStripBase
    {
        /// <summary>
        /// Same forwarding as TextEditorContextMenuStrip, but for masked editors.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraWinEditorMaskedControlBase parent;

        public UltraWinEditorMaskedContextMenuStrip(Infragistics.Win.UltraWinEditors.UltraWinEditorMaskedControlBase parent)
        {
            this.parent = parent;
        }

        protected override void CutClicked(object sender, EventArgs eventArgs)
        {
            parent.Cut();
        }

        protected override void CopyClicked(object sender, EventArgs eventArgs)
        {
            parent.Copy();
        }

        protected override void PasteClicked(object sender, EventArgs eventArgs)
        {
            parent.Paste();
        }

        protected override void SelectAllClicked(object sender, EventArgs eventArgs)
        {
            parent.SelectAll();
        }
    }
}
