/*
 * Exposes the inherited ReutersControl as an IDaxlTreeControl with fixed answers. Validation
 * returns an empty list, ApplyChanges does nothing, CanApply and CanAssume are false, and the
 * requested visible size is always 750 wide by 680 high. Unlike the pages control, it keeps no
 * remembered size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MarketManager.Ui.Reuters.Controls;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{

    public class Reuters : ReutersControl, IDaxlTreeControl
    {


           /// <summary>
           /// Starting each event with an empty delegate lets it be raised without a null check.
           /// </summary>
           public event EventHandler DaxlInputChanged = delegate { };
        public event EventHandler InputSizeChanged = delegate { };


        
        public Reuters()
        {
        }


        public void ApplyChanges()
        {
            
           

           
        }



        /// <summary>
        /// A new empty list is built per call, so no input is ever reported as invalid.
        /// </summary>
        public List<string> ValidateInput()
        {
            List<string> result = new List<string>();

            return result;
        }


        public bool CanApply
        {
            get
            {
                return false;
            }
        }



        public bool CanAssume
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Fixed at 680 whatever the current size of the control.
        /// </summary>
        public int VisibilityHeight
        {
            get
            {

                return 680;

            }

        }

        public int VisibilityWidth
        {
            get
            {

                return 750;

            }

        }



        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when it exists and disposal is explicit;
            // the base class is disposed in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;


        #endregion Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        }
    }
}
