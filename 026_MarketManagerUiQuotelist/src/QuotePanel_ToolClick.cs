using MarketManager.Ui.Quotelist.Cells;
using ToolClickEventArgs = MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// The quote panel's tool clicks: the members that the derived panels override and that no
    /// other piece of QuotePanel declares.
    /// </summary>
    public partial class QuotePanel
    {
        /// <summary>
        /// A tool of the panel's popup menus was clicked (the window hands the click on); what
        /// the panel leaves unhandled goes to its ToolClick listeners.
        /// </summary>
        public virtual void ToolClickHandler(ToolClickEventArgs e)
        {
            HandleToolClickByKey(e);
            if (!e.Handled && ToolClick != null)
                ToolClick(this, e);
        }

        /// <summary>
        /// The templates go first; a click they leave unhandled is the panel's own command.
        /// </summary>
        protected virtual void HandleToolClickByKey(ToolClickEventArgs e)
        {
            HandleToolClickByHeadings(e);
            if (e.Handled)
                return;
            switch (e.Tool.Key)
            {
                case "HIGHLIGHT_COLUMN":
                    HighlightColumn(false);
                    e.Handled = true;
                    break;
                case "REPLACE_COLUMN":
                    ShowColumnReplaceDialog();
                    e.Handled = true;
                    break;
                case "EDIT_PERF_COLUMN":
                    EditPerformance();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// "changeHeading_NAME" and "changeUserHeading_HASH" (the items that the template menus
        /// make) replace the columns by those of the chosen template.
        /// </summary>
        public virtual void HandleToolClickByHeadings(ToolClickEventArgs e)
        {
            string key = e.Tool.Key;
            if (key.StartsWith("changeHeading_"))
            {
                CreateColumnsFromHeading(key.Substring("changeHeading_".Length), true, true);
                e.Handled = true;
            }
            else if (key.StartsWith("changeUserHeading_") && HeadingsManager.HeadingsManager.Instance != null)
            {
                string hash = key.Substring("changeUserHeading_".Length);
                foreach (var heading in GetHeadings(HeadingsManager.HeadingsManager.Instance.UserHeadings.HeadingCaption.Select(), true))
                {
                    if (heading.Name.GetHashCode().ToString() == hash)
                    {
                        CreateColumnsFromUserHeading(heading.Name, true);
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The instrument chosen in the list becomes the one the linked windows show.
        /// </summary>
        protected virtual void SetCompositeInstrument(string instrument)
        {
            if (MainUi.Instance != null)
                MainUi.Instance.SetCompositeInstrument(instrument);
        }

        protected virtual string GetInstrumentFromCell(QuotelistValueCell cell)
        {
            var row = cell.ParentRow as Rows.QuotelistValueRow;
            return row == null ? string.Empty : row.Instrument;
        }

        public virtual string PopupMenuKey
        {
            get { return popupMenuKey; }
            set { popupMenuKey = value; }
        }

        /// <summary>The template menus of a panel without a default template.</summary>
        public static void HandleBeforeTemplateToolDropdown(Infragistics.Win.UltraWinToolbars.ToolBase tool, ControlType controlType)
        {
            HandleBeforeTemplateToolDropdown(tool, controlType, null);
        }

        public string HeaderPopupMenuKey
        {
            get { return headerPopupMenuKey; }
            set { headerPopupMenuKey = value; }
        }
    }
}
