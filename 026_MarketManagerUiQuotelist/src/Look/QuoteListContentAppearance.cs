/*
 * Holds one complete protobuf-serializable set of colors, fonts and gradients for a quote list,
 * implementing many small appearance interfaces at once. Each interface's members sit in their own
 * region and carry a fixed ProtoMember number, and that number, not the position in the source,
 * identifies the value in stored data. Being a struct, each assignment copies the whole set, so
 * changing a copy does not affect the original.
 */
using System.Drawing;
using ProtoBuf;
using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Quotelist.Look
{
    /// <summary>
    /// The ProtoContract attribute makes protobuf-net serialize this struct using the numbered
    /// members below. The numbers have gaps (1–11, 19–25, 29–31, 46–49, 55, 59–62, 65–75, 82), and
    /// reusing a skipped number for a different value would misread older stored data.
    /// </summary>
    [ProtoContract]
    public struct QuoteListContentAppearance : IContentAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, IAlternateColorsAppearance, ISelectionColorsAppearance, ITableAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IFieldChangeColorsAppearance, IDelayedColorAppearance, ITableTextRowAppearance, IInputAppearance, ITableSplitterColorAppearance, IDisabledColorsAppearance, IButtonAppearance, IBorderColorAppearance, ITableBodyFontAppearance
    {
        // the ordering is serializable and should not be changed

        #region Serializable properties

        #region IAppearance

        [ProtoMember(1)]
        public string ThemeName { get; set; }

        #endregion IAppearance

        #region IDefaultFontAppearance

        /// <summary>
        /// FontInfo is the font description type shared by DefaultFont, TableHeaderFont,
        /// TableTextRowFont, InputFont, ButtonFont and TableBodyFont.
        /// </summary>
        [ProtoMember(2)]
        public FontInfo DefaultFont { get; set; }

        #endregion IDefaultFontAppearance

        #region IDefaultColorsAppearance

        /// <summary>
        /// Members 3 and 4 form the default background and foreground pair; the alternate and
        /// selection pairs below follow the same pattern with members 5–8.
        /// </summary>
        [ProtoMember(3)]
        public Color DefaultBackground { get; set; }

        [ProtoMember(4)]
        public Color DefaultForeground { get; set; }

        #endregion IDefaultColorsAppearance

        #region IAlternateColorsAppearance

        [ProtoMember(5)]
        public Color AlternateBackground { get; set; }

        [ProtoMember(6)]
        public Color AlternateForeground { get; set; }

        #endregion IAlternateColorsAppearance

        #region ISelectionColorsAppearance

        [ProtoMember(7)]
        public Color SelectionBackground { get; set; }

        [ProtoMember(8)]
        public Color SelectionForeground { get; set; }

        #endregion ISelectionColorsAppearance

        #region ITableAppearance

        #region ITableHeaderAppearance

        /// <summary>
        /// Members 9–11 hold the font and colors for the ITableHeaderAppearance part of the table
        /// appearance.
        /// </summary>
        [ProtoMember(9)]
        public FontInfo TableHeaderFont { get; set; }

        [ProtoMember(10)]
        public Color TableHeaderBackground { get; set; }

        [ProtoMember(11)]
        public Color TableHeaderForeground { get; set; }


        #endregion ITableHeaderAppearance

        #region ITableGridColorAppearance

        /// <summary>
        /// Although it sits in the table region, this member uses number 65. Its number, not its
        /// place in the file, decides how it is matched in stored data.
        /// </summary>
        [ProtoMember(65)]
        public Color TableGridColor { get; set; }

        #endregion

        #endregion ITableAppearance

        #region IFieldChangeColorsAppearance

        /// <summary>
        /// Members 19–24 form primary and secondary color pairs for positive, negative and neutral
        /// values.
        /// </summary>
        [ProtoMember(19)]
        public Color PositiveValuePrimary { get; set; }

        [ProtoMember(20)]
        public Color PositiveValueSecondary { get; set; }

        [ProtoMember(21)]
        public Color NegativeValuePrimary { get; set; }

        [ProtoMember(22)]
        public Color NegativeValueSecondary { get; set; }

        [ProtoMember(23)]
        public Color NeutralValuePrimary { get; set; }

        [ProtoMember(24)]
        public Color NeutralValueSecondary { get; set; }

        #endregion IFieldChangeColorsAppearance

        #region IDelayedColorAppearance

        /// <summary>
        /// Member 25 is the only color required by IDelayedColorAppearance.
        /// </summary>
        [ProtoMember(25)]
        public Color Delayed { get; set; }

        #endregion IDelayedColorAppearance

        #region ITableTextRowAppearance

        /// <summary>
        /// Members 29–31 make up ITableTextRowAppearance, the interface that
        /// QuotelistHeaderAndFooterControl takes as its default appearance.
        /// </summary>
        [ProtoMember(29)]
        public FontInfo TableTextRowFont { get; set; }

        [ProtoMember(30)]
        public Color TableTextRowBackground { get; set; }

        [ProtoMember(31)]
        public Color TableTextRowForeground { get; set; }

        #endregion ITableTextRowAppearance

        #region IInputAppearance

        /// <summary>
        /// Members 46–49 add a border color next to the font, background and foreground colors for
        /// input fields.
        /// </summary>
        [ProtoMember(46)]
        public FontInfo InputFont { get; set; }

        [ProtoMember(47)]
        public Color InputBackground { get; set; }

        [ProtoMember(48)]
        public Color InputForeground { get; set; }

        [ProtoMember(49)]
        public Color InputBorder { get; set; }

        #endregion IInputAppearance

        #region ITableSplitterColorAppearance

        [ProtoMember(55)]
        public Color TableSplitter { get; set; }

        #endregion

        #region IDisabledColorsAppearance

        /// <summary>
        /// Members 59–60 hold the background and foreground colors for the disabled state.
        /// </summary>
        [ProtoMember(59)]
        public Color DisabledBackground { get; set; }

        [ProtoMember(60)]
        public Color DisabledForeground { get; set; }

        #endregion IDisabledColorsAppearance

        #region GardaVexValuesAppearance

        /// <summary>
        /// Members 61–62 are in a region that is not tied to any interface this struct lists.
        /// </summary>
        [ProtoMember(61)]
        public Color StarValueActive { get; set; }

        [ProtoMember(62)]
        public Color StarValueInactive { get; set; }

        #endregion GardaVexValuesAppearance

        #region IButtonAppearance

        /// <summary>
        /// Members 66–74 give the button default and disabled states their own background,
        /// gradient, foreground and border values, with one font shared by both states.
        /// </summary>
        [ProtoMember(66)]
        public FontInfo ButtonFont { get; set; }

        [ProtoMember(67)]
        public Color ButtonDefaultBackground { get; set; }

        [ProtoMember(68)]
        public Gradient ButtonDefaultBackgroundGradient { get; set; }

        [ProtoMember(69)]
        public Color ButtonDefaultForeground { get; set; }

        [ProtoMember(70)]
        public Color ButtonDefaultBorder { get; set; }

        [ProtoMember(71)]
        public Color ButtonDisabledBackground { get; set; }

        [ProtoMember(72)]
        public Gradient ButtonDisabledBackgroundGradient { get; set; }

        [ProtoMember(73)]
        public Color ButtonDisabledForeground { get; set; }

        [ProtoMember(74)]
        public Color ButtonDisabledBorder { get; set; }

        #endregion IButtonAppearance

        #region IBorderColorAppearance

        [ProtoMember(75)]
        public Color Border { get; set; }

        #endregion IBorderColorAppearance
        #region ITableBodyFontAppearance

        /// <summary>
        /// Member 82 is the highest number in use, so a new member needs a number that is not yet
        /// taken.
        /// </summary>
        [ProtoMember(82)]
        public FontInfo TableBodyFont { get; set; }

        #endregion

        #endregion Serializeable properties       

    }
}
