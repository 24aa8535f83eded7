namespace MarketManager.Ui
{
    /// <summary>
    /// Base of the windows that follow the live fields of one instrument: setting Instrument
    /// tells the window through OnInstrumentChanged.
    /// </summary>
    public class InstrumentControl : FieldsControl, IInstrumentControl
    {
        private string instrument = string.Empty;

        public string Instrument
        {
            get { return instrument; }
            set
            {
                OnBeforeInstrumentChange();
                instrument = value;
                OnInstrumentChanged();
            }
        }

        /// <summary>
        /// The instrument shown, as report titles name the window.
        /// </summary>
        public string Title
        {
            get { return Instrument; }
        }

        /// <summary>
        /// A window's title from the field that names its instrument.
        /// </summary>
        public static string GetTitle(MarketManager.Data.Fields.Field field)
        {
            return field.ToString(false);
        }

        protected virtual void OnBeforeInstrumentChange()
        {
        }

        protected virtual void OnInstrumentChanged()
        {
        }
    }
}
