/*
 * Serializable settings of SettlementControl: a definition id and a ControlProperties instance,
 * with the content and config appearances taken from the base class, plus a fixed default opening
 * rectangle of 210 by 610 at the origin.
 */
using System;
using System.Drawing;

using MarketManager.Ui.Matrix.Octopus.Appearance;

namespace MarketManager.Ui.Matrix.Octopus
{
    /// <summary>
    /// Enthält alle relevanten Daten des <see cref="SettlementControl" />.
    /// </summary>
    /// 
    [Serializable()]
    public class SettlementControlProperties : SerializablePropertiesWithAppearances<SettlementContentAppearance, SettlementConfigAppearance>
    {
        #region Variable

        /// <summary>
        /// Null until assigned.
        /// </summary>
        private string definitionId = null;
        /// <summary>
        /// Each properties object starts with its own ControlProperties instance, which the setter
        /// can replace.
        /// </summary>
        private ControlProperties controlProperties = new ControlProperties();

        #endregion Variable
        #region Konstruktor
        public SettlementControlProperties()
        {
     
        }
        #endregion Konstruktor

        #region Properties
        /// <summary>
        /// Shared by all instances; since Rectangle is a struct, the getter hands out copies and
        /// callers cannot change the stored value.
        /// </summary>
        private static Rectangle defaultBounds = new Rectangle(0, 0, 210, 610);
        internal static Rectangle DefaultBounds
        {
            get { return defaultBounds; }
        }
        public string DefinitionId
        {
            get { return definitionId; }
            set { definitionId = value; }
        }

        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        #endregion
      
    }
}
