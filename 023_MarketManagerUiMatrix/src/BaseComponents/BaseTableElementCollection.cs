/*
 * Keeps an ordered list of table elements laid end to end along one axis and tracks which of them
 * are in view. Each element's absolute begin is the previous element's end, or its begin when
 * hidden, plus its own split, starting from BeginAbsolutePosition; relative positions subtract a
 * scroll offset. Elements up to FixedIndex stay in place while the rest scroll from
 * FirstVisibleIndex. Element size, visibility and split events re-run
 * ChangePositionForNextMembers, which re-lays from the changed index and rebuilds the in-view
 * list. SuspendAddRemove and ResumeAddRemove nest a counter that holds this work until the last
 * resume, which calls NewInit once.
 */
using System;
using System.Collections.Generic;
using MarketManager.Ui.Matrix.CellViewers;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class BaseTableElementCollection<T> where T : BaseTableElement, IDisposable
    {
        /// <summary>
        /// List order is display order; InitElementIndex keeps each element's Index equal to its
        /// list position, which DeleteElement, MoveElement and IsDisplayed rely on.
        /// </summary>
        protected List<T> elements;
        protected ITableControl parentControl;

        /// <summary>
        /// Elements overlapping the viewport: fixed ones first, then the consecutive run of
        /// scrolled ones, rebuilt by InitJustVisibleElements.
        /// </summary>
        internal List<T> justVisibleElements;
        /// <summary>
        /// Every element whose Visible flag is set, in list order, regardless of scrolling; rebuilt
        /// by InitVisibleElements.
        /// </summary>
        protected internal List<T> visibleElements;

        public event SizeChangedHandler OnSizeChanged;
        public event PositionChangingHandler OnPositionChanging;
        public event ElementPropertyChangedHandler OnElementPropertyChanged;

        /// <summary>
        /// Applied to each element as it is added, replacing the element's own maximum.
        /// </summary>
        private int maxElementSize = 500;

        public AutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                if (autoSizeMode != value)
                {
                    autoSizeMode = value;
                }
            }
        }

        protected List<T> Elements
        {
            get { return elements; }
        }

        public int Count
        {
            get { return elements.Count; }
        }

        protected int beginAbsolutePosition = 0;

        public int BeginAbsolutePosition
        {
            get { return beginAbsolutePosition; }
            set
            {
                if (beginAbsolutePosition != value)
                {
                    beginAbsolutePosition = value;
                    ChangePositionForNextMembers(0, true);
                }
            }
        }

        /// <summary>
        /// Setting the bound pushes it to every current element; elements added later receive it in
        /// AddElement.
        /// </summary>
        internal int MinElementSizeInPoints
        {
            get { return minElementSize; }
            set
            {
                minElementSize = value;
                foreach (T element in elements)
                {
                    element.MinSizeInPoints = value;
                }
            }
        }

        internal int MaxElementSizeInPoints
        {
            get { return maxElementSize; }
            set
            {
                maxElementSize = value;
                foreach (T element in elements)
                {
                    element.MaxSizeInPoints = value;
                }
            }
        }

        /// <summary>
        /// Viewport extent; InitJustVisibleElements treats beginAbsolutePosition plus this value as
        /// the far edge of the view.
        /// </summary>
        private int maxWidth = 0;

        private int minElementSize = 0;

        private AutoSizeMode autoSizeMode = AutoSizeMode.Default;

        /// <summary>
        /// Scroll distance subtracted from absolute positions to get relative ones. The value -1
        /// marks it stale, and CorrectPositionOffset then recomputes it from elementOffset before
        /// the in-view list is rebuilt.
        /// </summary>
        private int positionOffset = 0;

        protected int PositionOffset
        {
            get { return positionOffset; }
        }

        /// <summary>
        /// How many elements past the fixed ones are scrolled out; the first scrolled element shown
        /// is at index elementOffset + FixedIndex + 1.
        /// </summary>
        private int elementOffset = 0;

        private int firstVisibleIndex = 0;

        public int FirstVisibleIndex
        {
            get { return firstVisibleIndex; }
            protected set { firstVisibleIndex = value; }
        }

        /// <summary>
        /// visibleElements.Count less FixedIndex + 1: with 10 visible elements and FixedIndex 2
        /// this is 7.
        /// </summary>
        internal int MovedElementsCount
        {
            get { return visibleElements.Count - fixedElementIndex - 1; }
        }

        /// <summary>
        /// -1 means no scrolled element is in view.
        /// </summary>
        private int lastVisibleIndex = -1;
        public int LastVisibleIndex
        {
            get { return lastVisibleIndex; }
            protected set { lastVisibleIndex = value; }
        }

        /// <summary>
        /// Index of the last element that does not scroll; -1 means none.
        /// </summary>
        private int fixedElementIndex = -1;

        public int FixedIndex
        {
            get { return fixedElementIndex; }
            set
            {
                // Keeps the scrolled range from overlapping the fixed part: with FixedIndex 2 and
                // FirstVisibleIndex 0, FirstVisibleIndex becomes 3.
                fixedElementIndex = value;
                firstVisibleIndex = Math.Max(firstVisibleIndex, fixedElementIndex + 1);
            }
        }

        private int fixedSplit = 1;
        public int FixedSplit
        {
            get { return fixedSplit; }
            set { fixedSplit = value; }
        }

        /// <summary>
        /// Where scrolled elements start in relative coordinates: the last fixed element's relative
        /// end plus its split, or BeginAbsolutePosition when nothing is fixed.
        /// </summary>
        public int FixedPosition
        {
            get { return fixedElementIndex >= 0 ? this[fixedElementIndex].Relative.End + this[fixedElementIndex].Split : beginAbsolutePosition; }
        }

        /// <summary>
        /// Maps each non-empty id to its one owning element; AddIdToElement and RemoveId keep it in
        /// step with each element's Id.
        /// </summary>
        Dictionary<string, T> idDict = new Dictionary<string, T>();

        /// <summary>
        /// Reused buffer of visible scrolled elements, filled by InitMoveElements for
        /// GetNewScrollValue.
        /// </summary>
        List<T> moveElements = new List<T>();

        /// <summary>
        /// Nesting depth of suspensions; while it is above zero, ChangePositionForNextMembers
        /// returns without doing anything.
        /// </summary>
        protected int addRemoveCount = 0;

        public int AddRemoveCount
        {
            get
            {
                return addRemoveCount;
            }
        }

        public BaseTableElementCollection(ITableControl parent)
        {
            this.parentControl = parent;
            elements = new List<T>();
            justVisibleElements = new List<T>();
            visibleElements = new List<T>();
        }

        /// <summary>
        /// Re-lays elements from index to the end unless an OnPositionChanging subscriber reports
        /// that it handled the positions itself, then rebuilds the in-view list either way.
        /// OnSizeChanged is raised only when withSizeChanged is true; moves pass false.
        /// </summary>
        protected virtual void ChangePositionForNextMembers(int index, bool withSizeChanged)
        {
            if (addRemoveCount > 0) return;
            bool handled = false;
            if (OnPositionChanging != null)
            {
                OnPositionChanging(this, out handled);
            }
            if (!handled)
            {
                for (int i = index; i < Count; i++)
                {
                    ChangePositions(i);
                }
            }
            InitJustVisibleElements();
            if (OnSizeChanged != null && withSizeChanged)
            {
                OnSizeChanged(this);
            }
        }

        protected T LastElement
        {
            get
            {
                return elements.Count > 0 ? elements[elements.Count - 1] : default(T);
            }
        }

        protected T LastVisibleElement
        {
            get
            {
                return lastVisibleIndex >= 0 ? this[lastVisibleIndex] : default(T);
            }
        }

        protected void InitElementIndex(int index)
        {
            for (int i = index; i < Count; i++)
            {
                this[i].Index = i;
            }
        }

        /// <summary>
        /// Requires the previous element to be positioned already, so callers go upward from index.
        /// A visible element begins at the previous element's end plus its own split: a previous
        /// end of 100 and a split of 2 give 102. A hidden element takes the previous position with
        /// no split, and a hidden previous element contributes its begin, not its end. Element 0
        /// starts at beginAbsolutePosition.
        /// </summary>
        protected virtual void ChangePositions(int index)
        {
            int pos = index > 0 ? (elements[index - 1].Visible ? elements[index - 1].Absolute.End : elements[index - 1].Absolute.Begin) : beginAbsolutePosition;

            if (elements[index].Visible)
            {
                elements[index].Absolute.Begin = pos + elements[index].Split;
                elements[index].Relative.Begin = elements[index].Absolute.Begin - positionOffset;
            }
            else
            {
                elements[index].Absolute.Begin = pos;
                elements[index].Relative.Begin = this[index].Absolute.Begin - positionOffset;
            }
        }

        /// <summary>
        /// Searches only the scrolled in-view range, with begin inclusive and end exclusive; fixed
        /// elements are not searched, and default is returned when nothing matches.
        /// </summary>
        protected T GetElementForPoint(int point)
        {
            for (int i = firstVisibleIndex; i <= lastVisibleIndex; i++)
            {
                if (elements[i].Relative.Begin <= point && elements[i].Relative.End > point)
                {
                    return elements[i];
                }
            }
            return default(T);
        }

        /// <summary>
        /// Collects visible fixed elements, then visible scrolled in-view elements, whose relative
        /// span overlaps begin..end; an element starting exactly at end is included.
        /// </summary>
        protected List<T> GetElementsForRectangle(int begin, int end)
        {
            List<T> returnList = new List<T>();

            for (int i = 0; i <= fixedElementIndex; i++)
            {
                T element = this[i];
                if (element.Relative.End > begin && element.Relative.Begin <= end && element.Visible)
                {
                    returnList.Add(element);
                }
            }

            for (int i = Math.Max(firstVisibleIndex, fixedElementIndex + 1); i <= lastVisibleIndex; i++)
            {
                T element = this[i];
                if (element.Relative.End > begin && element.Relative.Begin <= end && element.Visible)
                {
                    returnList.Add(element);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Does nothing for an element not in the list, an unchanged index, or an index outside
        /// 0..Count-1. The target index applies after removal: moving A to 2 in A, B, C, D gives B,
        /// C, A, D. Only indexes between the old and new positions change, so only those are
        /// renumbered. With update false the list changes, but Index values, positions and view
        /// lists stay as they were.
        /// </summary>
        protected void MoveElement(T baseElement, int newIndex, bool update)
        {
            if (newIndex != baseElement.Index && newIndex < Count && newIndex >= 0 && elements.Contains(baseElement))
            {
                int oldIndex = baseElement.Index;
                int fromIndex = Math.Min(oldIndex, newIndex);
                int toIndex = Math.Max(oldIndex, newIndex);
                elements.Remove(baseElement);
                elements.Insert(newIndex, baseElement);
                if (update)
                {
                    for (int i = fromIndex; i <= toIndex; i++)
                    {
                        elements[i].Index = i;
                    }
                    InitVisibleElements();
                    // Marks the scroll offset stale so it is recomputed from the element now at
                    // the scroll index.
                    positionOffset = -1;
                    ChangePositionForNextMembers(fromIndex, false);
                }
            }
        }

        /// <summary>
        /// Recomputes a stale offset as the absolute begin of the element at index elementOffset,
        /// measured from the collection start, or 0 when elementOffset is 0 or out of range.
        /// </summary>
        private void CorrectPositionOffset()
        {
            if (positionOffset == -1)
            {
                positionOffset = (elementOffset > 0 && elementOffset < Count) ? this[elementOffset].Absolute.Begin - beginAbsolutePosition : 0;
            }
        }

        /// <summary>
        /// Moves are applied in list order, each against the list as the previous move left it.
        /// Indexes are renumbered from the smallest old or target index onward.
        /// </summary>
        protected void MoveElements(List<MoveElement<T>> moveElements)
        {
            // minVal begins at the last index, so when no move applies, only the last element is
            // renumbered and re-laid; entries whose element lookup returns null are skipped.
            int fromCount = 0;
            int minVal = elements.Count - 1;
            foreach (MoveElement<T> moveElement in moveElements)
            {
                T element = moveElement.GetElement(this);
                if (element != null)
                {
                    int oldIndex = elements.IndexOf(element);
                    elements.Remove(element);
                    elements.Insert(moveElement.NewIndex, element);
                    fromCount++;
                    minVal = Math.Min(minVal, Math.Min(oldIndex, moveElement.NewIndex));
                }
            }

            for (int i = minVal; i < Count; i++)
            {
                elements[i].Index = i;
            }

            InitVisibleElements();
            positionOffset = -1;
            ChangePositionForNextMembers(minVal, false);
        }

        /// <summary>
        /// Suspending makes every Visible change skip its own re-layout, so the single
        /// ResumeAddRemove re-lays once. An element in both lists ends up hidden, because the
        /// hidden list is applied second.
        /// </summary>
        public void ChangeVisibleProperties(List<T> visibleElements, List<T> invisibleElements)
        {
            SuspendAddRemove();
            if (visibleElements != null)
            {
                foreach (T element in visibleElements)
                {
                    element.Visible = true;
                }
            }
            if (invisibleElements != null)
            {
                foreach (T element in invisibleElements)
                {
                    element.Visible = false;
                }
            }
            ResumeAddRemove();
        }

        public T this[int indexer]
        {
            get { return elements[indexer]; }
        }

        /// <summary>
        /// Uses the stored offsets, first fixing a stale position offset.
        /// </summary>
        protected void InitJustVisibleElements()
        {
            CorrectPositionOffset();
            InitJustVisibleElements(elementOffset, maxWidth, positionOffset);
        }

        /// <summary>
        /// Stores the scroll state, then rebuilds the in-view list against the far edge pos =
        /// maxWidth + beginAbsolutePosition. Fixed elements are kept when their relative span
        /// touches 0..pos. For scrolled elements the relative begins are refreshed, hidden ones are
        /// passed over, and the scan stops at the first visible element outside the view, so
        /// LastVisibleIndex ends the contiguous run. With FixedIndex 1 and elementOffset 3 the scan
        /// starts at index 5, and LastVisibleIndex starts at 4, meaning none yet.
        /// </summary>
        internal virtual void InitJustVisibleElements(int elementOffset, int maxWidth, int positionOffset)
        {
            this.positionOffset = positionOffset;
            this.elementOffset = elementOffset;
            this.maxWidth = maxWidth;

            int pos = this.maxWidth + beginAbsolutePosition;
            justVisibleElements.Clear();
            for (int i = 0; i <= Math.Min(this.fixedElementIndex, Count - 1); i++)
            {
                T element = this[i];

                if (element.Visible)
                {
                    if (element.Relative.Begin <= pos && element.Relative.End >= 0)
                    {
                        justVisibleElements.Add(element);
                    }
                }
            }

            firstVisibleIndex = elementOffset + fixedElementIndex + 1;
            lastVisibleIndex = firstVisibleIndex - 1;

            for (int i = firstVisibleIndex; i < Count; i++)
            {
                T element = this[i];
                if (element.Visible)
                {
                    element.Relative.Begin = element.Absolute.Begin - positionOffset;

                    if (element.Relative.Begin <= pos && element.Relative.End > 0)
                    {
                        lastVisibleIndex = i;
                        justVisibleElements.Add(element);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        internal virtual bool IsDisplayed(T element)
        {
            if (element == null)
            {
                return false;
            }
            return IsDisplayed(element.Index);
        }

        /// <summary>
        /// Fixed indexes count as displayed even when hidden; scrolled ones count only when inside
        /// the in-view range and visible.
        /// </summary>
        protected bool IsDisplayed(int index)
        {
            return index <= fixedElementIndex || (index >= firstVisibleIndex && index <= lastVisibleIndex && this[index].Visible);
        }

        /// <summary>
        /// True when any visible element has a positive split; foreach works here through the
        /// public GetEnumerator.
        /// </summary>
        public bool HasSplit()
        {
            foreach (BaseTableElement element in this)
            {
                if (element.Visible && element.Split > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        /// <summary>
        /// Frees the element's previous id first. An id already held by another element is taken
        /// from it, clearing that element's Id; an empty or null id just leaves the element without
        /// one. For example, giving B the id of A leaves A with an empty Id and maps the id to B.
        /// </summary>
        public void AddIdToElement(T element, string id)
        {
            string oldId = element.Id;
            RemoveId(oldId);
            if (!String.IsNullOrEmpty(id))
            {
                if (idDict.ContainsKey(id))
                {
                    idDict[id].Id = String.Empty;
                    idDict[id] = element;
                }
                else
                {
                    idDict.Add(id, element);
                }

                element.Id = id;
            }
        }

        /// <summary>
        /// Also clears the owning element's Id so both sides agree; empty, null and unknown ids are
        /// ignored.
        /// </summary>
        public void RemoveId(string id)
        {
            if (!String.IsNullOrEmpty(id) && idDict.ContainsKey(id))
            {
                idDict[id].Id = String.Empty;
                idDict.Remove(id);
            }
        }

        /// <summary>
        /// Unknown ids yield default; a null id makes Dictionary.ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public T this[string id]
        {
            get
            {
                if (!idDict.ContainsKey(id))
                {
                    return default(T);
                }
                return idDict[id];
            }
        }

        protected T AddElement(int index, T element)
        {
            return AddElement(index, element, true);
        }

        /// <summary>
        /// The collection's size bounds are applied before insertion, so the element's size is
        /// clamped to them. index is clamped into 0..Count: -3 inserts at the front, and Count + 5
        /// appends. Handlers are attached before renumbering and re-layout, so later changes to the
        /// element reach the collection.
        /// </summary>
        protected T AddElement(int index, T element, bool calculatePosition)
        {
            element.MinSizeInPoints = MinElementSizeInPoints;
            element.MaxSizeInPoints = MaxElementSizeInPoints;

            index = index > Count ? Count : (index < 0 ? 0 : index);
            if (index < Count)
            {
                elements.Insert(index, element);
            }
            else
            {
                elements.Add(element);
            }

            element.OnElementSizeChanged += new BaseTableElement.SizeChangedHandler(element_OnElementSizeChanged);
            element.OnPropertyChanged += new BaseTableElement.PropertyChangedHandler(element_OnPropertyChanged);
            InitElementIndex(index);
            ChangePositionForNextMembers(index, true);
            InitVisibleElements();
            return element;
        }

        /// <summary>
        /// Visibility and split changes shift every later element, so the collection re-lays from
        /// this one; every other event is forwarded to OnElementPropertyChanged.
        /// </summary>
        private void element_OnPropertyChanged(BaseTableElement element, ElementPropertyEvent propertyEvent)
        {
            switch (propertyEvent)
            {
                case ElementPropertyEvent.VisibleChanged:
                    ChangePositionForNextMembers(element.Index, true);
                    break;
                case ElementPropertyEvent.SplitChanged:
                    ChangePositionForNextMembers(element.Index, true);
                    break;
                default:
                    if (OnElementPropertyChanged != null)
                    {
                        OnElementPropertyChanged(element, propertyEvent);
                    }
                    break;
            }
        }

        private void element_OnElementSizeChanged(BaseTableElement element, int sizeInPoint)
        {
            ChangePositionForNextMembers(element.Index, true);
        }

        /// <summary>
        /// Handlers are removed first, so events raised while the element is disposed, such as
        /// clearing its instrument, do not reach the collection. After RemoveAt, element.Index
        /// still holds the old position, which now belongs to the next element, so renumbering and
        /// re-layout start there. Index must be current when this is called.
        /// </summary>
        protected void DeleteElement(T element)
        {
            element.OnElementSizeChanged -= new BaseTableElement.SizeChangedHandler(element_OnElementSizeChanged);
            element.OnPropertyChanged -= new BaseTableElement.PropertyChangedHandler(element_OnPropertyChanged);

            elements.RemoveAt(element.Index);
            if (!String.IsNullOrEmpty(element.Id))
            {
                RemoveId(element.Id);
            }
            InitElementIndex(element.Index);
            ChangePositionForNextMembers(element.Index, true);
            InitVisibleElements();
            element.Dispose();
            element = default(T);
        }

        /// <summary>
        /// Suspends so that disposing each element triggers no re-layout, then drops every handler
        /// and id and resets the visible range. The resume re-initialises the empty collection, and
        /// OnSizeChanged is then raised once more explicitly.
        /// </summary>
        internal virtual void Clear()
        {
            SuspendAddRemove();
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                elements[i].OnElementSizeChanged -= new BaseTableElement.SizeChangedHandler(element_OnElementSizeChanged);
                elements[i].OnPropertyChanged -= new BaseTableElement.PropertyChangedHandler(element_OnPropertyChanged);
                elements[i].Dispose();
                elements[i] = default(T);
            }
            elements.Clear();
            idDict.Clear();
            firstVisibleIndex = 0;
            lastVisibleIndex = -1;
            justVisibleElements.Clear();
            visibleElements.Clear();
            ResumeAddRemove();
            if (OnSizeChanged != null)
            {
                OnSizeChanged(this);
            }
        }

        /// <summary>
        /// Deletes from the end, so each removal takes the last element and leaves no later indexes
        /// to renumber; DeleteElement disposes each element.
        /// </summary>
        public virtual void Dispose()
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                DeleteElement(this[i]);
            }
        }

        public bool Contains(T element)
        {
            return elements.Contains(element);
        }

        /// <summary>
        /// scrollValue and the result are indexes into moveElements, the visible elements past
        /// FixedIndex. Widths accumulate from the end of the fixed part until they exceed
        /// sizeInPoints. Backward, with a fixed end of 50, a size of 200, elements of 60 and
        /// scrollValue 5, indexes 4, 3 and 2 give 110, 170 and 230, so the result is 3. Forward
        /// from 0 the same widths stop at index 2, and the result is then capped at the last page
        /// start. A result equal to scrollValue is moved one step, kept between 0 and the last page
        /// start.
        /// </summary>
        internal int GetNewScrollValue(int sizeInPoints, int scrollValue, bool endScroll)
        {
            int newScroll = 0;
            InitMoveElements();

            int width = FixedIndex >= 0 ? this[FixedIndex].Absolute.End : BeginAbsolutePosition;

            if (!endScroll)
            {
                for (int i = scrollValue - 1; i >= 0; i--)
                {
                    width += moveElements[i].SizeInPoints + moveElements[i].Split;
                    newScroll = i;
                    if (width > sizeInPoints)
                    {
                        newScroll++;
                        break;
                    }
                }
                if (newScroll == scrollValue)
                {
                    newScroll = Math.Max(0, scrollValue - 1);
                }
            }
            else
            {
                for (int i = scrollValue; i < moveElements.Count; i++)
                {
                    width += moveElements[i].SizeInPoints + moveElements[i].Split;
                    newScroll = i;
                    if (width > sizeInPoints)
                    {
                        break;
                    }
                }
                int lastPage = GetFirstElementForLastPage(sizeInPoints);
                if (lastPage < newScroll)
                {
                    newScroll = lastPage;
                }
                if (newScroll == scrollValue)
                {
                    newScroll = Math.Min(lastPage, scrollValue + 1);
                }
            }
            return newScroll;
        }

        /// <summary>
        /// Counts back from the last visible element, starting at beginAbsolutePosition, and
        /// returns the visibleElements index of the first element on a full last page. With start
        /// 0, size 200 and five elements of 60, widths 60, 120, 180 and 240 stop at index 1, which
        /// gives 2; if everything fits, the result is 0.
        /// </summary>
        internal int GetFirstElementForLastPage(int sizeInPoints)
        {
            int width = beginAbsolutePosition;
            for (int i = visibleElements.Count - 1; i >= 0; i--)
            {
                width +=  visibleElements[i].SizeInPoints + visibleElements[i].Split;
                if (width > sizeInPoints)
                {
                    return Math.Min(i + 1, visibleElements.Count - 1);
                }
            }
            return 0;
        }

        /// <summary>
        /// Raising the counter directly makes each element's SplitChanged re-layout return early,
        /// and one re-layout from index 0 follows; unlike ResumeAddRemove, this does not call
        /// NewInit.
        /// </summary>
        public void SetSplits(int split)
        {
            addRemoveCount++;
            for (int i = 0; i < Count; i++)
            {
                this[i].Split = split;
            }
            addRemoveCount--;
            ChangePositionForNextMembers(0, true);

        }



        /// <summary>
        /// Rebuilt on each use, so it reflects the current visibility and FixedIndex.
        /// </summary>
        private void InitMoveElements()
        {
            moveElements.Clear();
            foreach (T element in this)
            {
                if (element.Visible && element.Index > FixedIndex)
                {
                    moveElements.Add(element);
                }
            }
        }

        /// <summary>
        /// Resets both offsets when elementOffset no longer points inside the list, such as after
        /// deletions. It then rebuilds the in-view list and raises OnCheckBorder so border
        /// adjustments can follow the new visible set.
        /// </summary>
        protected void InitVisibleElements()
        {
            visibleElements.Clear();
            foreach (T element in this)
            {
                if (element.Visible)
                {
                    visibleElements.Add(element);
                }
            }
            if (elementOffset >= Count)
            {
                elementOffset = 0;
                positionOffset = 0;
            }
            InitJustVisibleElements();
            if (OnCheckBorder != null)
            {
                OnCheckBorder();
            }
        }

        internal delegate void CheckBorderHandler();
        internal event CheckBorderHandler OnCheckBorder;

        public void SuspendAddRemove()
        {
            addRemoveCount++;
        }

        /// <summary>
        /// The counter never goes below zero, and only the call that brings it to zero runs NewInit
        /// from index; inner resumes of nested suspensions do nothing more.
        /// </summary>
        public void ResumeAddRemove(int index)
        {
            addRemoveCount--;
            if (addRemoveCount < 0)
                addRemoveCount = 0;
            if (addRemoveCount == 0)
            {
                NewInit(index);
            }
        }

        public void ResumeAddRemove()
        {
            ResumeAddRemove(0);
        }

        /// <summary>
        /// Rebuilds the visible lists first, then re-lays positions from index and raises
        /// OnSizeChanged.
        /// </summary>
        public virtual void NewInit(int index)
        {
            InitVisibleElements();
            ChangePositionForNextMembers(index, true);
        }

        public virtual void NewInit()
        {
            NewInit(0);
        }

        public bool CanCalculate
        {
            get
            {
                return addRemoveCount == 0;
            }
        }

        public T[] ToArray()
        {
            return elements.ToArray();
        }

        /// <summary>
        /// Returns the Index of the first element with an equal instrument string, or -1 when none
        /// matches.
        /// </summary>
        public int IndexOfInstrument(string instrument)
        {
            foreach (T element in this)
            {
                if (element.Instrument == instrument)
                {
                    return element.Index;
                }
            }
            return -1;
        }

        public delegate void PositionChangingHandler(BaseTableElementCollection<T> collection, out bool handled);

        public delegate void SizeChangedHandler(BaseTableElementCollection<T> collection);

        public delegate void ElementPropertyChangedHandler(BaseTableElement element, ElementPropertyEvent propertyEvent);
    }
}
