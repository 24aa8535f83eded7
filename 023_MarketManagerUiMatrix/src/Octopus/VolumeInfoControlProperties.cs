/*
 * Serializable settings of VolumeInfoControl: the chosen market id, the total-volumes flag and a
 * ControlProperties instance, with the appearances taken from the base class and a fixed default
 * opening rectangle.
 */
using System;
using System.Drawing;

using MarketManager.Data;

namespace MarketManager.Ui.Matrix.Octopus
{
    /// <summary>
    /// Enthält alle relevanten Daten des <see cref="VolumeInfoControl"/>.
    /// </summary>
    [Serializable()]
    public class VolumeInfoControlProperties : SerializablePropertiesWithAppearances<VolumeInfoContentAppearance, VolumeInfoConfigAppearance>
    {
        #region Variable

        /// <summary>
        /// Null means no market is saved, and the control then selects the first market in its
        /// list.
        /// </summary>
        private string marketId = null;
        /// <summary>
        /// Restores the checkbox state when the control is created.
        /// </summary>
        private bool totalVolumes = false;
        /// <summary>
        /// Each properties object starts with its own instance; the control writes scroll positions
        /// and container state into it when its properties are read.
        /// </summary>
        private ControlProperties controlProperties = new ControlProperties();

        #endregion Variable

        #region Konstruktor

        public VolumeInfoControlProperties()
        {          
        }

        #endregion Konstruktor

        #region Properties

        /// <summary>
        /// Returned by the control's OpenBounds; Rectangle is a struct, so callers get copies and
        /// cannot change this shared default.
        /// </summary>
        private static Rectangle defaultBounds = new Rectangle(0, 0, 575, 305);
        internal static Rectangle DefaultBounds
        {
            get { return defaultBounds; }
        }

        public string MarketId
        {
            get { return marketId; }
            set { marketId = value; }
        }

        public bool TotalVolumes
        {
            get { return totalVolumes; }
            set { totalVolumes = value; }
        }

        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        #endregion Properties
    }
}
