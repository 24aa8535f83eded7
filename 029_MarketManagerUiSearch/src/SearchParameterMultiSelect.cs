using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using MarketManager.Core;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search
{
	/// <summary>
	/// Implementiert SearchParameter für die Auswahl der Keys mehrerer Elementen einer Liste.
	/// </summary>
	internal class SearchParameterMultiSelect : SearchParameterSelectBase<SearchParameterValueMultiSelect>
	{
		/// <summary>
		/// Ermittelt, ob ein Key in der Keyliste des Parameters enthalten ist.
		/// </summary>
		/// <param name="key">Der auf Enthaltensein zu prüfende Key.</param>
		/// <returns>True, wenn der Key in der Keyliste enthalten ist, False, wenn nicht.</returns>
		public bool ContainsKey(string key)
		{
			if (Value != null)
			{
				foreach (string k in Value.Keys)
				{
					if (k == key)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Keys are joined with this character in GetTerm and split on it in SetTerm, so a key
		/// containing it does not survive a round trip.
		/// </summary>
		private string joinOperator = "@";

		public SearchParameterMultiSelect(string id, string name, string field, MarketManager.Data.Metadata.SearchParameterMetadata metadata, MarketManager.Data.Metadata.MetadataConsumer searchType)
			: base(id, name, field, metadata, SearchParameterInputType.CheckBoxes, searchType)
        {
        }

        /// <summary>
        /// Validiert die Listeneinträge.
        /// </summary>
        /// <param name="value">Values, die validiert werden soll.</param>
        /// <returns>Ergebnis der Validierung.</returns>
		public override SearchParameterValueValidation Validate(SearchParameterValueMultiSelect value)
		{
			// The value must not be null; a null value throws here.
			if (value.Keys.Count > 0)
			{
				// The stored validation is set here too, because AddKey and RemoveKey call
				// Validate without going through the Value setter.
				validation = base.Validate(value);
				return base.Validate(value);
			}
			else
			{
				validation = SearchParameterValueValidation.Empty;
				return SearchParameterValueValidation.Empty;
			}
        }

        /// <summary>
        /// Wendet die Informationen in der sub-SearchLayer an. Bei Special Parametern an spezielle Routine.
        /// </summary>
        /// <param name="terms">Linkedterms that contain the information to be applied.</param>
		public override void SetTerm(LinkedTerms terms)
		{
			if (IsSpecialParameter)
			{
				MarketManager.Ui.Search.Parameters.SearchParametersSpecialTreatment.SetTerm(this, terms);
			}
			else
			{
				try
				{
					// A term list without a head leaves the current value untouched.
					if (terms.HasHead())
					{
						string tmpKeys = terms.Head.Value;

						string[] keys = tmpKeys.Split(joinOperator.ToCharArray());

						// remove prefixes if it is necessary
						if (!string.IsNullOrEmpty(TermValuePrefix))
						{
							for (int i = 0; i < keys.Length; i++)
							{
								// Replace strips the prefix anywhere in the key, not only at its
								// start.
								keys[i] = keys[i].Replace(TermValuePrefix, "");
							}
						}

						// Assigning through Value runs validation and raises the change events.
						Value = new SearchParameterValueMultiSelect(new List<string>(keys));
					}
				}
				catch (Exception e)
				{
					AppUtils.Logger.Info("MM.Ui.Search: Probleme beim Deserialiseren von " + terms.ID.ToString()+ ".");
					AppUtils.Logger.Info(e.ToString());
				}
			}
        }

        /// <summary>
        /// Wendet die Informationen aus der sub-SearchLayer an. Bei Special Parametern an spezielle Routine.
        /// </summary>
        /// <returns>LinkedTerms that contain the information applied.</returns>
		public override ReadOnlyCollection<LinkedTerms> GetTerm()
		{
			linkedtermsCollection.Clear();

			if (!Enabled)
			{
				return linkedtermsCollection.AsReadOnly();
			}

			if (IsSpecialParameter)
			{
				return MarketManager.Ui.Search.Parameters.SearchParametersSpecialTreatment.GetTerm(this);
			}
			else
			{
				LinkedTermsCollection terms = linkedtermsCollection;
				try
				{
					// Only a valid selection produces a term; otherwise an empty collection is
					// returned.
					if (validation == SearchParameterValueValidation.Valid)
					{
						// get term
						Term curTerm;
						LinkedTerms termList = new LinkedTerms();

						// join id keys with or
						StringBuilder sb = new StringBuilder();
						foreach (string key in Value.Keys)
						{
							Append(sb, TermValuePrefix + key);
						}

						// create new term
						if (sb.Length > 0)
						{
							// All keys go into one In term as a single "@"-joined string; example:
							// keys A and B with prefix P give "PA@PB".
							curTerm = new Term(Field, MarketManager.Data.Search.Operator.In, sb.ToString());
							termList.Head = curTerm;
							terms.Add(termList);
						}
					}

					return terms.AsReadOnly();
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
					// On failure this returns null, not an empty collection as the other paths do.
					return null;
				}

			}
		}

        /// <summary>
        /// Verbindet die gelayerten Werte anhand des Joinoperators "@".
        /// </summary>
        /// <param name="sb">StringBuilder mit zu übernehmenden Werten.</param>
        /// <param name="value">Erweiterungswert.</param>
		private void Append(StringBuilder sb, string value)
		{
			if (sb.Length == 0)
			{
				sb.Append(value);
			}
			else
			{
				sb.Append(joinOperator + value);
			}
		}

        /// <summary>
        /// Hinzufügen einer Keys zur Keyliste.
        /// </summary>
        /// <param name="key">Der hinzufügende Key.</param>
		public void AddKey(string key)
		{
			if (!ContainsKey(key))
			{
				if (Value == null)
				{
					Value = new SearchParameterValueMultiSelect(new List<string>());
				}
				// The key list is changed in place, so the Value setter's equality check and
				// events are bypassed; OnValueChanged is raised by hand instead.
				Value.Keys.Add(key);
				Validate(Value);
				OnValueChanged();
			}
		}

        /// <summary>
        /// Entfernt einen Key aus der Keyliste.
        /// </summary>
        /// <param name="key">Der zu löschende Key.</param>
		public void RemoveKey(string key)
		{
			if (ContainsKey(key))
			{
				Value.Keys.Remove(key);
				Validate(Value);
				OnValueChanged();
			}
		}

        /// <summary>
        /// Klont den SearchParameter.
        /// </summary>
        /// <returns>Klon des übernommenen SearchParameters.</returns>
        public override SearchParameterBase Clone()
		{
			// The clone shares the metadata but not the selected keys.
			SearchParameterMultiSelect clone = new SearchParameterMultiSelect(Id, Name, Field, Metadata, SearchType);
			clone.IsActive = IsActive;
			clone.IsInUserConfig = IsInUserConfig;
			return clone;
		}

		public override void Reset()
		{
			Value = new SearchParameterValueMultiSelect(new List<string>());

			base.Reset();
		}

        /// <summary>
        /// SearchParameterShowText: Gibt den Anzeigelabel zurück.
        /// </summary>
        /// <returns>String mit Ausgebafähigen Labeltext.</returns>
		public override string ShowText()
		{
			if (Value != null && Value.Keys != null && Value.Keys.Count > 0)
			{
				StringBuilder sb = new StringBuilder();


				sb.Append(AppUtils.Translations[Name]);
				sb.Append(": ");

				bool first = true;
				foreach (var key in Value.Keys)
				{
					// Keys with no matching metadata entry are skipped in the display text.
					foreach (var metaData in this.Metadata.RawData)
					{
						if (metaData.Key == key)
						{
							if (!first)
								sb.Append(", ");
							sb.Append(metaData.Name);
							first = false;
							break;
						}
					}
				}
				return sb.ToString();
			}

			return string.Empty;
		}
	}

	internal class SearchParameterValueMultiSelect : SearchParameterValue
	{
		private List<string> keys = null;

		/// <summary>
		/// Creates new SearchParameterValueMultiSelect.
		/// </summary>
		/// <param name="keys">Key list which are related with metadata.</param>
		public SearchParameterValueMultiSelect(List<string> keys)
		{
			this.keys = keys;
		}

        /// <summary>
        /// Keys of the related metadata.
        /// </summary>
		public List<string> Keys
		{
			get { return keys; }
		}
        
        /// <summary>
        /// Determines if Keys are empty.
        /// </summary>
		public override bool IsEmpty
		{
			get { return keys == null || keys.Count == 0; }
		}

        /// <summary>
        /// Compares this SearchParameterValueMultiSelect with a given SearchParameterValue other.
        /// </summary>
        /// <param name="other">SearchParameterValue which is related with metadata.</param>
        /// <returns>True if lists Keys are the same equality parameters.</returns>
        public override bool Equals(SearchParameterValue other)
		{
			bool erg = false;

			if (base.Equals(other))
			{
				SearchParameterValueMultiSelect o = (SearchParameterValueMultiSelect)other;

				// Two empty values are equal even if one list is null and the other has no items.
				if (this.IsEmpty && o.IsEmpty)
				{
					erg = true;
				}
				else
				{
					erg = CompareLists(keys, o.keys);
				}
			}

			return erg;
		}

        /// <summary>
        /// Evaluates if lists of keys are qual by comparing each item.
        /// </summary>
        /// <param name="list1">List of keys to be compared to list two.</param>
        /// <param name="list2">List of keys to be compared to list one.</param>
        /// <returns>Returns True if the two lists are equal.</returns>
		private bool CompareLists(List<string> list1, List<string> list2)
		{
			// Lists are compared by count and membership, ignoring order; with duplicates,
			// ["a","a"] and ["a","b"] differ but ["a","b"] and ["b","a"] match.
			if (list1.Count == list2.Count)
			{
				foreach (var item in list1)
				{
					if (!list2.Contains(item))
					{
						return false;
					}
				}
			}
			else
			{
				return false;
			}

			return true;
		}
	}
}
