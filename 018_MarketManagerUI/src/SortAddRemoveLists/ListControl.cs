/*
 * A list view that, after normal painting, draws a line in MarkerColor along the bottom of the
 * item just before MarkerIndex, marking a gap between two items. The parameterless constructor
 * hides the marker and the index constructor shows it. The setters only store values and do not
 * repaint.
 */
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win.UltraWinListView;
using System.Windows.Forms;

namespace MarketManager.Ui.SortAddRemoveLists
{
	public class ListControl : Infragistics.Win.UltraWinListView.UltraListView
	{
		private int markerIndex;
		private bool markerVisible = true;
		private Color markerColor = Color.Red;
		private const int BorderWidth = 2;

		public int MarkerIndex
		{
			get { return markerIndex; }
			set { markerIndex = value; }
		}

		public bool MarkerVisible
		{
			get { return markerVisible; }
			set { markerVisible = value; }
		}

		public Color MarkerColor
		{
			get { return markerColor; }
			set { markerColor = value; }
		}

		/// <summary>
		/// Overrides the field initializer, so a control built this way starts with no marker.
		/// </summary>
		public ListControl()
		{
			markerVisible = false;
		}

		public ListControl(int markerIndex)
		{
			this.markerIndex = markerIndex;
			markerVisible = true;
		}

		protected override void OnPaint(PaintEventArgs eventArgs)
		{
			base.OnPaint(eventArgs);
				
			// Example: MarkerIndex 3 needs at least four items and draws under item 2, between
			// items 2 and 3. An index of 0 draws nothing.
			if(markerVisible && markerIndex > 0 && this.Items.Count > markerIndex)
			{
				UltraListViewItemUIElement itemLabel = this.Items[markerIndex - 1].UIElement;
				// An item with no UI element gets no marker.
				if(itemLabel != null)
				{
					Point p1 = new Point(itemLabel.Rect.Right, itemLabel.Rect.Bottom);
					Point p2 = new Point(itemLabel.Rect.Left, itemLabel.Rect.Bottom);
					eventArgs.Graphics.DrawLine(new Pen(this.markerColor), p1, p2);
				}
			}
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
