/*
 * A browser control that keeps its title, URL and container layout in a serializable properties
 * object and keeps them in step with the main UI. Given a BrowserElement, the constructor restores
 * its URL into CurrentURL. Reading SerializableProperties writes the current URL and the main UI's
 * container properties back before returning the object. ControlDisplayed pushes the stored
 * container properties back to the main UI.
 */
using System;
using System.Windows.Forms;
using MarketManager.Data;

using Microsoft.Win32;
using MarketManager.Data.Web;
using MarketManager.Core;



namespace MarketManager.Ui.Browser
{
    public class IEBrowser : IEBrowserInternal, ISerializableControl, IDisplayedNotificationControl, ITitleControl
	{
        public IEBrowser(ISerializableProperties serializableProperties, string title)
            : this(serializableProperties)
        {
            this.b.Title = title;
        }

		public IEBrowser(ISerializableProperties serializableProperties) 
			: base(serializableProperties)
		{
            // Only a BrowserElement's URL is copied into CurrentURL; other property objects leave
            // it unset.
            if (serializableProperties is BrowserElement)
            {
                CurrentURL = this.b.URL;
            }
		}

        /// <summary>
        /// Starts from a new, empty BrowserElement.
        /// </summary>
        public IEBrowser() : this(new BrowserElement())
        { }

        public override void SaveAsBookMark()
        {
            MainUi.Instance.SaveAsNewBookmark(this);
        }

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return this.SerializableProperties; }
        }

        public virtual BrowserElement SerializableProperties
        {
            get 
            {
                // With no main UI instance, the previously stored container properties are kept.
                if (MainUi.Instance != null)
                {
                    b.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this); ;
                }
                b.URL = this.CurrentURL;
                return this.b; 
            }
        }

        public void ControlDisplayed()
        {
            if (this.b != null && MainUi.Instance != null)
            {
                // Applies the layout captured by the last read of SerializableProperties.
                MainUi.Instance.SetContainerProperties(this, b.ControlProperties.ContainerProperties);
            }
        }

        public String Title { get { return this.b.Title; } }

        /// <summary>
        /// The browser of the windows menu (tool TB_BROWSER) is ControlType.IEBrowser, under which
        /// the main form maps it to this class; the base's ControlType.Browser is the old browser,
        /// which the main form covers as removed.
        /// </summary>
        public override ControlType ControlType
        {
            get { return ControlType.IEBrowser; }
        }
    }
}
