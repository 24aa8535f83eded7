/*
 * Wraps the Xceed GridControl as the grid used by the contribution panels. It sets the library
 * license key, then runs the designer layout, then makes the grid editable and attaches column add
 * and remove handlers. Dispose releases the designer container before the base grid.
 */
using Xceed.Grid;

namespace MarketManager.Data.Contribution.Controls.Grid
{
    public class BaseGrid: GridControl
    {
        private System.ComponentModel.IContainer components = null;

        public BaseGrid()
        {
            Licenser.LicenseKey = "XXXXX-XXXXX-XXXXX-XXXX";
            InitializeComponent();
            // Hosts can change this after construction: QuoteStatePanel's designer code sets
            // ReadOnly back to true after creating the grid.
            this.ReadOnly = false;

            this.ColumnAdded += new Xceed.Grid.ColumnAddedEventHandler(BaseGrid_ColumnAdded);
            this.ColumnRemoved += new ColumnRemovedEventHandler(BaseGrid_ColumnRemoved);
        }

        void BaseGrid_ColumnRemoved(object sender, Xceed.Grid.ColumnRemovedEventArgs e)
        {
        }

        void BaseGrid_ColumnAdded(object sender, Xceed.Grid.ColumnAddedEventArgs e)
        {
        }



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
			this.SuspendLayout();
			// 
			// QuoteStatePanel
			// 
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "QuoteStatePanel";
			this.Size = new System.Drawing.Size(681, 675);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
