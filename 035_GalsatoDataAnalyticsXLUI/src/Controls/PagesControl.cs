/*
 * Adapts the inherited PDLWindow to IDaxlTreeControl with fixed answers: validation finds nothing,
 * ApplyChanges does nothing, and CanApply and CanAssume are both false. The only state is the
 * remembered LastWidth and LastHeight. VisibilityWidth and VisibilityHeight return those values
 * once they are set, and fall back to 860 by 530 while they are still zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Pages;
using MarketManager.Ui.Pages.Controls;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
        
    public class PagesControl : PDLWindow, IDaxlTreeControl
    {

        /// <summary>
        /// Both events start with an empty delegate, so raising them never needs a null check, even
        /// when nothing has subscribed.
        /// </summary>
        public event EventHandler DaxlInputChanged =  delegate { };
        public event EventHandler InputSizeChanged = delegate { };

        /// <summary>
        /// Zero means no width has been recorded, and VisibilityWidth then uses its default
        /// instead.
        /// </summary>
        private int lastWidth = 0;

        public int LastWidth
        {
            get { return lastWidth; }
            set
            {
                lastWidth = value;
                
            }
        }

        
        private int lastHeight = 0;

        public int LastHeight
        {
            get{ return lastHeight;}
            set{ lastHeight=value;}
        }


        public PagesControl()
        {
        }


    
        public void ApplyChanges()
        {
            
        }




        /// <summary>
        /// A new empty list is built on every call, so callers never see a validation message and
        /// can change the returned list without affecting later calls.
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




    
        public int VisibilityHeight
        {
            get
            {

                // Zero counts as unset. Before LastHeight is assigned this returns 530; after
                // LastHeight = 600 it returns 600. Any nonzero value, even a negative one, is
                // returned unchanged.
                if (LastHeight == 0)
                {
                    return 530;
                }
                else
                {
                    return LastHeight;
                }
            }

        }

        public int VisibilityWidth
        {
            get
            {
                // Same rule as the height: 860 until LastWidth is set to something other than
                // zero, e.g. 1024 is returned as 1024.
                if (LastWidth == 0)
                {
                    return 860;
                }
                else
                {
                    return LastWidth;
                }
            }

        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose and only if it exists, while
            // the base dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;


        #endregion Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        }
    }
}
