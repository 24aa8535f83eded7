/*
 * A Windows Forms control that shows each contributed page's state in a PageStatePanel and keeps
 * it in step with the add-in's page processor. Setup waits until the add-in instance exists and
 * its PageProcessor is non-null, either at construction or when PageProcessorAvailable fires. It
 * then builds the panel once, hooks processor, panel and worksheet events, copies Pages into a
 * snapshot and fills the panel. Check and update events refresh one row from the snapshot. Add,
 * register and worksheet-change events retake the snapshot and refresh every row, removal drops a
 * row, and duplicate changes replace the panel's duplicate list. Dispose detaches the handlers.
 */
using MarketManager.Data.Contribution.Controls;
using MarketManager.Ui.Addin.Contribution;
using MarketManager.Ui.Addin.Contribution.Events;
using MarketManager.Ui.Addin.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MarketManager.Ui.Addin.Controls.Contribution {
    [ComVisible(false)]
    public class PageContributionControl : UserControl {

        /// <summary>
        /// A copy of PageProcessor.Pages, retaken on add, register and worksheet-change events; id
        /// lookups scan it.
        /// </summary>
        private List<GalsatoPutPageFormulaInfo> m_pageInfos;
        /// <summary>
        /// Set once the panel exists and the handlers are attached, so that work happens only once
        /// and Dispose knows whether to detach.
        /// </summary>
        private bool m_initialized;
        private PageStatePanel m_pageStatePanel;
        private IContainer components;

        public PageContributionControl() {
            InitializeComponent();
            m_pageInfos = new List<GalsatoPutPageFormulaInfo>();
            this.Initialize();
        }

        private void Initialize() {
            if (ExcelContributionAddin.ContributionAddinInstance != null) {
                // Removing before adding keeps a single subscription if this runs again; when the
                // instance is null, nothing is attached and the control stays empty.
                ExcelContributionAddin.ContributionAddinInstance.PageProcessorAvailable -= Instance_PageProcessorAvailable;
                ExcelContributionAddin.ContributionAddinInstance.PageProcessorAvailable += Instance_PageProcessorAvailable;
                this.InitializeControl();
            }
        }

        private void Instance_PageProcessorAvailable(object sender, PageProcessorAvailableEventArgs e) {
            this.InitializeControl();
        }

        private void InitializeControl() {
            if (!m_initialized) {
                // When the processor is not ready, m_initialized stays false, so a later
                // PageProcessorAvailable event retries.
                if (ExcelContributionAddin.ContributionAddinInstance.PageProcessor != null) {
                    m_initialized = true;
                    m_pageStatePanel = new PageStatePanel();
                    m_pageStatePanel.Dock = DockStyle.Fill;
                    m_pageStatePanel.ShowLocation = true;
                    this.Controls.Add(m_pageStatePanel);
                    m_pageStatePanel.PageContributionRequest -= m_pageStatePanel_PageContributionRequest;
                    m_pageStatePanel.PageContributionRequest += m_pageStatePanel_PageContributionRequest;
                    m_pageStatePanel.RowDoubleClick -= m_pageStatePanel_RowDoubleClick;
                    m_pageStatePanel.RowDoubleClick += m_pageStatePanel_RowDoubleClick;
                    // Delegates built from the same method and target compare equal, so each
                    // removal matches the earlier addition.
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageCheck -= new EventHandler<MarketManager.Data.Contribution.Pages.PageCheckEventArgs>(PageProcessor_ContributionPageCheck);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageCheck += new EventHandler<MarketManager.Data.Contribution.Pages.PageCheckEventArgs>(PageProcessor_ContributionPageCheck);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageUpdate -= new EventHandler<MarketManager.Data.Contribution.Pages.PageUpdateEventArgs>(PageProcessor_ContributionPageUpdate);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageUpdate += new EventHandler<MarketManager.Data.Contribution.Pages.PageUpdateEventArgs>(PageProcessor_ContributionPageUpdate);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageRemoved -= new EventHandler<MarketManager.Data.Contribution.Pages.PageRemovedEventArgs>(PageProcessor_ContributionPageRemoved);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageRemoved += new EventHandler<MarketManager.Data.Contribution.Pages.PageRemovedEventArgs>(PageProcessor_ContributionPageRemoved);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageRegisterd -= new EventHandler<MarketManager.Data.Contribution.Pages.PageAddEventArgs>(PageProcessor_ContributionPageRegisterd);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageRegisterd += new EventHandler<MarketManager.Data.Contribution.Pages.PageAddEventArgs>(PageProcessor_ContributionPageRegisterd);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageAdded -= new EventHandler<MarketManager.Data.Contribution.Pages.PageAddEventArgs>(PageProcessor_ContributionPageAdded);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageAdded += new EventHandler<MarketManager.Data.Contribution.Pages.PageAddEventArgs>(PageProcessor_ContributionPageAdded);
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageDuplicatesChanged -= this.PageProcessor_ContributionPageDuplicatesChanged;
                    ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageDuplicatesChanged += this.PageProcessor_ContributionPageDuplicatesChanged;

                    ExcelContributionAddin.ContributionAddinInstance.WorksheetChanged -= Instance_WorksheetChanged;
                    ExcelContributionAddin.ContributionAddinInstance.WorksheetChanged += Instance_WorksheetChanged;

                    m_pageInfos = new List<GalsatoPutPageFormulaInfo>(ExcelContributionAddin.ContributionAddinInstance.PageProcessor.Pages);
                    // The duplicate rows are handed to the panel before the normal rows are added.
                    ProcessDuplicates(ExcelContributionAddin.ContributionAddinInstance.PageProcessor.Duplicates);
                    RefreshFormulaInfos();
                }
            }
        }

        private void m_pageStatePanel_RowDoubleClick(object sender, PageStatePanel.RowDoubleClickEventArgs e) {
            GalsatoPutPageFormulaInfo info = this.GetFormulaInfo(e.PageId);
            if (info !=null) {
                try {
                    // The sheet is activated before the cell, because Excel can only activate a
                    // cell on the active sheet; any failure is traced and ignored.
                    ExcelContributionAddin.ContributionAddinInstance.InvokeMethod1033(info.FormulaRange.Worksheet, "Activate");
                    ExcelContributionAddin.ContributionAddinInstance.InvokeMethod1033(info.FormulaRange, "Activate");
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine(ex);
                }

            }
            
        }

        private void m_pageStatePanel_PageContributionRequest(object sender, PageStatePanel.PageContributionRequestEventArgs e) {
            foreach (string pageId in e.Pages) {
                // Ids are passed to the processor one at a time, in the order the panel listed
                // them.
                ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributePageImmediately(pageId);
            }
        }

        private void PageProcessor_ContributionPageDuplicatesChanged(object sender, PageDuplicatesChangedEventArgs e) {
            this.ProcessDuplicates(e.FormulaList);
        }

        private void ProcessDuplicates(List<GalsatoPutPageFormulaInfo> duplicates) {
            // Each call builds the whole list anew, because SetDuplicates receives every duplicate
            // at once; these rows leave IsValid and ErrorDescription unset.
            List<MarketManager.Data.Contribution.Controls.PageStatePanel.PageStateItem> duplicateStateList = new List<MarketManager.Data.Contribution.Controls.PageStatePanel.PageStateItem>();
            foreach (GalsatoPutPageFormulaInfo info in duplicates) {
                MarketManager.Data.Contribution.Pages.IContributionPage page = ExcelContributionAddin.ContributionAddinInstance.ContributionStore.GetPage(info.PageId);
                MarketManager.Data.Contribution.Controls.PageStatePanel.PageStateItem item = new MarketManager.Data.Contribution.Controls.PageStatePanel.PageStateItem() {
                    PageId = info.PageId,
                    LastCheckTime = page.GetLastUpdateCheck(),
                    LastContributionTime = page.GetLastContributionTime(),
                    UpdateFrequency = info.UpdateFreqencyDescription,
                    FormulaLocation = info.FormulaRangeText
                };
                duplicateStateList.Add(item);
            }
            m_pageStatePanel.SetDuplicates(duplicateStateList);
        }

        private GalsatoPutPageFormulaInfo GetFormulaInfo(string pageId) {
            // Linear scan that returns the first info with a matching id, or null when the
            // snapshot has none.
            GalsatoPutPageFormulaInfo result=null;
            foreach (var item in m_pageInfos) {
                if (item.PageId.Equals(pageId)) {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// formulaInfo must not be null; check and update events for an id missing from the
        /// snapshot do not call this.
        /// </summary>
        private void AddOrUpdate(GalsatoPutPageFormulaInfo formulaInfo) {
            // Each call builds a new row, reading the last-check and contribution times from the
            // store at that moment, and the panel adds or replaces the row for that id.
            MarketManager.Data.Contribution.Pages.IContributionPage page = ExcelContributionAddin.ContributionAddinInstance.ContributionStore.GetPage(formulaInfo.PageId);

            MarketManager.Data.Contribution.Controls.PageStatePanel.PageStateItem item = new MarketManager.Data.Contribution.Controls.PageStatePanel.PageStateItem() {
                PageId = formulaInfo.PageId,
                LastCheckTime = page.GetLastUpdateCheck(),
                LastContributionTime = page.GetLastContributionTime(),
                UpdateFrequency = formulaInfo.UpdateFreqencyDescription,
                FormulaLocation = formulaInfo.FormulaRangeText,
                IsValid = formulaInfo.IsValid,
                ErrorDescription = formulaInfo.ErrorDescription
            };
            this.m_pageStatePanel.AddOrUpdate(item);
        }

        private void PageProcessor_ContributionPageUpdate(object sender, MarketManager.Data.Contribution.Pages.PageUpdateEventArgs e) {
            GalsatoPutPageFormulaInfo info = this.GetFormulaInfo(e.PageId);
            if (info != null) {
                this.AddOrUpdate(info);
            }
            
        }

        private void PageProcessor_ContributionPageCheck(object sender, MarketManager.Data.Contribution.Pages.PageCheckEventArgs e) {
            GalsatoPutPageFormulaInfo info = this.GetFormulaInfo(e.PageId);
            if (info != null) {
                this.AddOrUpdate(info);
            }
        }

        private void PageProcessor_ContributionPageRemoved(object sender, MarketManager.Data.Contribution.Pages.PageRemovedEventArgs e) {
            // Only the panel row goes; the snapshot keeps the info until it is next retaken.
            m_pageStatePanel.Remove(e.PageId);
        }

        private void PageProcessor_ContributionPageAdded(object sender, MarketManager.Data.Contribution.Pages.PageAddEventArgs e) {
            if (ExcelContributionAddin.ContributionAddinInstance != null) {
                if (ExcelContributionAddin.ContributionAddinInstance.IsContributionEnabled) {
                    // The snapshot is retaken only while contribution is enabled; otherwise the
                    // panel stays as it was.
                    m_pageInfos = new List<GalsatoPutPageFormulaInfo>(ExcelContributionAddin.ContributionAddinInstance.PageProcessor.Pages);
                    RefreshFormulaInfos();
                }
            }
        }

        private void PageProcessor_ContributionPageRegisterd(object sender, MarketManager.Data.Contribution.Pages.PageAddEventArgs e) {
            // A registration is handled the same way as an addition.
            PageProcessor_ContributionPageAdded(sender, e);
        }

        private void Instance_WorksheetChanged(object sender, EventArgs e) {
            if (ExcelContributionAddin.ContributionAddinInstance != null) {
                if (ExcelContributionAddin.ContributionAddinInstance.IsContributionEnabled) {
                    m_pageInfos = new List<GalsatoPutPageFormulaInfo>(ExcelContributionAddin.ContributionAddinInstance.PageProcessor.Pages);
                    RefreshFormulaInfos();
                }
            }
        }

        private void RefreshFormulaInfos() {
            if (ExcelContributionAddin.ContributionAddinInstance != null) {
                
                // Adds or updates a row for each snapshot entry; rows for ids no longer in the
                // snapshot are not removed here.
                foreach (GalsatoPutPageFormulaInfo info in m_pageInfos) {
                   this.AddOrUpdate(info);
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // This handler is detached even when setup never finished, because Initialize attaches
            // it whenever the instance exists.
            if (ExcelContributionAddin.ContributionAddinInstance != null) {
                ExcelContributionAddin.ContributionAddinInstance.PageProcessorAvailable -= Instance_PageProcessorAvailable;
            }
            // Only initialized controls subscribed to the processor and panel, so there is nothing
            // more to detach otherwise.
            if (m_initialized) {
                m_pageStatePanel.PageContributionRequest -= m_pageStatePanel_PageContributionRequest;
                m_pageStatePanel.RowDoubleClick -= m_pageStatePanel_RowDoubleClick;
                ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageCheck -= new EventHandler<MarketManager.Data.Contribution.Pages.PageCheckEventArgs>(PageProcessor_ContributionPageCheck);
                ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageUpdate -= new EventHandler<MarketManager.Data.Contribution.Pages.PageUpdateEventArgs>(PageProcessor_ContributionPageUpdate);
                ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageRemoved -= new EventHandler<MarketManager.Data.Contribution.Pages.PageRemovedEventArgs>(PageProcessor_ContributionPageRemoved);
                ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageRegisterd -= new EventHandler<MarketManager.Data.Contribution.Pages.PageAddEventArgs>(PageProcessor_ContributionPageRegisterd);
                ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageAdded -= new EventHandler<MarketManager.Data.Contribution.Pages.PageAddEventArgs>(PageProcessor_ContributionPageAdded);
                ExcelContributionAddin.ContributionAddinInstance.PageProcessor.ContributionPageDuplicatesChanged -= this.PageProcessor_ContributionPageDuplicatesChanged;
                ExcelContributionAddin.ContributionAddinInstance.WorksheetChanged -= Instance_WorksheetChanged;
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent() {
            this.SuspendLayout();            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PageContributionControl";
            this.Size = new System.Drawing.Size(469, 476);
            this.ResumeLayout(false);

        }
    }
    
}
