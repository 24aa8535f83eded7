using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;
using System.Drawing;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Pages.Controls
{
    /// <summary>
    /// One item of a display page. FormattedText turns it into the string that is shown, fitted to
    /// DisplayWidth.
    /// </summary>
    public class PDLControlItem {
        public enum ItemType
        {
            TEXT = 1,
            FIELD = 2,
            POINTER = 3
        }
        Rectangle bounds;
        StringAlignment stringAlignment = StringAlignment.Near;
        ItemType itemType = ItemType.TEXT;

        /// <summary>
        /// Supplies the items whose borders are painted together with this one. It is read only
        /// through ControlsWithBorderPaint.
        /// </summary>
        internal Func<PDLControlItem, IEnumerable<PDLControlItem>> GetControlsWithBorderPaints;
        IEnumerable<PDLControlItem> controlsWithBorderPaint;

        public int mustRepaint = 0;
        string pageNumber = "";
        bool drawChange = false;
        Point location = Point.Empty;
        int displayWidth = 0;
        int displayHeight = 0;
        string _OldText = "";

        public Point Location
        {
            get { return location; }
            set { location = value; }
        }

        public int DisplayWidth
        {
            get { return displayWidth; }
            set { displayWidth = value; }
        }

        public int DisplayHeight
        {
            get { return displayHeight; }
            set { displayHeight = value; }
        }

        public bool DrawChange
        {
            get { return drawChange; }
            set { drawChange = value; }
        }

        public string OldText
        {
            get { return _OldText; }
            set { _OldText = value; }
        }

        internal IEnumerable<PDLControlItem> ControlsWithBorderPaint
        {
            get
            {
                // The result is cached on first use, so changing the delegate after that has no
                // effect.
                if (controlsWithBorderPaint == null) {
                    // Nothing is cached while no delegate is set, so a delegate assigned later is
                    // still used.
                    if (GetControlsWithBorderPaints == null) {
                        return Enumerable.Empty<PDLControlItem>();
                    }

                    controlsWithBorderPaint = GetControlsWithBorderPaints(this);
                }

                return controlsWithBorderPaint;
            }
        }

        public bool HasNews { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the field is selected.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the Nachkomma.
        /// </summary>
        /// <value>
        /// The Nachkomma.
        /// </value>
        public int Nachkomma { get; set; }

        /// <summary>
        /// Gets or sets the type of the field item control.
        /// </summary>
        /// <value>
        /// The type of the field item.
        /// </value>
        public ItemType FieldItemType { 
            get { return itemType; }
            set { itemType = value;} 
        }

        /// <summary>
        /// Gets or sets a value indicating whether [inverse].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [inverse]; otherwise, <c>false</c>.
        /// </value>
        public bool Inverse { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [draw box].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [draw box]; otherwise, <c>false</c>.
        /// </value>
        public bool DrawBox { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the string alignment.
        /// </summary>
        /// <value>
        /// The string alignment.
        /// </value>
        public StringAlignment StringAlignment {
            get { return stringAlignment; }
            set { stringAlignment = value;} 
        }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>
        /// The bounds.
        /// </value>
        public Rectangle Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        /// <value>
        /// The field.
        /// </value>
        public Field Field { get; set; }

        /// <summary>
        /// Gets or sets the pagenumber.
        /// </summary>
        /// <value>
        /// The pagenumber.
        /// </value>
        public string PageNumber
        {
            get { return pageNumber; }
            set { pageNumber = value; }
        }

        /// <summary>
        /// Gets the formatted text from the current panel item.
        /// </summary>
        /// <value>
        /// The formatted text.
        /// </value>
        public string FormattedText
        {
            get
            {
                var txt = Text;
                // This is a local copy, so the centering below changes only this result and not
                // the configured alignment.
                var stringAlignment = StringAlignment;

                switch (itemType)
                {
                    case ItemType.TEXT:
                        break;

                    case ItemType.FIELD:
                        // FIELD items need Field to be set, because a null Field throws
                        // NullReferenceException here.
                        if (Field.HasValidValue)
                        {
                            if (Field is NumericField) {
                                string format;
                                // A Nachkomma value with no entry in numberFormats falls back to
                                // the format under key 2.
                                if (!PDLPanel.numberFormats.TryGetValue(Nachkomma, out format)) {
                                    format = PDLPanel.numberFormats[2];
                                }
                                txt = ((NumericField)Field).ToString(format);
                            } else {
                                txt = Field.ToString();
                            }
                        }
                        else
                        {
                            // A dash marks a field with no valid value. It is always centered,
                            // whatever StringAlignment is set to.
                            txt = "-";
                            stringAlignment = StringAlignment.Center;
                        }
                        break;

                    case ItemType.POINTER:
                            break;
                } //switch itemType

                // TEXT and POINTER items reach this point with Text unchanged. Every item type is
                // fitted to DisplayWidth here.
                PDLPanel.AdjustText(ref txt, DisplayWidth, stringAlignment);
                return txt;
            }
        }
    }
}
