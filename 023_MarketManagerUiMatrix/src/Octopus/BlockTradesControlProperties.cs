/*
 * Settings of a block trades control that are kept in a profile. The generic base supplies the
 * content and config appearances, and this class adds a BlockTradesConfig data selection and a
 * ControlProperties instance. All instances share a default bounds rectangle of 500 by 300 at the
 * origin.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace MarketManager.Ui.Matrix.Octopus
{
    #region class BlockTradesControlProperties

    /// <summary>
    /// Properties of the control that have to be stored in a profile.
    /// </summary>
    [System.Serializable()]
    public class BlockTradesControlProperties : SerializablePropertiesWithAppearances< BlockTradesContentAppearance, BlockTradesConfigAppearance >
    {
        #region construction

        public BlockTradesControlProperties()
        {
        }
        #endregion

        #region static fields

        /// <summary>
        /// Rectangle is a value type, so DefaultBounds hands out a copy and callers cannot change
        /// this shared value through it.
        /// </summary>
        static private Rectangle defaultBounds = new Rectangle( 0, 0, 500, 300 );
        #endregion

        #region fields

        /// <summary>
        /// Stays null until a configuration is assigned, so readers must handle a control that has
        /// no data selection yet.
        /// </summary>
        private BlockTradesConfig dataConfig = null;
        /// <summary>
        /// Created eagerly, so it is non-null unless the setter assigns null.
        /// </summary>
        private ControlProperties controlProperties = new ControlProperties();
        #endregion

        #region static properties

        static internal Rectangle DefaultBounds
        {
            get { return defaultBounds; }
        }
        #endregion

        #region properties

        public BlockTradesConfig DataConfig
        {
            get { return dataConfig; }
            set { dataConfig = value; }
        }

        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        #endregion        
    }

    #endregion
}
