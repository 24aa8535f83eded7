using System.Drawing;

namespace MarketManager.Ui {
    /// <summary>
    /// Event arguments that are passed by events of the custom design mode grid.
    /// This event arguments contain information about the draggedLocation and the scroll direction.
    /// </summary>
    public class UserDraggedEventArgs {

        // the point on the grid where the mouse hovers over during drag 
        // (the correct column and index can be obtained from this location point)
        private Point draggedLocation;

		/// <summary>
		/// A signed offset; the sign is read by the grid as the scroll direction, with 0 meaning no
		/// scroll in the usual use.
		/// </summary>
		private int autoScrollOffset;

		/// <summary>
		/// Both values are fixed at construction; the arguments are read only afterwards.
		/// </summary>
		public UserDraggedEventArgs(Point draggedLocation, int autoScrollOffset) {
            this.draggedLocation = draggedLocation;
			this.autoScrollOffset = autoScrollOffset;		
		}

        /// <summary>
        /// Get the correct location within the grid where the mouse is hovering over during drag.
        /// The correct column and index can be obtained from this point
        /// </summary>
        public Point DraggedLocation {
            get { return draggedLocation; }
        }

        /// <summary>
        /// Specifies whether the grid should auto scroll up or down as the items are
        /// dragged up or down.
        /// </summary>
		public int AutoScrollOffset {
			get { return autoScrollOffset; }
		}		
	}
}
