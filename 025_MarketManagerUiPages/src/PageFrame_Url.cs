/*
 * Declares the contract between a page frame and the control that renders a page. The control
 * takes a page number, can be cleared or copied to the clipboard, and exposes its title and
 * appearance. The frame keeps a history and an ordered page flow with a current position, steps
 * pages up or down, and is told through PageProcessingCompleted when a control has finished.
 */
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Xsl;

using MarketManager;
using MarketManager.Data;

namespace MarketManager.Ui.Pages
{
	public interface IPageControl : MarketManager.Ui.IReportControl
	{
		void SetPageNumber(string pageNumber);

		void ClearPage();
		void CopyPageDataToClipBoard();

		string Title { get; }
		MarketManager.Ui.Pages.Appearance.PageContentAppearance ContentAppearance { get; set; }
	}

	public interface IPageFrameNavigation
	{
		void AddPageNumberToHistory(string pageNumber);
		void AddPageNumberToPageFlow(string pageNumber);

		void SetPageNumberFromCurrentFlowPosition();
		void IncrementCurrentFlowPosition();
		void DecrementCurrentFlowPosition();

		void IncrementPage();
		void DecrementPage();

		List<string> PagFlowList { get; }
		int CurrentFlowPosition { get; set; }
		string PageNumber { get; set; }
		bool ToolbarVisible { get; }
		void PageProcessingCompleted(IPageControl pageControl);
		bool IsDeserializing { get; }
	}
}
