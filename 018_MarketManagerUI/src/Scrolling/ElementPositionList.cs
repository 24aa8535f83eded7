/*
 * Maps pixel positions to ElementPosition entries and keeps a separate sorted list of those
 * positions, so index i stands for the i-th element from the start. EndPosition marks where the
 * last element ends, and the indexer and GetElementSize refuse to work while it is still -1. Add
 * merges an entry for a position that is already present instead of duplicating it, and AddRange
 * copies another list in position order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Ui.Scrolling
{
    public class ElementPositionList
    {
        /// <summary>
        /// Keyed by pixel position, with one entry per distinct position.
        /// </summary>
        private Dictionary<int, ElementPosition> list;
        /// <summary>
        /// Ascending positions, and Count and all index-based access go through this list.
        /// </summary>
        private List<int> positions;
        /// <summary>
        /// -1 means not yet set, and Clear restores it.
        /// </summary>
        private int endPosition = -1;

        public int Count
        {
            get
            {
                return this.positions.Count;
            }
        }

        public List<int> Positions
        {
            get { return positions; }
        }

        /// <summary>
        /// Bei der End-Position ist die Größe des letzten Elementes enthalten.
        /// </summary>
        public int EndPosition
        {
            get { return this.endPosition; }
            set { this.endPosition = value; }
        }

        public ElementPositionList()
        {
            this.list = new Dictionary<int, ElementPosition>();
            this.positions = new List<int>();
        }

        /// <summary>
        /// Entries are merged one by one in ascending position order, and EndPosition only grows,
        /// taking the larger of the two.
        /// </summary>
        public void AddRange(ElementPositionList elementPositions)
        {
            for (int i = 0; i < elementPositions.Count; i++)
            {
                this.Add(elementPositions.GetElementPosition(i));
            }

            if (this.endPosition < elementPositions.EndPosition)
            {
                this.endPosition = elementPositions.EndPosition;
            }
        }

        public void Add(ElementPosition elementPosition)
        {
            // A duplicate position keeps the stored entry, and the incoming elements are added
            // through the stored entry's Elements list, skipping any it already contains.
            if (this.list.ContainsKey(elementPosition.Position))
            {
                List<Object> tmp = this.list[elementPosition.Position].Elements;
                foreach (Object obj in elementPosition.Elements)
                {
                    if (!tmp.Contains(obj))
                    {
                        tmp.Add(obj);
                    }
                }
            }
            else
            {
                this.list.Add(elementPosition.Position, elementPosition);
            }

            // Sorting after each new position keeps the list ascending, which the indexer,
            // GetElementSize and AddRange depend on.
            if (!this.positions.Contains(elementPosition.Position))
            {
                this.positions.Add(elementPosition.Position);
                this.positions.Sort();
            }
        }

        public void Clear()
        {
            this.list.Clear();
            this.positions.Clear();

            this.endPosition = -1;
        }

        /// <summary>
        /// Returns the pixel start of the index-th element, and an index outside 0 to Count - 1
        /// throws from the list.
        /// </summary>
        public int this[int index]
        {
            get
            {
                if (this.endPosition == -1)
                {
                    throw new Exception("Die Endposition ist noch nicht gesetzt worden. Das Array kann nicht fehlerlos benutzt werden");
                }

                return this.positions[index];
            }
        }

        /// <summary>
        /// Enumerates the dictionary values rather than the sorted list, so the order is not tied
        /// to position.
        /// </summary>
        public IEnumerator<ElementPosition> GetEnumerator()
        {
            return this.list.Values.GetEnumerator();
        }

        private ElementPosition GetElementPosition(int index)
        {
            return this.list[this.positions[index]];
        }

        public int GetElementSize(int index)
        {
            if (this.endPosition == -1)
            {
                throw new Exception("Die Endposition ist noch nicht gesetzt worden. Das Array kann nicht fehlerlos benutzt werden");
            }

            // The size is the gap to the next position, and for the last element the gap to
            // EndPosition. Example: positions 0, 20 and 50 with EndPosition 80 give sizes 20, 30
            // and 30.
            return (index < this.positions.Count - 1) ? this.positions[index + 1] - this.positions[index] : this.endPosition - this.positions[this.positions.Count - 1];
        }
    }
}
