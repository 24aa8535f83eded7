/*
 * Routes mouse, key, drag, drop and double-click events from a control and all its descendants to
 * one IEventControl. The constructor subscribes the whole tree recursively. ControlAdded and
 * ControlRemoved keep the subscriptions in step as children come and go, and Dispose unsubscribes
 * everything. Controls whose type is in the static blacklist or in the per-instance extra list are
 * skipped together with their children. The given control must also be a Windows Forms Control.
 */
using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.Scrolling;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace MarketManager.Ui {

    /// <summary>
    /// Macht zu einem Control rundum auf Events hören. Dazu gehören Mausevents (Up & Down auf einem Control und seinen Kind-Controls auf Ebenen tiefer
    /// bis die Blacklist greift, die bestimmte Controls nicht durchgreift wie das ScrollBar-Control (weil es bei der Nutzung schon seine eigenen Events verarbeitet.
    /// Genau so wie bei der Blacklist ist es auch auf Andere Events: Keyboard, DragEnter, DragDrop und Events bonusmässig aus dem MouseControl.</summary>
    public class ControlEventHelper : IDisposable {

        /// <summary>
        /// This is the receiver of every forwarded event. It becomes null after Dispose.
        /// </summary>
        private IEventControl parentControl;

        private System.Windows.Forms.Control ParentControl {
            get {
                return (System.Windows.Forms.Control)parentControl;
            }
        }

        public ControlEventHelper(IEventControl control) : this(control, null) {
            
        }

        public ControlEventHelper(IEventControl control, HashSet<Type> controlBlackList) {

            // IEventControl alone does not guarantee a Control, but the recursive walk and the
            // ParentControl cast need one.
            if (!(control is System.Windows.Forms.Control)) {
                throw new Exception("das übergebene Control muss vom Type 'System.Windows.Forms.Control' sein");
            }

            this.parentControl = control;

            //BlackList-Controls prüfen
            if (controlBlackList != null) {
                // An extra type that is already in the standard list is rejected with an exception
                // rather than ignored.
                foreach (var type in controlBlackList) {
                    if (blackList.Contains(type)) {
                        throw new Exception("MM.Ui.ControlEventHelper: Der Type " + type + " liegt schon in der Standard-BlackList und darf deswegen nicht aus dem Control zusätzlich übergeben werden");
                    }
                }
            }

            this.controlBlackList = controlBlackList;
            AddRemoveEvents(parentControl as System.Windows.Forms.Control, ControlEventAction.AddEvents);
        }

        /// <summary>
        /// Events werden (rekursiv) hinzugefügt bzw. entfernt.
        /// BlackList-Controls werden dabei nicht berücksichtigt
        /// </summary>
        private void AddRemoveEvents(System.Windows.Forms.Control control, ControlEventAction action) {

            // Returning here also skips every descendant of a blacklisted control, not just the
            // control itself.
            if (IsInBlackList(control)) {
                return;
            }

            // For this panel, its client mouse events are wired instead of its ordinary mouse
            // events.
            var scollableUltraPanel = control as ScrollableUltraPanel;
            if (scollableUltraPanel != null) {
                // Handlers are always removed before anything is added. Removing an unattached
                // handler does nothing, so wiring the same control again cannot attach a handler
                // twice.
                scollableUltraPanel.MouseUpClient -= new MouseEventHandler(MouseUp);
                scollableUltraPanel.MouseDownClient -= new MouseEventHandler(MouseDown);
                scollableUltraPanel.MouseMoveClient -= new MouseEventHandler(MouseMove);
            }
            else {
                control.MouseUp -= new MouseEventHandler(MouseUp);
                control.MouseDown -= new MouseEventHandler(MouseDown);
                control.MouseMove -= new MouseEventHandler(MouseMove);
            }
            // Drop is switched off here and switched on again only when adding, so controls that
            // are unwired stop accepting drops.
            control.AllowDrop = false;
            control.DragEnter -= new DragEventHandler(DragEnter);
            control.DragDrop -= new DragEventHandler(DragDrop);
            control.KeyUp -= new KeyEventHandler(KeyUp);
            control.ControlAdded -= new ControlEventHandler(ControlAdded);
            control.ControlRemoved -= new ControlEventHandler(ControlRemoved);
            control.DoubleClick -= new EventHandler(DoubleClick);

            if (action == ControlEventAction.AddEvents) {
                if (scollableUltraPanel != null) {
                    scollableUltraPanel.MouseUpClient += new MouseEventHandler(MouseUp);
                    scollableUltraPanel.MouseDownClient += new MouseEventHandler(MouseDown);
                    scollableUltraPanel.MouseMoveClient += new MouseEventHandler(MouseMove);
                }
                else {
                    control.MouseUp += new MouseEventHandler(MouseUp);
                    control.MouseDown += new MouseEventHandler(MouseDown);
                    control.MouseMove += new MouseEventHandler(MouseMove);
                }

                control.DragEnter += new DragEventHandler(DragEnter);
                control.DragDrop += new DragEventHandler(DragDrop);
                control.KeyUp += new KeyEventHandler(KeyUp);
                control.DoubleClick += new EventHandler(DoubleClick);
                control.ControlAdded += new ControlEventHandler(ControlAdded);
                control.ControlRemoved += new ControlEventHandler(ControlRemoved);

                control.AllowDrop = true;

                // Children are wired after their parent. For removal, the same walk below runs
                // after the unsubscribe steps above.
                foreach (var subControl in control.Controls) {
                    AddRemoveEvents((System.Windows.Forms.Control)subControl, action);
                }
            } else {

                foreach (var subControl in control.Controls) {
                    AddRemoveEvents((System.Windows.Forms.Control)subControl, action);
                }

            }
        }

        /// <summary>
        /// IsInstanceOfType also matches subclasses, so a type derived from ComboBox counts as
        /// blacklisted too.
        /// </summary>
        private bool IsInBlackList(System.Windows.Forms.Control control) {
            foreach (var type in blackList) {
                if (type.IsInstanceOfType(control)) {
                    return true;
                }
            }

            if (controlBlackList != null) {
                foreach (var type in controlBlackList) {
                    if (type.IsInstanceOfType(control)) {
                        return true;
                    }
                }
            }

            return false;
        }

        private void ControlRemoved(Object sender, ControlEventArgs e) {
            AddRemoveEvents(e.Control, ControlEventAction.RemoveEvents);
        }

        /// <summary>
        /// A child added later is wired together with its descendants, unless its type is
        /// blacklisted.
        /// </summary>
        private void ControlAdded(Object sender, ControlEventArgs e) {
            AddRemoveEvents(e.Control, ControlEventAction.AddEvents);
        }

        private void KeyUp(Object sender, KeyEventArgs e) {

            // The Apps key opens the context menu instead of being forwarded as an ordinary
            // key-up.
            if (e.KeyCode == Keys.Apps) {
                this.parentControl.HandleOpenContextMenu(sender);
            } else {
                this.parentControl.HandleKeyUp(sender, e);
            }
        }

        private void MouseUp(Object sender, MouseEventArgs e) {
            this.parentControl.HandleMouseUp(sender, e);
        }

        private void MouseDown(Object sender, MouseEventArgs e) {
            this.parentControl.HandleMouseDown(sender, e);
        }

        private void MouseMove(Object sender, MouseEventArgs e) {
            this.parentControl.HandleMouseMove(sender, e);
        }

        private void DragEnter(Object sender, DragEventArgs e) {
            this.parentControl.HandleDragEnter(sender, e);
        }

        private void DragDrop(Object sender, DragEventArgs e) {
            this.parentControl.HandleDragDrop(sender, e);
        }

        private void DoubleClick(Object sender, EventArgs e) {
            this.parentControl.HandleDoubleClick(sender, e);
        }

        public void Dispose() {
            // The null check makes every Dispose call after the first do nothing.
            if (parentControl != null) {

                AddRemoveEvents(this.ParentControl, ControlEventAction.RemoveEvents);
                parentControl = null;
            }
        }

        /// <summary>
        /// This list is shared by all instances. The per-instance controlBlackList is checked after
        /// it.
        /// </summary>
        private static HashSet<Type> blackList = new HashSet<Type>() {
                typeof(HorizontalScrollBar),
                typeof(VerticalScrollBar),
                typeof(ScrollbarCornerPanel),
                typeof(Infragistics.Win.UltraWinSchedule.UltraCalendarCombo),
                typeof(System.Windows.Forms.ComboBox),
                typeof(Infragistics.Win.UltraWinEditors.UltraDateTimeEditor),
                typeof(Infragistics.Win.UltraWinEditors.UltraTextEditor),
                typeof(Infragistics.Win.UltraWinEditors.UltraNumericEditor),
                typeof(Infragistics.Win.UltraWinGrid.UltraCombo),
                typeof(Infragistics.Win.Misc.UltraButton),
                typeof(Infragistics.Win.UltraWinScrollBar.UltraScrollBar),
                typeof(Infragistics.Win.UltraWinEditors.UltraCheckEditor)
        };

        private HashSet<Type> controlBlackList;
    }
}
