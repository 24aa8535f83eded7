using System;
using System.Runtime.Serialization;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Represents an error that occurs when trying to add data points to a data series where the <see cref="IDataSeries.MaxCount"/> is set for that data series and the exceedence of the former property will be violated by the operation.
	/// </summary>
	public class DataSeriesMaxCountExceededException : InvalidOperationException
	{
		/// <summary>
		/// Creates a new instance of the <see cref="DataSeriesMaxCountExceededException"/> class.
		/// </summary>
		public DataSeriesMaxCountExceededException()
		{ }

		/// <summary>
		/// Creates a new instance of the <see cref="DataSeriesMaxCountExceededException"/> class.
		/// </summary>
		/// <param name="message">A message that describes the error.</param>
		public DataSeriesMaxCountExceededException(string message) : base(message)
		{ }

		/// <summary>
		/// Creates a new instance of the <see cref="DataSeriesMaxCountExceededException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">A message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
		public DataSeriesMaxCountExceededException(string message, Exception innerException) : base(message, innerException)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="DataSeriesMaxCountExceededException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		public DataSeriesMaxCountExceededException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }
	}
}
