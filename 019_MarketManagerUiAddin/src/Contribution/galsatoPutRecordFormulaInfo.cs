/*
 * Reads the arguments of a put-record formula in a cell into typed fields once the FormulaInfo
 * base has parsed that cell. TryParseFormula does this only when the parsed name is the put-record
 * UDF, while ParseFormula does it for any formula. ProcessParameters first collects an A1 string
 * for each range argument. It then walks the arguments by position: instrument, exchange, sec
 * type, destination, field IDs, values, data mode and precision. An argument of the wrong type is
 * replaced by a marker string, -1, standard or 4. The two arrays stay null instead, and their
 * getters turn that null into an empty array.
 */
using System.Diagnostics;

namespace MarketManager.Ui.Addin.Contribution
{
	#region Using References
	using System;
	using System.Collections.Generic;
	using Microsoft.Office.Interop.Excel;
	using MarketManager.Ui.Addin.Data;
	using MarketManager.Data.Contribution;
	using MarketManager.Data.Contribution.Interfaces;
	using MarketManager.Ui.Addin.Helpers;

	#endregion


	/// <summary>
	/// PageInfo for PutPages
	/// </summary>
	/// <remarks></remarks>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class galsatoPutRecordFormulaInfo : FormulaInfo
	{
		#region Class / Static Variables (2) 

		/// <summary>
		/// These markers are stored in place of a non-string argument, so callers read a visible
		/// marker rather than null.
		/// </summary>
		private static readonly string E_INVALID_INSTRUMENT = "INVALID INSTRUMENT";
		private static readonly string E_INVALID_EXCHANGE = "INVALID EXCHANGE";
		private static readonly string E_INVALID_DESTINATION = "INVALID_DESTINATION";
		/// <summary>
		/// -1 marks a sec type argument that was not a number.
		/// </summary>
		private static readonly int E_INVALID_SECTYPE = -1;

		#endregion Class / Static Variables 

		#region Instance Variables (8) 

		private string m_instrument;
		private string m_exchange;
		private int m_secType;
		private string m_destination;
		/// <summary>
		/// This list is cleared and refilled on each ProcessParameters call, and RangeReferences
		/// hands out this same list object.
		/// </summary>
		private List<string> m_rangeReferences = new List<string>(10);
		
		private Array m_fieldIdArray;
		private Array m_valueArray;
		private MarketManager.Data.Contribution.ContributionDataMode m_dataMode;
		private int m_precision;

		#endregion Instance Variables 

		#region Constructors (1) 

		/// <summary>
		/// CTOR
		/// </summary>
		public galsatoPutRecordFormulaInfo() : base()
		{				
		}

		#endregion Constructors 

		#region Properties (7) 

		/// <summary>
		/// Property Instrument (string)
		/// </summary>
		public string Instrument
		{
			get
			{
				return m_instrument;
			}
		}
	
		/// <summary>
		/// Property Exchange (string)
		/// </summary>
		public string Exchange
		{
			get
			{
				return m_exchange;
			}
		}
	
		/// <summary>
		/// Property SecType (int)
		/// </summary>
		public int SecType
		{
			get
			{
				return m_secType;
			}
		}
	
		/// <summary>
		/// Property Destination (string)
		/// </summary>
		public string Destination
		{
			get
			{
				return m_destination;
			}
		}
	
		/// <summary>
		/// FieldIDs
		/// </summary>
		public Array FieldIdArray
		{
			get
			{
				// This getter never returns null: when no field-ID array was parsed, callers get
				// an empty double array.
				if (m_fieldIdArray == null)
				{
					return new double[0];
				}
				return m_fieldIdArray;
			}
		}
	
		/// <summary>
		/// Values
		/// </summary>
		public Array ValueArray
		{
			get
			{
				if (m_valueArray == null)
				{
					return new double[0];
				}
				return m_valueArray;
			}
		}

		public ContributionDataMode DataMode
		{
			get { return m_dataMode; }
		}

		public int Precision
		{
			get { return m_precision; }
		}

		public List<string> RangeReferences
		{
			get { return m_rangeReferences; }
		}

		#endregion Properties 

		#region Methods (3) 

		/// <summary>
		/// Try to parse a UDF-Formula
		/// </summary>
		/// <param name="cell"></param>
		/// <returns></returns>
		public bool TryParseFormula(Range cell)
		{
			base.ParseFormula(cell);
			// Only the put-record name leads to parameter processing. For any other name the
			// method returns false, and the typed fields keep whatever an earlier parse set.
			if (!String.IsNullOrEmpty(this.FormulaName) && this.FormulaName.Equals(UDFFunctions.PutRecordName))
			{
				// Only Parse these parameters
				this.ProcessParameters();
				return true;
			}

			return false;
		}
		#endregion Methods 

		#region Overide

		/// <summary>
		/// Parse a UDF-Formula
		/// </summary>
		/// <param name="cell"></param>
		/// <returns></returns>
		public override void ParseFormula(Range cell)
		{
			// Unlike TryParseFormula, this processes the arguments whatever the formula name is.
			base.ParseFormula(cell);
			this.ProcessParameters();
		}

		private void ProcessParameters()
		{
			int idx = 0;

			m_rangeReferences.Clear();
			m_fieldIdArray = null;
			m_valueArray = null;

			foreach (ParsedFormulaParameter p  in this.FormulaParameters)
			{					
				// Only arguments the parser marked as ranges are collected, each as the A1 string
				// of its evaluated Range.
				if (p.ParamterType == ParsedFormulaParameter.ParsedFormulaParameterType.Range)
				{
					m_rangeReferences.Add(HelperFunctions.GetRangeAsA1String(p.EvaluateResult as Range));
				}
			}

			foreach (object p in this.Parameters)
			{
				// idx counts argument positions from 0, so any argument past position 7 matches no
				// case and is ignored.
				switch (idx)
				{
					case 0:
						if (p is string)
						{
							m_instrument = (string)p;
						}
						else
						{
							m_instrument = E_INVALID_INSTRUMENT;
						}
						break;
					case 1:
						if (p is string)
						{
							m_exchange = (string)p;
						}
						else
						{
							m_exchange = E_INVALID_EXCHANGE;
						}
						break;
					case 2:
						if (p is double)
						{
							// Excel hands numbers over as double. The cast truncates toward zero,
							// so 2.9 gives sec type 2.
							m_secType = (int)(double)p;
						}
						else
						{
							m_secType = E_INVALID_SECTYPE;
						}
						break;
					case 3:
						if (p is string)
						{
							m_destination = (string)p;
						}
						else
						{
							m_destination = E_INVALID_DESTINATION;
						}
						break;
					case 4:
						// If the argument is not a Value2FormulaArray, the field stays null from
						// the reset above.
						if (p is MarketManager.Ui.Addin.Data.Value2FormulaArray)
						{
							m_fieldIdArray = ((MarketManager.Ui.Addin.Data.Value2FormulaArray)p).Value2;
						}
						break;
					case 5:
						if (p is MarketManager.Ui.Addin.Data.Value2FormulaArray)
						{
							m_valueArray = ((MarketManager.Ui.Addin.Data.Value2FormulaArray)p).Value2;
						}
						break;
					case 6:
						try
						{
							// A string is matched to the enum names ignoring case, so "STANDARD"
							// gives standard, and a non-string gives standard. An unknown name
							// throws, is traced, and m_dataMode keeps its earlier value.
							m_dataMode = p is string ?
								(MarketManager.Data.Contribution.ContributionDataMode)Enum.Parse(typeof(MarketManager.Data.Contribution.ContributionDataMode), (string)p, true)
								: ContributionDataMode.standard;
						}
						catch (Exception ex)
						{
							Trace.WriteLine(ex);
						}
						break;
					case 7:
						// A non-numeric precision falls back to 4, while a number such as 2.0
						// gives 2.
						m_precision = p is double
							? (int)(double)p
							: 4;
						break;
				}
				idx++;
			}			
		}

		#endregion
	}
}
