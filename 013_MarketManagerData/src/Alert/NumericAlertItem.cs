using Galsato.Middleware.DataModel.Alert;
using MarketManager.Core;
using System;

namespace MarketManager.Data.Alert
{
	/// <summary>
	/// A numeric alert with optional low and high limits, each either absolute or a percent of
	/// InitialValue, plus an optional restart by absolute or percent change.
	/// </summary>
	public class NumericAlertItem : AlertItemBase
	{
        private double? restartPercentChange;
        private double? restartAbsolutChange;
        private double? lowBoundary;
        private double? highBoundary;
        private double initialValue;
        private bool isInteger;
        private bool isHighBoundaryPercent;
        private bool isLowBoundaryPercent;
        private bool lowBoundaryTrailing;
        private bool lowBoundaryTrailingSpecified;

        /// <summary>
        /// Gets or sets the percent value of price to restart the alert.
        /// </summary>
        /// <value>Gets or sets the percent value of price to restart the alert.</value>
        public double? RestartPercentChange
        {
            get { return restartPercentChange; }
            set
            {
                if (restartPercentChange != value)
                {
                    restartPercentChange = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the absolute value of price to restart the alert.
        /// </summary>
        /// <value>Gets or sets the absolute value of price to restart the alert.</value>
        public double? RestartAbsolutChange
        {
            get { return restartAbsolutChange; }
            set
            {
                if (restartAbsolutChange != value)
                {
                    restartAbsolutChange = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the lower boundary of the alert.
        /// </summary>
        /// <value>Gets or sets the lower boundary of the alert.</value>
        public double? LowBoundary
        {
            get { return lowBoundary; }
            set
            {
                if (lowBoundary != value)
                {
                    lowBoundary = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the upper boundary of the alert.
        /// </summary>
        /// <value>Gets or sets the upper boundary of the alert.</value>
        public double? HighBoundary
        {
            get { return highBoundary; }
            set
            {
                if (highBoundary != value)
                {
                    highBoundary = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the initial value of the alert. Will be used for incrementel alerts in percent
        /// </summary>
        /// <value>Gets or sets the initial value of the alert. Will be used for incrementel alerts in percent</value>
        public double InitialValue
        {
            // Unlike the limit setters, this setter raises no OnChanged.
            get { return initialValue; }
            set { initialValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use integer numbers or decimals.
        /// </summary>
        /// <value>Gets or sets a value indicating whether to use integer numbers or decimals.</value>
        public bool IsInteger
        {
            get { return isInteger; }
            set
            {
                if (isInteger != value)
                {
                    isInteger = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the upper boundary is a percent.
        /// </summary>
        /// <value>Gets or sets a value indicating whether the upper boundary is a percent.</value>
        public bool IsHighBoundaryPercent
        {
            // Raises no OnChanged, even though switching it changes how HighBoundary is read and
            // sent.
            get { return isHighBoundaryPercent; }
            set { isHighBoundaryPercent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the lower boundary is a percent.
        /// </summary>
        /// <value>Gets or sets a value indicating whether the lower boundary is a percent.</value>
        public bool IsLowBoundaryPercent
        {
            // Raises no OnChanged, even though switching it changes how LowBoundary is read and
            // sent.
            get { return isLowBoundaryPercent; }
            set { isLowBoundaryPercent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the lower boundary is trailing.
        /// </summary>
        /// <value>Gets or sets a value indicating whether the lower boundary is trailing.</value>
        public bool LowBoundaryTrailing
        {
            get { return lowBoundaryTrailing; }
            set { lowBoundaryTrailing = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the lower boundary is specified.
        /// </summary>
        /// <value>Gets or sets a value indicating whether the lower boundary is specified.</value>
        public bool LowBoundaryTrailingSpecified
        {
            get { return lowBoundaryTrailingSpecified; }
            set { lowBoundaryTrailingSpecified = value; }
        }

        /// <summary>
        /// Gets a textual representation of the alert parameters.
        /// </summary>
        /// <value>A textual representation of the alert parameters</value>
        public string DescriptiveText
		{
			get
			{
                string text = string.Empty;

				text = MarketManager.Core.AppUtils.Translations["DATA.ALERT_Das Limit wird mit folgenden Werten eingestellt"] + Environment.NewLine;

                if (lowBoundary != null && !this.isLowBoundaryPercent)
                {
                    // Absolute limits are shown with the default double formatting, not the N5
                    // format used for percent limits.
                    text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Untere Grenze"] + " " + this.lowBoundary.Value;
                }
                else if (lowBoundary != null && this.isLowBoundaryPercent)
                {
                    // Turns the stored percent back into an absolute limit, the inverse of
                    // UpdateLowBoundary. InitialValue 100 and 10 % give 100 - 10 = 90, shown with
                    // five decimals in the configured number format.
                    text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Untere Grenze"] + " " + (this.InitialValue - ((this.InitialValue * this.lowBoundary) / 100)).Value.ToString("N5", AppUtils.Settings.NumberFormatInfo);
                }
                else if (lowBoundary == null)
                {
                    text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Keine untere Grenze"];
                }


                text += Environment.NewLine;

                if (this.highBoundary != null && !this.isHighBoundaryPercent)
                {
                    text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Obere Grenze"] + " " + this.highBoundary.Value;
                }
                else if (this.highBoundary != null && this.isHighBoundaryPercent)
                {
                    // InitialValue 100 and 10 % give 100 + 10 = 110.
                    text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Obere Grenze"] + " " + (this.InitialValue + ((this.InitialValue * this.highBoundary) / 100)).Value.ToString("N5", AppUtils.Settings.NumberFormatInfo);
                }
                else if (highBoundary == null)
                {
                    text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Keine obere Grenze"];
                }

				text += Environment.NewLine;

				// Here the absolute restart change is shown when both restart values are set.
				// AlertNumericValues sends the percent one in that case.
				if (this.RestartAbsolutChange != null)
					text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Neustart des Limits mit Veränderung um"] + " " + this.RestartAbsolutChange.Value;
				else if (this.RestartPercentChange != null)
					text += MarketManager.Core.AppUtils.Translations["DATA.ALERT_Neustart des Limits mit Veränderung um"] + " " + this.RestartPercentChange.Value + "%";


				return text;
			}
		}

        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
		public override AlertItemType ItemType
		{
            get { return AlertItemType.Numeric; }
		}

        internal NumericAlertItem(string id, AlertServer alertServer) : base(id, alertServer)
        {
        }

        internal NumericAlertItem(AlertServer alertServer) : base(alertServer)
        {
        }

        /// <summary>
        /// Takes an absolute value and stores it in whatever unit IsLowBoundaryPercent selects.
        /// </summary>
        internal void UpdateLowBoundary(double value)
        {
            if (!Nullable.Equals(this.lowBoundary, value))
            {
                if (this.IsLowBoundaryPercent)
                {
                    // Stores the low limit as a percent below InitialValue, sign flipped so a drop
                    // reads positive. InitialValue 100 and value 90 give (0.9 - 1) * -100 = 10. An
                    // InitialValue of 0 yields an infinite or NaN double rather than an exception.
                    this.lowBoundary = ((value / this.InitialValue) - 1) * -100;
                }
                else
                {
                    this.lowBoundary = value;
                }

                // Writes the field directly instead of using the LowBoundary setter, so the
                // setter's OnChanged() is not raised. OnChanged(false) is raised instead.
                OnChanged(false);
            }
        }

        /// <summary>
        /// Takes an absolute value and stores it in whatever unit IsHighBoundaryPercent selects.
        /// </summary>
        internal void UpdateHighBoundary(double value)
        {
            if (!Nullable.Equals(this.highBoundary, value))
            {
                if (this.IsHighBoundaryPercent)
                {
                    // Stores the high limit as a percent above InitialValue. InitialValue 100 and
                    // value 110 give (1.1 - 1) * 100 = 10.
                    this.highBoundary = ((value / this.InitialValue) - 1) * 100;
                }
                else
                {
                    this.highBoundary = value;
                }

                OnChanged(false);
            }
        }

        internal override void ImportValues(AlertItemBase referenceItem)
        {
            // The base values and all numeric fields are imported between one BeginEdit and
            // EndEdit pair.
            this.BeginEdit();

            base.ImportValues(referenceItem);

            // Any other item type imports only the base values.
            if (referenceItem is NumericAlertItem)
            {
                var item = (NumericAlertItem)referenceItem;

                // Goes through the setters so that OnChanged is raised for each differing value.
                // InitialValue and the percent and trailing flags raise no change notification.
                this.RestartPercentChange = item.restartPercentChange;
                this.RestartAbsolutChange = item.restartAbsolutChange;
                this.LowBoundary = item.lowBoundary;
                this.HighBoundary = item.highBoundary;
                this.InitialValue = item.initialValue;
                this.IsInteger = item.isInteger;
                this.IsHighBoundaryPercent = item.isHighBoundaryPercent;
                this.IsLowBoundaryPercent = item.isLowBoundaryPercent;
                this.LowBoundaryTrailing = item.lowBoundaryTrailing;
                this.LowBoundaryTrailingSpecified = item.lowBoundaryTrailingSpecified;
            }

            this.EndEdit();
        }

        /// <summary>
        /// Gets the alert's numeric values
        /// </summary>
        /// <value>The alert's numeric values</value>
        public AlertNumericValues AlertNumericValues
        {
            get
            {
                var result = new AlertNumericValues();

                // The percent restart takes precedence over the absolute one when both are set.
                if (this.RestartPercentChange.HasValue)
                {
                    double percentValue = this.RestartPercentChange.Value;
                    // A percent restart of zero or less sends no restart at all. It does not fall
                    // back to RestartAbsolutChange.
                    if (percentValue != double.NaN && percentValue > 0)
                    {
                        result.AlertRestartType = AlertRestartType.percentChange;
                        result.AlertRestartValue = percentValue;
                        result.AlertRestartValueSpecified = true;
                        result.AlertRestartTypeSpecified = true;
                    }
                    else
                    {
                        result.AlertRestartValueSpecified = false;
                        result.AlertRestartTypeSpecified = false;
                    }
                }
                else if(this.RestartAbsolutChange.HasValue)
                {
                    // The absolute restart value is sent as it is, with no sign check.
                    result.AlertRestartType = AlertRestartType.absoluteChange;
                    result.AlertRestartValue = this.RestartAbsolutChange.Value;
                    result.AlertRestartValueSpecified = true;
                    result.AlertRestartTypeSpecified = true;
                }
                else
                {
                    result.AlertRestartValueSpecified = false;
                    result.AlertRestartTypeSpecified = false;
                }


                result.FieldId = this.FieldId;

                // Exactly one of HighBoundary and HighBoundaryPercent is marked specified, chosen
                // by IsHighBoundaryPercent. Neither is marked when no limit is set.
                if (this.HighBoundary.HasValue)
                {
                    if(IsHighBoundaryPercent == false)
                    {
                        result.HighBoundary = this.HighBoundary.Value;
                        result.HighBoundaryPercentSpecified = false;
                        result.HighBoundarySpecified = true;
                    }
                    else
                    {                        
                        result.HighBoundaryPercent = this.HighBoundary.Value;
                        result.HighBoundaryPercentSpecified = true;
                        result.HighBoundarySpecified = false;
                    }
                }
                else
                {
                    result.HighBoundarySpecified = false;
                    result.HighBoundaryPercentSpecified = false;
                }

                // Same rule for the low limit. A percent here is the positive distance below
                // InitialValue, as stored by UpdateLowBoundary.
                if (this.LowBoundary.HasValue)
                {
                    if (IsLowBoundaryPercent == false)
                    {
                        result.LowBoundary = this.LowBoundary.Value;
                        result.LowBoundarySpecified = true;
                        result.LowBoundaryPercentSpecified = false;
                    }
                    else
                    {
                        result.LowBoundaryPercent = this.LowBoundary.Value;
                        result.LowBoundaryPercentSpecified = true;
                        result.LowBoundarySpecified = false;
                    }
                }
                else
                {
                    result.LowBoundarySpecified = false;
                    result.LowBoundaryPercentSpecified = false;
                }

                result.DataType = this.DataType;
                // Trailing is always sent as unspecified, whatever LowBoundaryTrailing and
                // LowBoundaryTrailingSpecified hold.
                result.LowBoundaryTrailing = false;
                result.LowBoundaryTrailingSpecified = false;
                result.InitialValue = this.InitialValue;                
                result.galsatoSymbol = this.Instrument;

                return result;
            }
        }

        /// <summary>
        /// Gets the alert definition.
        /// </summary>
        /// <returns>The alert definition of GALSATO.</returns>
        public override AlertDefinition GetAlertDefinition(string applicationId, string terminalUserId)
		{
			AlertDefinition result = new AlertDefinition();

            if (this.MailAlert)
            {
                result.AlertInformationTypeEMailSpecified = true;
                result.AlertInformationTypeEMail = true;
            }

            if (this.DesktopAlert)
            {
                result.AlertInformationTypeDesktopSpecified = true;
                result.AlertInformationTypeDesktop = true;
            }

            if (this.SoundAlert)
            {
                result.AlertInformationTypeSoundSpecified = true;
                result.AlertInformationTypeSound = true;
            }

            if (this.MobileAlert)
            {
                result.AlertInformationTypeMobileSpecified = true;
                result.AlertInformationTypeMobile = true;
            }

            // From here on the desktop and e-mail flags are always specified, so a disabled
            // channel is sent as an explicit false. The application channel is always on, and SMS
            // is never sent.
            result.AlertInformationTypeDesktopSpecified = true;
            result.AlertInformationTypeEMailSpecified = true;
            result.AlertInformationTypeApplication = true;
            result.AlertInformationTypeApplicationSpecified = true;
            result.AlertInformationTypeSMS = false;
            result.AlertInformationTypeSMSSpecified = false;

            if (!string.IsNullOrEmpty(this.Comment))
            {
                result.AlertInfoText = this.Comment;
            }
            else
            {
                // A null comment is sent as an empty string.
                result.AlertInfoText = "";
            }

            result.AlertType = AlertType.numeric;
            result.ApplicationID = applicationId;
            result.DateValidTo = this.ValidTo;
            result.DateValidToSpecified = true;

            if (this.IsSuspended)
            {
                result.Suspension = new Galsato.Middleware.DataModel.Alert.Suspension();
                result.Suspension.DoSuspend = true;
                result.Suspension.DoSuspendSpecified = true;
                result.Suspension.SuspendUntilSpecified = true;
                // A suspended alert is suspended with no end date. An active alert still gets a
                // Suspension object, with both flags unspecified.
                result.Suspension.SuspendUntil = DateTime.MaxValue;
            }
            else
            {
                result.Suspension = new Galsato.Middleware.DataModel.Alert.Suspension();
                result.Suspension.DoSuspendSpecified = false;
                result.Suspension.SuspendUntilSpecified = false;
            }

            result.UserId = terminalUserId;
            // The name has the form "user;instrument;field".
            result.AlertName = terminalUserId + ";" + Instrument + ";" + FieldId;


			return result;
        }
    }
}
