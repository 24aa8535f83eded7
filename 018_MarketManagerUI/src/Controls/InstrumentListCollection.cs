using System.Collections.ObjectModel;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// The instruments of an InstrumentListEditor; every instrument added or removed (Clear
    /// included) is announced, so the editor keeps its grid and field subscriptions in step.
    /// </summary>
    public class InstrumentListCollection : Collection<string>
    {
        public delegate void InstrumentEventHandler(object sender, InstrumentEventArgs e);

        public event InstrumentEventHandler InstrumentAdded;
        public event InstrumentEventHandler InstrumentRemoved;

        protected override void InsertItem(int index, string item)
        {
            base.InsertItem(index, item);
            InstrumentAdded?.Invoke(this, new InstrumentEventArgs(item));
        }

        protected override void RemoveItem(int index)
        {
            string item = this[index];
            base.RemoveItem(index);
            InstrumentRemoved?.Invoke(this, new InstrumentEventArgs(item));
        }

        protected override void SetItem(int index, string item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
    }
}
