#region Using Directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Xceed.Grid;
using System.Collections;
#endregion //Using Directives

namespace MarketManager.BaseTypes
{
	/// <summary>
	/// Carries a grid, its title and a list together for printing. It draws nothing itself and adds
	/// no child controls.
	/// </summary>
	public class PrintXceedGrid : System.Windows.Forms.UserControl
	{
		Xceed.Grid.GridControl ultraGrid1 = null;
		string titel  = "";
		ArrayList array = new ArrayList();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructors

		/// <summary>
		/// Creates a new instance of the PrintXceedGrid class.
		/// </summary>
		public PrintXceedGrid()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		#endregion //Constructors	
		public Xceed.Grid.GridControl Grid
		{
			set{ultraGrid1 = value;}
			get{return ultraGrid1;}
		}
		public string Titel
		{
			set{titel = value;}
			get{return titel;}
		
		}
		/// <summary>
		/// Starts as an empty list, so Array is non-null until a caller sets it to null.
		/// </summary>
		public ArrayList Array
		{
			set{array = value;}
			get{return array;}
		}
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion //Dispose
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "PrintXceedGrid";
			this.Size = new System.Drawing.Size(136, 136);
		}
		#endregion
	}
}
