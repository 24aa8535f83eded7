/*
 * Holds one block-trade market's id, the instrument used for its push data, a display text, and
 * the option, future and combined class lists built from server metadata. Setting Id looks up a
 * translated text, and Text falls back to the raw id when none is found. The three class arrays
 * stay null until InitializeClasses fills them, and after that call they are never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;

namespace MarketManager.Data.DataLinking.BlockTrades
{
	public class BlockTradeMarket
	{
		private string id;
		private string instrument;

		/// <summary>
		/// Once InitializeClasses has run, each array holds the 'all' entry from
		/// BlockTradeClass.GetClassAll first and then the sorted class ids, or is empty when no ids
		/// were supplied.
		/// </summary>
		private BlockTradeClass[] optionClasses;
		private BlockTradeClass[] futureClasses;
		private BlockTradeClass[] allClasses;

		private string text;

		public BlockTradeMarket()
		{
		}
		public BlockTradeMarket(string id, string instrument)
		{
			// Assigning through the Id property, not the field, makes the translation lookup run
			// for new instances; the instrument bypasses its setter.
			this.Id = id;
			this.instrument = instrument;
		}

		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				// Only a real change clears text and repeats the lookup under the key
				// "BlockTradeMarket_" + id, so assigning the same id again keeps a Text that was
				// set by hand.
				if (value != id)
				{
					id = value;
					text = null;
					if (AppUtils.Translations != null)
					{
						string translated = AppUtils.Translations["BlockTradeMarket_" + id];
						if (!string.IsNullOrEmpty(translated))
							text = translated;
					}
				}
			}
		}
		public string Instrument
		{
			get
			{
				return instrument;
			}
			set
			{
				instrument = value;
			}
		}

		public BlockTradeClass[] OptionClasses
		{
			get
			{
				return optionClasses;
			}
		}
		public BlockTradeClass[] FutureClasses
		{
			get
			{
				return futureClasses;
			}
		}
		public BlockTradeClass[] AllClasses
		{
			get
			{
				return allClasses;
			}
		}

		public string Text
		{
			get
			{
				// A null text, from a missing translation or an explicit Text = null, shows the id
				// instead.
				if (text != null)
					return text;
				else
					return id;
			}
			set
			{
				text = value;
			}
		}

		private static void FillListUnique(List<string> list, string[] classIds)
		{
			if (classIds != null)
			{
				foreach (string classId in classIds)
				{
					// Null or empty ids and repeats are dropped, so a list filled from several
					// arrays holds each id once.
					if ((!string.IsNullOrEmpty(classId)) && (!list.Contains(classId)))
					{
						list.Add(classId);
					}
				}
			}
		}
		private static List<BlockTradeClass> GetBlockTradeClasses(List<string> classIds)
		{
			List<BlockTradeClass> returnValue = new List<BlockTradeClass>();
			foreach (string classId in classIds)
			{
				returnValue.Add(new BlockTradeClass(classId));
			}
			return returnValue;
		}

		/// <summary>
		/// Each array is deduplicated, sorted with the default string comparer and then given the
		/// leading 'all' entry; for example options {"B","A","B"} and futures {"C","A"} give
		/// options [all, A, B], futures [all, A, C] and all [all, A, B, C]. Null or empty inputs
		/// give empty arrays, not null.
		/// </summary>
		internal void InitializeClasses(string[] optionClassIds, string[] futureClassIds)
		{
			List<string> temp = new List<string>();
			FillListUnique(temp, optionClassIds);
			temp.Sort();
			List<BlockTradeClass> list = GetBlockTradeClasses(temp);
			if (list.Count > 0) list.Insert(0, BlockTradeClass.GetClassAll());
			optionClasses = list.ToArray();

			temp.Clear();
			FillListUnique(temp, futureClassIds);
			temp.Sort();
			list = GetBlockTradeClasses(temp);
			if (list.Count > 0) list.Insert(0, BlockTradeClass.GetClassAll());
			futureClasses = list.ToArray();

			temp.Clear();
			FillListUnique(temp, optionClassIds);
			FillListUnique(temp, futureClassIds);
			temp.Sort();
			list = GetBlockTradeClasses(temp);
			if (list.Count > 0) list.Insert(0, BlockTradeClass.GetClassAll());
			allClasses = list.ToArray();
		}
	}
}
