/*
 * A page line held as ordered fragments. ToString joins their Text with no separator, which
 * rebuilds the parsed source line, angle brackets included.
 */
using System.Collections.Generic;
using System.Text;

namespace MarketManager.Ui.Reuters.Data
{
    class PageLine : List<PageLineFragment>
    {
        public override string ToString()
        {
            StringBuilder pageLineBuilder = new StringBuilder();
            foreach (PageLineFragment pageLineFragment in this)
            {
                pageLineBuilder.Append(pageLineFragment.Text);
            }
            return pageLineBuilder.ToString();
        }
    }
}
