/*
 * Models a text alert, a limit on one field of an instrument, described by an operator and a
 * comparison value in AlertCharValues. Changing Symbol, Market or FieldId looks up field values
 * through AlertServer.TryGetFieldValues and keeps them in FieldValues. GetAlertDefinition turns
 * the item and its delivery switches into an AlertDefinition for a given application and user.
 * ImportValues and Clone copy the text-specific state on top of what the base class copies.
 */
using System;
using System.Data.SqlClient;
using Galsato.Middleware.DataModel.Alert;
using MarketManager.Core;
using MarketManager.Data.Common;

namespace MarketManager.Data.Alert
{
    /// <summary>
    /// Represents a galsato alert.
    /// </summary>
    public class TextAlertItem : AlertItemBase
    {
		#region private member fields


        /// <summary>
        /// Created together with the item, so DescriptiveText and Clone can read its members before
        /// any value has been assigned.
        /// </summary>
        private AlertCharacterValues alertCharValues = new AlertCharacterValues();

        /// <summary>
        /// Filled only by TryGetFieldValues in the three key setters or by ImportValues; the out
        /// parameter overwrites it on every lookup, whatever that lookup finds.
        /// </summary>
        private FieldValueEntry fieldValues;
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the preset alert character values, only used for Text alert
        /// </summary>
        public AlertCharacterValues AlertCharValues
        {
            get { return alertCharValues; }
            // Compares references, so assigning the same object again raises no Changed event,
            // while an equal but new object does.
            set
            {
                if (alertCharValues != value)
                {
                    alertCharValues = value;
                    OnChanged();
                }
            }
        }


        public FieldValueEntry FieldValues
        {
            get { return fieldValues; }
        }



        /// <summary>
        /// Gets the type of this alert
        /// </summary>
        public override AlertItemType ItemType
        {
            get { return AlertItemType.Text; }
        }

        /// <summary>
        /// Returns the translated descriptive text.
        /// </summary>
        public string DescriptiveText
        {
            get
            {
                // The result has three lines: the translated header, then a label with the
                // operator name in single quotes and a period, then a label with the boundary
                // value in the same form.
                string descriptiveText = string.Empty;

                descriptiveText = AppUtils.Translations["DATA.ALERT_Das Limit wird mit folgenden Werten eingestellt"];
                descriptiveText += Environment.NewLine;

                descriptiveText += AppUtils.Translations["DATA.ALERT_Typ Änderung"] + " '" + alertCharValues.BoundaryOperator.ToString() + "'. ";
                descriptiveText += Environment.NewLine;
                descriptiveText += AppUtils.Translations["DATA.ALERT_Vergleichswert"] + " '" + alertCharValues.BoundaryValue + "'. ";

                return descriptiveText;
            }
        }

        /// <summary>
        /// Gets the field ID.
        /// </summary>
        public override string FieldId
        {
            get { return base.FieldId; }
            // The lookup runs only when the id actually changes, and before the base value is
            // replaced, using the new id with the current Symbol and Market. For example, changing
            // FieldId to F2 while Symbol is S and Market is M looks up (S, M, F2). Market and
            // Symbol follow the same pattern.
            set
            {
                if (base.FieldId != value)
                    AlertServer.TryGetFieldValues(this.Symbol, Market, value, out this.fieldValues);
                base.FieldId = value;
            }            
        }

        /// <summary>
        /// Gets the market ID/symbol.
        /// </summary>
        public override string Market
        {
            get { return base.Market; }
            internal set
            {
                if (base.Market != value)
                    AlertServer.TryGetFieldValues(this.Symbol, value, FieldId, out this.fieldValues);
                base.Market = value;
            }            
        }

        /// <summary>
        /// Gets the instrument ID.
        /// </summary>
        public override string Symbol
        {
            get { return base.Symbol; }
            internal set
            {
                if (base.Symbol != value)
                    AlertServer.TryGetFieldValues(value, Market, FieldId, out this.fieldValues);
                base.Symbol = value;
            }            
        }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextAlertItem" /> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="alertServer">The alert server.</param>
        internal TextAlertItem(string id, AlertServer alertServer)
            : base(id, alertServer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextAlertItem" /> class.
        /// </summary>
        /// <param name="alertServer">The alert server.</param>
        internal TextAlertItem(AlertServer alertServer) : base(alertServer)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds a fresh definition on each call without changing the item. Delivery flags are set
        /// for each enabled channel, and then desktop, e-mail and application are forced to count
        /// as specified.
        /// </summary>
        public override AlertDefinition GetAlertDefinition(string applicationId, string terminalUserId)
        {
            AlertDefinition alertDef = new AlertDefinition();

            // set alert info types
            if (MailAlert)
            {
                alertDef.AlertInformationTypeEMailSpecified = true;
                alertDef.AlertInformationTypeEMail = true;
            }

            if (DesktopAlert)
            {
                alertDef.AlertInformationTypeDesktopSpecified = true;
                alertDef.AlertInformationTypeDesktop = true;
            }

            if (SoundAlert)
            {
                alertDef.AlertInformationTypeSoundSpecified = true;
                alertDef.AlertInformationTypeSound = true;
            }

            if (MobileAlert)
            {
                alertDef.AlertInformationTypeMobileSpecified = true;
                alertDef.AlertInformationTypeMobile = true;
            }

            // These lines run after the channel checks, so desktop and e-mail are always marked
            // specified and are sent as false when the channel is off. Sound and mobile stay
            // unspecified in that case.
            alertDef.AlertInformationTypeDesktopSpecified = true;
            alertDef.AlertInformationTypeEMailSpecified = true;

            alertDef.AlertInformationTypeApplication = true;
            alertDef.AlertInformationTypeApplicationSpecified = true;

            // SMS is never requested, whatever the item's settings.
            alertDef.AlertInformationTypeSMS = false;
            alertDef.AlertInformationTypeSMSSpecified = false;

            // set alert comment
            if (!string.IsNullOrEmpty(Comment))
                alertDef.AlertInfoText = Comment;
            else
                alertDef.AlertInfoText = "";

            // set alert type
            alertDef.AlertType = AlertType.text;

            // set application ID
            alertDef.ApplicationID = applicationId;

            // set valid-to date
            alertDef.DateValidTo = ValidTo;
            alertDef.DateValidToSpecified = true;

            // A suspended item is suspended with no end date by using DateTime.MaxValue. An active
            // item still gets an empty Suspension with both Specified flags false, so Suspension
            // is never null.
            if (IsSuspended)
            {
                alertDef.Suspension = new Suspension();
                alertDef.Suspension.DoSuspend = true;
                alertDef.Suspension.DoSuspendSpecified = true;
                alertDef.Suspension.SuspendUntilSpecified = true;
                alertDef.Suspension.SuspendUntil = DateTime.MaxValue;
            }
            else
            {
                alertDef.Suspension = new Suspension();
                alertDef.Suspension.DoSuspendSpecified = false;
                alertDef.Suspension.SuspendUntilSpecified = false;
            }


            alertDef.UserId = terminalUserId;

            // Joins user, instrument and field id with semicolons; for example, user u1,
            // instrument ABC and field F1 give u1;ABC;F1.
            alertDef.AlertName = terminalUserId + ";" + Instrument + ";" + FieldId;

            return alertDef;
        }
               
        #endregion

        #region AlertItemBase Members


        /// <summary>
        /// Imports the values from another alert object to the current instance.
        /// </summary>
        /// <param name="referenceItem">The reference item.</param>
        internal override void ImportValues(AlertItemBase referenceItem)
        {
            // Everything, including the base import, happens between BeginEdit and EndEdit.
            BeginEdit();

            base.ImportValues(referenceItem);

            // A reference of another alert type contributes only the base values, and the
            // text-specific state is left as it was.
            if (referenceItem is TextAlertItem)
            {
                // A new AlertCharacterValues is assigned through the property, which raises
                // Changed because the reference differs. The members are then copied into it
                // through the field, so the two items share no char-values object.
                TextAlertItem alert = (TextAlertItem)referenceItem;

                // alert char values
                this.AlertCharValues = new AlertCharacterValues();
                this.alertCharValues.AlertRestart = alert.alertCharValues.AlertRestart;
                this.alertCharValues.AlertRestartSpecified = alert.alertCharValues.AlertRestartSpecified;
                this.alertCharValues.BoundaryOperator = alert.alertCharValues.BoundaryOperator;
                this.alertCharValues.BoundaryValue = alert.alertCharValues.BoundaryValue;
                this.alertCharValues.FieldId = alert.alertCharValues.FieldId;
                this.alertCharValues.InitialValue = alert.alertCharValues.InitialValue;
                this.alertCharValues.galsatoSymbol = alert.alertCharValues.galsatoSymbol;

                // When the source has field values, they are copied into this instance's
                // fieldValues object, which is created first if missing. The values list is shared by
                // reference, not copied.
                if (alert.fieldValues != null)
                {
                    if (this.fieldValues == null)
                        this.fieldValues = new FieldValueEntry();
                    this.fieldValues.fieldValueKey = alert.fieldValues.fieldValueKey;
                    this.fieldValues.operatorListIndex = alert.fieldValues.operatorListIndex;
                    this.fieldValues.operatorListIndexSpecified = alert.fieldValues.operatorListIndexSpecified;
                    this.fieldValues.values = alert.fieldValues.values;
                }
                else
                    this.fieldValues = null;

            }

            EndEdit();
        }

        /// <summary>
        /// base.Clone supplies the copy. Here only the char values get their own new object with
        /// the seven members copied, so editing the clone's limit leaves this item unchanged;
        /// fieldValues is not re-created here.
        /// </summary>
        public override object Clone()
        {
            TextAlertItem item = (TextAlertItem)base.Clone();
            item.BeginEdit();

            // alert char values
            item.AlertCharValues = new AlertCharacterValues();
            item.AlertCharValues.AlertRestart = this.AlertCharValues.AlertRestart;
            item.AlertCharValues.AlertRestartSpecified = this.AlertCharValues.AlertRestartSpecified;
            item.AlertCharValues.BoundaryOperator = this.AlertCharValues.BoundaryOperator;
            item.AlertCharValues.BoundaryValue = this.AlertCharValues.BoundaryValue;
            item.AlertCharValues.FieldId = this.AlertCharValues.FieldId;
            item.AlertCharValues.InitialValue = this.AlertCharValues.InitialValue;
            item.AlertCharValues.galsatoSymbol = this.AlertCharValues.galsatoSymbol;

            item.EndEdit();
            return item;
        }
        #endregion
    }
}
