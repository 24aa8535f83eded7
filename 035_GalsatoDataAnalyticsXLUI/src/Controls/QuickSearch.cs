using MarketManager.Ui;
using MarketManager.Ui.AllFields;
using MarketManager.Ui.Search;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    /// <summary>
    /// Satisfies IDaxlTreeControl on top of QuickSearchControl with fixed values: nothing to apply,
    /// assume or validate, and a fixed 750 by 680 size.
    /// </summary>
    public class QuickSearch : QuickSearchControl, IDaxlTreeControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initialised with an empty delegate so raising the event needs no null check.
        /// </summary>
        public event EventHandler DaxlInputChanged = delegate { };

        public event EventHandler InputSizeChanged = delegate { };

        /// <summary>
        /// InitializeComponent is not called here, so components stays null and Dispose only
        /// disposes the base control.
        /// </summary>
        public QuickSearch()
        {
        }

        public void ApplyChanges()
        {
        }

        /// <summary>
        /// Validate input
        /// </summary>
        /// <returns></returns>
        public List<string> ValidateInput()
        {
            // Always returns an empty list, whatever the control shows.
            return new List<string>();
        }

        /// <summary>
        /// Can apply the input
        /// </summary>
        public bool CanApply => false;

        /// <summary>
        /// Can assume the input
        /// </summary>
        public bool CanAssume => false;

        /// <summary>
        /// Visibility height
        /// </summary>
        public int VisibilityHeight => 680;

        /// <summary>
        /// Visibility width
        /// </summary>
        public int VisibilityWidth => 750;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
