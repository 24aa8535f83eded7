using System;
using MarketManager.Core;
using MarketManager.Ui.Look;

namespace BRANODOR.Workspace
{
    public class DockManagerCreationFilter : Infragistics.Win.IUIElementCreationFilter
    {
        private Infragistics.Win.IToolTipItem newsToolTip;
        private Infragistics.Win.IToolTipItem newsSearchToolTip;
        private Infragistics.Win.IToolTipItem windowListToolTip;
        private Infragistics.Win.IToolTipItem closeWindowToolTip;
        private Infragistics.Win.IToolTipItem bookmarkToolTip;
        private Infragistics.Win.IToolTipItem minMaxWindowToolTip;

        private GroupForm1 parentForm;

        /// <summary>
        /// Occurs when any of the caption buttons is clicked.
        /// </summary>
        public event MarketManager.Ui.ClickEventHandler Click;

        private IConfigAppearance configAppearance;

        private System.Drawing.Image windowReplaceImage = null;
        private System.Drawing.Image symbolYesImage = null;
        private System.Drawing.Image symbolNoImage = null;
        private System.Drawing.Image newsImage = null;
        private System.Drawing.Image newsSearch = null;
        private System.Drawing.Image automaticNewsNoImage = null;
        private System.Drawing.Image automaticNewsYesImage = null;
        private System.Drawing.Image closeWindowImage = null;
        private System.Drawing.Image moveToBookmark = null;
        private System.Drawing.Image minWindowImage = null;
        private System.Drawing.Image maxWindowImage = null;

        public DockManagerCreationFilter(GroupForm1 _parentForm)
        {
            this.parentForm = _parentForm;
        }

        #region Theming

        internal void ApplyTheme(AppearanceManager appearanceManager)
        {
            Theme theme = appearanceManager.ActiveTheme;

            this.configAppearance = (IConfigAppearance) appearanceManager.GetAppearance<MarketManager.Ui.Frame.Appearance.DockingControlConfigAppearance>();

            this.windowReplaceImage = theme.GetImage(ImageId.WindowReplace);
            this.symbolYesImage = theme.GetImage(ImageId.SymbolYes);
            this.symbolNoImage = theme.GetImage(ImageId.SymbolNo);
            this.newsImage = theme.GetImage(ImageId.News);
            this.newsSearch = theme.GetImage(ImageId.NewsSearch);
            this.automaticNewsNoImage = theme.GetImage(ImageId.AutomaticNewsNo);
            this.automaticNewsYesImage = theme.GetImage(ImageId.AutomaticNewsYes);
            this.closeWindowImage = theme.GetImage(ImageId.CloseWindow);
            this.minWindowImage = theme.GetImage(ImageId.MinWindow);
            this.maxWindowImage = theme.GetImage(ImageId.MaxWindow);
            this.moveToBookmark = theme.GetImage(ImageId.MoveToBookmark);
            
            //New Elements for design
            this.newsToolTip = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.WORKSPACE_Nachrichtenübersicht"], this.configAppearance);
            this.newsSearchToolTip = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.WORKSPACE_NewsSearch"], this.configAppearance);
            this.windowListToolTip = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.WORKSPACE_Fensterinhalt"], this.configAppearance);
            this.closeWindowToolTip = AppearanceUtil.GetToolTip(AppUtils.Translations["UNIVERSAL.Schliessen"], this.configAppearance);
            this.bookmarkToolTip = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.WORKSPACE_Als Lesezeichen hinzufügen"], this.configAppearance);
            this.minMaxWindowToolTip = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.WORKSPACE_FensterMinMax"], this.configAppearance);
        }

        #endregion

        public void RaiseClick(object sender, Infragistics.Win.UIElementEventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(sender, e);
            }
        }

        public void AfterCreateChildElements(Infragistics.Win.UIElement parent)
        {
            Infragistics.Win.UltraWinDock.PaneCaptionUIElement parentCast = parent as Infragistics.Win.UltraWinDock.PaneCaptionUIElement;

            if (parentCast != null)
            {
                Infragistics.Win.UltraWinDock.PaneCaptionTextAreaUIElement textAreaElement = null;

                foreach (Infragistics.Win.UIElement element in parentCast.ChildElements)
                {
                    if (element is Infragistics.Win.UltraWinDock.PaneCaptionTextAreaUIElement)
                        textAreaElement = (Infragistics.Win.UltraWinDock.PaneCaptionTextAreaUIElement)element;
                }

                if (textAreaElement == null)
                    return;

                if (!(parentCast.Control is Infragistics.Win.UltraWinDock.DockableWindow))
                {
                    return;
                }

                CustomCaptionLinkUIElement customLinkCaptionElement = new CustomCaptionLinkUIElement(parentCast);
                CustomCaptionWindowListUIElement customWindowListCaptionElement = new CustomCaptionWindowListUIElement(parentCast);
                CustomCaptionNewsUIElement customNewsCaptionElement = new CustomCaptionNewsUIElement(parentCast);
                CustomCaptionNewsSearchUIElement customNewsSearchCaptionElement = new CustomCaptionNewsSearchUIElement(parentCast);
                CustomAutomaticNewsUIElement customAutomaticNewsCaptionElement = new CustomAutomaticNewsUIElement(parentCast);
                CustomCloseWindowUIElement customCloseWindowCaptionElement = new CustomCloseWindowUIElement(parentCast);
                CustomCaptionBookMarkElement customCaptionBookMarkElement = new CustomCaptionBookMarkElement(parentCast);
                MarketManager.Ui.CustomMinMaxWindowUIElement customMinMaxWindowCaptionElement = new MarketManager.Ui.CustomMinMaxWindowUIElement(parentCast);


                //New Element for design
                customNewsCaptionElement.ToolTipItem = newsToolTip;
                customNewsSearchCaptionElement.ToolTipItem = newsSearchToolTip;
                customWindowListCaptionElement.ToolTipItem = windowListToolTip;
                customCloseWindowCaptionElement.ToolTipItem = closeWindowToolTip;
                customCaptionBookMarkElement.ToolTipItem = bookmarkToolTip;
                customMinMaxWindowCaptionElement.ToolTipItem = minMaxWindowToolTip;
                
                if (this.newsImage != null)
                {
                    customNewsCaptionElement.Image = this.newsImage;
                }
                if (customNewsSearchCaptionElement != null)
                {
                    customNewsSearchCaptionElement.Image = newsSearch;
                }

                if (this.windowReplaceImage != null)
                {
                    customWindowListCaptionElement.Image = this.windowReplaceImage;
                }

                if (this.symbolNoImage != null)
                {
                    customLinkCaptionElement.Image = this.symbolNoImage;
                }

                if (this.closeWindowImage != null)
                {
                    customCloseWindowCaptionElement.Image = this.closeWindowImage;
                }

                if (this.minWindowImage != null)
                {                                                      
                customMinMaxWindowCaptionElement.MinimizeImage=this.minWindowImage;
                }

                if (this.maxWindowImage != null)
                {
                customMinMaxWindowCaptionElement.MaximizeImage = this.maxWindowImage;
                }

                var width = textAreaElement.RectInsideBorders.Height - 2;

                // Entsprechend der Art des Fensters zusätzliche Caption-Links einblenden

                var isComposite = false;
                var hasNews = false;
                var isNewsWindow = false;
                var hasBookmark = false;
                var showMaximizeButton = false;

                if (parentCast.Control is Infragistics.Win.UltraWinDock.DockableWindow)
                {
                    Infragistics.Win.UltraWinDock.DockableWindow currentDockableWindow = (Infragistics.Win.UltraWinDock.DockableWindow)parentCast.Control;

                    if (currentDockableWindow.Controls.Count > 0 && currentDockableWindow.Controls[0] is QuickAccessPanel)
                    {
                        QuickAccessPanel md = currentDockableWindow.Controls[0] as QuickAccessPanel;

                        if (md.Controls.Count > 0 && md.Controls[0] is MarketManager.Ui.ICompositeInstrumentControl)
                        {
                            MarketManager.Ui.ICompositeInstrumentControl compControl = md.Controls[0] as MarketManager.Ui.ICompositeInstrumentControl;

                            isComposite = true;
                            customLinkCaptionElement.CompositeKeyEnabled = compControl.CompositeInstrumentEnabled;
                        }
                        if (md.Controls.Count > 0 && md.Controls[0] is MarketManager.Ui.IBookmarkControl)
                        {
                            hasBookmark = true;
                        }
                        if (md.Controls.Count > 0 && md.Controls[0] is MarketManager.Ui.News.INewsWindow)
                        {
                            hasNews = true;
                            isNewsWindow = true;
                            MarketManager.Ui.News.INewsWindow newsWindow = md.Controls[0] as MarketManager.Ui.News.INewsWindow;
                            customAutomaticNewsCaptionElement.AutomaticNewsEnabled = newsWindow.DisplayAutoStory;
                        }

                        showMaximizeButton = this.ShowMaximizeButton(parentCast);
                    }
                }

                // Link zum zum Controll in die CaptionElemente legen.
                customLinkCaptionElement.Tag = parentCast.Control;
                customWindowListCaptionElement.Tag = parentCast.Control;
                customNewsCaptionElement.Tag = parentCast.Control;
                customNewsSearchCaptionElement.Tag = parentCast.Control;
                customAutomaticNewsCaptionElement.Tag = parentCast.Control;
                customCloseWindowCaptionElement.Tag = parentCast.Control;
                customMinMaxWindowCaptionElement.Tag = parentCast.Control;

                customLinkCaptionElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customWindowListCaptionElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customNewsCaptionElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customNewsSearchCaptionElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customAutomaticNewsCaptionElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customCloseWindowCaptionElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customMinMaxWindowCaptionElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customCaptionBookMarkElement.Click += new MarketManager.Ui.ClickEventHandler(RaiseClick);
                customCaptionBookMarkElement.MouseMoved += new System.Windows.Forms.MouseEventHandler(this.bookmarkElement_MouseMoved);

                // Breite des zur Verfügung stehenden Caption-Contents ermitteln:
                // Intialisierungswert 150
                var usableCaptionTextWith = 150;
                if (AppUtils.Settings["COMPOSITE_KEY_WIDTH"] != null)
                {
                    usableCaptionTextWith = System.Convert.ToInt32(AppUtils.Settings["COMPOSITE_KEY_WIDTH"]);
                }             

                // Berechnung der auf dieser Fläche einzubleblendenden Elemente: prinzipiell die Elemente Close und WindowList,
                // Maximieren, Composite, Bookmark, News & News Search werden zusätzlich angezeigt wenn die Elemente aktiv sind.
                var enabledFixedButtons = 2;
                if (showMaximizeButton)
                {
                    enabledFixedButtons++;
                }                
                if (isComposite)
                {
                    enabledFixedButtons++;
                }
                if (hasNews)
                {
                    enabledFixedButtons = enabledFixedButtons + 2;
                }
                if (isNewsWindow)
                {
                    enabledFixedButtons = enabledFixedButtons + 1;
                }
                if (hasBookmark)
                {
                    enabledFixedButtons = enabledFixedButtons + 1;
                }

                var totalAreaRequired = enabledFixedButtons * 20;

                var intialWidth = textAreaElement.Rect.Width;
                textAreaElement.Rect = new System.Drawing.Rectangle(textAreaElement.Rect.X, textAreaElement.Rect.Y, textAreaElement.Rect.Width - totalAreaRequired, textAreaElement.Rect.Height);

                var lastWidth = 20;
                var startX = usableCaptionTextWith;
                var startY = parentCast.RectInsideBorders.Height;
                
                var absoluteX = intialWidth;
                var absoluteY = parentCast.RectInsideBorders.Y;

                startY = 18;

                int totalWidth = totalAreaRequired;

                if (isComposite)
                {
                    customLinkCaptionElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                    totalWidth = totalWidth - lastWidth;
                }

                if (hasBookmark)
                {
                    customCaptionBookMarkElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                    totalWidth = totalWidth - lastWidth;
                }
          
                if (hasNews)
                {
                    customNewsCaptionElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                    totalWidth = totalWidth - lastWidth;
                    customNewsSearchCaptionElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                    totalWidth = totalWidth - lastWidth;
                }

                if (isNewsWindow)
                {
                    customAutomaticNewsCaptionElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                    totalWidth = totalWidth - lastWidth;
                }

                customWindowListCaptionElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customWindowListCaptionElement);
                totalWidth = totalWidth - lastWidth;

                // Vorher (mindestens) ein neues Caption-Element angeben und in diesem anzeigen
                if (showMaximizeButton)
                {
                    customMinMaxWindowCaptionElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                    parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customMinMaxWindowCaptionElement);
                    totalWidth = totalWidth - lastWidth;
                }
                customCloseWindowCaptionElement.Rect = new System.Drawing.Rectangle(absoluteX - totalWidth, absoluteY, lastWidth, startY);
                parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customCloseWindowCaptionElement);

                // Nach den eigentlichen Berechnungen können jetzt die nicht vorhanden Content-Elemente eingefügt und gefüllt werden.

                // zuerst CompositeKey
                if (isComposite)
                {
                    parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customLinkCaptionElement);
                    if (customLinkCaptionElement.CompositeKeyEnabled && this.symbolYesImage != null)
                    {
                        customLinkCaptionElement.Image = this.symbolYesImage;
                        customLinkCaptionElement.ToolTipItem = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.WORKSPACE_CompositeSchlüssel aktiviert"], this.configAppearance);
                    }
                    if (!customLinkCaptionElement.CompositeKeyEnabled && this.symbolNoImage != null)
                    {
                        customLinkCaptionElement.Image = this.symbolNoImage;
                        customLinkCaptionElement.ToolTipItem = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.WORKSPACE_CompositeSchlüssel deaktiviert"], this.configAppearance);
                    }
                }

                // Bookmark einfügen wenn möglich
                if (hasBookmark)
                {
                    parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customCaptionBookMarkElement);
                    customCaptionBookMarkElement.Image = moveToBookmark;
                }

                if (hasNews)
                {
                    parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customNewsCaptionElement);
                    parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customNewsSearchCaptionElement);
                }

                if (isNewsWindow)
                {
                    parentCast.ChildElements.Insert(parent.Parent.ChildElements.IndexOf(parent), customAutomaticNewsCaptionElement);

                    if (this.automaticNewsNoImage != null && !customAutomaticNewsCaptionElement.AutomaticNewsEnabled)
                    {
                        customAutomaticNewsCaptionElement.Image = this.automaticNewsNoImage;
                        customAutomaticNewsCaptionElement.ToolTipItem = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.NEWS_WINDOW_TOOLTIP_Automatische Storyanzeige deaktiviert"], this.configAppearance);
                    }

                    if (this.automaticNewsYesImage != null && customAutomaticNewsCaptionElement.AutomaticNewsEnabled)
                    {
                        customAutomaticNewsCaptionElement.Image = this.automaticNewsYesImage;
                        customAutomaticNewsCaptionElement.ToolTipItem = AppearanceUtil.GetToolTip(AppUtils.Translations["FRAME.NEWS_WINDOW_TOOLTIP_Automatische Storyanzeige aktiviert"], this.configAppearance);
                    }
                }
            }
        }

        /// <summary>
        /// Die Ajustierung des Close-Buttons hatte Auswirkungen auf den Maximierungsbutton und verursachte ein Springen des Buttons.
        /// Für Fenster, die auf dem Schirm vollständig dem Hauptfenster überlagert liegen, wurde ein Rundgruf eingeführt, der Fenster
        /// die im FloatingWindowManager (Flüchtige Fenster, die am Master klebten) liegen, zum Maximieren anbietet. Der wird aufgehoben
        /// für die Fenster, deren Bereich nicht vollständig von Hauptfenster abgedeckt wird. 
        /// Für Fenster, die "ausschwärmen" Screens oder Desktops wird der Maximieren Knopf immer angezeigt.
        /// Ausnahme: hat das Fenster auf einem Screen eigene Position, werden eventuelle Versuche es zu maximieren, unterbunden.
        /// </summary>
        /// <param name="paneCaptionElement"></param>
        /// <returns></returns>
        private bool ShowMaximizeButton(Infragistics.Win.UltraWinDock.PaneCaptionUIElement paneCaptionElement)
        {
            bool showMaximize;

            Infragistics.Win.UltraWinDock.DockableWindow dockableWindow = (Infragistics.Win.UltraWinDock.DockableWindow)paneCaptionElement.Control;
            QuickAccessPanel qap = (QuickAccessPanel)dockableWindow.Controls[0];                        

            if (GroupForm1.IntersectsMainForm(dockableWindow, this.parentForm))
            {
                showMaximize = this.parentForm.floatingDockManager.List.Contains(qap) ||
                               !(this.parentForm.MaximizedWindow != null || this.parentForm.floatingDockManager.MaximizedWindow != null) ||
                               this.parentForm.MaximizedWindow == dockableWindow || 
                               this.parentForm.floatingDockManager.MaximizedWindow == dockableWindow;
            }
            else
            {
                System.Windows.Forms.Screen s = System.Windows.Forms.Screen.FromControl(paneCaptionElement.Control);
                showMaximize = !this.parentForm.floatingDockManager.IsScreenOccupied(s.DeviceName) ||
                               this.parentForm.floatingDockManager.List.Contains(qap);
            }

            return showMaximize;
        }

        public event System.Windows.Forms.MouseEventHandler MouseMoved;

        private void bookmarkElement_MouseMoved(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.MouseMoved != null)
            {
                this.MouseMoved(sender, e);
            }
        }

        public void RefreshElements()
        {

        }

        public bool BeforeCreateChildElements(Infragistics.Win.UIElement parent)
        {
            return false;
        }
    }
}
