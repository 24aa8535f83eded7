/*
 * Connects a UI object to the application's theme manager and calls that object back whenever its
 * appearance may need redrawing. On construction it takes the theme manager from MainUi.Instance,
 * subscribes to five of its events, refreshes the optional serializable appearances and makes an
 * initial callback. Each event handler refreshes the appearances where needed, records why in
 * ChangesType and invokes the callback, which can then read themes and images through the helper.
 * Dispose detaches from the theme manager and silences the callback.
 */
using Raldator.Util;
using MarketManager.Core;
using System;
using System.Linq;

namespace MarketManager.Ui.Look
{
    public class ThemeManagerHelper : IDisposable
    {
        /// <summary>
        /// The callback receives the helper itself, so it can read ChangesType, GetTheme or
        /// GetImage while reacting.
        /// </summary>
        public delegate void ApplyAppearanceChangesDelegate(ThemeManagerHelper themeManagerHelper);

        #region Internal fields ================================================================================================= 

        private ApplyAppearanceChangesDelegate applyAppearanceChangesCallback;
        /// <summary>
        /// Optional; when set, theme lookups and appearance refreshes use its own theme name and
        /// appearances rather than just the active theme.
        /// </summary>
        private ISerializablePropertiesWithAppearances serializableProperties;
        private ThemeManager themeManager = null;
        /// <summary>
        /// Stays Unknown until the first callback; each later callback overwrites it before
        /// invoking.
        /// </summary>
        private AppearanceChangesType changesType = AppearanceChangesType.Unknown;

        #endregion
        #region Instance constructor ============================================================================================

        public ThemeManagerHelper(ApplyAppearanceChangesDelegate applyAppearanceChangesCallback, ISerializablePropertiesWithAppearances serializableProperties)
        {
            // The callback is required, but the serializable properties may be null.
            if (applyAppearanceChangesCallback == null)
            {
                throw new ArgumentNullException("applyAppearanceChangesCallback");
            }

            this.applyAppearanceChangesCallback = applyAppearanceChangesCallback;

            var mainUi = MainUi.Instance;
            
            // If there is no MainUi or no theme manager, the helper stays inert: no subscriptions,
            // no initial callback, and serializableProperties is not stored. PrintTheme,
            // ActiveTheme, GetTheme and GetImage expect a theme manager to be present.
            if (mainUi != null)
            {
                this.themeManager = mainUi.ThemeManager;
                if (themeManager != null)
                {
                    themeManager.ActiveThemeChanged += this.themeManager_ActiveThemeChanged;
                    themeManager.ActiveThemeEdited += this.themeManager_ActiveThemeEdited;
                    themeManager.DefaultAppearancesChanged += this.themeManager_DefaultAppearancesChanged;
                    themeManager.DirectThemeAssignment += this.themeManager_DirectThemeAssignment;
                    themeManager.DirectAppearanceEdit += this.themeManager_DirectAppearanceEdit;

                    this.serializableProperties = serializableProperties;

                    if (serializableProperties != null)
                    {
                        // Brings the appearances in line with the current theme before the initial
                        // callback reads them.
                        this.AppearanceManager.UpdateAppearances(serializableProperties);
                    }

                    // The callback runs before this constructor returns, so the caller's field
                    // holding the helper is not yet assigned; the callback should use its
                    // parameter.
                    DoCallback(AppearanceChangesType.InitialCall);
                }
            }

        }

        public ThemeManagerHelper(ApplyAppearanceChangesDelegate applyAppearanceChangesDelegate) : this(applyAppearanceChangesDelegate, null)
        {

        }

        #endregion
        #region External properties =============================================================================================

        internal ThemeManager ThemeManager
        {
            get { return themeManager; }
        }

        public Theme PrintTheme
        {
            get { return themeManager.PrintTheme; }
        }

        public Theme ActiveTheme
        {
            get { return themeManager.ActiveTheme; }
        }

        public AppearanceManager AppearanceManager
        {
            get
            {
                if (themeManager != null)
                {
                    return themeManager.AppearanceManager;
                }

                return null;
            }
        }

        /// <summary>
        /// Describes the helper by the type of the object that owns the callback.
        /// </summary>
        private string InstanceId
        {
            get 
            {
                return this.applyAppearanceChangesCallback != null ? "Callback target type: " + this.applyAppearanceChangesCallback.Target.GetType().Name : null;
            }
        }

        /// <summary>
        /// Tells the callback which event triggered it; read it during the callback.
        /// </summary>
        public AppearanceChangesType ChangesType
        {
            get
            {
                return this.changesType;
            }
        }

        public bool ActiveThemeSupportsOldStyle
        {
            get
            {
                var appearanceManager = this.AppearanceManager;
                if (appearanceManager != null)
                {
                    // Reads the theme from the appearance manager, not from
                    // themeManager.ActiveTheme directly.
                    return appearanceManager.ActiveTheme.SupportsOldStyles;
                }
                
                return false;
            }
        }

        #endregion
        #region Support ========================================================================================================= 

        #region Callback ======================================================================================================== 

        /// <summary>
        /// After Dispose the callback is null, so late calls do nothing; exceptions from the
        /// callback are logged instead of propagating into the theme manager's event raising.
        /// </summary>
        private void DoCallback(AppearanceChangesType changesType)
        {
            if (this.applyAppearanceChangesCallback != null)
            {
                this.changesType = changesType;

                try
                {
                    this.applyAppearanceChangesCallback(this);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
        }

        #endregion
        #region Event handlers ================================================================================================== 

        /// <summary>
        /// A failed refresh is logged and the callback still runs, so the UI is told of the theme
        /// change either way.
        /// </summary>
        private void themeManager_ActiveThemeChanged(ThemeManager sender, Theme theme)
        {
            if (this.serializableProperties != null)
            {
                try
                {
                    this.AppearanceManager.UpdateAppearances(this.serializableProperties);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
            DoCallback(AppearanceChangesType.ActiveThemeChanged);
        }

        private void themeManager_ActiveThemeEdited(ThemeManager sender, Theme theme)
        {
            if (this.serializableProperties != null)
            {
                try
                {
                    this.AppearanceManager.UpdateAppearances(this.serializableProperties);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
            DoCallback(AppearanceChangesType.ActiveThemeEdited);
        }

        /// <summary>
        /// Reacts only if the changed default types include the runtime type of the Content or
        /// Config appearance of these properties, and only when those appearances are not
        /// customized for the active theme. For example, if the list holds only the type of Config,
        /// the defaults are applied for the stored theme name and the callback runs. Customized
        /// appearances keep their values and get no callback.
        /// </summary>
        private void themeManager_DefaultAppearancesChanged(ThemeManager sender, Type[] appearanceTypes)
        {
            if (this.serializableProperties != null)
            {
                var serialProperties = (ISerializablePropertiesWithAppearances)this.serializableProperties;
                var appearances = serialProperties.Appearances;
                if (appearanceTypes.Contains(appearances.Content.GetType()) || appearanceTypes.Contains(appearances.Config.GetType()))
                {
                    if (!this.serializableProperties.Appearances.IsCustomized(sender.ActiveTheme))
                    {
                        this.AppearanceManager.UpdateAppearancesByDefaults(this.serializableProperties.Appearances.ThemeName, this.serializableProperties);
                        DoCallback(AppearanceChangesType.DefaultAppearancesChanged);
                    }
                }
            }
        }

        private void themeManager_DirectThemeAssignment(ThemeManager sender, ISerializablePropertiesWithAppearances serializableProperties)
        {
            // Reference comparison: only the helper that owns this exact properties object
            // responds. No appearance refresh is done here before the callback.
            if (serializableProperties == this.serializableProperties)
            {
                DoCallback(AppearanceChangesType.DirectThemeAssignment);
            }
        }

        private void themeManager_DirectAppearanceEdit(ThemeManager sender, ISerializablePropertiesWithAppearances serializableProperties)
        {
            if (serializableProperties == this.serializableProperties)
            {
                DoCallback(AppearanceChangesType.DirectAppearanceEdit);
            }
        }

        #endregion
        #endregion
        #region External methods ================================================================================================

        /// <summary>
        /// Returns the theme named in the serializable properties, or the active theme when there
        /// are none. An unknown name throws ApplicationException rather than falling back to the
        /// active theme.
        /// </summary>
        public Theme GetTheme()
        {
            Theme theme;
            if (this.serializableProperties != null)
            {
                var themeName = this.serializableProperties.Appearances.ThemeName;
                if (!themeManager.TryGet(themeName, out theme))
                {
                    throw new ApplicationException("Unknown theme '" + themeName + "'.");
                }
            }
            else
            {
                theme = themeManager.ActiveTheme;
            }

            return theme;
        }

        /// <summary>
        /// Images are resolved against the same theme GetTheme picks, so they follow the
        /// properties' theme name when one is set.
        /// </summary>
        public System.Drawing.Image GetImage(ImageId id) 
        {
            var theme = this.GetTheme();
            return theme.GetImage(id);
        }

        #endregion

        #region IDisposable Members =============================================================================================

        public void Dispose()
        {
            // Clearing the callback first makes any event still being delivered a no-op.
            applyAppearanceChangesCallback = null;

            // Unsubscribing stops the theme manager's events from holding this helper and its
            // callback target. Setting the field to null makes a second Dispose do nothing.
            if (themeManager != null)
            {
                themeManager.ActiveThemeChanged -= this.themeManager_ActiveThemeChanged;
                themeManager.ActiveThemeEdited -= this.themeManager_ActiveThemeEdited;
                themeManager.DefaultAppearancesChanged -= this.themeManager_DefaultAppearancesChanged;
                themeManager.DirectThemeAssignment -= this.themeManager_DirectThemeAssignment;
                themeManager.DirectAppearanceEdit -= this.themeManager_DirectAppearanceEdit;
                themeManager = null;
            }
        }

        #endregion
    }
}
