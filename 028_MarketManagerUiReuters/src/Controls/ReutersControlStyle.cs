/*
 * Serializable display style for the Reuters control: font, default fore and back colours, link
 * and selection colours, and toolbar visibility. Font and Color cannot be written to XML directly,
 * so those properties carry XmlIgnore and are stored through S_ string twins or through XmlFont.
 * Most setters call OnChanged only when the value differs; the Colors and XmlFont setters call it
 * on every assignment. The ContentAppearanceProperty attributes link members to IContentAppearance
 * names such as MonospacedFont, DefaultBackground and Link.
 */
namespace MarketManager.Ui.Reuters.Controls
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Windows.Forms;
 
 
    using MarketManager.Data;
    using MarketManager.Ui.Look;
    using MarketManager.Ui.Reporting;
    using MarketManager.Ui.Style;
    #endregion Using Directives

    [Serializable]
    public class ReutersControlStyle : StyleBase, IDisposable
    {
        #region Structure

        /// <summary>
        /// Default monospaced font, Lucida Console at 8.25 points.
        /// </summary>
        private Font font =  new Font("Lucida Console", 8.25f);
        private ForeBackColor colors =  new ForeBackColor(System.Drawing.Color.Black, System.Drawing.Color.White);
        private Color linkColor = Color.Blue;
        private Color selectionColor = Color.Red;
        private bool toolBarVisible = true;

        #endregion Structure

        #region Konstuktor

        public ReutersControlStyle()
        {

        }

        #endregion Konstutktor

        #region Properties

        /// <summary>
        /// Left out of XML; S_Font carries the font as a string instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Font Font
        {
            get
            {
                return this.font;
            }
            set
            {
                // Font does not overload ==, so this is a reference test and an equal but separate
                // Font still counts as a change.
                if (value == this.font)
                {
                    return;
                }
                this.font = value;
                this.OnChanged();
            }
        }

        /// <summary>
        /// String form of Font used for serialization; setting it parses the text through the base
        /// class and goes through the Font setter.
        /// </summary>
        public string S_Font
        {
            get { return GetString(this.font); }
            set { this.Font = GetFont(value); }
        }

        /// <summary>
        /// Maps to the MonospacedFont appearance entry.
        /// </summary>
        [ContentAppearanceProperty("FontInfo", "MonospacedFont")]
        public XmlFont XmlFont
        {
            get
            {
                return new XmlFont(this.font);
            }
            set
            {
                // A null XmlFont clears the font to null, and OnChanged still runs.
                if (value != null)
                {
                    this.font = value.Font;
                }
                else
                {
                    this.font = null;
                }
                this.OnChanged();
            }
        }

        /// <summary>
        /// One property maps two appearance entries, DefaultBackground and DefaultForeground, in
        /// that order.
        /// </summary>
        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "DefaultBackground", "DefaultForeground" })]
        public ForeBackColor Colors
        {
            get
            {
                return this.colors;
            }
            set
            {
                if (value != this.colors)
                {
                    this.colors = value;
                }
                // Runs on every assignment, even when the value equals the current colours.
                this.OnChanged();
            }

        }

        [System.Xml.Serialization.XmlIgnore]
        [ContentAppearanceProperty("Link")]
        public System.Drawing.Color LinkColor
        {
            get
            {
                return this.linkColor;
            }
            set
            {
                if (value != this.linkColor)
                {
                    this.linkColor = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Serialized string form of LinkColor, converted back through GetColor.
        /// </summary>
        public string S_LinkColor
        {
            get { return GetString(this.LinkColor); }
            set { this.LinkColor = GetColor(value); }
        }

        /// <summary>
        /// Unlike LinkColor, this colour has no ContentAppearanceProperty attribute, so it is not
        /// mapped to an appearance entry.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color SelectionColor
        {
            get
            {
                return this.selectionColor;
            }
            set
            {
                if (value != this.selectionColor)
                {
                    this.selectionColor = value;
                    this.OnChanged();
                }
            }
        }

        public string S_SelectionColor
        {
            get { return GetString(this.SelectionColor); }
            set { this.SelectionColor = GetColor(value); }
        }

        /// <summary>
        /// Serialized under the name ToolbarVisible; raises OnChanged only on a real change.
        /// </summary>
        [SerializableProperty("ToolbarVisible")]
        public bool ToolBarVisible
        {
            get
            {
                return this.toolBarVisible;
            }
            set
            {
                if (this.toolBarVisible != value)
                {
                    this.toolBarVisible = value;
                    this.OnChanged();
                }
            }
        }

        #endregion Properties

        #region IDisposable Members

        /// <summary>
        /// Releases the held font, if there is one, and sets the field to null, so Font, S_Font and
        /// XmlFont see null afterwards.
        /// </summary>
        public void Dispose()
        {
            if (this.font != null && this.font != new System.Drawing.Font("Lucida Console", 8.25f))
            {
                this.font.Dispose();
                this.font = null;
            }
        }

        #endregion IDisposable Members
    }
}
