using System;
using MarketManager.Data.Fields;
using MarketManager.Data.Common;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Contains parameters for a performance field
    /// </summary>
    public class PerformanceParameter : TimeParameter
    {
		protected PerfMode mode;

        /// <summary>
        /// Returns or sets the performance mode.
        /// </summary>
        public PerfMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
		/// Creates a new PerformanceParameter.
		/// </summary>
        public PerformanceParameter()
        {
			isHistoricField = false;
        }

        /// <summary>
        /// Constructor, creates a performance parameter from a performance field id.
        /// </summary>
        public PerformanceParameter(string fieldId) : base(fieldId)
        {
			string parameterString;
			// A performance ID is tried first; if it fails, the ID is parsed as a historic field,
			// so one constructor serves both kinds.
			if(PerformanceFieldUtils.TryParseParameterFromFieldId(fieldId, out parameterString) 
				|| HistoricFieldUtils.TryParseParameterFromFieldId(fieldId, out parameterString))
			{
				string offset;
				string startDate;
				string endDate;
				string comparee;
				string comparer;
				string indexOperator;
				int mode;
				if(TimeParameterUtils.TryParseParameter(parameterString, isHistoricField, out offset, out startDate, out endDate, out comparee, out comparer, out indexOperator, out mode))
				{
					// The parsed integer is cast without range checks, so an unknown number gives
					// a PerfMode value with no named member.
					this.mode = (PerfMode)mode;
				}
			}
        }

        /// <summary>
        /// Constructs a performance parameter.
        /// </summary>
        /// <param name="dateFrom">Start date (DateTime) [if 'Historic Field': provide FromDate]</param>
        /// <param name="offset">Offset string [if 'Historic Field': provide Name of historic field]</param>
        /// <param name="dateTo">End date (DateTime) [if 'Historic Field': set NULL]</param>
        /// <param name="isEndDateCurrentDate">If the end date should be set to the current system time</param>
        /// <param name="mode">The performance calculation mode.</param>
        public PerformanceParameter(DateTime? dateFrom, string offset, DateTime? dateTo, bool isEndDateCurrentDate, int mode) 
			: this(dateFrom, offset, dateTo, isEndDateCurrentDate, mode, false)
        {
        }

		/// <summary>
		/// Constructs a historic performance parameter
		/// </summary>
		public PerformanceParameter(DateTime? dateFrom, string offset, DateTime? dateTo, bool isEndDateCurrentDate, int mode, bool isHistoricField) 
							: base(offset, dateTo, isEndDateCurrentDate, isHistoricField)
		{
			// A missing start date is stored as DateTime.MaxValue, which marks it as unset.
			referenceStartDate = dateFrom.HasValue ? dateFrom.Value : DateTime.MaxValue;
			this.mode = (PerfMode)mode;
		}

		/// <summary>
		/// Returns the ID string
		/// </summary>
		public override string  GetId()
		{
			// The mode is appended last, after a space, so parsing must read it as the final
			// token; for example, mode 2 adds " 2".
			return base.GetId() + " " + ((int)mode).ToString();
		}

		/// <summary>
		/// Sets the parameters from a ID string
		/// </summary>
		/// <param name="parameterString">the id string from which the parameters should be extracted</param>
		public override bool SetParameterFromString(string parameterString)
		{
			// Base parsing runs first, but a failed mode parse returns false even when the base
			// part succeeded.
			bool ret = base.SetParameterFromString(parameterString);
			string offset;
			string startDate;
			string endDate;
			string comparee;
			string comparer;
			string indexOperator;
			int mode;
			if(TimeParameterUtils.TryParseParameter(parameterString, isHistoricField, out offset, out startDate, out endDate, out comparee, out comparer, out indexOperator, out mode))
			{
				this.mode = (PerfMode)mode; 
				return ret;
			}
			return false;
		}
    }
}
