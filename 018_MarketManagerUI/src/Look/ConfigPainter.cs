/*
 * Exposes a painter whose appearance is typed as IConfigAppearance, and raises a typed
 * AppearanceChanged event that carries the painter and its current appearance.
 */
using Raldator.Util;

namespace MarketManager.Ui.Look
{
    public class ConfigPainter : PainterBase
    {
        #region Instance constructors ===========================================================================================

        public ConfigPainter(IConfigAppearance appearance)
            : base(appearance)
        {
        }

        #endregion
        #region Support =========================================================================================================

        public event EventDelegate<ConfigPainter, IConfigAppearance> AppearanceChanged;

        /// <summary>
        /// Subscribers get the value returned by the Appearance property below, so they see the
        /// appearance as an IConfigAppearance.
        /// </summary>
        protected override void OnAppearanceChanged()
        {
            if (this.AppearanceChanged != null)
            {
                this.AppearanceChanged(this, Appearance);
            }
        }

        #endregion
        #region External properties =============================================================================================

        /// <summary>
        /// Hides the base property with the narrower type; the getter casts whatever the base class
        /// holds.
        /// </summary>
        public new IConfigAppearance Appearance
        {
            get { return (IConfigAppearance)base.Appearance; }
            set { base.Appearance = value; }
        }

        #endregion

        #region External methods ================================================================================================

        /// <summary>
        /// The clone gets the current appearance but none of this painter's AppearanceChanged
        /// subscribers.
        /// </summary>
        public override PainterBase Clone()
        {
            return new ConfigPainter(this.Appearance);
        }

        #endregion
    }
}
