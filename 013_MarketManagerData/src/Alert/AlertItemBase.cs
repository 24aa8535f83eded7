using System;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Alert
{
    /// <summary>
    /// Bildet einen Alert ab.
    /// </summary>
    public abstract class AlertItemBase : ICloneable
    {
        /// <summary>
        /// Element-Typ.
        /// </summary>
        public abstract AlertItemType ItemType { get; }

        private string id = string.Empty;
        private string fieldId = string.Empty;
        private string instrument = string.Empty;
        private string symbol = string.Empty;
        private string market = string.Empty;
        private string fieldName = string.Empty;
        private string instrumentName = string.Empty;
        private bool mailAlert = true;
        private bool desktopAlert = true;
        private bool soundAlert = false;
        private bool smsAlert = false;
        private bool mobileAlert = false;
        private Galsato.Middleware.DataModel.Alert.AlertStatus status;
        private DateTime validTo = DateTime.MaxValue;
        private string comment;
        private ClientAlertState clientAlertState;

        private bool isLoadedFromServer = false;
        private bool isModified = false;
        private bool isSuspended = false;
        private Galsato.Middleware.DataModel.Alert.DataType dataType;

        /// <summary>
        /// Zählt, wie weit das Item in Bearbeitung ist.
        /// </summary>
        private int editCount;
        /// <summary>
        /// Wird gesetzt, wenn das Item bei Edit verändert wurde.
        /// </summary>
        private bool changedOnEdit;
        /// <summary>
        /// Wird gesetzt wenn Field Name neu ermittelt werden muss.
        /// </summary>
        private bool fieldNameDirty = true;

        /// <summary>
        /// Tritt ein, wenn im AlertItem Änderungen vorgenommen wurden.
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// Marks the item as modified; changes made while editing are reported once by EndEdit.
        /// </summary>
        protected void OnChanged()
        {
            this.OnChanged(true);
        }
        /// <summary>
        /// markModified false lets a change (Status) raise Changed without setting the item
        /// modified. A later call with false leaves an earlier true in place.
        /// </summary>
        protected void OnChanged(bool markModified)
        {
            if (markModified)
            {
                this.isModified = true;
            }
            // While any BeginEdit is open the event is only remembered; EndEdit fires it once when
            // the last edit closes.
            if (this.IsEditing)
            {
                this.changedOnEdit = true;
                return;
            }
            if (this.Changed != null)
            {
                this.Changed(this, System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// Server the item belongs to; set once in the constructor.
        /// </summary>
        protected readonly AlertServer AlertServer;
        /// <summary>
        /// Referenz auf das Element des das Item geclonet wurde.
        /// </summary>
        private AlertItemBase parent;
        /// <summary>
        /// Set by Clone to the item the copy was made from; null for originals.
        /// </summary>
        public AlertItemBase Parent
        {
            get
            {
                return this.parent;
            }
            internal set
            {
                this.parent = value;
            }
        }
        /// <summary>
        /// Gibt an, ob das Objekt eine Kopie ist.
        /// </summary>
        public bool IsClone
        {
            get
            {
                return this.Parent != null;
            }
        }

        /// <summary>
        /// ID.
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
            protected set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// FieldId des Alerts.
        /// </summary>
        public virtual string FieldId
        {
            get
            {
                return this.fieldId;
            }
            set
            {
                if (this.fieldId != value)
                {
                    this.fieldId = value;
                    this.fieldNameDirty = true;
                    this.OnChanged();
                }
            }
        }
        /// <summary>
        /// Paketnummer des Instruments des Alerts.
        /// </summary>
        public string Instrument
        {
            get
            {
                return this.instrument;
            }
            set
            {
                if (this.instrument != value)
                {
                    this.instrument = value;
                    this.OnChanged();
                }
            }
        }
        /// <summary>
        /// Symbol des Alerts.
        /// </summary>
        public virtual string Symbol
        {
            get
            {
                return this.symbol;
            }
            // Symbol, Market and InstrumentName change silently: no Changed event and no modified
            // flag.
            internal set
            {
                if (this.symbol != value)
                {
                    this.symbol = value;
                }
            }
        }
        /// <summary>
        /// Markt des Alerts.
        /// </summary>
        public virtual string Market
        {
            get
            {
                return this.market;
            }
            internal set
            {
                if (this.market != value)
                {
                    this.market = value;
                }
            }
        }
        /// <summary>
        /// FieldName des Alerts.
        /// </summary>
        public virtual string FieldName
        {
            get
            {
                return this.fieldName;
            }
            // Assigning a name clears the dirty flag, even with the same value only when it
            // differs; setting FieldId marks it dirty again.
            internal set
            {
                if (this.fieldName != value)
                {
                    this.fieldName = value;
                    this.fieldNameDirty = false;
                }
            }
        }
        /// <summary>
        /// Geliefertes instrumentName des Instruments.
        /// </summary>
        public string InstrumentName
        {
            get
            {
                return this.instrumentName;
            }
            internal set
            {
                if (this.instrumentName != value)
                {
                    this.instrumentName = value;
                }
            }
        }

        /// <summary>
        /// Gibt an ob ein Desktop Alert gewünscht ist.
        /// </summary>
        public bool DesktopAlert
        {
            get
            {
                return this.desktopAlert;
            }
            set
            {
                if (this.desktopAlert != value)
                {
                    this.desktopAlert = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Gibt an ob ein Mail Alert gewünscht ist.
        /// </summary>
        public bool MailAlert
        {
            get
            {
                return this.mailAlert;
            }
            set
            {
                if (this.mailAlert != value)
                {
                    this.mailAlert = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Gibt an ob ein Sound Alert gewünscht ist.
        /// </summary>
        public bool SoundAlert
        {
            get
            {
                return this.soundAlert;
            }
            set
            {
                if (this.soundAlert != value)
                {
                    this.soundAlert = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Gibt an ob ein Sms Alert gewünscht ist.
        /// </summary>
        public bool SmsAlert
        {
            get
            {
                return this.smsAlert;
            }
            set
            {
                if (this.smsAlert != value)
                {
                    this.smsAlert = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Gibt an ob ein Mobile Alert gewünscht ist.
        /// </summary>
        public bool MobileAlert
        {
            get
            {
                return this.mobileAlert;
            }
            set
            {
                if (this.mobileAlert != value)
                {
                    this.mobileAlert = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Gibt den ClientAlertState wieder.
        /// </summary>
        public ClientAlertState ClientAlertState
        {
            get
            {
                return this.clientAlertState;
            }
            set
            {
                if (this.clientAlertState != value)
                {
                    this.clientAlertState = value;
                    this.OnChanged();
                }
            }           
        }

        /// <summary>
        /// Status des Alerts.
        /// </summary>
        public Galsato.Middleware.DataModel.Alert.AlertStatus Status
        {
            get
            {
                return this.status;
            }
            set
            {
                if (this.status != value)
                {
                    this.status = value;
                    this.OnChanged(false);
                }
            }
        }
        /// <summary>
        /// Ablaufdatum des Alerts.
        /// </summary>
        public DateTime ValidTo
        {
            get
            {
                return this.validTo;
            }
            set
            {
                if (this.validTo != value)
                {
                    this.validTo = value;
                    this.OnChanged();
                }
            }
        }
        /// <summary>
        /// Kommentar des Alerts.
        /// Maximale Länge 200 Zeichen.
        /// </summary>
        public string Comment
        {
            get
            {
                // Truncation also runs on read, so a longer comment set through ImportValues or
                // MemberwiseClone is cut to 200 on first access.
                if (!string.IsNullOrEmpty(this.comment) && this.comment.Length > 200)
                {
                    this.comment = this.comment.Substring(0, 200);
                }
                return this.comment;
            }
            set
            {
                // Only non-empty values are cut to 200 characters; null and empty are stored as
                // given, e.g. a 250-character text keeps characters 0 to 199.
                if (!string.IsNullOrEmpty(value) && value.Length > 200)
                {
                    value = value.Substring(0, 200);
                }
                if (this.comment != value)
                {
                    this.comment = value;
                    this.OnChanged();
                }
            }
        }

        public bool IsLoadedFromServer
        {
            get
            {
                return this.isLoadedFromServer;
            }
            internal set
            {
                this.isLoadedFromServer = value;
            }
        }

        /// <summary>
        /// 's. GALSATO.Middleware.DataModel.Alert.DataType
        /// </summary>
        public Galsato.Middleware.DataModel.Alert.DataType DataType
        {
            get
            {
                return this.dataType;
            }
            // Set without change check or event, so DataType edits never mark the item modified.
            set
            {
                this.dataType = value;
            }
        }

        public bool IsModified
        {
            get
            {
                return this.isModified;
            }
        }

        public bool IsSuspended
        {
            get
            {
                return this.isSuspended;
            }
            // No event is raised and the modified flag is untouched.
            set
            {
                this.isSuspended = value;
            }
        }

        /// <summary>
        /// Gibt an ob das AlertItem geändert wird.
        /// Es werden keine OnChanged-Events ausgelöst, bis EndEdit aufgerufen wird.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return this.editCount > 0;
            }
        }

        /// <summary>
        /// Tells callers that FieldName must be fetched again for the current FieldId.
        /// </summary>
        protected internal bool FieldNameDirty
        {
            get
            {
                return this.fieldNameDirty;
            }
            set
            {
                this.fieldNameDirty = value;
            }
        }

        /// <summary>
        /// Abstrakter Konstruktor.
        /// Muss von erbenden Klassen neu definiert werden, ruft den Haupt-Konstruktor auf.
        /// </summary>
        /// <param name="id">ID des Alerts.</param>
        /// <param name="alertServer">Der zum Alert zugehörige Server.</param>
        internal AlertItemBase(string id, AlertServer alertServer)
        {
            // AlertServer must be set before Id, because assigning Id raises OnChanged.
            this.AlertServer = alertServer;
            // Setting Id raises OnChanged and marks the new item modified until SetInitiated is
            // called.
            this.Id = id;
        }

        /// <summary>
        /// Abstrakter Konstruktor.
        /// Muss von erbenden Klassen neu definiert werden, ruft den Haupt-Konstruktor auf.
        /// </summary>
        /// <param name="alertServer">Der zum Alert zugehörige Server.</param>
        internal AlertItemBase(AlertServer alertServer)
            : this(Guid.NewGuid().ToString(), alertServer)
        {
        }

        /// <summary>
        /// Clears the modified flag after an item is built or loaded, without raising Changed.
        /// </summary>
        internal void SetInitiated()
        {
            this.isModified = false;
        }

        /// <summary>
        /// Blendet Events während Änderund im Objekt aus.
        /// Muss am Ende der Bearbeitung mit EndEdit beendet werden.
        /// Kann auch mehrsam aufgerufen werden.
        /// Ausgeblendete Events erscheinen erst mit EndEdit.
        /// </summary>
        public void BeginEdit()
        {
            // Calls nest; each one needs a matching EndEdit before events resume.
            this.editCount++;
        }
        /// <summary>
        /// Aktiviert die Events nach BeginEdit wieder.
        /// Jeder Aufruf von BeginEdit muss mit EndEdit beendet werden.
        /// </summary>
        public void EndEdit()
        {
            // Extra EndEdit calls with no open edit are ignored, so the counter never goes below
            // zero.
            if (this.IsEditing)
            {
                this.editCount--;
                if (!this.IsEditing)
                {
                    if (this.changedOnEdit)
                    {
                        // One Changed event stands for all changes made during the edit; it also
                        // sets the modified flag.
                        this.OnChanged();
                        this.changedOnEdit = false;
                    }
                }
            }
        }
        /// <summary>
        /// Kopiert die übergebenen Werte in das aktuelle Objekt.
        /// </summary>
        /// <param name="referenceItem">AlertItem, welches kopiert werden soll.</param>
        internal virtual void ImportValues(AlertItemBase referenceItem)
        {
            // Wrapped in an edit so the many setters raise Changed at most once, at EndEdit.
            this.BeginEdit();
            this.ClientAlertState = referenceItem.clientAlertState;
            this.Comment = referenceItem.comment;
            this.DataType = referenceItem.dataType;
            this.DesktopAlert = referenceItem.desktopAlert;
            this.FieldId = referenceItem.fieldId;
            // FieldName comes after FieldId so the dirty flag is then restored from the reference
            // item below.
            this.FieldName = referenceItem.fieldName;
            this.Id = referenceItem.id;
            this.Instrument = referenceItem.instrument;
            this.InstrumentName = referenceItem.instrumentName;
            this.IsLoadedFromServer = referenceItem.isLoadedFromServer;
            // Written directly to copy the exact flag; the EndEdit below can still set it to true
            // if any value changed.
            this.isModified = referenceItem.isModified;
            // Must follow FieldId and FieldName, whose setters alter the dirty flag.
            this.FieldNameDirty = referenceItem.FieldNameDirty;
            this.IsSuspended = referenceItem.isSuspended;
            this.MailAlert = referenceItem.mailAlert;
            this.Market = referenceItem.market;
            this.MobileAlert = referenceItem.mobileAlert;
            // Parent is copied as well, so importing from a clone makes this item point to the
            // same original, unless this item is that original.
            if (referenceItem.parent != this)
            {
                this.Parent = referenceItem.parent;
            }
            this.SmsAlert = referenceItem.smsAlert;
            this.SoundAlert = referenceItem.soundAlert;
            this.Status = referenceItem.status;
            this.Symbol = referenceItem.symbol;
            this.ValidTo = referenceItem.validTo;
            this.EndEdit();
        }

        /// <summary>
        /// Aktualisiert die ID des aktuellen Alert-Items.
        /// Nur für ClientAlertState.New_Updated!
        /// </summary>
        internal void UpdateId(string newId)
        {
            this.Id = newId;
        }

        /// <summary>
        /// Erstellt eine Kopie des Objektes
        /// </summary>
        public virtual Object Clone()
        {
            // MemberwiseClone copies the event field too, so the original's subscribers are
            // removed from the copy; the original keeps them.
            AlertItemBase clone = (AlertItemBase)this.MemberwiseClone();
            if (clone.Changed != null)
            {
                foreach (EventHandler del in clone.Changed.GetInvocationList())
                {
                    clone.Changed -= del;
                }
            }
            // Set after the copy so IsClone is true for every copy, including copies of copies.
            clone.parent = this;
            return clone;
        }

        public virtual Object Clone(string newId)
        {
            // The new id is written to the field, so no Changed event is raised, and the copy
            // starts unmodified.
            AlertItemBase clone = (AlertItemBase)this.Clone();
            clone.id = newId;
            clone.SetInitiated();
            return clone;
        }

        /// <summary>
        /// Ermittelt AlertDefinition-Objekt für den Server. Abhängig vom ItemType
        /// </summary>
        public abstract Galsato.Middleware.DataModel.Alert.AlertDefinition GetAlertDefinition(string applicationId, string terminalUserId);
    }
}
