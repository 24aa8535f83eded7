/*
 * Carries a formula list to duplicate listeners: the page processor sends its duplicates after a
 * sheet scan and an empty list after clearing a workbook.
 */
namespace MarketManager.Ui.Addin.Contribution.Events
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public class PageDuplicatesChangedEventArgs:EventArgs
	{
		List <GalsatoPutPageFormulaInfo> m_formulaList;	
		/// <summary>
		/// List of formulas with a duplicate position
		/// </summary>
		public List<GalsatoPutPageFormulaInfo> FormulaList
		{
			get{return m_formulaList;}
		}

		public PageDuplicatesChangedEventArgs (List <GalsatoPutPageFormulaInfo> formulaList)
		{
			// Stores the caller's list reference, not a copy.
			m_formulaList =  formulaList;
		}

	}
}
