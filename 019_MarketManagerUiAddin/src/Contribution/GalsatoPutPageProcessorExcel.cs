namespace MarketManager.Ui.Addin.Contribution
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using System.Xml.Xsl;
	using System.Xml.XPath;
	using System.Runtime.InteropServices;
	using System.Runtime.ExceptionServices;

	using Microsoft.Office.Interop.Excel;

	using global::Galsato.DataAnalyticsXL.Data;
	using global::Galsato.DataAnalyticsXL.Logging;
	using global::Galsato.DataAnalyticsXL.UI;
	using global::Galsato.DataAnalyticsXL.UI.Data;
	using global::Galsato.DataAnalyticsXL.UI.Controls;
	using global::Galsato.DataAnalyticsXL.UI.Interfaces;
	using MarketManager.Data;
	using MarketManager.Data.Contribution;
	using MarketManager.Data.Contribution.Pages;
	using MarketManager.Data.Contribution.Interfaces;
	using MarketManager.Ui.Addin.Data;
	using MarketManager.Ui.Addin.Helpers;

	using Ui.Addin.Helpers;
	using Ui.Addin.Contribution.Events;
	
	#endregion

	/// <summary>
	/// Processes the put page formulas of the loaded workbooks and
	/// contributes the pages.
	/// </summary>
	/// <remarks></remarks>
	[ComVisible(false)]
	public class GalsatoPutPageProcessorExcel
	{
		#region Instance Variables (16) 

		/// <summary>
		/// Parsed put-page formulas found in the open workbooks; rebuilt on every
		/// ProcessWorksheetChange.
		/// </summary>
		private GalsatoPutFormulaList m_pageFormulaList;
		private IContributionStore m_contributionStore;
		/// <summary>
		/// Timed update queue keyed by the formula info's Key. Items hold the next due time and the
		/// current formula info.
		/// </summary>
		private Dictionary <string, GalsatoPutPageFormulaInfoQueueItem> m_queuedPagedUpdates;
		/// <summary>
		/// False while the formula list is being rebuilt, so a timer pass that arrives then returns
		/// without touching the queue.
		/// </summary>
		private volatile bool m_pageProcessingEnabled;
		/// <summary>
		/// Minimum interval in seconds for frequencies between 0 and this value; see
		/// GetNextUpdateTime.
		/// </summary>
		public static int lowestUpdateFrequency = 1;

		#endregion Instance Variables 

		#region Events

		public event EventHandler<PageUpdateEventArgs> ContributionPageUpdate;
		public event EventHandler<PageCheckEventArgs> ContributionPageCheck;
		public event EventHandler<PageRemovedEventArgs> ContributionPageRemoved;
		public event EventHandler<PageAddEventArgs> ContributionPageAdded;
		public event EventHandler<PageAddEventArgs> ContributionPageRegisterd;
		public event EventHandler<PageDuplicatesChangedEventArgs> ContributionPageDuplicatesChanged;
	
		#endregion Events

		#region Constructors (1) 
		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="contributionStore"></param>
		public GalsatoPutPageProcessorExcel (IContributionStore contributionStore)
		{
			m_contributionStore = contributionStore;

			((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).Shutdown += Instance_Shutdown;

			// Created before the store events are hooked, so a store event raised during
			// construction finds the queue in place.
			m_queuedPagedUpdates = new Dictionary <string, GalsatoPutPageFormulaInfoQueueItem>();

			((INVContributionStore)m_contributionStore).PageUpdate += new EventHandler<MarketManager.Data.Contribution.Pages.PageUpdateEventArgs>(m_contributionStore_PageUpdate);
			((INVContributionStore)m_contributionStore).PageCheck += new EventHandler<MarketManager.Data.Contribution.Pages.PageCheckEventArgs>(m_contributionStore_PageCheck);
			((INVContributionStore)m_contributionStore).PageRemoved += new EventHandler<PageRemovedEventArgs>(m_contributionStore_PageRemoved);
			((INVContributionStore)m_contributionStore).PageAdded += new EventHandler<PageAddEventArgs>(m_contributionStore_PageAdded);
			((INVContributionStore)m_contributionStore).PageRegistered += new EventHandler<PageAddEventArgs>(m_contributionStore_PageRegistered);

			m_pageFormulaList = new GalsatoPutFormulaList();

			// Enabled last, once the list and queue exist, so ProcessChangedPages can run.
			m_pageProcessingEnabled = true;
		}

		
		#endregion Constructors 

		#region Properties (2) 

		/// <summary>
		/// Returns a copy of the formula list
		/// </summary>
		public List <GalsatoPutPageFormulaInfo> Pages
		{
			get
			{
				return m_pageFormulaList.PageList;
			}
		}
		/// <summary>
		/// Returns a coopy of the duplicate list
		/// </summary>
		public List <GalsatoPutPageFormulaInfo> Duplicates
		{
			get
			{				
				return m_pageFormulaList.Duplicates;
			}
		}
	

		#endregion Properties 

		#region EventHandling
		
		/// <summary>
		/// event handler used by event. Contribution
		/// raises this event everytime a Page was registered
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_contributionStore_PageRegistered(object sender, PageAddEventArgs e)
		{
			if (this.ContributionPageRegisterd != null)
			{
				this.ContributionPageRegisterd(this, e);
			}
		}


		/// <summary>
		/// Handler for event Instance.Shutdown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Instance_Shutdown (object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// event handler used by event. Contribution
		/// raises this event everytime a Page was added
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_contributionStore_PageAdded(object sender, PageAddEventArgs e)
		{
			if (this.ContributionPageAdded != null)
			{
				this.ContributionPageAdded(this, e);
			}
		}


		/// <summary>
		/// event handler used by event. Contribution
		/// raises this event everytime a Page was removed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_contributionStore_PageRemoved(object sender, PageRemovedEventArgs e)
		{
			if (this.ContributionPageRemoved != null)
			{
				this.ContributionPageRemoved(this, e);
			}
		}


		/// <summary>
		/// event handler used by event. Contribution
		/// raises this event everytime a PageCheck went out
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_contributionStore_PageCheck(object sender, PageCheckEventArgs e)
		{
			if (this.ContributionPageCheck != null)
			{
				this.ContributionPageCheck(this, e);
			}
		}


		/// <summary>
		/// event handler used by event. Contribution
		/// raises this event everytime a PageUpdate went out
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_contributionStore_PageUpdate(object sender, PageUpdateEventArgs e)
		{
			if (this.ContributionPageUpdate != null)
			{
				this.ContributionPageUpdate(this, e);
			}
		}

		#endregion
		
		/// <summary>
		/// Initialisation and zeroing of update cycle times
		/// </summary>
		public void Initialize()
		{
			if (!((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).IsInShutdown)
			{
				
					this.ProcessWorksheetChange();

			}
		}
	
		/// <summary>
		/// Property PageList (List <GalsatoPutPageFormulaInfo>)
		/// </summary>
		public List <GalsatoPutPageFormulaInfo> PageList
		{
			get
			{
				return this.m_pageFormulaList.PageList;
			}
		}
	
		/// <summary>
		/// Clear all pages which referece(s) <code>workbookName</code>
		/// </summary>
		/// <param name="workbookName"></param>
		public void Clear(string workbookName)
		{
			// Iterates a copy because Remove changes the underlying page list during the loop.
			foreach (GalsatoPutPageFormulaInfo pageInfo in new List<GalsatoPutPageFormulaInfo>(m_pageFormulaList.PageList))
			{
				// Plain substring match: any page whose reference text contains the workbook name
				// is removed.
				if (pageInfo.FunctionReferenz.Contains(workbookName))
				{
					this.RemoveQueueItem(pageInfo);
					m_contributionStore.RemovePage(pageInfo.PageId);
					m_pageFormulaList.Remove(pageInfo.PageId);
				}
			}
			if (this.ContributionPageDuplicatesChanged != null)
			{
				// Listeners get an empty duplicate list after a workbook is cleared.
				this.ContributionPageDuplicatesChanged(this, new PageDuplicatesChangedEventArgs(new List<GalsatoPutPageFormulaInfo>()));
			}
		}	

		/// <summary>
		/// Verifies formulas and update contribution map
		/// </summary>
		public void ProcessWorksheetChange()
		{
			Logger.Instance.Info("ProcessWorksheetChange");

			// Blocks ProcessChangedPages for the duration; the finally block always re-enables it,
			// even on failure.
			m_pageProcessingEnabled = false;
							
			try
			{
				List <Range> rangeList;
			
				rangeList = HelperFunctions.FindGalsatoFunctionInAllWorkbooks("=" + UDFFunctions.PutPageName);
				
				Logger.Instance.Info("ProcessWorksheetChange - found ranges: " + rangeList.Count);
				//
				// Create working set to hold newly found formulas and remove formulas which
				// aren't still in the worksheet.
				//
				List <GalsatoPutPageFormulaInfo> workingList = new List<GalsatoPutPageFormulaInfo>(m_pageFormulaList.PageList);

				m_pageFormulaList.Clear();
				m_pageFormulaList.AddOrUpdateFormulas(rangeList);
				
				foreach (GalsatoPutPageFormulaInfo info in workingList)
				{
					if (!m_pageFormulaList.Contains(info.PageId))
					{
						this.RemoveQueueItem(info);
						m_contributionStore.RemovePage(info.PageId);
					}
				}

				// Existing queue items keep their entry and are rescheduled with the new formula
				// info. Pages not yet queued are added and may be registered or made due at once.
				foreach (GalsatoPutPageFormulaInfo pageInfo in m_pageFormulaList.PageList)
				{
					// Only pages flagged here are contributed by ProcessChangedPages.
					pageInfo.MustValidate = true;
					GalsatoPutPageFormulaInfoQueueItem queueItem  = this.ContainsFormulaQueueItem(pageInfo);
					if (queueItem != null)
					{
						queueItem.NextUpdateTime = GetNextUpdateTime(pageInfo);
						queueItem.FormulaInfo = pageInfo;
					}
					else
					{
						this.AddNewQueueItem(pageInfo);
					}
				}
				
				if (this.ContributionPageDuplicatesChanged != null )
				{
					// Raised after the queue is updated, so listeners see duplicates that match
					// the current page list.
					ContributionPageDuplicatesChanged(this, new PageDuplicatesChangedEventArgs(m_pageFormulaList.Duplicates));					
				}				

				return;
			}

			catch (Exception ex)
			{
				// Errors are shown to the user and logged, not rethrown; the previous queue
				// entries stay in place.
				ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Error, ex.ToString()));
				Logger.Instance.Error(ex);
			}
			finally
			{
				m_pageProcessingEnabled = true;
			}
		}

		/// <summary>
		/// Checks if pageId is contained in the current working set
		/// </summary>
		/// <param name="formulaInfo"></param>
		/// <returns></returns>
		private GalsatoPutPageFormulaInfoQueueItem ContainsFormulaQueueItem(GalsatoPutPageFormulaInfo formulaInfo)
		{
			GalsatoPutPageFormulaInfoQueueItem foundItem = null;

			foreach (string pageId in m_queuedPagedUpdates.Keys)
			{
				GalsatoPutPageFormulaInfoQueueItem queueItem = m_queuedPagedUpdates[pageId];
				if (queueItem.FormulaInfo.PageId.Equals(formulaInfo.PageId))
				{
					foundItem = queueItem;
					break;
				}
			}

			return foundItem;
		}

		/// <summary>
		/// Remove queue entry from contribtion
		/// </summary>
		/// <param name="formulaInfo"></param>
		private void RemoveQueueItem(GalsatoPutPageFormulaInfo formulaInfo)
		{
			string key = null;
			foreach (string pageId in m_queuedPagedUpdates.Keys)
			{				
				if (m_queuedPagedUpdates[pageId].FormulaInfo.Equals(formulaInfo))
				{
					key = pageId;
					break;
				}
			}

			if (!String.IsNullOrEmpty (key))
			{
				m_queuedPagedUpdates.Remove(key);
				m_contributionStore.RemovePage(formulaInfo.PageId);
			}
		}

		/// <summary>
		/// Initialize Updatezykluszeiten
		/// </summary>
		private void InitializeUpdateTimes()
		{
			foreach (GalsatoPutPageFormulaInfo formulaInfo in m_pageFormulaList.PageList)
			{
				this.AddNewQueueItem(formulaInfo);
			}
		}


		/// <summary>
		/// add GalsatoPutPageFormulaInfo item to queue
		/// </summary>
		/// <param name="formulaInfo"></param>
		private void AddNewQueueItem(GalsatoPutPageFormulaInfo formulaInfo)
		{
			// Disabled formulas never enter the queue. A Key that is already queued is left
			// unchanged.
			if (formulaInfo.Enabled)
			{

				GalsatoPutPageFormulaInfoQueueItem item = new GalsatoPutPageFormulaInfoQueueItem(formulaInfo);
				item.NextUpdateTime = this.GetNextUpdateTime(formulaInfo);
				if (!m_queuedPagedUpdates.ContainsKey(formulaInfo.Key))
				{
					// Positive frequencies are due on the next timer pass. Frequencies of 0 or
					// below are only registered with the store here.
					if (item.FormulaInfo.UpdateFrequency > 0)
					{
						item.NextUpdateTime = DateTime.Now;
					}
					else
					{
						RegisterPageId(formulaInfo.PageId);
					}
				
					m_queuedPagedUpdates.Add(formulaInfo.Key, item);
				}
			}
		}


		/// <summary>
		/// Returns the next datetime the GalsatoPutPageFormulaInfoItem has to be processed
		/// </summary>
		/// <param name="formulaInfo"></param>
		/// <returns></returns>
		private DateTime GetNextUpdateTime (GalsatoPutPageFormulaInfo formulaInfo)
		{
			DateTime nextUpdate = DateTime.MinValue;

			if (formulaInfo.UpdateFrequency == -1) 
			{
				// Updates only if function is recalcutaed
				nextUpdate = DateTime.MaxValue;
			}
			else if (formulaInfo.UpdateFrequency > -1 && formulaInfo.UpdateFrequency < lowestUpdateFrequency)
			{
				// Updates with a frequency < lower bound
				nextUpdate = DateTime.Now.AddSeconds((double)lowestUpdateFrequency);
			}
			else if (formulaInfo.UpdateFrequency >= 1)
			{
				// Update with at least 1 second frequency
				nextUpdate = DateTime.Now.AddSeconds((double)formulaInfo.UpdateFrequency);
			}

			return nextUpdate;
		}

		/// <summary>
		/// Contributes the queued pages whose update time has come
		/// </summary>
		internal void ProcessChangedPages()
		{
			// Skips the pass while ProcessWorksheetChange rebuilds the list.
			if (!m_pageProcessingEnabled)
			{
				return;
			}
			try
			{
				// Kept off for the whole pass, so a pass that arrives meanwhile returns at once.
				m_pageProcessingEnabled = false;

				// update Contribution
				if (HelperFunctions.IsAddinOperational && ExcelContributionAddin.ContributionAddinInstance.IsContributionEnabled)
				{

					foreach (string pageId in m_queuedPagedUpdates.Keys)
					{
						GalsatoPutPageFormulaInfoQueueItem item = m_queuedPagedUpdates[pageId];

						// Calculate the NON-VALUE pages

						if (item.NextUpdateTime <= DateTime.Now && item.FormulaInfo.IsValid && item.FormulaInfo.MustValidate)
						{
							try
							{
								item.FormulaInfo.Refresh();

								ContributePageInternal(item.FormulaInfo.PageId,
														item.FormulaInfo.Exchange,
														item.FormulaInfo.Destination,
														item.FormulaInfo.PageValueArray,
														item.FormulaInfo.PageFormulaArray,													
														item.FormulaInfo.Type, item.FormulaInfo.DataMode
														);
							}
							catch (Exception ex)
							{
								// A failing page is logged and rescheduled, so it is retried at its
								// normal interval instead of blocking the other pages.
								Logger.Instance.Error(ex);
							}

							item.NextUpdateTime = GetNextUpdateTime(item.FormulaInfo);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex);
			}
			finally
			{
				m_pageProcessingEnabled = true;
			}
		}


		/// <summary>
		/// Verify pageId
		/// </summary>
		/// <param name="pageId"></param>
		/// <returns></returns>
		public bool PageAlreadyExists (string pageId)
		{
			return this.m_contributionStore.PageExists (pageId);
		}
		

		/// <summary>
		/// Method recalculates a particular page and immediately puts it on the contribution map
		/// </summary>
		/// <param name="PageId"></param>
		public void ContributePageImmediately(string PageId)
		{
			foreach (string pageId in m_queuedPagedUpdates.Keys)
			{
				// Calculate the NON-VALUE pages
				GalsatoPutPageFormulaInfoQueueItem item = m_queuedPagedUpdates[pageId];

				if (item.FormulaInfo.PageId.Equals(PageId) && item.FormulaInfo.Enabled && item.FormulaInfo.IsValid)
				{
					item.NextUpdateTime = GetNextUpdateTime(item.FormulaInfo);

					item.FormulaInfo.Refresh();

					ContributePageInternal(item.FormulaInfo.PageId,
											item.FormulaInfo.Exchange,
											item.FormulaInfo.Destination,
											item.FormulaInfo.PageValueArray,
											item.FormulaInfo.PageFormulaArray,											
											item.FormulaInfo.Type, ContributionDataMode.StoreDefault);
				}
			}			
		}
			
		/// <summary>
		/// Contributes a new page or updates an existing page
		/// </summary>
		/// <param name="PageId"></param>
		/// <param name="exchange"></param>
		/// <param name="destination"></param>
		/// <param name="pageValues"></param>
		/// <param name="pageFormulas"></param>
		/// <param name="pageType"></param>
		/// <param name="dataMode"></param>
		private void ContributePageInternal(string PageId, string exchange, string destination , Array pageValues, Array pageFormulas, PageType pageType, ContributionDataMode dataMode)
		{
						
			// A fresh uncached page is built on each contribution from the current values and
			// formulas.
			IContributionPage page = m_contributionStore.CreateNonCachedPage(PageId.ToString());

			page.Exchange = exchange;
			page.Destination = destination;
			page.SetCells(pageValues, pageFormulas);	
				


			// Put data to contribution
			m_contributionStore.PutPage(page, pageType, dataMode);
		}
	

		/// <summary>
		/// Explicit registration of pageIds
		/// </summary>
		/// <param name="PageId"></param>
		private void RegisterPageId(string PageId)
		{
			m_contributionStore.RegisterPage(PageId);
		}
	}
}
