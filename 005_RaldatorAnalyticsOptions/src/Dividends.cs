using System;
using System.Collections;

namespace Raldator.Analytics.Options {
	/// <summary>
	/// Holds dividends with at most one per date, as enforced by the Add overloads. Insertion order
	/// is kept.
	/// </summary>
	public class Dividends {
		#region "members"
		protected ArrayList dividends = null;
		#endregion

		#region "constructor"
		public Dividends() {
			dividends = new ArrayList();
		}
		#endregion
		#region "set / get"
		// enables to use "this" as "Array"
		public Dividend this[int index] {
			get {
				// A negative index is not caught here and reaches ArrayList, which throws. An
				// index past the end returns null.
				if (index < dividends.Count) return (Dividend)dividends[index];
				else
					return null;
			}
		}
		// enables to use "this" for a specific key (=dividendDate)
		public Dividend this[DateTime searchedDate] {
			get {
				foreach (Dividend dividend in dividends) {
					// Compares the stored Date and searchedDate by day, ignoring the time of day.
					if (dividend.Date.Date == searchedDate.Date) {
						//found
						return dividend;
					}
				}
				//not found
				return null;
			}
		}
		public int Count {
			get {
				return dividends.Count;
			}
		}
		/// <summary>
		/// gets the sum of all payments of the containing dividends --> can be used to calculate fairvalue
		/// </summary>
		public double PaymentSum {
			get {
				double temp = 0;
				// Returns 0 when the list is empty. A dividend with an unset payment makes the sum
				// NaN.
				foreach (Dividend dividend in dividends) {
					temp += dividend.Payment;
				}
				return temp;
			}
		}
		#endregion
		#region "functions"
		// functions to work with the in the array stored dividends
		public void Add(Dividend dividend) {
			// A duplicate date is skipped with a console message and nothing is thrown. Passing
			// null throws on dividend.Date.
			if (this[dividend.Date] == null) {
				dividends.Add(dividend);
			}
			else {
				Console.WriteLine("There is already a dividen with the date " + dividend.Date.Date);
			}
		}
		public void Add(Dividend[] arrayOfDividends) {
			//go through all array elements
			for (int i = 0; i < arrayOfDividends.Length; i++) {
				// Duplicates inside the same array are also caught, because each element is added
				// before the next lookup.
				if (this[arrayOfDividends[i].Date] == null) {
					dividends.Add(arrayOfDividends[i]);
				}
				else {
					Console.WriteLine("There is already a dividen with the date " + arrayOfDividends[i].Date.Date);
				}
			}
		}
		public void Add(ArrayList listOfDividends) {
			//go through all array elements
			for (int i = 0; i < listOfDividends.Count; i++) {
				// Each element is cast to Dividend, so an element of any other type throws
				// InvalidCastException.
				if (this[((Dividend)listOfDividends[i]).Date] == null) {
					dividends.Add(listOfDividends[i]);
				}
				else {
					Console.WriteLine("There is already a dividen with the date " + ((Dividend)listOfDividends[i]).Date.Date);
				}
			}
		}
		public void Delete(DateTime dateOfDividendToDelete) {
			foreach (Dividend dividend in dividends) {
				if (dividend.Date.Date == dateOfDividendToDelete.Date) {
					// The break is required because removing from the list inside foreach would
					// invalidate the enumerator on the next step.
					dividends.Remove(dividend);
					break;
				}
			}
		}
		public void Delete(DateTime[] datesOfDividendsToDelete) {
			//go through all "selected" dates
			foreach (DateTime dateOfDividendToDelete in datesOfDividendsToDelete) {
				// Lookups use the indexer, so they match by day as well.
				if (this[dateOfDividendToDelete.Date] != null) {
					dividends.Remove(this[dateOfDividendToDelete.Date]);
				}
			}
		}
		/// <summary>
		/// Both ends are inclusive and compared by day. Matches are collected first, then removed,
		/// so the list is not modified while it is being enumerated.
		/// </summary>
		public void Delete(DateTime deleteDividendsFromDate, DateTime deleteDividendsTillDate) {
			ArrayList dividendsToDelete = new ArrayList();
			foreach (Dividend dividend in dividends) {
				if (deleteDividendsFromDate.Date <= dividend.Date.Date
					&& dividend.Date.Date <= deleteDividendsTillDate.Date) {
					dividendsToDelete.Add(dividend);
				}
			}
			foreach (Dividend dividendToDelete in dividendsToDelete) {
				dividends.Remove(dividendToDelete);
			}
		}
		public void Clear() {
			dividends.Clear();
		}
		#endregion
	}
}
