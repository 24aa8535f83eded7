using System.Collections;
using System.Collections.Generic;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// The title/value elements of a TableLayoutGrid in the order they are laid out, each also
    /// found by its id. An id added twice finds the element added last.
    /// </summary>
    public class RowElementCollection : IEnumerable<RowElement>
    {
        private List<RowElement> elements = new List<RowElement>();
        private Dictionary<string, RowElement> elementsById = new Dictionary<string, RowElement>();

        public int Count
        {
            get { return elements.Count; }
        }

        public RowElement this[int index]
        {
            get { return elements[index]; }
        }

        /// <summary>
        /// The element of the id, or null when there is none.
        /// </summary>
        public RowElement this[string id]
        {
            get
            {
                RowElement element;
                elementsById.TryGetValue(id, out element);
                return element;
            }
        }

        public void Add(RowElement element)
        {
            elements.Add(element);
            elementsById[element.Id] = element;
        }

        public void Clear()
        {
            elements.Clear();
            elementsById.Clear();
        }

        public int IndexOf(RowElement element)
        {
            return elements.IndexOf(element);
        }

        public bool TryGetValue(string id, out RowElement element)
        {
            return elementsById.TryGetValue(id, out element);
        }

        public int GetVisibleElementCount()
        {
            int count = 0;
            foreach (RowElement element in elements)
            {
                if (element.Visible)
                    count++;
            }
            return count;
        }

        public IEnumerator<RowElement> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }
}
