/*
 * Holds one field together with a list of node key strings: keys are appended as given, removed by
 * value, and read back as a count or as a newly built string array.
 */
using System.Collections;

namespace BRANODOR.Navigator
{
	public class FieldNodesRelation
	{
		#region Members
		private MarketManager.Data.Fields.Field field;
		private ArrayList list=new ArrayList();
		#endregion

		#region Constructor
		public FieldNodesRelation(MarketManager.Data.Fields.Field _field)
		{
			field=_field;
		}
		#endregion

		#region Methods
		public void AddNodeKey(string key)
		{
			list.Add(key);
		}
		/// <summary>
		/// ArrayList.Remove drops only the first matching key and does nothing if the key is
		/// absent, so duplicate adds need matching removes.
		/// </summary>
		public void RemoveNode(string key)
		{			
			list.Remove(key);			
		}
		#endregion

		#region Properties
		public int NodeCount
		{
			get{return list.Count;}
		}
		public string[] NodeKeys
		{
			get{return (string[])list.ToArray(typeof(string));}
		}
		public MarketManager.Data.Fields.Field Field
		{
			get{return field;}
		}
		#endregion
	}
}
