/*
 * Wraps a System.Drawing.Color so XML serialization can store it as text: Color is ignored and
 * read-only, and the string property S_Color converts through StyleBase in both directions. The
 * parameterless constructor, which XmlSerializer needs, gives black.
 */
using System;
using System.Text;
using System.Drawing;
using System.Xml.Serialization;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Pages.DZ.Style
{
    /// <summary>
    /// 封装系统的Color，增加序列化的处理
    /// </summary>
    [Serializable]
    public class XmlColor
    {
        #region FIELD

        private Color color;

        #endregion

        #region PROPERTY

        [XmlIgnore]
        public Color Color
        {
            get { return color; }
        }

        /// <summary>
        /// 字符串颜色
        /// </summary>
        public string S_Color
        {
            // Reading and writing go through StyleBase.GetString and GetColor, so the text format
            // is whatever those two methods agree on.
            get { return StyleBase.GetString(color); }
            set { color = StyleBase.GetColor(value); }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// 初始化一个新的MarketManager.Ui.Pages.DZ.Style.XmlColor实例，具有指定的颜色。
        /// </summary>
        /// <param name="color">指定的颜色</param>
        public XmlColor(Color color)
        {
            this.color = color;
        }
        /// <summary>
        /// 初始化一个新的MarketManager.Ui.Pages.DZ.Style.XmlColor实例，具有黑色
        /// </summary>
        public XmlColor() : this(Color.Black)
        {
        }

        #endregion
    }
}
