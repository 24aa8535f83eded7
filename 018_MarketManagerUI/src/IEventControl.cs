/*
 * Gives a control uniform handlers for mouse, drag-and-drop, double-click and key-up input. They
 * match the WinForms event signatures, so they can be attached directly. Opening the context menu
 * takes only the sender.
 */
using System;
using System.Windows.Forms;

namespace MarketManager.Ui
{
    // standarisiert Mausereignisse und Rahmenevents
    public interface IEventControl
    {
        void HandleMouseDown(object sender, MouseEventArgs e);

        void HandleMouseUp(object sender, MouseEventArgs e);

        void HandleMouseMove(object sender, MouseEventArgs e);

        void HandleDragEnter(object sender, DragEventArgs e);

        void HandleDragDrop(object sender, DragEventArgs e);

        void HandleDoubleClick(object sender, EventArgs e);

        void HandleOpenContextMenu(object sender);

        void HandleKeyUp(object sender, KeyEventArgs e);
    }
}
