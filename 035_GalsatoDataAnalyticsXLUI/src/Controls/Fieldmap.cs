using System;
using System.Collections.Generic;
using MarketManager.Ui.Navigator;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    /// <summary>
    /// Tree node that shows the field map: 024's field navigator with the fields of each security
    /// type. It has nothing to validate or apply, so it never enables the apply action.
    /// </summary>
    public class Fieldmap : FieldmapNavigator, IDaxlTreeControl
    {
        public event EventHandler DaxlInputChanged = delegate { };
        public event EventHandler InputSizeChanged = delegate { };

        public void ApplyChanges()
        {
        }

        /// <summary>
        /// Always empty, which means the input has no validation errors.
        /// </summary>
        public List<string> ValidateInput()
        {
            return new List<string>();
        }

        public bool CanApply => false;

        public bool CanAssume => false;

        public int VisibilityHeight => 680;

        public int VisibilityWidth => 750;
    }
}
