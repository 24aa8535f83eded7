/*
 * Describes a pending move of a table element to a new index, identifying the element by
 * reference, by id or by its old index.
 */
namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class MoveElement<T> where T : BaseTableElement
    {     
        private T element;
        private string id;
        private int oldIndex;

        private int newIndex;
        public int NewIndex
        {
            get
            {
                return newIndex;
            }
        }
        public MoveElement(T element, int newIndex)
        {
            this.element = element;
            this.newIndex = newIndex;
        }

        public MoveElement(string id, int newIndex)
        {
            this.id = id;
            this.newIndex = newIndex;
        }

        public MoveElement(int oldIndex, int newIndex)
        {
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
        }

        /// <summary>
        /// Resolves the element in that order: the stored reference if the collection still
        /// contains it, then an id lookup, then the old index when it is below Count, else null.
        /// Because oldIndex defaults to 0, an instance built from an element no longer in the
        /// collection falls through to index 0.
        /// </summary>
        public T GetElement(BaseTableElementCollection<T> elements)
        {
            if (element != null && elements.Contains(element))
            {
                return element;
            }
            else if (!string.IsNullOrEmpty(id))
            {
                return elements[id];
            }
            else if (elements.Count > oldIndex)
            {
                return elements[oldIndex];
            }
            else
            {
                return null;
            }
        }
    }
}
