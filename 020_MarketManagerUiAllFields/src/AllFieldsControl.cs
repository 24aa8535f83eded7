/*
 * Lays out a field table that fills the control beneath a sorter strip docked to the top, and
 * forwards each sort change from the sorter to the table. InitializeComponent creates and sizes
 * the sorter, so it must run before the constructor docks and adds it. Both children are wired up
 * only when MainUi.Instance exists; otherwise fieldTable stays null and the sorter is never added
 * to Controls. Disposal detaches the handler and releases both children.
 */
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.AllFields.Serialize;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.AllFields
{
    public class AllFieldsControl : UserControl
    {
        // fields ----------------------------------------------------------------
        internal FieldTable fieldTable;
        internal Sorter sorterControl;

        private System.ComponentModel.IContainer components = null;


        // constructors ----------------------------------------------------------
        public AllFieldsControl(AllFieldsElement properties, DataContext dataContext)
            : base()
        {
            InitializeComponent();

            if (MainUi.Instance != null)
            {
                fieldTable = new FieldTable(properties, dataContext);
                fieldTable.Dock = DockStyle.Fill; // will be added first so it'll fill the space first then the sorter control will be docked to the top 
                //otherwise the heigth of the sorter control will be calculated and so the remaining heigth will be smaller...
                this.Controls.Add(fieldTable);

                // sorterControl already exists here because InitializeComponent created it at the
                // top of the constructor.
                sorterControl.Dock = DockStyle.Top;
                this.Controls.Add(sorterControl);

                sorterControl.SortChanged += new EventHandler<SortChangedEventArgs>(sorterControl_SortChanged);
            }
        }

        public AllFieldsControl()
            : this(new AllFieldsElement(), null)
        {
        }

        private void sorterControl_SortChanged(object sender, SortChangedEventArgs e)
        {
            if (sender == null) { return; }
            fieldTable.HandleSortChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (fieldTable != null)
                {
                    fieldTable.Dispose();
                    fieldTable = null;
                }
                if (sorterControl != null)
                {
                    // Removing a freshly built delegate works because delegates with the same
                    // target and method compare equal, so this detaches the handler added in the
                    // constructor.
                    sorterControl.SortChanged -= new EventHandler<SortChangedEventArgs>(sorterControl_SortChanged);
                    sorterControl.Dispose();
                    sorterControl = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.sorterControl = new MarketManager.Ui.AllFields.Sorter();
            this.SuspendLayout();
            // 
            // sorterControl
            // 
            this.sorterControl.ForeColor = System.Drawing.Color.Blue;
            this.sorterControl.Location = new System.Drawing.Point(0, 0);
            this.sorterControl.Name = "sorterControl";
            this.sorterControl.Size = new System.Drawing.Size(300, 18);
            this.sorterControl.TabIndex = 2;
            // 
            // AllFieldsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AllFieldsControl";
            this.Size = new System.Drawing.Size(645, 491);
            this.ResumeLayout(false);
        }
    }
}
