using System.Collections;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.BaseComponents
{
	/// <summary>
	/// Summary description for TimeCollection.
	/// </summary>
	public class TimeCollection
	{
		#region constructor
		/// <summary>
		/// creates a new, empty time summary container
		/// </summary>
		public TimeCollection()
		{
		}
		#endregion

		#region public members
		/// <summary>
		/// adds a new time item to the time collection container. Existing items will be discarded
		/// </summary>
		/// <param name="item"></param>
		public void AddTimeCollectionItem(TimeCollectionItem item)
		{
			if (item==null) return;
			// Both ends are reset because processTimeItemList rebuilds the chain from the whole
			// list on every add.
			firstTimeSummary = lastTimeSummary = null;
			timeCollectionList.Add(item);
			processTimeItemList();
		}
		#endregion public members

		#region private implementation
		/// <summary>
		/// prepares the state of the time summary. Called by AddTimeCollectionItem
		/// </summary>
		private void processTimeItemList()
		{
			// An empty list leaves both ends null.
			if (timeCollectionList==null || timeCollectionList.Count==0) return;
			int runningNumber=0;
	
			foreach (TimeCollectionItem item in timeCollectionList)
			{
				int leftMargin=item.LeftMargin;
				int rightMargin = item.RightMargin;
				// Each item starts where the previous one's span ended: spans of 3 and 5 give
				// running numbers 0 and 3, and the next item starts at 8.
				item.RunningRowNumber=runningNumber;
				runningNumber+=(rightMargin-leftMargin);
				if (firstTimeSummary==null)
				{
					firstTimeSummary=item;
				}
				else
				{
					
						// Back link to the previous item; the first item keeps whatever Last it
						// had.
						item.Last=lastTimeSummary;						
					
					// Forward link; the final item's Succ is never set here.
					lastTimeSummary.Succ= item;
				}
				lastTimeSummary=item;
			}
		}
		#endregion private implementation

		#region properties
		/// <summary>
		/// the first (earliest) item in the collection
		/// </summary>
		public TimeCollectionItem FirstTimeSummary
		{
			get { return firstTimeSummary;}
		}
		/// <summary>
		/// the lastet item in the collection
		/// </summary>
		public TimeCollectionItem LastTimeSummary
		{
			get { return lastTimeSummary;}
		}
		#endregion properties

		#region member variables
		/// <summary>
		/// this list holds all instances of the time collection
		/// </summary>
		private ArrayList timeCollectionList = new ArrayList();
		/// <summary>
		/// the first (earliest) item in the collection which is not invisible
		/// </summary>
		private TimeCollectionItem firstTimeSummary;
		/// <summary>
		/// the last item in the collection
		/// </summary>
		private TimeCollectionItem lastTimeSummary;
		#endregion member variables
	}
}
