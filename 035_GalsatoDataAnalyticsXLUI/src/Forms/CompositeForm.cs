/*
 * Hosts a set of input panels behind a navigation tree. Each tree node maps to a panel
 * implementing IDaxlTreeControl, and selecting a node swaps that panel into the content area,
 * validates it and sizes the window around it. The constructor builds the layout and theme
 * objects, and Initialize must then be called to create the panels once and to rebuild the tree,
 * with permission flags deciding which optional nodes appear. Panels report edits and size changes
 * through two events that drive the status bar, the enabled state of the Assume and OK buttons,
 * and the form size. Closing only hides the form, so the same instance and its panels are reused.
 * The form also registers itself as MainUi.Instance, and many of its IMainUi members are empty,
 * return fixed values or throw NotSupportedException.
 */
using Galsato.DataAnalyticsXL.UI.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Alert;
using MarketManager.Data.Fields;
using MarketManager.Data.News;
using MarketManager.Ui;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Style;
using MarketManager.Ui.Tools;
using Galsato.DataAnalyticsXL.UI.Convensys;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Registry;
using Galsato.DataAnalyticsXL.UI.Translations;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Frame.Appearance;

namespace Galsato.DataAnalyticsXL.UI.Forms
{
    public class CompositeForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        #region COM-Visible instance fields

        /// <summary>
        /// Created in InitControls, so this and the two fields below stay null until Initialize has
        /// run once; CreateTool and the ToolbarsCreator property depend on that.
        /// </summary>
        [ComVisible(false)]
        private ToolbarsCreator toolbarCreator;

        [ComVisible(false)]
        private ToolbarsHelper toolbarsHelper;

        [ComVisible(false)]
        private UltraToolbarsManager toolbarsManager;

        #endregion COM-Visible instance fields

        private Galsato.DataAnalyticsXL.UI.Controls.PagesControl pdlWindow;
        private Galsato.DataAnalyticsXL.UI.Controls.SearchAllFieldsControl searchAllFieldsControl;
        private Galsato.DataAnalyticsXL.UI.Controls.HistoryWizard historyWizard;
        private Galsato.DataAnalyticsXL.UI.Controls.IntradayParameters intradayParameters;
        private Galsato.DataAnalyticsXL.UI.Controls.IndexCompositionPanel indexCompositionPanel;
        private Galsato.DataAnalyticsXL.UI.Controls.ChainInputWizard chainInputWizard;
        private Galsato.DataAnalyticsXL.UI.Controls.Fieldmap fieldMap;
        /// <summary>
        /// The single tree instance lives for the whole form; Initialize clears and refills its
        /// nodes on every call instead of replacing it.
        /// </summary>
        private UltraTree daxlTree = new UltraTree();
        /// <summary>
        /// Maps each tree node to the panel it shows. Several nodes may share one panel: both the
        /// Convensys input and add-fields children map to convensysInputPanel. Nodes without an
        /// entry are resolved by GetControl through their first child, or else fall back to the
        /// first top-level node.
        /// </summary>
        private Dictionary<UltraTreeNode, IDaxlTreeControl> daxlControls = new Dictionary<UltraTreeNode, IDaxlTreeControl>();
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(CompositeForm));
        /// <summary>
        /// Source of the display texts for the tree nodes, looked up by key in Initialize.
        /// </summary>
        private ComponentResourceManager translations = new ComponentResourceManager(typeof(Galsato.DataAnalyticsXL.UI.Translations.Translations));
        private RegistryHelper regHelper = new RegistryHelper();
        private Defaults defaults;
        private ThemeManager themeManager;
        private ThemeManagerHelper themeManagerHelper;
        /// <summary>
        /// Set at the end of every Initialize call and exposed through the Initialized property,
        /// which outside code may also set.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Guards the one-time panel creation in Initialize; it is never reset, so later calls
        /// reuse the panels built on the first call.
        /// </summary>
        private bool controlsInitialized;

        #region Controls for InputPanel

        /// <summary>
        /// Created lazily by the ControlFileInfos property on first read.
        /// </summary>
        private ControlFileInfos controlFilesInfo;
        private DataContext dataContext;

        /// <summary>
        /// This panel and instrumentSelection are only created when the Convensys flag is true on
        /// the first Initialize call.
        /// </summary>
        private ConvensysForm convensysInputPanel;

        private Galsato.DataAnalyticsXL.UI.Controls.InstrumentSelection instrumentSelection;

        #endregion Controls for InputPanel

        /// <summary>
        /// Order matters here: InitializeComponent must build the designer controls before anything
        /// touches them, and the theme helper and theme manager are created here exactly once,
        /// since each Initialize method throws if its object already exists. The input panels are
        /// not built yet; that waits for Initialize.
        /// </summary>
        public CompositeForm(DataContext dataContext)
        {
            // The grid library's license key is assigned before InitializeComponent creates any
            // component.
            Xceed.Grid.Licenser.LicenseKey = "<XCEED_GRID_LICENSE_KEY>";
            InitializeComponent();
            this.dataContext = dataContext;
            // Registers this form as the static MainUi.Instance, so a CompositeForm constructed
            // later replaces it there.
            MainUi.Instance = this;

            InitializeThemeManagerHelper();
            InitializeThemeManager(MarketManager.Ui.Galsato.Look.Themes.ThemeHelper.Themes);

            // Of the two picture boxes in the button panel, only the first is shown.
            ultraPictureBox1.Visible = true;
            ultraPictureBoxGis.Visible = false;
        }

        /// <summary>
        /// Builds the toolbar objects and every input panel. The Pages and Convensys panels are
        /// created only when their flags are true; the others are always created. Each panel's
        /// DaxlInputChanged is wired to inputControl_OnInputChanged, and most panels also get the
        /// size handler; the pages, Convensys and instrument-selection panels get no size handler
        /// here. It ends by theming the tree, which needs the theme manager the constructor
        /// created.
        /// </summary>
        private void InitControls(bool isInterestRatePermissioned, bool isConvensysPermissioned, bool isPagesPermissioned)
        {
            toolbarsManager = new UltraToolbarsManager();
            toolbarCreator = new ToolbarsCreator(toolbarsManager);
            toolbarsHelper = new ToolbarsHelper(toolbarsManager, toolbarCreator, this);

            #region Suche

            searchAllFieldsControl = new SearchAllFieldsControl
            {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0)
            };
            searchAllFieldsControl.DaxlInputChanged += inputControl_OnInputChanged;
            searchAllFieldsControl.InputSizeChanged += inputControl_OnInputSizeChanged;

            #endregion Suche

            #region History

            historyWizard = new HistoryWizard
            {
                Location = new Point(0, 0)
            };
            historyWizard.DaxlInputChanged += inputControl_OnInputChanged;
            historyWizard.InputSizeChanged += inputControl_OnInputSizeChanged;

            #endregion History

            #region Intraday

            intradayParameters = new IntradayParameters()
            {
                Location = new Point(0, 0)
            };
            intradayParameters.DaxlInputChanged += inputControl_OnInputChanged;
            intradayParameters.InputSizeChanged += inputControl_OnInputSizeChanged;

            #endregion Intraday

            #region Indexzusammenstellung

            indexCompositionPanel = new IndexCompositionPanel
            {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0)

            };
            indexCompositionPanel.DaxlInputChanged += inputControl_OnInputChanged;
            indexCompositionPanel.InputSizeChanged += inputControl_OnInputSizeChanged;

            #endregion Indexzusammenstellung

            #region Fieldmap

            fieldMap = new Fieldmap
            {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0)
            };
            // The fields are loaded before the two handlers are attached, so an event raised
            // during the load does not reach the form's validation or sizing code.
            fieldMap.LoadFields(null, null);
            fieldMap.DaxlInputChanged += inputControl_OnInputChanged;
            fieldMap.InputSizeChanged += inputControl_OnInputSizeChanged;

            #endregion Fieldmap

            #region Pages

            if (isPagesPermissioned)
            {
                pdlWindow = new PagesControl
                {
                    Dock = DockStyle.Fill,
                    Location = new Point(0, 0)
                };
            }

            #endregion Pages

            #region Convensys

            if (isConvensysPermissioned)
            {
                convensysInputPanel = new ConvensysForm();
                convensysInputPanel.DaxlInputChanged += inputControl_OnInputChanged;

                instrumentSelection = new InstrumentSelection();
                instrumentSelection.DaxlInputChanged += inputControl_OnInputChanged;
            }

            #endregion Convensys

            #region Chain

            chainInputWizard = new ChainInputWizard();
            chainInputWizard.DaxlInputChanged += inputControl_OnInputChanged;
            chainInputWizard.InputSizeChanged += inputControl_OnInputSizeChanged;

            #endregion Chain

            // Keeps the selected node highlighted when the tree loses focus, so the user can still
            // see which panel is shown.
            daxlTree.HideSelection = false;

            ApplyAppearanceChanges(themeManagerHelper);
        }

        #region Initialization and Update

        /// <summary>
        /// Call after construction and again whenever permissions may have changed. Panels are
        /// created only on the first call, while the tree and the node-to-panel map are rebuilt on
        /// every call. Search is always added first, so it becomes the initially selected node and
        /// the panel that DefaultControl returns.
        /// </summary>
        public void Initialize(bool isInterestRatesPermissioned, bool isConvensysPermissioned, bool isPagesPermissioned)
        {
            if (controlsInitialized == false)
            {
                InitControls(isInterestRatesPermissioned, isConvensysPermissioned, isPagesPermissioned);
                controlsInitialized = true;
            }

            // Both collections are cleared together because the map is keyed by node instances,
            // and old nodes must not survive into the rebuilt tree.
            daxlTree.Nodes.Clear();
            daxlControls.Clear();

            #region Search

            var node = new UltraTreeNode();
            node.Text = translations.GetString("COMPOSITEFORM_NODE_SEARCH");
            node.Tag = "SEARCH";
            daxlTree.Nodes.Add(node);
            daxlControls.Add(node, searchAllFieldsControl);

            #endregion Search

            #region History

            node = new UltraTreeNode();
            node.Text = translations.GetString("COMPOSITEFORM_NODE_HISTORY");
            node.Tag = "HISTORY";
            daxlTree.Nodes.Add(node);
            daxlControls.Add(node, historyWizard);

            #endregion History

            #region Intraday

            node = new UltraTreeNode();
            node.Text = translations.GetString("COMPOSITEFORM_NODE_INTRADAY");
            node.Tag = "INTRADAY";
            daxlTree.Nodes.Add(node);
            daxlControls.Add(node, intradayParameters);

            #endregion Intraday

            #region Chain

            node = new UltraTreeNode();
            // Unlike the other nodes, this caption is a fixed literal and is not taken from the
            // translations.
            node.Text = "Chain";
            node.Tag = "CHAIN";
            daxlTree.Nodes.Add(node);
            daxlControls.Add(node, chainInputWizard);

            #endregion Chain

            #region Indexzusammenstellung

            node = new UltraTreeNode();
            node.Text = translations.GetString("COMPOSITEFORM_NODE_INDEXCOMPOSITION");
            node.Tag = "INDEXCOMPOSITION";
            daxlTree.Nodes.Add(node);
            daxlControls.Add(node, indexCompositionPanel);

            #endregion Indexzusammenstellung

            #region Pages

            if (isPagesPermissioned == true)
            {
                node = new UltraTreeNode();
                node.Text = translations.GetString("COMPOSITEFORM_NODE_PAGES");
                node.Tag = "PAGES";
                daxlTree.Nodes.Add(node);
                daxlControls.Add(node, pdlWindow);
            }

            #endregion Pages

            #region Reuters
            // This node is added only when one of the two additional permissions is held, the
            // application id is one of the two values checked below, and a URL is configured for
            // the given key. Its control is created anew on every Initialize call, and the node
            // gets neither a Tag nor input-change handlers.
            if (ExcelAddin.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.DataAnalyticsXLReutersPhotonNews) ||
                ExcelAddin.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.DataAnalyticsXLReutersWebService))
            {
                if (ExcelAddin.Instance.AppId.Equals(6.ToString()) || ExcelAddin.Instance.AppId.Equals(155.ToString()))
                {
                    if (string.IsNullOrEmpty(MarketManager.Core.AppUtils.UrlManager.GetUrl("REUTERSWEBSERVICE")) == false)
                    {
                        node = new UltraTreeNode();
                        node.Text = "Reuters";
                        daxlTree.Nodes.Add(node);
                        var reutersControl = new Reuters()
                        {
                            Dock = DockStyle.Fill,
                            Location = new Point(0, 0)
                        };
                        daxlControls.Add(node, reutersControl);
                    }
                }
            }
            #endregion

            #region Convensys

            // The Convensys parent node is not put into the map. GetControl therefore resolves it
            // through its first child, CONVENSYS_INPUT, and selecting the parent shows
            // convensysInputPanel. SetControl distinguishes the two children that share that panel
            // by their Tag.
            if (isConvensysPermissioned)
            {
                node = new UltraTreeNode();
                node.Text = translations.GetString("COMPOSITEFORM_NODE_CONVENSYS");
                node.Tag = "CONVENSYS";

                var childNode = new UltraTreeNode();
                childNode.Text = translations.GetString("COMPOSITEFORM_NODE_CONVENSYS_INPUT");
                childNode.Tag = "CONVENSYS_INPUT";
                node.Nodes.Add(childNode);
                daxlControls.Add(childNode, convensysInputPanel);

                childNode = new UltraTreeNode();
                childNode.Text = translations.GetString("COMPOSITEFORM_NODE_CONVENSYS_ADD_FIELDS");
                childNode.Tag = "CONVENSYS_ADD_FIELDS";
                node.Nodes.Add(childNode);
                daxlControls.Add(childNode, convensysInputPanel);

                childNode = new UltraTreeNode();
                childNode.Text = translations.GetString("COMPOSITEFORM_NODE_CONVENSYS_ADD_INSTRUMENTS");
                childNode.Tag = "CONVENSYS_ADD_INSTRUMENTS";
                node.Nodes.Add(childNode);
                daxlControls.Add(childNode, instrumentSelection);

                // The parent is added to the tree only after all three children are attached to
                // it.
                daxlTree.Nodes.Add(node);
            }

            #endregion Convensys

            #region Fieldmap

            node = new UltraTreeNode();
            node.Text = translations.GetString("COMPOSITEFORM_NODE_FIELDMAP");
            node.Tag = "FIELDMAP";
            daxlTree.Nodes.Add(node);
            daxlControls.Add(node, fieldMap);

            #endregion Fieldmap

            #region tree

            // The handler is removed before the first node is selected, so that selection does not
            // call SetControl while the tree is not yet docked or placed in its container.
            // Removing it first also means repeated Initialize calls end with exactly one
            // subscription. The panel itself is shown later, from OnVisibleChanged.
            daxlTree.AfterSelect -= new AfterNodeSelectEventHandler(daxlTree_AfterSelect);
            daxlTree.ExpandAll();
            // Nodes[0] always exists here because the Search node is added unconditionally.
            daxlTree.Nodes[0].Selected = true;
            daxlTree.Dock = DockStyle.Fill;

            daxlTree.AfterSelect += new AfterNodeSelectEventHandler(daxlTree_AfterSelect);

            #endregion tree

            ultraExplorerBarContainerControl.Controls.Add(daxlTree);

            initialized = true;
        }

        /// <summary>
        /// Applies the manual-sizing setting: a resizable, maximizable window when it is on, and
        /// otherwise a fixed border plus a size recomputed from the selected node's panel.
        /// </summary>
        public void UpdateForm()
        {
            if (ExcelAddin.Instance.Settings.manuallSizeInputWindow)
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                MaximizeBox = true;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.FixedSingle;
                MaximizeBox = false;
                if (daxlTree.SelectedNodes != null)
                {
                    SetSize(GetControl(daxlTree.SelectedNodes[0]));
                }
            }
        }

        #endregion Initialization and Update

        /// <summary>
        /// Joins the messages with ", " and colours the status bar red when the result is
        /// non-empty, white otherwise. For example, ["Field missing", "Date invalid"] gives "Field
        /// missing, Date invalid" on red, and an empty list gives "" on white. A list that contains
        /// only empty strings also yields "" and a white bar.
        /// </summary>
        private string GetStatusText(List<string> errorMessages)
        {
            //Status Bar
            string resultMessage = "";
            if (errorMessages.Count > 0)
            {
                for (int i = 0; i < errorMessages.Count; i++)
                {
                    if (i == 0)
                    {
                        resultMessage = errorMessages[i];
                    }
                    else
                    {
                        resultMessage = resultMessage + errorMessages[i];
                    }
                    if (i < (errorMessages.Count - 1))
                    {
                        resultMessage += ", ";
                    }
                }
            }

            if (resultMessage.Equals(""))
            {
                statusBar.Appearance.BackColor = Color.White;
            }
            else
            {
                statusBar.Appearance.BackColor = Color.Red;
            }

            return resultMessage;
        }

        /// <summary>
        /// Builds Convensys input data without creating an input file and returns its Errors when
        /// HasErrors is true, otherwise an empty list; callers only check Count.
        /// </summary>
        private List<string> InitConvensysInstruments()
        {
            var errorList = new List<string>();
            var inputData = ConvensysExcelHelper.CreateConvensysInputData(false);
            if (inputData.HasErrors())
            {
                return inputData.Errors;
            }
            return errorList;
        }

        /// <summary>
        /// Derives two flags from the selected node's Tag. An input file is requested for CONVENSYS
        /// or CONVENSYS_INPUT, and instrument selection is enabled unless the tag is
        /// CONVENSYS_ADD_FIELDS. For example, CONVENSYS_ADD_FIELDS gives createInputFile false and
        /// enableInstrumentSelection false.
        /// </summary>
        private void InitConvensysForm()
        {
            bool createInputFile = ((string)daxlTree.SelectedNodes[0].Tag).Equals("CONVENSYS_INPUT") ||
                                   ((string)daxlTree.SelectedNodes[0].Tag).Equals("CONVENSYS");
            bool enableInstrumentSelection = !((string)daxlTree.SelectedNodes[0].Tag).Equals("CONVENSYS_ADD_FIELDS");

            var inputData = ConvensysExcelHelper.CreateConvensysInputData(createInputFile);

            convensysInputPanel.InitializeWithConvensysInput(enableInstrumentSelection,
                !((string)daxlTree.SelectedNodes[0].Tag).Equals("CONVENSYS_ADD_FIELDS"), inputData);
        }

        /// <summary>
        /// Replaces the content area with the node's panel. For input panels it shows the Assume
        /// and OK buttons and validates at once, so the status bar and buttons reflect the panel's
        /// current state. For any other panel it clears the status and hides both buttons. The
        /// window is sized before the panel is added.
        /// </summary>
        private void SetControl(UltraTreeNode node)
        {
            controlPanel.ClientArea.Controls.Clear();
            var control = GetControl(node);
            if (control != null)
            {
                Control ctrl = (Control)control;
                btAssume.Visible = true;
                btOk.Visible = true;
                ctrl.Dock = DockStyle.Fill;
                if (ctrl is HistoryWizard || ctrl is IntradayParameters || ctrl is IndexCompositionPanel ||
                    ctrl is ConvensysForm || ctrl is InstrumentSelection || ctrl is ChainInputWizard)
                {
                    if (ctrl is ConvensysForm)
                    {
                        // The same ConvensysForm instance serves both the input and the add-fields
                        // nodes, so it is reinitialised on every selection. CONVENSYS and
                        // CONVENSYS_INPUT pass (true, true) and create input data with a file,
                        // while any other tag passes (false, false) without one.
                        if (((string)node.Tag).Equals("CONVENSYS") || ((string)node.Tag).Equals("CONVENSYS_INPUT"))
                        {
                            ((ConvensysForm)ctrl).InitializeWithConvensysInput(true, true,
                                ConvensysExcelHelper.CreateConvensysInputData(true));
                        }
                        else
                        {
                            ((ConvensysForm)ctrl).InitializeWithConvensysInput(false, false,
                                ConvensysExcelHelper.CreateConvensysInputData(false));
                        }
                    }
                    // Validation runs with the panel as sender, taking the same path as when the
                    // panel raises DaxlInputChanged itself.
                    inputControl_OnInputChanged(ctrl, EventArgs.Empty);
                }
                else
                {
                    statusBar.Text = "";
                    statusBar.Appearance.BackColor = Color.White;
                    btAssume.Visible = false;
                    btOk.Visible = false;
                }

                SetSize(control);
                controlPanel.ClientArea.Controls.Add(ctrl);
            }
        }

        /// <summary>
        /// Only resizes when manual sizing is off. Width is the panel's VisibilityWidth plus the
        /// splitter and navigation-pane widths, for example 500 + 4 + 180 = 684. Height is
        /// VisibilityHeight plus the button panel and status bar. A PagesControl instead uses its
        /// LastWidth and LastHeight, each plus a fixed 17 pixels.
        /// </summary>
        private void SetSize(IDaxlTreeControl control)
        {
            if (control != null)
            {
                if (ExcelAddin.Instance.Settings.manuallSizeInputWindow == false)
                {
                    if (!(control is PagesControl))
                    {
                        Width = control.VisibilityWidth + splitContainer1.SplitterWidth + splitContainer1.Panel1.Width;
                        Height = control.VisibilityHeight + buttonPanel.Height + statusBar.Height;
                    }
                    else
                    {
                        Width = splitContainer1.Panel1.Width + splitContainer1.SplitterWidth +
                        ((PagesControl)control).LastWidth + 17;
                        Height = buttonPanel.Height + statusBar.Height + ((PagesControl)control).LastHeight + 17;
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the tag among the top-level nodes and below each of them and selects the first
        /// match, which raises AfterSelect and shows that panel.
        /// </summary>
        public void SelectNode(string nodeTag)
        {
            foreach (var node in daxlTree.Nodes)
            {
                // nodeTag must not be null because Equals is called on it; a top-level node with a
                // null Tag simply fails the comparison.
                if (nodeTag.Equals(node.Tag)) { node.Selected = true; return; }
                SearchNode(node, nodeTag);
            }
        }

        /// <summary>
        /// Compares each child's Tag, cast to string, with nodeTag, then selects the first match
        /// and returns. For a child that has children of its own, it recurses starting from that
        /// child's first child.
        /// </summary>
        private void SearchNode(UltraTreeNode entryNode, string nodeTag)
        {
            foreach (var child in entryNode.Nodes)
            {
                if (((string)child.Tag).Equals(nodeTag))
                {
                    child.Selected = true;
                    return;
                }
                else
                {
                    if (child.Nodes != null)
                    {
                        if(child.Nodes.Count > 0)
                        {
                            SearchNode(child.Nodes[0], nodeTag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return the control that acts on the given node
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private IDaxlTreeControl GetControl(UltraTreeNode node)
        {
            IDaxlTreeControl control;
            // Lookup order: a direct map entry, then the first child recursively, then
            // DefaultControl. A Convensys parent resolves to its CONVENSYS_INPUT child's panel,
            // while a leaf with no entry falls back to the Search panel.
            if (daxlControls.TryGetValue(node, out control)) return control;
            if (node.Nodes.Count > 0) return GetControl(node.Nodes[0]);
            return DefaultControl;
        }

        private IDaxlTreeControl DefaultControl
        {
            // Requires a non-empty tree whose first node is in the map; otherwise the indexer
            // throws.
            get { return daxlControls[daxlTree.Nodes[0]]; }
        }

        #region Theme Manager Helper

        /// <summary>
        /// Throws on a second call, which also limits InitializeThemeManager to a single run.
        /// </summary>
        private void InitializeDefaults()
        {
            if (defaults != null)
                throw new InvalidOperationException("Defaults already created.");

            defaults = new Defaults();
        }

        /// <summary>
        /// Builds the theme manager from the defaults and the supplied themes. When an old-style
        /// theme is reported, its style defaults are imported using ControlFileInfos, which creates
        /// that object on first access. Any exception from the import is caught and ignored, so
        /// construction continues without them.
        /// </summary>
        private void InitializeThemeManager(ThemeManager.Themes themes)
        {
            InitializeDefaults();

            if (themeManager != null)
                throw new InvalidOperationException("ThemeManager already created.");

            themeManager = new ThemeManager(defaults, themes);

            Theme supportsOldStyle = themeManager.SupportsOldStyle;
            if (supportsOldStyle != null)
            {
                try
                {
                    defaults.ImportStyleDefaults(themeManager.AppearanceManager, supportsOldStyle, ControlFileInfos);
                }
                catch { }
            }
        }

        private void InitializeThemeManagerHelper()
        {
            if (themeManagerHelper != null)
                throw new InvalidOperationException("ThemeManagerHelper already created.");

            // The helper keeps ApplyAppearanceChanges as its callback; the constructor creates it
            // before the theme manager exists.
            themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges);
        }

        /// <summary>
        /// Needs themeManager to be set, because it reads the navigation-bar content appearance
        /// from its AppearanceManager and applies it to the tree.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            AppearanceUtil.ApplyAppearance(daxlTree,
            themeManager.AppearanceManager.GetAppearance<NavigationBarContentAppearance>());
        }

        #endregion Theme Manager Helper

        #region Control

        /// <summary>
        /// Evaluates the input of the active control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public void inputControl_OnInputChanged(object sender, EventArgs eventArgs)
        {
            // The sender must implement IDaxlTreeControl, otherwise this cast throws.
            var control = (IDaxlTreeControl)sender;
            var errorMessages = control.ValidateInput();
            statusBar.Text = GetStatusText(errorMessages);

            // Each button needs both zero errors and the panel's own permission. For example, no
            // errors with CanAssume true and CanApply false enables Assume and disables OK.
            btAssume.Enabled = (errorMessages.Count == 0 && control.CanAssume);
            btOk.Enabled = (errorMessages.Count == 0 && control.CanApply);
        }

        /// <summary>
        /// Evaluates if the active control has a new size and 
        /// applies this new size to the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public void inputControl_OnInputSizeChanged(object sender, EventArgs eventArgs)
        {
            // Sizes for the currently selected node, not for the sender, so a size event from a
            // panel that is not shown still resizes around the visible one.
            if (daxlTree.SelectedNodes != null)
            {
                SetSize(GetControl(daxlTree.SelectedNodes[0]));
            }
        }

        private void daxlTree_AfterSelect(object sender, SelectEventArgs e)
        {
            // Shows the panel of the first newly selected node.
            SetControl(e.NewSelections[0]);
        }

        /// <summary>
        /// Validates again before applying. InstrumentSelection also needs error-free Convensys
        /// input data, and ConvensysForm must pass CanCreateInput; in both cases any errors go to
        /// the status bar and nothing is applied. If ValidateInput itself reports errors, nothing
        /// happens. The form stays open after applying.
        /// </summary>
        private void btAssume_Click(object sender, EventArgs e)
        {
            var node = daxlTree.SelectedNodes[0];
            var control = GetControl(node);

            var errorList = control.ValidateInput();

            if (errorList.Count == 0)
            {
                if (control is InstrumentSelection)
                {
                    var errorList2 = InitConvensysInstruments();
                    if (errorList2.Count > 0)
                    {
                        statusBar.Text = GetStatusText(errorList2);
                        return;
                    }
                }
                else if (control is ConvensysForm)
                {
                    errorList = ((ConvensysForm)control).CanCreateInput();
                    if (errorList.Count > 0)
                    {
                        statusBar.Text = GetStatusText(errorList);
                        return;
                    }
                }
                control.ApplyChanges();
            }
        }

        /// <summary>
        /// Runs the same checks as Assume, then after ApplyChanges resets the mask on the Convensys
        /// field selection or the instrument selection and hides the form. Any error leaves the
        /// form open.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            var node = daxlTree.SelectedNodes[0];
            var control = GetControl(node);

            var errorList = control.ValidateInput();

            if (errorList.Count == 0)
            {
                if (control is InstrumentSelection)
                {
                    var errorList2 = InitConvensysInstruments();
                    if (errorList2.Count > 0)
                    {
                        statusBar.Text = GetStatusText(errorList2);
                        return;
                    }
                }
                else if (control is ConvensysForm)
                {
                    errorList = ((ConvensysForm)control).CanCreateInput();
                    if (errorList.Count > 0)
                    {
                        statusBar.Text = GetStatusText(errorList);
                        return;
                    }
                }
                control.ApplyChanges();

                if (control is ConvensysForm)
                {
                    ((ConvensysForm)control).fieldSelection1.ResetMask();
                }
                else if (control is InstrumentSelection)
                {
                    ((InstrumentSelection)control).ResetMask();
                }

                Visible = false;
            }
        }

        /// <summary>
        /// Hides the form without applying; the panels keep their current input.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        /// <summary>
        /// Cancels the close and hides the form instead, so the form and its panels survive and the
        /// next show reuses them. Only Dispose releases them.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            Visible = false;
            e.Cancel = true;
        }

        /// <summary>
        /// base runs first so that other VisibleChanged handlers still fire. When the form becomes
        /// visible, SetControl shows the selected node's panel again, which revalidates it and, for
        /// a ConvensysForm, reloads its input data.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (daxlTree.SelectedNodes != null)
            {
                if(Visible == true)
                {
                    var control = GetControl(daxlTree.SelectedNodes[0]);
                    if (control != null)
                    {
                        ((Control)control).Dock = DockStyle.Fill;
                        SetControl(daxlTree.SelectedNodes[0]);
                    }
                }
            }
        }

        #endregion Control


        /// <summary>
        /// Set to true by Initialize; callers may also set it directly.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return initialized;
            }

            set
            {
                initialized = value;
            }
        }

        /// <summary>
        /// Narrows the navigation pane to 25 pixels, the same value as the explorer bar's
        /// NavigationPaneExpansionThreshold, then shrinks the window to match.
        /// </summary>
        private void ultraExplorerBar_NavigationPaneCollapsed(object sender, EventArgs e)
        {
            explorerBar.NavigationPaneExpandedState = NavigationPaneExpandedState.Collapsed;
            splitContainer1.SplitterDistance = 25;
            SetSize(GetControl(daxlTree.SelectedNodes[0]));
        }

        /// <summary>
        /// Reopens the left split panel at the width the explorer bar prefers, then resizes the
        /// window around the selected panel.
        /// </summary>
        private void explorerBar_NavigationPaneExpanding(object sender, NavigationPaneExpandingEventArgs e)
        {
            splitContainer1.Panel1Collapsed = false;
            explorerBar.NavigationPaneExpandedState = NavigationPaneExpandedState.Expanded;
            splitContainer1.SplitterDistance = e.PreferredWidth;
            SetSize(GetControl(daxlTree.SelectedNodes[0]));
        }

        #region Implementation of IMainUi

        public void ActivateBankTreeNode(UltraTreeNode node)
        {
        }

        public Form ApplicationForm
        {
            get { return this; }
        }

        public void SetCompositeInstrument(string instrument)
        {
        }

        public void ExportControlAsImage(IReportExportableControl control)
        {
        }

        public void PrintControl(IReportControl control)
        {
        }

        public IAlertConverter AlertConverter
        {
            // Reading this property always throws.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Acts only when manual sizing is off and the selected node's Tag is PAGES; the control
        /// argument is not read. Width is nav + splitter + newSize.Width + 17, for example 180 + 4
        /// + 600 + 17 = 801. The result is clamped to the screen before being applied.
        /// </summary>
        public void AutoSizeRequest(Control control,Size newSize)
        {
            if(ExcelAddin.Instance.Settings.manuallSizeInputWindow == false)
            {
                if(daxlTree.SelectedNodes.Count > 0)
                {
                    if(daxlTree.SelectedNodes[0].Tag.Equals("PAGES"))
                    {
                        var location = Location;
                        var size = new Size(splitContainer1.Panel1.Width + splitContainer1.SplitterWidth + newSize.Width + 17, newSize.Height + buttonPanel.Height + statusBar.Height + 17);
                        FitControlToScreen(ref location, ref size);
                        Location = location;
                        Size = size;
                    }
                }
            }
        }

        public UltraTreeNode GetBankTreeNodeFromId(string id)
        {
            throw new NotSupportedException();
        }

        public ContainerProperties GetContainerProperties(Control control)
        {
            // Reports an invalid container for any control.
            return new ContainerProperties { IsValid = false };
        }

        public int GetSelectedWatchlistIndex()
        {
            throw new NotSupportedException();
        }

        public Type GetType(ControlType controlType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns one lazily created instance for the form's lifetime.
        /// </summary>
        [ComVisible(false)]
        public ControlFileInfos ControlFileInfos
        {
            get
            {
                if (controlFilesInfo == null)
                {
                    controlFilesInfo = new ControlFileInfos();
                }

                return controlFilesInfo;
            }
        }


        public Control CreateControl(ControlType controlType)
        {
            // Both overloads return a new empty Panel whatever the type requested.
            return new Panel();
        }

        public Control CreateControl(ControlType controlType, MarketManager.Ui.DataObject dataObject)
        {
            return new Panel();
        }

        public ToolBase CreateTool(UltraToolbarsManager toolbarsManager, string key)
        {
            // Delegates to the creator built in InitControls, so this depends on Initialize having
            // run.
            return toolbarCreator.CreateTool(toolbarsManager, key);
        }

        public MarketManager.Data.DataCore DataCore
        {
            // Taken from the add-in instance, not from the DataContext passed to the constructor.
            get { return ExcelAddin.Instance.DataCore; }
        }

        public void DeleteNewsAlert(Guid newsAlertId)
        {
            throw new NotSupportedException();
        }

        public bool DeserializeAndReplaceControl(Control controlToReplace, Type controlType, string serialization, out Control newControl, out bool wasConverted)
        {
            newControl = null;
            wasConverted = false;
            return false;
        }

        public void DisconnectControlFromFeed(IDataContextOwner control)
        {
            // Disconnects the owner's data context; ConnectControlToFeed reconnects it. The
            // IConnectableControl overloads do nothing.
            control.DataContext.Disconnect();
        }

        public void DisconnectControlFromFeed(IConnectableControl control)
        {
        }

        /// <summary>
        /// Clamps a window rectangle to the working area of the screen showing this form. Left and
        /// top are clamped first. A rectangle taller than the screen is widened by 17, moved to the
        /// top and cut to the screen height minus heightOffset; otherwise a bottom overflow is
        /// shifted up. For example, on a 1080-high area, Y 900 with height 400 becomes Y 680. Width
        /// is handled the same way after that, so the extra 17 can itself trigger the width clamp.
        /// </summary>
        private void FitControlToScreen(ref Point location, ref Size newSize, int widthOffset = 0, int heightOffset = 0)
        {
            Rectangle screen = Screen.GetWorkingArea(this);
            Rectangle bounds = new Rectangle(location, newSize);
            if (bounds.X < screen.Left)
            {
                bounds.X = screen.Left;
            }
            if (bounds.Y < screen.Top)
            {
                bounds.Y = screen.Top;
            }
            if (bounds.Height > screen.Height)
            {
                bounds.Width += 17;
                bounds.Location = new Point(bounds.Location.X, screen.Top);
                bounds.Height = screen.Height - heightOffset;
            }
            else if (bounds.Bottom > screen.Bottom)
            {
                bounds.Location = new Point(bounds.Location.X, screen.Bottom - bounds.Height - heightOffset);
            }
            if (bounds.Width > screen.Width)
            {
                bounds.Location = new Point(screen.Left, bounds.Location.Y);
                bounds.Width = screen.Width - widthOffset;
            }
            else if (bounds.Right > screen.Right)
            {
                bounds.Location = new Point(screen.Right - bounds.Width - widthOffset, bounds.Location.Y);
            }
            location = bounds.Location;
            newSize = bounds.Size;
        }

        public void CloseDockWindow(Control control)
        {
            return;
        }

        public void ConnectControlToFeed(IDataContextOwner control)
        {
            control.DataContext.Reconnect();
        }

        public void ConnectControlToFeed(IConnectableControl control)
        {
        }

        public void HandleBeforeToolDrowpDown(Control popupControl, ToolbarsHelper.BeforeToolDropDownEventArgs eventargs, MarketManager.Ui.DataObject dataObject)
        {
        }

        public void HandleToolClick(Control popupControl, ToolbarsHelper.ToolClickEventArgs eventargs, MarketManager.Ui.DataObject dataObject)
        {
        }

        public bool IsToolPermissioned(string toolName)
        {
            // Every tool is reported as permissioned, and IsControlPermissioned likewise always
            // returns true.
            return true;
        }

        public bool LoadLayout(IStylable stylable, ControlType controlType)
        {
            // Layouts are neither loaded nor saved: LoadLayout returns false and SaveLayout
            // returns an empty string.
            return false;
        }

        public string SaveLayout(IStylable stylable, ControlType controlType)
        {
            return "";
        }

        public void OnWorkspaceItemChanged(object sender, WorkspaceItemHasChangedEventArgs eventArgs)
        {
        }

        public void RefreshDockWindow(Control control)
        {
            return;
        }

        public void RestartMessageFilterWmKeyup()
        {
        }

        public void SaveAsNewBookmark(ISerializableControl control)
        {
        }

        public void SendContactInformation(string Subject, string Body, string Base64ScreenshotPng, bool SendMmfLogFile)
        {
        }

        public void SendContactInformation(string Subject, string Body, string Base64ScreenshotPng)
        {
        }

        public void SetContainerProperties(Control control, ContainerProperties properties)
        {
        }

        public void SetWindowTitle(Control control, string title)
        {
        }

        public void SetWindowTitleWithControlName(Control control, string title)
        {
        }

        public Control ShowControl(ControlType controlType, MarketManager.Ui.DataObject dataObject)
        {
            // Nothing is shown, and callers receive null.
            return null;
        }

        public void ShowControlInForm(Control control)
        {
        }

        public void ShowNewsControl(NewsSearchParameters newsSearchParameters)
        {
        }

        public void ShowPopupMenu(string key, IToolEventHandler control)
        {
        }

        public void ShowPopupMenu(string key, IToolEventHandler control, int horizontalOffset, int verticalOffset)
        {
        }

        public void StopMessageFilterWmKeyup()
        {
        }

        public ThemeManager ThemeManager
        {
            get { return themeManager; }
        }

        public ToolbarsCreator ToolbarsCreator
        {
            get { return toolbarCreator; }
        }

        public bool TryFindNewsAlert(Guid newsAlertId, out NewsAlertItem newsAlertItem)
        {
            throw new NotSupportedException();
        }

        public bool TryGetTool(string key, out ToolBase tool)
        {
            // Reports no tools, whatever the key.
            tool = null;
            return false;
        }

        public bool TrySwitchToNews_ByNewsAlertId(Guid newsAlertId)
        {
            throw new NotSupportedException();
        }

        public void UpdateBookmark(ISerializableControl control, bool updateGlobal, bool showMessageOnUpdateException, out Exception updateException)
        {
            throw new NotSupportedException();
        }

        public void UpdateBookmark(ISerializableControl control, bool updateGlobal)
        {
        }

        public void UpdateNewsAlert(Guid newsAlertId, string caption, NewsSearchParameters newsSearchParameters)
        {
        }

        public void UpdateNewsAlertInNewsControl(NewsSearchParameters newsSearchParameters)
        {
        }

        #region methodes not needed
        public void ApplyNewsAsNewsAlert(string caption, NewsSearchParameters newsSearchParameters)
        {
            throw new NotSupportedException();
        }

        public bool IsControlPermissioned(ControlType controlType)
        {
            return true;
        }
        #endregion

        public DataContext DataContext
        {
            // The DataContext given to the constructor.
            get { return dataContext; }
        }

        /// <summary>
        /// IToolEventHandler and IDataContextOwner each declare IsDisposed, so both are implemented
        /// explicitly and forward to Form.IsDisposed.
        /// </summary>
        bool IToolEventHandler.IsDisposed
        {
            get { return IsDisposed; }
        }

        bool IDataContextOwner.IsDisposed
        {
            get { return IsDisposed; }
        }
        #endregion

        #region Implementation of IToolEventHandler

        /// <summary>
        /// Handles the <see cref="DropDownToolBase.BeforeDropDown"/> event
        /// </summary>
        /// <param name="e">The event data</param>
        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
        }

        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
            return;
        }

        public void HandleToolKeyDown(ToolKeyEventArgs e)
        {
        }

        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Raised from Dispose only when disposing is true, before components and panels are
        /// released.
        /// </summary>
        public event EventHandler BeforeDispose = null;

        private void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised after base.Dispose on every Dispose call, including when disposing is false.
        /// </summary>
        public event EventHandler AfterDispose;

        private void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Dispose()
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                OnBeforeDispose();

                if (components != null)
                {
                    components.Dispose();
                }

                // Unsubscribes the form's two handlers from every mapped panel before disposing
                // it. Removing a handler that was never attached, as on the node with no handlers,
                // has no effect. The map is then cleared and dropped.
                if (daxlControls != null)
                {
                    foreach (var node in daxlControls.Keys)
                    {
                        var control = daxlControls[node];
                        if (control != null)
                        {
                            control.DaxlInputChanged -= new EventHandler(inputControl_OnInputChanged);
                            control.InputSizeChanged -= new EventHandler(inputControl_OnInputSizeChanged);
                            control.Dispose();
                            control = null;
                        }
                    }
                    daxlControls.Clear();
                    daxlControls = null;
                }

                if (daxlTree != null)
                {
                    daxlTree = null;
                }

                if (resources != null)
                {
                    resources = null;
                }
            }
            // The base form is disposed only after the form's own cleanup, and AfterDispose
            // follows it.
            base.Dispose(disposing);

            OnAfterDispose();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraPanel buttonPanel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.Misc.UltraButton btCancel;
        private Infragistics.Win.Misc.UltraButton btAssume;
        private System.Windows.Forms.ImageList ilNavigator;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        private Infragistics.Win.Misc.UltraPanel contentPanel;
        private Infragistics.Win.Misc.UltraButton btOk;
        /// <summary>
        /// SetControl clears this panel's client area and puts the selected input panel into it.
        /// </summary>
        private Infragistics.Win.Misc.UltraPanel controlPanel;
        /// <summary>
        /// Shows the joined validation messages; GetStatusText switches its background between
        /// white and red.
        /// </summary>
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private MarketManager.Ui.Look.Controls.ThemeExplorerBar explorerBar;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBoxGis;

        /// <summary>
        /// Lays out a split container with the explorer-bar navigation pane in the fixed left panel
        /// and the content panel, holding the control panel and status bar, on the right, with the
        /// button panel added to the form next to it. Most sizes and texts come from the form's
        /// resources through ApplyResources. The form is TopMost and shows no icon, and the
        /// explorer bar's collapse and expand events are wired to the sizing handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompositeForm));
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.explorerBar = new MarketManager.Ui.Look.Controls.ThemeExplorerBar();
            this.ultraExplorerBarContainerControl = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.contentPanel = new Infragistics.Win.Misc.UltraPanel();
            this.controlPanel = new Infragistics.Win.Misc.UltraPanel();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.buttonPanel = new Infragistics.Win.Misc.UltraPanel();
            this.btOk = new Infragistics.Win.Misc.UltraButton();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.btAssume = new Infragistics.Win.Misc.UltraButton();
            this.btCancel = new Infragistics.Win.Misc.UltraButton();
            this.ilNavigator = new System.Windows.Forms.ImageList(this.components);
            this.ultraPictureBoxGis = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            this.contentPanel.ClientArea.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.controlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).BeginInit();
            this.buttonPanel.ClientArea.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.explorerBar);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this.contentPanel);
            this.splitContainer1.TabStop = false;
            // 
            // explorerBar
            // 
            this.explorerBar.Controls.Add(this.ultraExplorerBarContainerControl);
            resources.ApplyResources(this.explorerBar, "explorerBar");
            ultraExplorerBarGroup1.Container = this.ultraExplorerBarContainerControl;
            resources.ApplyResources(ultraExplorerBarGroup1, "ultraExplorerBarGroup1");
            ultraExplorerBarGroup1.ForceApplyResources = "";
            this.explorerBar.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1});
            this.explorerBar.GroupSettings.NavigationAllowHide = Infragistics.Win.DefaultableBoolean.True;
            this.explorerBar.GroupSettings.NavigationPaneCollapsedGroupAreaText = "Funktionen";
            this.explorerBar.GroupSettings.ShowExpansionIndicator = Infragistics.Win.DefaultableBoolean.False;
            this.explorerBar.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.NavigationAllowGroupReorder = false;
            this.explorerBar.NavigationMaxGroupHeaders = 0;
            this.explorerBar.NavigationOverflowButtonAreaVisible = false;
            this.explorerBar.NavigationPaneExpansionMode = Infragistics.Win.UltraWinExplorerBar.NavigationPaneExpansionMode.OnButtonClickOrSizeChanged;
            this.explorerBar.NavigationPaneExpansionThreshold = 25;
            this.explorerBar.NavigationPaneFlyoutSize = new System.Drawing.Size(180, 0);
            this.explorerBar.ShowDefaultContextMenu = false;
            this.explorerBar.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.OutlookNavigationPane;
            this.explorerBar.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.explorerBar.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.Office2007;
            this.explorerBar.NavigationPaneCollapsed += new System.EventHandler(this.ultraExplorerBar_NavigationPaneCollapsed);
            this.explorerBar.NavigationPaneExpanding += new Infragistics.Win.UltraWinExplorerBar.NavigationPaneExpandingEventHandler(this.explorerBar_NavigationPaneExpanding);
            // 
            // ultraExplorerBarContainerControl
            // 
            resources.ApplyResources(this.ultraExplorerBarContainerControl, "ultraExplorerBarContainerControl");
            this.ultraExplorerBarContainerControl.Name = "ultraExplorerBarContainerControl";
            // 
            // contentPanel
            // 
            this.contentPanel.AutoScroll = true;
            // 
            // contentPanel.ClientArea
            // 
            this.contentPanel.ClientArea.Controls.Add(this.controlPanel);
            this.contentPanel.ClientArea.Controls.Add(this.statusBar);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // controlPanel
            // 
            resources.ApplyResources(this.controlPanel, "controlPanel");
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.TabStop = false;
            // 
            // statusBar
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.FontData.Name = resources.GetString("resource.Name");
            appearance1.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance1.ForeColor = System.Drawing.Color.White;
            this.statusBar.Appearance = appearance1;
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            // 
            // buttonPanel.ClientArea
            // 
            this.buttonPanel.ClientArea.Controls.Add(this.ultraPictureBoxGis);
            this.buttonPanel.ClientArea.Controls.Add(this.btOk);
            this.buttonPanel.ClientArea.Controls.Add(this.ultraPictureBox1);
            this.buttonPanel.ClientArea.Controls.Add(this.btAssume);
            this.buttonPanel.ClientArea.Controls.Add(this.btCancel);
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.TabStop = false;
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseAppStyling = false;
            this.btOk.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btOk.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.ultraPictureBox1, "ultraPictureBox1");
            this.ultraPictureBox1.Image = resources.GetObject("ultraPictureBox1.Image");
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            // 
            // btAssume
            // 
            resources.ApplyResources(this.btAssume, "btAssume");
            this.btAssume.Name = "btAssume";
            this.btAssume.UseAppStyling = false;
            this.btAssume.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btAssume.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btAssume.Click += new System.EventHandler(this.btAssume_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseAppStyling = false;
            this.btCancel.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // ilNavigator
            // 
            this.ilNavigator.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilNavigator.ImageStream")));
            this.ilNavigator.TransparentColor = System.Drawing.Color.Transparent;
            this.ilNavigator.Images.SetKeyName(0, "Command_CollapseHorizontal.png");
            this.ilNavigator.Images.SetKeyName(1, "Command_ExpandHorizontal.png");
            this.ilNavigator.Images.SetKeyName(2, "Misc_AppLogoLarge.png");
            // 
            // ultraPictureBoxGis
            // 
            this.ultraPictureBoxGis.BorderShadowColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.ultraPictureBoxGis, "ultraPictureBoxGis");
            this.ultraPictureBoxGis.Image = resources.GetObject("ultraPictureBoxGis.Image");
            this.ultraPictureBoxGis.Name = "ultraPictureBoxGis";
            this.ultraPictureBoxGis.Padding = new System.Drawing.Size(2, 2);
            // 
            // CompositeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonPanel);
            this.Name = "CompositeForm";
            this.ShowIcon = false;
            this.TopMost = true;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            this.contentPanel.ClientArea.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.controlPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).EndInit();
            this.buttonPanel.ClientArea.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
