/*
 * Wraps a settlement definition with an optional date and builds a display label from them. The
 * label is the definition id, translated when a translation table exists, followed by the short
 * date in parentheses when a date is set. The label is cached and dropped whenever the date
 * actually changes.
 */
using System;
using MarketManager.Core;
using MarketManager.Data.DataLinking.Settlement;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix.Octopus
{
    #region SettlementInfo

    internal class SettlementInfo
    {
        #region construction

        public readonly SettlementDefinition Definition;
        /// <summary>
        /// Null means no date, and the label then has no parenthesised suffix.
        /// </summary>
        private DateTime? date = null;
        /// <summary>
        /// Cached label; null means it is rebuilt on the next read of Text.
        /// </summary>
        private string text = null;

        public SettlementInfo(SettlementDefinition definition)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            this.Definition = definition;
        }
        #endregion

        #region properties

        public DateTime? Date
        {
            get { return date; }
            set
            {
                // Only a real change clears the cache, so assigning the same date keeps the
                // existing label.
                if (date != value)
                {
                    date = value;
                    this.text = null;
                }
            }
        }

        public string Text
        {
            get
            {
                // Built lazily on the first read after construction or after a date change, using
                // the translations and settings as they are at that moment.
                if (text == null)
                {
                    string name = this.Definition.Id;
                    if (AppUtils.Translations != null)
                    {
                        name = AppUtils.Translations[name];
                    }

                    string dateText = String.Empty;
                    if (this.Date != null)
                    {
                        if (AppUtils.Settings != null)
                        {
                            // The time part is dropped and the "d" short-date pattern is applied
                            // with the culture data from the settings. An id of "X" with a date
                            // becomes "X (<short date>)".
                            dateText = this.Date.Value.Date.ToString("d", AppUtils.Settings.DateTimeFormatInfo);
                        }
                        else
                        {
                            // Without settings, the short date uses the current thread culture.
                            dateText = this.Date.Value.Date.ToString("d");
                        }

                        dateText = " (" + dateText + ")";
                    }

                    text = name + dateText;
                }

                return text;
            }
        }

        #endregion
    }
    #endregion
}
