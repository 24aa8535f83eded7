/*
 * Holds one tab's name, key, position, selection state and appearance, with two sets of appearance
 * values: the Mmf3 fields written through FONT and COLOR, and the Mmf4 fields written through
 * FontMmf4 and ColorMmf4. FONT and COLOR always record what they receive. They copy it into the
 * Mmf4 values only when it differs from the shared default or when the matching ...Mmf4Set flag
 * was assigned first, so the flags must be set before FONT and COLOR to matter.
 */
using System;
using System.Drawing;
using MarketManager.Ui.Style;
using System.Xml.Serialization;
using System.ComponentModel;

namespace MarketManager.Ui.Main.Style
{
    [Serializable()]
    public class SingleTabStyle : StyleBase
    {
        /// <summary>
        /// This instance is built on the first read of Mmf3Default and then shared. Its Mmf3 and
        /// Mmf4 fields point to the same color and font objects, so a change made through either
        /// path changes both.
        /// </summary>
        private static SingleTabStyle mmf3default;
        public static SingleTabStyle Mmf3Default
        {
            get
            {
                if (mmf3default == null)
                {

                    mmf3default = new SingleTabStyle();

                    mmf3default.tabName = "Default";

                    mmf3default.color = new ForeBackColor();
                    mmf3default.color.BackColor = System.Drawing.Color.LightSteelBlue;
                    mmf3default.color.ForeColor = System.Drawing.SystemColors.ControlText;

                    mmf3default.colorMmf3 = mmf3default.color;

                    mmf3default.font = new XmlFont(new Font("Tahoma", 8.25f));

                    mmf3default.fontMmf3 = mmf3default.font;
                }
                return mmf3default;
            }
        }

        /// <summary>
        /// True when the Mmf3 colors and the font name and size match the default's. A style whose
        /// COLOR was never assigned keeps empty colors here, so it compares as not default.
        /// </summary>
        public bool IsMMF3Default {
            get
            {
                // A FONT never assigned counts as the default's, as the FONT getter falls back to it.
                XmlFont fontMmf3 = this.fontMmf3 ?? SingleTabStyle.Mmf3Default.fontMmf3;
                return this.colorMmf3.BackColor == SingleTabStyle.Mmf3Default.ColorMmf4.BackColor
                    && this.colorMmf3.ForeColor == SingleTabStyle.Mmf3Default.ColorMmf4.ForeColor
                    && fontMmf3.Font.Name == SingleTabStyle.Mmf3Default.FontMmf4.Font.Name
                    && fontMmf3.Font.Size == SingleTabStyle.Mmf3Default.FontMmf4.Font.Size;
            }
        }

        public bool IsMmf4ValuesSet
        {
            get { return this.BackColorMmf4Set || this.ForeColorMmf4Set || this.FontMmf4Set; }
        }

        private string tabName;

        private string key;

        /// <summary>
        /// Both color pairs start empty. An empty component means unset, and the COLOR getter and
        /// the ...Mmf4Set getters rely on that.
        /// </summary>
        private ForeBackColor colorMmf3 = new ForeBackColor(Color.Empty, Color.Empty);
        private ForeBackColor color = new ForeBackColor(Color.Empty, Color.Empty);
        private XmlFont fontMmf3;
        private XmlFont font = null;
        public bool fontMmf4Set = false;

        private bool backColorMmf4Set = false;
        private bool foreColorMmf4Set = false;

        private int visibleIndex = -1;

        private bool isSelected = false;

        public SingleTabStyle() : base()
        {
            tabName = "Default";
        }

        public SingleTabStyle(string _tabName) : this()
        {
            this.tabName = _tabName;
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
            }
        }

        public int VisibleIndex
        {
            get
            {
                return this.visibleIndex;
            }
            set
            {
                this.visibleIndex = value;
            }
        }

        public string KEY
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }
        }   
   
        public XmlFont FontMmf4
        {
            get { return this.font; }
            set
            {
                this.font = value;
                base.OnChanged();
            }
        }

        public ForeBackColor ColorMmf4
        {
            get { return this.color; }
            set
            {
                this.color = value;
                base.OnChanged();
            }
        }

        public string TAB_NAME
        {
            get { return tabName; }
            set
            {
                tabName = value;
                base.OnChanged();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public XmlFont FONT
        {
            get
            {
                // A null Mmf4 font falls back to the shared default's font, never to this tab's
                // own Mmf3 font.
                if (this.FontMmf4 != null)
                    return this.FontMmf4;
                else
                    return SingleTabStyle.Mmf3Default.fontMmf3;
            }
            set
            {
                //special handling for MMF3-Tabs with strange fonts
                this.fontMmf3 = value;
                // The font is copied into the Mmf4 font only if the flag was already set or its
                // S_Font differs from the default's. A font equal to the default leaves FontMmf4
                // null, so the getter keeps following the shared default. No change notification
                // is raised.
                if (this.fontMmf4Set || value.S_Font != SingleTabStyle.Mmf3Default.fontMmf3.S_Font)
                    this.font = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ForeBackColor COLOR
        {
            get
            {
                // Starts from the default colors and replaces each component that the Mmf4 pair
                // has set. For example, an Mmf4 back color of Red with an empty fore color yields
                // Red with ControlText. A new object is returned, so editing it does not alter
                // this style.
                ForeBackColor c = new ForeBackColor(SingleTabStyle.Mmf3Default.colorMmf3.ForeColor,
                                                    SingleTabStyle.Mmf3Default.colorMmf3.BackColor);

                if (this.ColorMmf4.BackColor != Color.Empty)
                    c.BackColor = this.ColorMmf4.BackColor;

                if (this.ColorMmf4.ForeColor != Color.Empty)
                    c.ForeColor = this.ColorMmf4.ForeColor;

                return c;
            }

            set
            {
                //special handling for MMF3-Tabs with strange color
                this.colorMmf3 = value;
                // Each component is handled separately and written into the existing Mmf4 pair in
                // place, with no change notification. A component equal to the default, with its
                // flag unset, stays empty there.
                if (this.foreColorMmf4Set || value.ForeColor != SingleTabStyle.Mmf3Default.colorMmf3.ForeColor)
                    this.ColorMmf4.ForeColor = value.ForeColor;

                if (this.backColorMmf4Set || value.BackColor != SingleTabStyle.Mmf3Default.colorMmf3.BackColor)
                    this.ColorMmf4.BackColor = value.BackColor;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool BackColorMmf4Set
        {
            get
            {
                // Reports whether the Mmf4 back color is non-empty, not the value last assigned,
                // so assigning true while the color is empty still reads back false.
                return !this.color.BackColor.IsEmpty;
            }
            set
            {
                this.backColorMmf4Set = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ForeColorMmf4Set
        {
            get
            {
                return !this.color.ForeColor.IsEmpty;
            }
            set
            {
                this.foreColorMmf4Set = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool FontMmf4Set
        {
            get
            {
                return this.font != null;
            }
            set
            {
                this.fontMmf4Set = value;
            }
        }
    }

}
