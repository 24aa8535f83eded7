using System;
using System.Text;

namespace MarketManager.Data.Pages
{
    /// <summary>
    /// Builds a page in the page description language (PDL) that the page windows show: a page
    /// header with its title, a body of the given size, and one object per Append.
    /// </summary>
    public class PDLPageBuilder
    {
        private readonly int width;
        private readonly int height;
        private readonly string title;
        private readonly StringBuilder body = new StringBuilder();

        public PDLPageBuilder(int width, int height, string title)
        {
            this.width = width;
            this.height = height;
            this.title = title;
        }

        /// <summary>
        /// Adds an object of the given type ('T' for text) at column x and row y, with its size,
        /// its display size and its attribute.
        /// </summary>
        public void Append(char objectType, int x, int y, int w, int h, int displayWidth, int displayHeight, int attribute, string text)
        {
            body.Append("<OB O=").Append(objectType);
            body.Append(" X=").Append(x);
            body.Append(" Y=").Append(y);
            body.Append(" W=").Append(w);
            body.Append(" H=").Append(h);
            body.Append(" DW=").Append(displayWidth);
            body.Append(" DH=").Append(displayHeight);
            body.Append(" A=").Append(attribute);
            body.Append(" >").Append(text).AppendLine("</OB>");
        }

        public override string ToString()
        {
            StringBuilder page = new StringBuilder();
            page.AppendLine("<PDL V=1.000000>");
            page.AppendLine("<PH>");
            page.AppendLine("<PT>" + title + "</PT>");
            page.AppendLine("</PH>");
            page.AppendLine("<PB W=" + width + " H=" + height + ">");
            page.Append(body);
            page.AppendLine("</PB>");
            page.AppendLine("</PDL>");
            return page.ToString();
        }
    }
}
