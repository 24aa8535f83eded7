/*
 * Pairs an element with a fixed integer position; only the constructor sets the position, while
 * the exposed list can still be changed by callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Ui.Scrolling
{
    public class ElementPosition
    {
        List<Object> elements = new List<Object>();

        public List<Object> Elements
        {
            get
            {
                return elements;
            }
        }

        int position;

        public int Position
        {
            get
            {
                return position;
            }
        }

        /// <summary>
        /// The list is empty here, so the element, even null, is always added, giving a one-item
        /// list.
        /// </summary>
        public ElementPosition(Object element, int position)
        {
            if (!elements.Contains(element))
            {
                elements.Add(element);
            }

            this.position = position;
        }
    }
}
