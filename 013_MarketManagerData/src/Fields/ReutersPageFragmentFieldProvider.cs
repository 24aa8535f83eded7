/*
 * Serves string fields cut as fixed character ranges from an instrument's Reuters page field. A
 * fragment id encodes a line, an inclusive start and end column and a character modification, and
 * the nested metadata class turns such ids into shared metadata entries. On a fragment request the
 * provider subscribes to the page field of the same instrument and records the fragment under that
 * page in fieldMapping. On every page change it splits the page into lines and recomputes all
 * fragments of that page. The page is released when its last fragment is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MarketManager.Core;
using GALSATO.MarketServer.ProcessExplorer;

namespace MarketManager.Data.Fields
{
	class ReutersPageFragmentFieldProvider : FieldProviderByField
	{
		public const string ProviderId = "ReutersPageFragment";

		public class ReutersPageFragmentFieldMetaData : FieldMetaData
		{
			const string fieldIdPrefix = "104999";
			int lineIndex;
			int startIndex;
			int endIndex;
			ReutersPageFragmentModification modification;

			ReutersPageFragmentFieldMetaData(int lineIndex, int startIndex, int endIndex, ReutersPageFragmentModification modification)
				: base(
					ReutersPageFragmentFieldMetaData.GetId(lineIndex, startIndex, endIndex, modification),
					"ReutersPageFragment",
					"",
					"",
					"",
					FieldDataType.String
				)
			{
				// The public factory rejects the same cases first and returns null instead, so
				// these throws are not reached through it.
				if (lineIndex < 0)
					throw new ArgumentOutOfRangeException("lineIndex", "LineIndex must be greater than -1");
				if (startIndex < 0)
					throw new ArgumentOutOfRangeException("startIndex", "StartIndex must be greater than -1");
				if (endIndex < 0)
					throw new ArgumentOutOfRangeException("endIndex", "EndIndex must be greater than -1");
				if (startIndex > endIndex)
					throw new ArgumentException("StartIndex must be greater than EndIndex.");

				this.lineIndex = lineIndex;
				this.startIndex = startIndex;
				this.endIndex = endIndex;
				this.modification = modification;
			}

			public override bool IsDynamic
			{
				get { return true; }
			}

			public override string IdPrefix
			{
				get { return ReutersPageFragmentFieldMetaData.fieldIdPrefix; }
			}

			public int LineIndex
			{
				get { return lineIndex; }
			}

			public int StartIndex
			{
				get { return startIndex; }
			}

			public int EndIndex
			{
				get { return endIndex; }
			}

			public ReutersPageFragmentModification Modification
			{
				get { return modification; }
			}

			static string GetId(int lineIndex, int startIndex, int endIndex, ReutersPageFragmentModification modification)
			{
				return string.Join(" ", new string[] { fieldIdPrefix, lineIndex.ToString(), startIndex.ToString(), endIndex.ToString(), ((int)modification).ToString() });
			}

			internal static bool IsDynamicFieldId(string fieldId)
			{
				return fieldId.StartsWith(fieldIdPrefix);
			}

			/// <summary>
			/// Returns null for a negative line or start, or an end before the start. Otherwise it
			/// builds a candidate only to get its id and returns the instance already stored under
			/// that id. If there is none, it stores and returns the candidate, so repeated calls
			/// with equal coordinates yield the stored object.
			/// </summary>
			public static ReutersPageFragmentFieldMetaData GetFieldMetaData(FieldMetaDataDict metaData, int lineIndex, int startIndex, int endIndex, ReutersPageFragmentModification modification)
			{
				if (lineIndex < 0 || startIndex < 0 || endIndex < startIndex)
					return null;

				ReutersPageFragmentFieldMetaData fragmentField = new ReutersPageFragmentFieldMetaData(lineIndex, startIndex, endIndex, modification);
				FieldMetaData fieldMetaData;
				if (metaData.TryGetValue(fragmentField.Id, out fieldMetaData, false))
					return (ReutersPageFragmentFieldMetaData)fieldMetaData;
				
				metaData.Add(fragmentField);
				return fragmentField;
			}

			/// <summary>
			/// The id must not yet be in the dictionary, since an existing one throws; parsing
			/// delegates to the coordinate overload, which registers the result.
			/// </summary>
			public static ReutersPageFragmentFieldMetaData GetFieldMetaData(FieldMetaDataDict metaData, string fieldId)
			{
				FieldMetaData fieldMetaData;
				if (metaData.TryGetValue(fieldId, out fieldMetaData, false))
					throw new ArgumentException("ReutersPageFragmentFieldMetaData already exists.", "fieldId");

				string[] idParts = fieldId.Split(' ');
				if (idParts.Length >= 4 && idParts.Length <= 5 && idParts[0] == fieldIdPrefix)
				{
					int lineIndex;
					int startIndex;
					int endIndex;
					ReutersPageFragmentModification modification = ReutersPageFragmentModification.None;

					if (int.TryParse(idParts[1], out lineIndex) &&
						int.TryParse(idParts[2], out startIndex) &&
						int.TryParse(idParts[3], out endIndex))
					{
						if (idParts.Length == 5)
						{
							int mod;
							if (int.TryParse(idParts[4], out mod))
							{
								try { modification = (ReutersPageFragmentModification)mod; }
								catch { }
							}
						}

						return GetFieldMetaData(metaData, lineIndex, startIndex, endIndex, modification);
					}
				}

				AppUtils.Logger.Info("ReutersPageFragmentFieldMetaData: Parsing des FieldIds '" + fieldId + "' fehlgeschlagen.");
				return null;
			}
		}

		FieldsConsumer fields;
		
		/// <summary>
		/// Maps each subscribed page field to the fragments cut from it; a key exists only while
		/// its list is non-empty, and its presence marks that the page has been requested from the
		/// field server.
		/// </summary>
		Dictionary<Field, List<Field>> fieldMapping = new Dictionary<Field, List<Field>>();

		public ReutersPageFragmentFieldProvider(MarketManager.Data.DataCore dataCore, FieldServer fieldServer)
			: base(fieldServer)
		{
			this.fields = new FieldsConsumer(dataCore.DataContext, fieldServer, this, new Field.ChangedEventHandler(field_Changed), fields_RecapReceived, null);
		}

		public override string Id
		{
			get { return ReutersPageFragmentFieldProvider.ProviderId; }
		}

		protected internal override bool IsMsApiDependent(string instrument, string fieldId)
		{
			return fields.GetFields(instrument).Any(p => FieldServer.IsMsApiDependent(instrument, p.MetaData));
		}

		/// <summary>
		/// The cast assumes any id found in the metadata cache here is a fragment id; an unknown id
		/// returns false and leaves both refs untouched. The source is always the Reuters page
		/// field of the requesting instrument.
		/// </summary>
		bool GetFields(FieldProviderByField.FieldRequest request, ref Field sourceField, ref Field fragmentField)
		{
			FieldMetaData metaData;
			if (FieldCache.MetaData.TryGetValue(request.FieldId, out metaData))
			{
				ReutersPageFragmentFieldMetaData fragmentMetaData = (ReutersPageFragmentFieldMetaData)metaData;
				sourceField = FieldCache[request.Instrument, ReutersFieldProvider.FieldIdPage];
				fragmentField = FieldCache[request.Instrument, metaData];
				return true;
			}

			return false;
		}

		protected override void OnFieldAdded(FieldRequest request)
		{
			Field sourceField = null;
			Field fragmentField = null;
			if (GetFields(request, ref sourceField, ref fragmentField))
			{
				lock (cb)
				{
					List<Field> fragments;
					// The first fragment of a page creates its list and requests the page; later
					// fragments only join the list.
					if (!fieldMapping.TryGetValue(sourceField, out fragments))
					{
						fragments = new List<Field>();
						fieldMapping.Add(sourceField, fragments);
						fieldServer.Request(this, sourceField, true);
					}

					// There is no duplicate check: a fragment requested twice is listed twice and
					// needs two removals before the page is released.
					fragments.Add(fragmentField);

					// When the page already holds a value, the fragment is filled at once instead
					// of waiting for the next page change.
					if (sourceField.HasValidValue)
						FieldCache.Add(GetFieldCacheChange(fragmentField, GetLines(sourceField)), FieldCache.FieldCacheChangeType.Update);

					fields.Add(sourceField);
				}
			}
			else
			{
				AppUtils.Logger.Info("ReutersPageFragmentFieldProvider: Anfrage für unbekanntes Feld '" + request.FieldId + "'.");
			}
		}

		protected override void OnFieldRemoved(FieldRequest request)
		{
			Field sourceField = null;
			Field fragmentField = null;
			if (GetFields(request, ref sourceField, ref fragmentField))
			{
				lock (cb)
				{
					List<Field> fragments;
					// Emptiness is checked only when the fragment was actually listed; removing
					// the last entry unsubscribes the consumer, drops the key and releases the
					// page request.
					if (fieldMapping.TryGetValue(sourceField, out fragments) &&
						fragments.Remove(fragmentField))
					{
						if (fragments.Count == 0)
						{
							fields.Remove(sourceField);
							fieldMapping.Remove(sourceField);
							fieldServer.Release(this, sourceField);
						}
					}

					FieldCache.Remove(new Field[] { fragmentField });
				}
			}
		}

		/// <summary>
		/// Splits on "\n" only and keeps empty lines, so line indices match page rows; any "\r"
		/// stays part of its line. Returns null when the page has no valid string value.
		/// </summary>
		string[] GetLines(Field sourceField)
		{
			if (sourceField.HasValidValue && sourceField.IsStringValue)
				return sourceField.StringValue.Split(new string[] { "\n" }, StringSplitOptions.None);
			return null;
		}

		/// <summary>
		/// Start and end are inclusive, and an end past the line is clamped to the last character.
		/// On "EUR 1.2345" (length 10) with start 4 and end 20, end becomes 9 and Substring(4, 6)
		/// gives "1.2345". A missing line or an out-of-range start is logged and yields "", while
		/// null lines leave the value null.
		/// </summary>
		FieldCache.FieldCacheChange GetFieldCacheChange(Field fragmentField, string[] lines)
		{
			string value = null;
			
			if (lines != null)
			{
				ReutersPageFragmentFieldMetaData metaData = (ReutersPageFragmentFieldMetaData)fragmentField.MetaData;
				if (metaData.LineIndex >= 0 && metaData.LineIndex < lines.Length)
				{
					string line = lines[metaData.LineIndex];
					if (metaData.StartIndex < line.Length)
					{
						int endIndex = metaData.EndIndex;
						if (endIndex >= line.Length)
							endIndex = line.Length - 1;

						value = line.Substring(metaData.StartIndex, endIndex - metaData.StartIndex + 1);
					}
				}

				if (value == null)
				{
					AppUtils.Logger.Info("ReutersPageFragmentFieldProvider: ungültiges Fragment für FieldId '" + fragmentField.MetaData.Id.ToString() + "'.");
					value = "";
				}

				//Modify numbers
				if (!string.IsNullOrEmpty(value))
				{
					// Positions for both swaps are collected from the unchanged value before any
					// replacement, so with both flags set "1,234.5" becomes "1.234,5" instead of
					// every separator ending up as one character.
					List<int> dotToComma = new List<int>();
					if ((metaData.Modification & ReutersPageFragmentModification.DotToComma) == ReutersPageFragmentModification.DotToComma)
					{
						int i = -1;
						while ((i = value.IndexOf('.', i + 1)) > -1)
							dotToComma.Add(i);
					}
				
					List<int> commaToDot = new List<int>();
					if ((metaData.Modification & ReutersPageFragmentModification.CommaToDot) == ReutersPageFragmentModification.CommaToDot)
					{
						int i = -1;
						while ((i = value.IndexOf(',', i + 1)) > -1)
							commaToDot.Add(i);
					}

					if (dotToComma.Count > 0 || commaToDot.Count > 0)
					{
						StringBuilder sb = new StringBuilder(value);
						for (int i = 0; i < dotToComma.Count; i++)
							sb[dotToComma[i]] = ',';
						for (int i = 0; i < commaToDot.Count; i++)
							sb[commaToDot[i]] = '.';

						value = sb.ToString();
					}
				}
			}

			return new FieldCache.FieldCacheChange(fragmentField.Instrument, fragmentField.MetaData.Id, value, Field.DataQuality.Realtime, Field.DataMode.Push);
		}

		/// <summary>
		/// Pages absent from the mapping are ignored; otherwise every fragment of the page is
		/// recomputed from one split of the new value and written as a single batch.
		/// </summary>
		void field_Changed(Field sourceField)
		{
			List<Field> fragments;
			if (fieldMapping.TryGetValue(sourceField, out fragments))
			{
				string[] lines = GetLines(sourceField);
				List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
				foreach (Field f in fragments)
					changes.Add(GetFieldCacheChange(f, lines));
				if (changes.Count > 0)
					fieldServer.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);
			}
		}

		void fields_RecapReceived()
		{
			PendingRecaps pendingRecaps = FieldServer.PendingRecaps;
			
			pendingRecaps.SuspendCallbacks();
			foreach (Field field in fieldMapping.Keys)
				pendingRecaps.Remove(this, field.Instrument);
			pendingRecaps.ResumeCallbacks();
		}

		public override void Dispose()
		{
			base.Dispose();
		}
	}
}
