namespace MarketManager.BaseTypes
{
	using System.Threading;

	/// <summary>
	/// Hands out numbers that make control names and tree node keys unique: each read of Count
	/// gives the next number.
	/// </summary>
	public static class Counter
	{
		private static int count = 0;

		public static int Count
		{
			get { return Interlocked.Increment(ref count); }
		}
	}
}
