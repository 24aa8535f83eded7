/*
 * Holds a column header's id and display text as passed to the constructor. Both can be changed
 * later, and the column types use empty strings when no header is given.
 */
using System;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    internal class BasicListHeader : IBasicListHeader
    {
        private string id;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public BasicListHeader(String id, String text){
            this.Id = id;
            this.Text = text;
        }
    }
}
