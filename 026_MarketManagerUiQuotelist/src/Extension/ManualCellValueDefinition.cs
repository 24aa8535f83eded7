/*
 * Maps an instrument string to a list of field-ID/value pairs; TryGet finds one pair by instrument
 * and field ID.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Quotelist.Extension
{
	public class ManualCellValueDefinition : Dictionary<string, List<KeyValuePair<string, object>>>
	{
		public static ManualCellValueDefinition Empty
		{
			get
			{
				return new ManualCellValueDefinition();
			}
		}

		public bool TryGet(string instrument, string fieldID, out KeyValuePair<string, object> valuePair)
		{
			bool found = false;
			// On a false return, valuePair stays a default pair with null key and value.
			valuePair = new KeyValuePair<string, object>();
			List<KeyValuePair<string, object>> pairList;
			if (TryGetValue(instrument, out pairList))
			{
				foreach (KeyValuePair<string, object> pair in pairList)
				{
					// Only the first pair with this field ID is returned; later duplicates are
					// never reached.
					if (pair.Key.Equals(fieldID))
					{
						valuePair = pair;
						found = true;
						break;
					}
				}
			}
			return found;
		}
	}
}
