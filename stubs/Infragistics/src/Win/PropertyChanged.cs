// Stand-in for Infragistics.Win.PropertyChangedEventHandler and PropertyChangedEventArgs: tells
// that a property of a component (or of one of its sub-objects) changed.
using System;

namespace Infragistics.Win
{
    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(Infragistics.Shared.PropChangeInfo changeInfo)
        {
        }
    }
}
