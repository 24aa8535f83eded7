/*
 * Sizes and borders a table's header and value elements along one axis as a single sequence,
 * headers first. AutoSizeElements walks every visible element and resolves its sizing mode through
 * GetAutoSizeMode. It subtracts fixed and fitted sizes and splits from the available points, then
 * shares what remains among the approximately-equal and optimize-size elements. Both element
 * collections are suspended during sizing so their per-change re-layout waits, then resumed
 * headers first so the value collection can start where the last header ends. CheckBorder sets
 * each visible element's begin and end border adjustments from the BorderType flags.
 */
using System;
using System.Collections.Generic;
using MarketManager.Ui.Matrix.CellViewers;
using System.Drawing;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class BaseElementsCollection<T> where T : BaseTableElement, IDisposable
    {
        /// <summary>
        /// Owning table control; paint suspension and offset and visible-range recalculation go
        /// through it, and Dispose clears it.
        /// </summary>
        protected ITableControl parent;

        /// <summary>
        /// Collection-wide fallback mode, consulted by GetAutoSizeMode only after the element and
        /// its own collection report Default.
        /// </summary>
        private AutoSizeMode autoSizeMode = AutoSizeMode.FittedSize;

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

        /// <summary>
        /// The base returns null; derived classes override HeaderCollection and ValueCollection to
        /// supply the collections that the sizing, enumeration and border members read.
        /// </summary>
        protected virtual BaseTableElementCollection<T> HeaderCollection
        {
            get { return null; }
        }

        protected virtual BaseTableElementCollection<T> ValueCollection
        {
            get { return null; }
        }

        /// <summary>
        /// Builds a new array on each call, header elements first and then value elements, each in
        /// collection order; hidden elements are included.
        /// </summary>
        public T[] AllElements
        {
            get
            {
                List<T> allElements = new List<T>();
                allElements.AddRange(HeaderCollection.ToArray());
                allElements.AddRange(ValueCollection.ToArray());
                return allElements.ToArray();
            }
        }

        public BaseElementsCollection(ITableControl parentControl)
        {
            parent = parentControl;
        }

        private SingleBorderType borderType;

        /// <summary>
        /// Setting the flags immediately recomputes each visible element's border adjustments
        /// through CheckBorder.
        /// </summary>
        internal SingleBorderType BorderType
        {
            get { return borderType; }
            set
            {
                borderType = value;
                CheckBorder();
            }
        }

        /// <summary>
        /// Resolves the effective mode by precedence: the element's own mode, then the value
        /// collection's if the element belongs to it, then the header collection's, then this
        /// object's, and FittedSize when every level says Default. For example, an element left at
        /// Default inside a value collection set to OptimizeSize resolves to OptimizeSize.
        /// </summary>
        protected virtual AutoSizeMode GetAutoSizeMode(T element)
        {
            if (element.AutoSizeMode != AutoSizeMode.Default)
                return element.AutoSizeMode;
            else
                if (ValueCollection.Contains(element) && ValueCollection.AutoSizeMode != AutoSizeMode.Default)
                    return ValueCollection.AutoSizeMode;
                else
                    if (HeaderCollection.Contains(element) && HeaderCollection.AutoSizeMode != AutoSizeMode.Default)
                        return HeaderCollection.AutoSizeMode;
                    else
                        if (autoSizeMode != AutoSizeMode.Default)
                            return this.AutoSizeMode;
                        else
                            return AutoSizeMode.FittedSize;
        }

        /// <summary>
        /// Hook for derived classes to fit one element's size; the base does nothing, so FittedSize
        /// and forced FixedSize elements keep their current size.
        /// </summary>
        internal virtual void AutoSizeElement(T element, bool forceAutosize)
        {
        }

        /// <summary>
        /// controlSizeInPoints is the total space to fill; ControlSize tracks what is left after
        /// each deduction and can go negative when content needs more than the space.
        /// </summary>
        internal void AutoSizeElements(bool forceAutosize,
            int controlSizeInPoints
            )
        {
            // Nothing is sized without a parent container of non-empty size.
            if (parent.ParentContainer == null || parent.ParentContainer.Size == Size.Empty) return;
            parent.SuspendPaint();
            // While suspended, each size change an element raises skips the collection's
            // re-layout; the single re-layout happens on ResumeAddRemove.
            HeaderCollection.SuspendAddRemove();
            ValueCollection.SuspendAddRemove();

            int autoSizeCount = 0;
            int useSizeSum = 0;
            int ControlSize = controlSizeInPoints;
            int equalSizeCount = 0;
            List<T> approximatelyEqualSizeElements = new List<T>();
            Dictionary<T, int> optimizeSizeElements = new Dictionary<T, int>();
            int maxSizeForMaxFittedSizeElements = 0;

            // Hidden elements and ComplexColumn elements are skipped entirely, so they neither
            // take space nor have their split deducted.
            foreach (T element in AllElements)
            {
                if (element.Visible && !(element is ComplexColumn))
                {
                    switch (GetAutoSizeMode(element))
                    {
                        case AutoSizeMode.FittedSize:
                            AutoSizeElement(element, forceAutosize);
                            ControlSize -= element.SizeInPoints;
                            break;
                        // MaxFittedSize elements only record the largest fitted size here; they
                        // receive it after the loop and are not deducted from ControlSize.
                        case AutoSizeMode.MaxFittedSize:
                            int size = element.GetFittedSize();
                            maxSizeForMaxFittedSizeElements = Math.Max(maxSizeForMaxFittedSizeElements, size);
                            break;
                        case AutoSizeMode.FixedSize:
                            if (forceAutosize)
                            {
                                AutoSizeElement(element, forceAutosize);
                            }
                            ControlSize -= element.SizeInPoints;
                            break;
                        // OptimizeSize elements reserve their fitted size now and get a share of
                        // the leftover later; the fitted size is kept per element for that step.
                        case AutoSizeMode.OptimizeSize:
                            int elementSize = element.GetFittedSize();
                            useSizeSum += elementSize;
                            autoSizeCount++;
                            optimizeSizeElements.Add(element, elementSize);

                            ControlSize -= elementSize;
                            break;
                        case AutoSizeMode.ApproximatelyEqualSize:
                            equalSizeCount++;
                            approximatelyEqualSizeElements.Add(element);
                            break;
                    }
                    // Each counted element's split gap is deducted whatever its mode.
                    ControlSize -= element.Split;
                }
            }

            int count = 0;

            if (maxSizeForMaxFittedSizeElements > 0)
            {
                // Every element resolving to MaxFittedSize gets the common width; hidden ones
                // store 0 through the SizeInPoints setter.
                foreach (T element in AllElements)
                    if (GetAutoSizeMode(element) == AutoSizeMode.MaxFittedSize)
                    {
                        element.SizeInPoints = maxSizeForMaxFittedSizeElements;
                    }
            }
            if (equalSizeCount > 0)
            {
                // Leftover space is split evenly and the remainder goes one point each to the
                // first elements: 10 points over 3 elements gives 4, 3 and 3. The clamped size
                // actually stored is what gets deducted.
                if (ControlSize > 0)
                {
                    int sizeByElement = approximatelyEqualSizeElements.Count > 0 ? ControlSize / approximatelyEqualSizeElements.Count : 0;
                    int additinalSize = approximatelyEqualSizeElements.Count > 0 ? ControlSize % approximatelyEqualSizeElements.Count : 0;

                    foreach (T element in approximatelyEqualSizeElements)
                    {
                        element.SizeInPoints = sizeByElement + (additinalSize > 0 ? 1 : 0);
                        if (additinalSize > 0) additinalSize--;
                        ControlSize -= element.SizeInPoints;
                    }
                }
            }

            if (autoSizeCount > 0)
            {
                // The leftover, positive or negative, is divided by the optimize count and added
                // to each fitted size; the last element takes whatever ControlSize is left, minus
                // one. With 10 points over 3 elements the first two get +3 each and the last gets
                // +3 (4 left, minus 1).
                if (ControlSize != 0)
                {
                    int sizeByElement = ControlSize / autoSizeCount;
                    foreach (T element in optimizeSizeElements.Keys)
                    {
                        if (count < autoSizeCount - 1)
                        {
                            element.SizeInPoints = optimizeSizeElements[element] + sizeByElement;
                            ControlSize -= sizeByElement;
                        }
                        else
                        {
                            element.SizeInPoints = optimizeSizeElements[element] + ControlSize - 1;
                        }
                        count++;
                    }
                }
            }
            // Headers resume first so their positions are final. The value collection's start is
            // then set to the last header's absolute end while that collection is still suspended,
            // so the assignment does no re-layout, and its resume re-lays it once from the new
            // start.
            HeaderCollection.ResumeAddRemove();
            parent.InitOffsetPoint();
            if (HeaderCollection.Count > 0)
            {
                ValueCollection.BeginAbsolutePosition = HeaderCollection[HeaderCollection.Count - 1].Absolute.End;
            }
            ValueCollection.ResumeAddRemove();
            parent.InitVisibleRange();
            parent.ResumePaint(false);
            parent.CheckTableSize();
        }

        /// <summary>
        /// All elements whose Visible flag is set, headers first, whether or not they are scrolled
        /// into view.
        /// </summary>
        protected T[] AllVisibleElements
        {
            get
            {
                List<T> allElements = new List<T>();
                allElements.AddRange(HeaderCollection.visibleElements.ToArray());
                allElements.AddRange(ValueCollection.visibleElements.ToArray());
                return allElements.ToArray();
            }
        }

        /// <summary>
        /// Walks visible elements in header-then-value order. The first gets a begin adjustment of
        /// 1 only with FirstLine set, and later ones only with InnerLines set; the last gets an end
        /// adjustment of 1 only when LastLine is not set. With FirstLine and InnerLines over three
        /// elements, begins are 1, 1, 1 and ends are 0, 0, 1.
        /// </summary>
        protected void CheckBorder()
        {
            int i = 0;
            T[] allV = AllVisibleElements;
            foreach (T element in allV)
            {
                if (
                    (i == 0 && (borderType & SingleBorderType.FirstLine) == SingleBorderType.FirstLine) ||
                    (i > 0 && (borderType & SingleBorderType.InnerLines) == SingleBorderType.InnerLines))
                {
                    element.DifferenceCellBegin = 1;
                }
                else
                {
                    element.DifferenceCellBegin = 0;
                }

                if (i == allV.Length - 1 && !((borderType & SingleBorderType.LastLine) == SingleBorderType.LastLine))
                {
                    element.DifferenceCellEnd = 1;
                }
                else
                {
                    element.DifferenceCellEnd = 0;
                }
                i++;
            }
        }

        /// <summary>
        /// Elements currently inside the viewport, taken from each collection's justVisibleElements
        /// list, headers first.
        /// </summary>
        protected T[] AllJustVisibleElements
        {
            get
            {
                List<T> allElements = new List<T>();
                allElements.AddRange(HeaderCollection.justVisibleElements.ToArray());
                allElements.AddRange(ValueCollection.justVisibleElements.ToArray());
                return allElements.ToArray();
            }
        }

        /// <summary>
        /// Each non-null collection is disposed, which deletes and disposes its elements.
        /// </summary>
        public virtual void Dispose()
        {
            parent = null;
            if (ValueCollection != null)
            {
                ValueCollection.Dispose();
            }
            if (HeaderCollection != null)
            {
                HeaderCollection.Dispose();
            }
        }
    }
}
