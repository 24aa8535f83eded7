/*
 * Data object that carries the control type, title and parameter string for creating a control
 * from a toolbar action, and it always reports a valid create value.
 */
using Infragistics.Win;
using System;

namespace MarketManager.Ui.DataObjects
{
    public class ToolbarDataObject : DataObject
    {
        private ControlType controlType;
        private string title;
        private string parameters;

        public ControlType ControlType
        {
            set { this.controlType = value; }
            get { return this.controlType; }
		}

		public string Parameters
		{
			set { this.parameters = value; }
			get { return this.parameters; }
		}

        public string ControlTitle
        {
			set {  this.title = value; }
			get { return this.title; }
        }
        /// <summary>
        /// Enum.Parse is case-sensitive here and throws for a name that is not a ControlType member
        /// or for null, while a numeric string parses even if no member has that value.
        /// </summary>
        public void SetControlType(string controlTypeString)
        {
            this.controlType = (ControlType)Enum.Parse(typeof(ControlType), controlTypeString);
        }

        /// <summary>
        /// No content is checked, so every instance is treated as able to create a control.
        /// </summary>
        public override bool HasValidCreateControlValue
        {
            get { return true; }
        }
    }
}
