/*
 * Root tool for a combo box that carries its own list of value items and a drop-down style string.
 * Every constructor funnels into the four-argument one, which always gives the tool a fresh list,
 * so ValueList is not null after construction unless the setter later assigns null.
 */
using System;
using System.Collections.Generic;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Tools
{
    public class ComboBoxRootTool : RootTool
    {
        private List<ComboBoxValueListItem> valueList;

        public List<ComboBoxValueListItem> ValueList
        {
            get { return valueList; }
            set { valueList = value; }
        }

        string dropDownStyle = String.Empty;
        public string DropDownStyle
        {
            get { return dropDownStyle; }
            set { dropDownStyle = value; }
        }

        /// <summary>
        /// Standardconstructor
        /// </summary>
        public ComboBoxRootTool(string name, string instanceCaption, ImageId imageId,List<ComboBoxValueListItem> _valueList)
            : base(name, instanceCaption, imageId)
        {
            // Copying means later changes to the caller's list do not reach this tool, though the
            // items themselves are shared; a null argument leaves the list empty.
            valueList = new List<ComboBoxValueListItem>();
            if (_valueList != null)
            {
                valueList.AddRange(_valueList);
            }
        }

        public ComboBoxRootTool(string name, ImageId imageId, List<ComboBoxValueListItem> _valueList)
            : this(name, null, imageId, _valueList)
        {
        }

        public ComboBoxRootTool(string name, List<ComboBoxValueListItem> _valueList)
            : this(name, null, ImageId.None,_valueList)
        {
        }

        public ComboBoxRootTool(string name)
            : this(name, null, ImageId.None, null)
        {
        }

        public ComboBoxRootTool()
            : this(null, null, ImageId.None,null)
        {
        }
    }
}
