using System;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web
{
	/// <summary>
	/// Provides information about a running request.
	/// </summary>
	[ComVisible(false)]
	public class RunningRequestInfo
	{
		/// <summary>
		/// Holds an int widened to long, so keys stay within int range and wrap to negative like
		/// the counter does.
		/// </summary>
		private long m_counter;
		private string m_instrument;
		private DateTime m_startTime;
		private RequestInfoTypeEnum m_requestInfoType;
		private int m_attachedParameterSetBaseId;

		/// <summary>
		/// Defines the type of the request.
		/// </summary>
		public enum RequestInfoTypeEnum
		{
			/// <summary>
			/// The request is a request for historic data.
			/// </summary>
			HistoryData,
			/// <summary>
			/// The request is a request for intraday data. 
			/// </summary>
			IntradayData,
			/// <summary>
			/// The request is a request for an index composition.
			/// </summary>
			IndexComposition,
			/// <summary>
			/// The request is a request for a yield structure.
			/// </summary>
			YieldStructure,
		}

		/// <summary>
		/// Gets the instrument for which has been requested data.
		/// </summary>
		public string Instrument
		{
			get
			{
				return m_instrument;
			}
		}

		/// <summary>
		/// Gets the time at which the request server started processing the running request.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return m_startTime;
			}
		}

		/// <summary>
		/// Gets the type of the request to which the <see cref="RunningRequestInfo"/> belongs.
		/// </summary>
		public RequestInfoTypeEnum RequestInfoType
		{
			get
			{
				return m_requestInfoType;
			}
		}

		/// <summary>
		/// Gets the id of the base connection that is used to attach additional parameter sets to the request.
		/// </summary>
		public int AttachedParameterSetBaseId
		{
			get
			{
				return m_attachedParameterSetBaseId;
			}
		}

		/// <summary>
		/// Gets a unique key for this <see cref="RunningRequestInfo"/>.
		/// </summary>
		public long Key
		{
			get
			{
				return m_counter;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RunningRequestInfo"/> class.
		/// </summary>
		/// <param name="instrument">String which contains the instrument id of the instrument for which data has been requested.</param>
		/// <param name="requestInfoType"><see cref="RequestInfoTypeEnum"/> which defines the type of the request.</param>
		/// <param name="attachedParameterSetBaseId">Identifier of the connection which is used to attach parameter sets to the connection.</param>
		public RunningRequestInfo(string instrument, RequestInfoTypeEnum requestInfoType, int attachedParameterSetBaseId)
		{
			// Stored as given, with no null or empty check.
			m_instrument = instrument;
			m_requestInfoType = requestInfoType;
			// Local time, not UTC, so durations computed from it can jump across daylight-saving
			// changes.
			m_startTime = DateTime.Now;
			m_attachedParameterSetBaseId = attachedParameterSetBaseId;
			// Each construction consumes one counter value, including instances that are created
			// but never tracked. Keys are unique only within the process, because the static
			// counter restarts at 0 with each process.
			m_counter = RunningRequestCounter.Increment;
		}
	}
}
