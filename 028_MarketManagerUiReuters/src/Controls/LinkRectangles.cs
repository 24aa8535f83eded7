/*
 * Maps screen rectangles to RIC strings so that a point on the control can be resolved to a link.
 * HandleNavigation looks up the RIC under a point. With only Ctrl held and MainUi.Instance set, it
 * opens another control with field lists for that RIC's instrument. Otherwise it sets the RIC on
 * the given ReutersControl.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Reuters.Controls
{
    class LinkRectangles
    {
        /// <summary>
        /// Add uses Dictionary.Add, so adding the same rectangle twice throws.
        /// </summary>
        internal Dictionary<Rectangle, string> rectangles = new Dictionary<Rectangle, string>();

        public void Add(Rectangle rectangle, string ric)
        {
            rectangles.Add(rectangle, ric);
        }

        /// <summary>
        /// When rectangles overlap, the first match in enumeration order wins; with no match the
        /// result is null.
        /// </summary>
        public string GetRic(Point location)
        {
            foreach(KeyValuePair<Rectangle, string> pair in rectangles)
            {
                if(pair.Key.Contains(location))
                {
                    return pair.Value;
                }
            }
            return null;
        }

        public bool Contains(Point location)
        {
            return GetRic(location) != null;
        }

        public void HandleNavigation(Point location, ReutersControl reutersControl)
        {
            string ric = GetRic(location);
            if(!string.IsNullOrEmpty(ric))
            {
                // The equality check means Ctrl alone, so Ctrl combined with Shift or Alt falls
                // through to plain navigation.
                if(Control.ModifierKeys == Keys.Control)
                {
                    if(MainUi.Instance != null)
                    {
                        DataObject data = new DataObject();
                        data.SetFieldLists(new FieldLists(FieldServer.GetInstrumentFromRic(ric)));
                        MainUi.Instance.ShowControl((ControlType)85, data);
                    }
                }
                else
                {
                    reutersControl.Ric = ric;
                }
            }
        }
    }
}
