/*
 * Base for a chain-like object bound to one market symbol. The constructor checks read permission
 * and the symbol, then registers the symbol's field IDs with a FieldsConsumer whose callbacks
 * drive this object's state. Field updates arrive through the abstract fieldChangedCallback. The
 * first recap, or a notice that the instrument is unavailable, sets IsInitialized, and that change
 * raises RecapReceived once with the current IsValid. Name and Elements raise change events only
 * after initialization, so values loaded earlier are reported through RecapReceived instead.
 * SetName and SetElements here only validate state; derived types send the actual change.
 */
using MarketManager.Data.Fields;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data.Chains
{
    public abstract class ChainBase<T> : IChainBase, IDisposable
    {
        #region Events

        public event EventHandler<RecapReceivedEventArgs> RecapReceived;
        /// <summary>
        /// Raised only from the IsInitialized setter on its change from false to true, carrying
        /// IsValid at that moment.
        /// </summary>
        protected void OnRecapReceived(bool isValid)
        {
            if (RecapReceived != null)
            {
                RecapReceived(this, new RecapReceivedEventArgs(isValid));
            }
        }

        public event EventHandler<ChangedEventArgs<string>> NameChanged;
        protected void OnNameChanged(string newValue)
        {
            if (NameChanged != null)
            {
                NameChanged(this, new ChangedEventArgs<string>(newValue));
            }
        }

        public event EventHandler NameChangeError;
        protected void OnNameChangeError()
        {
            if (NameChangeError != null)
            {
                NameChangeError(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ChangedEventArgs<IEnumerable<T>>> ElementsChanged;
        protected void OnElementsChanged(IEnumerable<T> newValue)
        {
            if (ElementsChanged != null)
            {
                ElementsChanged(this, new ChangedEventArgs<IEnumerable<T>>(newValue));
            }
        }

        public event EventHandler ElementsChangeError;
        protected void OnElementsChangeError()
        {
            if (ElementsChangeError != null)
            {
                ElementsChangeError(this, EventArgs.Empty);
            }
        }

        public event EventHandler Deleted;
        protected void OnDeleted()
        {
            if (Deleted != null)
            {
                Deleted(this, EventArgs.Empty);
            }

        }

        #endregion

        #region Private Fields

        private bool isDisposed;
        /// <summary>
        /// Owned by this object. It is created in the constructor and set to null by Dispose.
        /// </summary>
        protected Fields.FieldsConsumer fieldsConsumer;
        private bool isInitialized;
        private bool isDeleted;
        private bool canRead;
        private bool canChange;

        private readonly string symbol;
        private string name;
        /// <summary>
        /// Replaced as a whole by the Elements setter and never changed in place.
        /// </summary>
        private ReadOnlyCollection<T> elemets;

        #endregion

        #region Public Properties

        public bool IsDisposed
        {
            get { return this.isDisposed; }
            private set { this.isDisposed = value; }
        }

        public virtual bool CanRead
        {
            get { return this.canRead; }
            protected set { this.canRead = value; }
        }

        public virtual bool CanChange
        {
            get { return this.canChange; }
            protected set { this.canChange = value; }
        }

        public bool IsInitialized
        {
            get { return this.isInitialized; }
            protected set
            {
                // RecapReceived is raised only on the change to true. Setting true again, or
                // setting false, raises nothing, so a second recap is not reported twice.
                if (this.isInitialized != value)
                {
                    this.isInitialized = value;
                    if (this.isInitialized)
                    {
                        this.OnRecapReceived(this.IsValid);
                    }
                }
            }
        }

        public bool IsValid
        {
            get { return this.isValid; }
            protected set { this.isValid = value; }
        }

        /// <summary>
        /// Starts true. In this class, only availabilityChangedCallback sets it to false.
        /// </summary>
        private bool isValid = true;

        public bool IsDeleted
        {
            get { return this.isDeleted; }
            protected set
            {
                this.isDeleted = value;
            }
        }

        public string Symbol
        {
            get { return this.symbol; }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            protected set
            {
                // An unchanged value raises nothing. Before initialization a new name is stored
                // silently.
                if (this.name != value)
                {
                    this.name = value;
                    if (this.IsInitialized)
                    {
                        this.OnNameChanged(this.name);
                    }
                }
            }
        }

        public ReadOnlyCollection<T> Elements
        {
            get
            {
                return this.elemets;
            }
            protected set
            {
                // Compares references, so any new collection counts as a change, even with the
                // same contents.
                if (this.elemets != value)
                {
                    this.elemets = value;
                    if (this.IsInitialized)
                    {
                        this.OnElementsChanged(this.elemets);
                    }
                }
            }
        }

        ReadOnlyCollection<object> IChainBase.Elements
        {
            get
            {
                // Before any elements are loaded this returns null.
                if (this.elemets == null)
                {
                    return null;
                }

                // Each call builds a new object-typed copy; for example, three string elements
                // give a fresh three-item collection.
                return new ReadOnlyCollection<object>(this.elemets.Select(p => (object)p).ToList());
            }
        }

        #endregion

        #region Constructors


        public ChainBase(DataContext dataContext, string symbol)
        {
            if (dataContext == null)
            {
                throw new ArgumentNullException("dataContext");
            }

            // CanRead is a virtual call made before any derived constructor body runs, and the
            // base backing field is still false here. Construction proceeds only if an override
            // returns true without relying on derived constructor state.
            if (!this.CanRead)
            {
                throw new NotPermissionedException();
            }

            // Also a virtual call, made before the derived constructor runs.
            if (!this.IsValidSymbol(symbol))
            {
                throw new ArgumentException("Value of symbol is not valid.", "symbol");
            }

            // The callbacks passed here are this object's virtual methods, so derived overrides
            // receive the field events.
            this.fieldsConsumer = new FieldsConsumer(dataContext, this, this.fieldChangedCallback, this.recapReceivedCallback, this.availabilityChangedCallback);
            // Assigned before the loop below, because every Add reads Symbol.
            this.symbol = symbol;

            // All requested field IDs are added inside one SuspendAddRemove and ResumeAddRemove
            // pair.
            this.fieldsConsumer.SuspendAddRemove();
            foreach (string fieldId in this.FieldsIdsToRequest)
            {
                this.fieldsConsumer.Add(this.Symbol, fieldId);
            }
            this.fieldsConsumer.ResumeAddRemove();
        }


        /// <summary>
        /// Checks, in order, disposed, permission, validity and deletion, and throws on the first
        /// that fails. It changes nothing itself, so overrides call it first and then send the
        /// change.
        /// </summary>
        public virtual void SetName(string value)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (!this.CanChange)
            {
                throw new NotPermissionedException();
            }

            if (!this.IsValid)
            {
                throw new AccessingInvalidInstanceException();
            }

            if (this.IsDeleted)
            {
                throw new AccessingDeletedInstanceException();
            }
        }

        /// <summary>
        /// Same checks as SetName. The value itself is not inspected here.
        /// </summary>
        public virtual void SetElements(IEnumerable<T> value)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (!this.CanChange)
            {
                throw new NotPermissionedException();
            }

            if (!this.IsValid)
            {
                throw new AccessingInvalidInstanceException();
            }

            if (this.IsDeleted)
            {
                throw new AccessingDeletedInstanceException();
            }
        }

        void IChainBase.SetElements(IEnumerable value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Every element must be a T. With T as string, a null element fails the is test and is
            // rejected as well.
            if (value.Cast<object>().Any(p => !(p is T)))
            {
                throw new ArgumentException("Value contains Elements of an incompatible Type.", "value");
            }

            // The sequence is enumerated a second time, lazily, by whatever consumes the typed
            // overload's argument.
            this.SetElements(value.Cast<T>());
        }

        #endregion

        #region Private Methods

        protected abstract List<String> FieldsIdsToRequest { get; }
        protected abstract bool IsValidSymbol(string value);
        protected abstract void fieldChangedCallback(Field sender);

        /// <summary>
        /// Watchlist loads its field values before calling this, so they are in place when
        /// RecapReceived fires.
        /// </summary>
        protected virtual void recapReceivedCallback()
        {
            this.IsInitialized = true;
        }

        protected virtual void availabilityChangedCallback(FieldsConsumer.AvailabilityChangedReason reason, Dictionary<string, FieldList> fields)
        {
            if (reason == FieldsConsumer.AvailabilityChangedReason.InstrumentUnavailable)
            {
                // IsValid is set before IsInitialized so that the RecapReceived raised by the
                // setter reports false. If the object was already initialized, no event fires and
                // only IsValid changes.
                this.IsValid = false;
                this.IsInitialized = true;
            }
        }

        #endregion

        #region IDisposable

        public virtual void Dispose()
        {
            // A second Dispose throws instead of returning.
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("Watchlist");
            }

            if (this.fieldsConsumer != null)
            {
                this.fieldsConsumer.Dispose();
                this.fieldsConsumer = null;
            }

            this.IsDisposed = true;
        }

        #endregion
    }
}
