/*
 * Holds one dividend as a payment amount and a date. They start as NaN and DateTime.MinValue.
 */
using System;

namespace Raldator.Analytics.Options {

	public class Dividend {
		#region "members"
		private double payment = Double.NaN;
		private DateTime date = DateTime.MinValue;
		#endregion
		#region "constructor"
		public Dividend() {
		}
		public Dividend(double payment, DateTime date) {
			this.payment = payment;
			this.date = date;
		}
		#endregion
		#region "get / set"
		public double Payment {
			get {
				return payment;
			}
			set {
				// The setter stores negative values and NaN, which fails this test, as 0. The
				// two-argument constructor stores any payment unchanged.
				if (value >= 0) {
					payment = value;
				}
				else {
					payment = 0;
				}
			}
		}
		public DateTime Date {
			get {
				return date;
			}
			set {
				date = value;
			}
		}
		#endregion
	}
}
