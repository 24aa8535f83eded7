/*
 * The whole page as a list of lines. ToString joins them with Environment.NewLine, leaving no
 * trailing newline. MaxCharCount gives the length of the widest line.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MarketManager.Ui.Reuters.Data
{
    class PageText : List<PageLine>
    {
        public override string ToString()
        {
            StringBuilder pageTextBuilder = new StringBuilder();
            bool isFirstLine = true;
            foreach(PageLine pageLine in this)
            {
                if(!isFirstLine)
                {
                    pageTextBuilder.Append(Environment.NewLine);
                }
                pageTextBuilder.Append(pageLine.ToString());
                isFirstLine = false;
            }
            return pageTextBuilder.ToString();
        }

        /// <summary>
        /// Rebuilds each line's string on every call; an empty page gives 0.
        /// </summary>
        public int MaxCharCount
        {
            get
            {
                int maxCharCount = 0;
                foreach(PageLine pageLine in this)
                {
                    int lineCharCount = pageLine.ToString().Length;
                    if(lineCharCount > maxCharCount)
                    {
                        maxCharCount = lineCharCount;
                    }
                }

                return maxCharCount;
            }
        }
    }
}
