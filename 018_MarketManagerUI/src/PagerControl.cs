using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look;

namespace MarketManager.Ui
{
    /// <summary>
    /// The page bar under a paged table: buttons to the first, previous, next and last page, and
    /// the current page, which the user may type in. The buttons raise PagingActionChanged, on which
    /// the owner sets CurrentPage; a new current page (typed or set) raises PageNumberChanged.
    /// </summary>
    public class PagerControl : UserControl
    {
        public enum PagingAction
        {
            First,
            Previous,
            Next,
            Last
        }

        public delegate void PageNumberChangedHandler(int newPageNumber);
        public delegate void PagingActionHandler(PagingAction action);

        public event PageNumberChangedHandler PageNumberChanged;
        public event PagingActionHandler PagingActionChanged;

        private readonly UltraButton first = new UltraButton();
        private readonly UltraButton previous = new UltraButton();
        private readonly UltraButton next = new UltraButton();
        private readonly UltraButton last = new UltraButton();
        private readonly UltraTextEditor page = new UltraTextEditor();
        private readonly UltraLabel pageCount = new UltraLabel();

        private int currentPage = 1;
        private int rowCount;
        private int rowsPerPage = 1;

        public PagerControl()
        {
            int x = 2;
            foreach (var pair in new[] { Tuple.Create(first, "|<", PagingAction.First), Tuple.Create(previous, "<", PagingAction.Previous) })
                x = AddButton(pair.Item1, pair.Item2, pair.Item3, x);
            page.Location = new Point(x, 3);
            page.Size = new Size(40, 21);
            page.KeyDown += Page_KeyDown;
            Controls.Add(page);
            x += 44;
            pageCount.Location = new Point(x, 6);
            pageCount.Size = new Size(50, 18);
            Controls.Add(pageCount);
            x += 54;
            foreach (var pair in new[] { Tuple.Create(next, ">", PagingAction.Next), Tuple.Create(last, ">|", PagingAction.Last) })
                x = AddButton(pair.Item1, pair.Item2, pair.Item3, x);
            Height = 27;
            UpdateView();
        }

        private int AddButton(UltraButton button, string text, PagingAction action, int x)
        {
            button.Text = text;
            button.Location = new Point(x, 2);
            button.Size = new Size(28, 23);
            button.Click += delegate { PagingActionChanged?.Invoke(action); };
            Controls.Add(button);
            return x + 30;
        }

        /// <summary>
        /// The page shown, from 1 to PageCount. A new page raises PageNumberChanged (030 and 023
        /// show or request the page there).
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                bool changed = currentPage != value;
                currentPage = value;
                UpdateView();
                if (changed)
                    PageNumberChanged?.Invoke(value);
            }
        }

        public int RowCount
        {
            get { return rowCount; }
            set
            {
                rowCount = value;
                UpdateView();
            }
        }

        public int RowsPerPage
        {
            get { return rowsPerPage; }
            set
            {
                rowsPerPage = value;
                UpdateView();
            }
        }

        /// <summary>
        /// At least one page, also for no rows.
        /// </summary>
        public int PageCount
        {
            get { return rowsPerPage <= 0 ? 1 : Math.Max(1, (rowCount + rowsPerPage - 1) / rowsPerPage); }
        }

        /// <summary>
        /// Takes the colours of its table's look (AppearanceUtil leaves the pager alone: the
        /// tables' looks carry no button look). Without an appearance the pager keeps its look.
        /// </summary>
        public void ApplyAppearance(IContentAppearance appearance)
        {
            IDefaultColorsAppearance colors = appearance as IDefaultColorsAppearance;
            if (colors != null)
            {
                BackColor = colors.DefaultBackground;
                ForeColor = colors.DefaultForeground;
            }
        }

        private void Page_KeyDown(object sender, KeyEventArgs e)
        {
            int number;
            if (e.KeyCode == Keys.Enter && int.TryParse(page.Text, out number) && number >= 1 && number <= PageCount)
                CurrentPage = number;
        }

        private void UpdateView()
        {
            page.Text = currentPage.ToString();
            pageCount.Text = "/ " + PageCount;
            first.Enabled = previous.Enabled = currentPage > 1;
            next.Enabled = last.Enabled = currentPage < PageCount;
        }
    }
}
