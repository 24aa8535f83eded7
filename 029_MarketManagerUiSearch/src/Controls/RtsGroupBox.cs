/*
 * Builds and maintains a WinForms group box that shows one search parameter container. Each
 * visible parameter, and each parameter in its Duplicate chain, gets a parameter box in the inner
 * panel, tracked in a dictionary keyed by parameter. Container changes and parameter visibility
 * changes add missing boxes, drop boxes of hidden parameters, resort the panel to container order
 * and, for container changes, rerun the owner's search. When expand-label mode or its
 * configuration variant is on, a more/less label panel sits in the panel: the
 * controlsBeforeMoreLable controls after it stay shown and the ones before it fold away. Checking
 * a nested group box checks this one, unchecking this one unchecks the nested ones, and layout is
 * suspended around each rebuild.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using Infragistics.Win.Misc;

using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Controls.ParameterControls;
using MarketManager.Ui.Search.Look.Appearance;

#endregion

namespace MarketManager.Ui.Search.Controls
{
    internal class RtsGroupBox : RtsGroupBoxBase
    {
        #region Fields

        /// <summary>
        /// Panel holding the more/less label and the configuration label; it lives inside the inner
        /// panel alongside the parameter boxes, and its child index marks the fold point.
        /// </summary>
        private RtsExpandLablePanel expandLablePanel = null;

        /// <summary>
        /// Search control that builds the query, runs the search, holds the parameter registry for
        /// clones and opens the display configuration form; set to null on dispose.
        /// </summary>
        private RtsBaseSearchSubControl owner;

        public readonly SearchParameterContainer ParameterContainer;

        /// <summary>
        /// Set through UseExpandLable; together with useExpandLableConfiguration it gates every
        /// label refresh in this class, and only this flag makes the more/less label visible.
        /// </summary>
        private bool useExpandLable = false;

        /// <summary>
        /// Read once in the constructor from the application setting, defaulting to false, and also
        /// passed to the expand label panel.
        /// </summary>
        private bool useExpandLableConfiguration = false;

        /// <summary>
        /// Maps each parameter that has a box here, clones included, to that box; used to skip
        /// building twice, to find boxes to sort or remove, and cleared on dispose.
        /// </summary>
        private Dictionary<SearchParameterBase, RtsParameterBox> parameterControlDictionary = new Dictionary<SearchParameterBase, RtsParameterBox>();

        /// <summary>
        /// How many controls stay after the label panel and are always shown; three when the
        /// shorter constructor is used.
        /// </summary>
        private int controlsBeforeMoreLable;

        /// <summary>
        /// Cached fold index, Count - 1 - controlsBeforeMoreLable; it is stale until
        /// RefreshCachedLableIndex runs again after the panel's controls change.
        /// </summary>
        private int lableIndex;

        private ConfigPainter configPainter;

        private System.ComponentModel.IContainer components = null;
        #endregion

        public event EventHandler ExtendedChangend;

        /// <summary>
        /// Raises ExtendedChangend whenever the folded or unfolded set of parameter controls is
        /// reapplied, so listeners can react to the new height.
        /// </summary>
        private void OnExtendedChanged()
        {
            if (this.ExtendedChangend != null)
            {
                this.ExtendedChangend(this, EventArgs.Empty);
            }
        }

        #region Ctor

        /// <summary>
        /// Uses three as the number of controls kept below the more/less label.
        /// </summary>
        public RtsGroupBox(SearchParameterContainer parameterContainer, RtsBaseSearchSubControl owner, SearchConfigAppearance configAppearance,
            SearchContentAppearance contentAppearance, bool isHeaderGroupBox)
            : this(parameterContainer, 3, owner, configAppearance, contentAppearance, isHeaderGroupBox)
        {
        }

        public RtsGroupBox(SearchParameterContainer parameterContainer, int controlsBeforeMoreLable, RtsBaseSearchSubControl owner, SearchConfigAppearance configAppearance,
               SearchContentAppearance contentAppearance, bool isHeaderGroupBox)
            : base(controlsBeforeMoreLable, configAppearance, isHeaderGroupBox)
        {
            // Painter for the separator line drawn in InnerGroupBox_Paint; rebuilt whenever
            // SearchConfigAppearance is replaced.
            this.configPainter = new ConfigPainter(configAppearance);
            this.owner = owner;
            this.ParameterContainer = parameterContainer;

            this.useExpandLableConfiguration = AppUtils.ApplicationSettings.GetBool("SEARCH_USE_EXPAND_LABEL_CONFIGURATION", false);

            this.controlsBeforeMoreLable = controlsBeforeMoreLable;

            // The label panel is added before any parameter box; every box built afterwards is
            // inserted at index 0, so it ends up last until UpdateLablePosition moves it.
            this.expandLablePanel = new RtsExpandLablePanel(this.configAppearance, this.useExpandLableConfiguration);
            this.expandLablePanel.LableClick += new EventHandler<RtsExpandLablePanel.LableClickEventArgs>(this.expandLablePanel_LableClick);
            this.expandLablePanel.LableConfigurationClick += new EventHandler<EventArgs>(this.expandConfigurationLablePanel_LableClick);
            this.InnerGroupBox.Panel.Controls.Add(this.expandLablePanel);

            this.ParameterContainer.Changed += new EventHandler(this.ParameterContainer_Changed);
            // Only the parameters present now get a visibility handler; the same handler is
            // detached from these parameters and from child controls' parameters on dispose.
            foreach (SearchParameterBase parameter in this.ParameterContainer)
            {
                parameter.VisibilityChanged += new EventHandler(Parameter_VisibilityChanged);
            }

            this.expandLablePanel.SetVisibleForMoreLessLabel(this.useExpandLable);
            this.InnerGroupBox.Location = new Point(0, 0);

            // Builds boxes for every currently visible parameter and its duplicates, then applies
            // visibility and the label fold.
            this.InitializeMissingControls(parameterContainer);
        }
        #endregion

        #region Override Methods

        public override SearchConfigAppearance SearchConfigAppearance
        {
            get => this.configAppearance;
            // Disposes the old painter before building a new one so the separator line always uses
            // the current appearance.
            set
            {
                this.configAppearance = value;
                if (this.configPainter != null)
                {
                    configPainter.Dispose();
                }
                this.configPainter = new ConfigPainter(this.configAppearance);
            }
        }

        protected int ControlsBeforeMoreLable
        {
            get { return this.controlsBeforeMoreLable; }
            set
            {
                this.controlsBeforeMoreLable = value;
            }
        }

        private int LableIndex
        {
            get { return this.lableIndex; }
        }

        public bool UseExpandLable
        {
            get { return this.useExpandLable; }
            // The refresh runs only when either flag is on after the assignment; the cached index
            // is refreshed first because the toggle reads it.
            set
            {
                this.useExpandLable = value;
                if (this.useExpandLable || this.useExpandLableConfiguration)
                {
                    this.RefreshCachedLableIndex();

                    this.UpdateLableVisibility();
                    this.UpdateLablePosition();
                    this.ToggleParameterVisibility();
                }
            }
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Each added control moves the fold point, so the cached index, label visibility and label
        /// position are recomputed before visibility is reapplied.
        /// </summary>
        protected override void Panel_ControlAdded(object sender, ControlEventArgs e)
        {
            base.Panel_ControlAdded(sender, e);
            if (this.useExpandLable || this.useExpandLableConfiguration)
            {
                this.RefreshCachedLableIndex();

                this.UpdateLableVisibility();
                this.UpdateLablePosition();
                this.ToggleParameterVisibility();
            }

            if (this.AutoSize)
            {
                this.FitSize();
            }

            // A checked child forces this box checked, keeping the rule that a checked nested
            // group implies a checked parent.
            if ((e.Control is RtsGroupBoxBase) && ((RtsGroupBoxBase)e.Control).Checked && !this.Checked)
            {
                this.Checked = true;
            }
            // Subscribing here lets later checks of the child also propagate upward through
            // ChildGroupBox_CheckedChanged.
            if (e.Control is RtsGroupBoxBase)
            {
                ((RtsGroupBoxBase)e.Control).CheckedChanged += new EventHandler(this.ChildGroupBox_CheckedChanged);
            }
        }

        /// <summary>
        /// Mirrors Panel_ControlAdded: recompute the fold after removal and detach the child's
        /// CheckedChanged handler; removing a handler that was never added does nothing.
        /// </summary>
        protected override void Panel_ControlRemoved(object sender, ControlEventArgs e)
        {
            base.Panel_ControlRemoved(sender, e);
            if (this.useExpandLable || this.useExpandLableConfiguration)
            {
                this.RefreshCachedLableIndex();

                this.UpdateLableVisibility();
                this.UpdateLablePosition();
                this.ToggleParameterVisibility();
            }
            if (this.AutoSize)
            {
                this.FitSize();
            }
            if (e.Control is RtsGroupBoxBase)
            {
                ((RtsGroupBoxBase)e.Control).CheckedChanged -= new EventHandler(this.ChildGroupBox_CheckedChanged);
            }
        }

        /// <summary>
        /// Unchecking this box unchecks every direct nested group box; checking it leaves nested
        /// boxes unchanged.
        /// </summary>
        protected override void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            base.checkBox_CheckedChanged(sender, e);
            foreach (Control control in this.InnerGroupBox.Panel.Controls)
            {
                if (control is RtsGroupBoxBase)
                {
                    if (!this.Checked)
                    {
                        ((RtsGroupBoxBase)control).Checked = false;
                    }
                }
            }
        }

        #endregion

        #region Event Listeners

        /// <summary>
        /// Rebuilds in a fixed order: add boxes for newly visible parameters, dispose boxes of
        /// hidden ones, restore container order, then reapply visibility and the fold; layout stays
        /// suspended until the finally block.
        /// </summary>
        private void Parameter_VisibilityChanged(object sender, EventArgs e)
        {
            try
            {
                InternalSuspendLayout();
                this.InitializeMissingControls(this.ParameterContainer);
                this.RemoveUnusedParameters();
                this.SortParameter();
                this.RefreshVisibility();
                if (this.useExpandLable || this.useExpandLableConfiguration)
                {
                    this.RefreshCachedLableIndex();

                    this.UpdateLableVisibility();
                    this.UpdateLablePosition();
                    this.ToggleParameterVisibility();
                }
            }
            finally
            {
                this.InternalResumeLayout();
            }
        }

        /// <summary>
        /// Same rebuild as Parameter_VisibilityChanged, with AutoSize off so the box does not
        /// resize on each intermediate step, the parent's layout suspended too, and a new search
        /// run with the owner's current query.
        /// </summary>
        private void ParameterContainer_Changed(object sender, EventArgs e)
        {
            bool initialAutoSizeState = this.AutoSize;
            try
            {
                this.InternalSuspendLayout();
                this.Parent.SuspendLayout();

                this.AutoSize = false;
                this.InitializeMissingControls(this.ParameterContainer);
                this.RemoveUnusedParameters();
                this.SortParameter();
                this.RefreshVisibility();
                if (this.useExpandLable || this.useExpandLableConfiguration)
                {
                    this.RefreshCachedLableIndex();

                    this.UpdateLableVisibility();
                    this.UpdateLablePosition();
                    this.ToggleParameterVisibility();
                }
                this.owner.OnDoSearch(this, this.owner.GetRequestQuery());
            }
            finally
            {
                // Restored in finally so AutoSize returns to its prior value even if the rebuild
                // or the search throws.
                this.AutoSize = initialAutoSizeState;
                this.InternalResumeLayout();
                this.Parent.ResumeLayout();
            }
        }

        private void ChildGroupBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only raises this box to checked; a child being unchecked never unchecks the parent.
            RtsGroupBoxBase child = (RtsGroupBoxBase)sender;
            if (child.Checked && !this.Checked)
            {
                this.Checked = true;
            }
        }

        /// <summary>
        /// Exceptions are logged at Info level and not rethrown, so a failure while folding does
        /// not escape the click handler.
        /// </summary>
        private void expandLablePanel_LableClick(object sender, RtsExpandLablePanel.LableClickEventArgs e)
        {
            try
            {
                this.ToggleParameterVisibility();
                this.OnExtendedChanged();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("RtsGroupBox: Fehler in expandLablePanel_LableClick." + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Opens the owner's display configuration form for this container's Id.
        /// </summary>
        private void expandConfigurationLablePanel_LableClick(object sender, EventArgs e)
        {
            owner.ShowDisplayConfigForm(this.ParameterContainer.Id);
        }

        /// <summary>
        /// Inserts a box for a newly cloned parameter directly beside the multiplyable box that was
        /// clicked, which may belong to a different group box than this one.
        /// </summary>
        private void RtsMultiplyableGroupBox_AddButtonClicked(object sender, ParameterAddedEventArgs e)
        {
            try
            {
                this.InternalSuspendLayout();
                RtsMultiplyableGroupBox caller = (RtsMultiplyableGroupBox)sender;
                // Walks four parents up from the clicked box to the group box whose inner panel
                // holds it; the cast throws InvalidCastException if that ancestor is not an
                // RtsGroupBoxBase.
                var parent = (RtsGroupBoxBase)caller.Parent.Parent.Parent.Parent;
                int index = parent.InnerGroupBox.Panel.Controls.IndexOf(caller);

                // The clone is registered with the owner's parameter registry before its box is
                // built, and the box is recorded in this box's dictionary.
                this.owner.SearchParameters.RegisterClone(e.NewParameter);
                RtsGroupBoxBase child = this.BuildParameterBox(e.NewParameter);
                this.parameterControlDictionary.Add(e.NewParameter, (RtsParameterBox)child);
                parent.InnerGroupBox.Panel.Controls.Add(child);
                // Putting the new box at the caller's old index moves the caller one step later;
                // SetChildIndex on an RtsGroupBox also reapplies the label fold.
                parent.SetChildIndex(child, index);

                this.Refresh();
            }
            finally
            {
                this.InternalResumeLayout();
            }
        }

        /// <summary>
        /// Removal walks the same four parents up, but here the ancestor must be an RtsGroupBox;
        /// the cast throws otherwise.
        /// </summary>
        private void RtsMultiplyableGroupBox_RemoveButtonClicked(object sender, EventArgs e)
        {
            try
            {
                this.InternalSuspendLayout();
                RtsMultiplyableGroupBox caller = (RtsMultiplyableGroupBox)sender;
                RtsGroupBox parent = (RtsGroupBox)caller.Parent.Parent.Parent.Parent;
                parent.InnerGroupBox.Panel.Controls.Remove(caller);
                // The label must move because one fewer control now follows or precedes it.
                parent.UpdateLablePosition();
                // The clone is unregistered and its box disposed before the new search runs, so
                // the query no longer contains it.
                this.owner.SearchParameters.UnRegisterClone(caller.Parameter);
                caller.Dispose();
                this.owner.OnDoSearch(this, this.owner.GetRequestQuery());

                this.Refresh();
            }
            finally
            {
                this.InternalResumeLayout();
            }
        }

        #endregion

        protected override void InnerGroupBox_Paint(object sender, PaintEventArgs e)
        {
            base.InnerGroupBox_Paint(sender, e);

            // Separator line under the header: y = 18, x from 3 to width - 8; e.g. width 200 gives
            // 3 to 192.
            int yCoordinateForLine = 18;
            int startOfLine = 3;
            // Math.Max keeps the end from falling before the start; a width of 5 gives end 3, a
            // zero-length line.
            int endOfLine = Math.Max(this.InnerGroupBox.Width - 8, startOfLine);

            Point pointStart = new Point(startOfLine, yCoordinateForLine);
            Point pointEnd = new Point(endOfLine, yCoordinateForLine);

            using (GdiGraphics gdiGraph = new GdiGraphics(e.Graphics, false))
            {
                this.configPainter.DrawLine(gdiGraph, pointStart, pointEnd, PainterColors.RESERVED);
            }
        }
        #region Private Methods

        /// <summary>
        /// Only visible parameters without a box get one; each new box and its duplicates are
        /// inserted at the front of the panel.
        /// </summary>
        protected virtual void InitializeMissingControls(SearchParameterContainer parameterContainer)
        {
            foreach (SearchParameterBase parameter in parameterContainer)
            {
                if (parameter.Visible)
                {
                    if (!this.parameterControlDictionary.ContainsKey(parameter))
                    {
                        // Builds the box for the parameter and, recursively, for each parameter in
                        // its Duplicate chain.
                        this.BuildParameterControlAndClones(parameter, this);
                    }
                }
            }
            this.RefreshVisibility();

            if (this.useExpandLable || this.useExpandLableConfiguration)
            {
                this.RefreshCachedLableIndex();

                this.UpdateLableVisibility();
                this.UpdateLablePosition();
                this.ToggleParameterVisibility();
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the parameter already has a box, which is why
        /// InitializeMissingControls checks the dictionary before calling.
        /// </summary>
        protected virtual void BuildParameterControlAndClones(SearchParameterBase parameter, RtsGroupBoxBase parentControl)
        {
            RtsParameterBox newParameterBox = this.BuildParameterBox(parameter);
            RtsControlBuilder.AddControlToParent(parentControl, newParameterBox);
            // Index 0 puts the newest box first; SortParameter later restores container order.
            parentControl.SetChildIndex(newParameterBox, 0);
            this.parameterControlDictionary.Add(parameter, newParameterBox);
            if (parameter.Duplicate != null)
            {
                this.BuildParameterControlAndClones(parameter.Duplicate, parentControl);
            }
        }

        /// <summary>
        /// AutoSize stays off while the box is configured and filled, and is switched on only after
        /// the search control is added, so the box sizes once to its full content.
        /// </summary>
        protected virtual RtsParameterBox BuildParameterBox(SearchParameterBase parameter)
        {
            RtsParameterBox parameterBox = RtsControlBuilder.InitParameterBox(parameter.Name, parameter, this.configAppearance);
            parameterBox.InnerGroupBox.ExpansionIndicator = GroupBoxExpansionIndicator.Near;
            parameterBox.InnerGroupBox.Expanded = true;
            parameterBox.InnerGroupBox.HeaderClickAction = GroupBoxHeaderClickAction.None;
            parameterBox.AutoSize = false;
            // Multiplyable boxes route their add and remove buttons here; RemoveParameterBox
            // detaches the same handlers.
            if (parameterBox is RtsMultiplyableGroupBox)
            {
                ((RtsMultiplyableGroupBox)parameterBox).AddButtonClicked += new EventHandler<ParameterAddedEventArgs>(this.RtsMultiplyableGroupBox_AddButtonClicked);
                ((RtsMultiplyableGroupBox)parameterBox).RemoveButtonClicked += new EventHandler(this.RtsMultiplyableGroupBox_RemoveButtonClicked);
            }

            Control searchControl = this.BuildControl(parameter);
            // A null control leaves the parameter box without content but still returns the box.
            if (searchControl != null)
            {
                RtsControlBuilder.AddControlToParent(parameterBox, searchControl);
            }
            parameterBox.AutoSize = true;

            Translator.TranslateComponent(parameterBox, "RTS_");

            return parameterBox;
        }

        /// <summary>
        /// Boolean parameters get their own control; every other type goes through the builder,
        /// using the owner's security type and a default content appearance.
        /// </summary>
        protected virtual Control BuildControl(SearchParameterBase parameter)
        {
            RtsParameterControlBase parameterControl;
            if (parameter is SearchParameterBool)
            {
                parameterControl = new RtsBooleanControl((SearchParameterBool)parameter, this.owner, this.configAppearance);
            }
            else
            {
                parameterControl = RtsControlBuilder.CreateControl(parameter, owner.SearchSecType, owner, configAppearance, default(SearchContentAppearance));
            }
            return parameterControl;
        }

        /// <summary>
        /// Hidden parameters are collected first and removed from the dictionary afterwards,
        /// because removing entries while enumerating a Dictionary throws
        /// InvalidOperationException.
        /// </summary>
        protected virtual void RemoveUnusedParameters()
        {
            List<SearchParameterBase> removedParameters = new List<SearchParameterBase>();
            foreach (var pair in this.parameterControlDictionary)
            {
                if (!pair.Key.Visible)
                {
                    this.RemoveParameterBox(pair.Key);
                    removedParameters.Add(pair.Key);
                }
            }

            foreach (SearchParameterBase removedParameter in removedParameters)
            {
                this.parameterControlDictionary.Remove(removedParameter);
            }
        }

        /// <summary>
        /// Removes the box of the parameter and of each parameter in its Duplicate chain; the
        /// dictionary entries are left in place for the caller to drop.
        /// </summary>
        protected virtual void RemoveParameterBoxAndClones(SearchParameterBase parameter)
        {
            this.RemoveParameterBox(parameter);
            if (parameter.Duplicate != null)
            {
                this.RemoveParameterBoxAndClones(parameter.Duplicate);
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException if the parameter has no box.
        /// </summary>
        protected virtual void RemoveParameterBox(SearchParameterBase parameter)
        {
            RtsParameterBox parameterBox = this.parameterControlDictionary[parameter];
            parameterBox.Dispose();
            if (parameterBox is RtsMultiplyableGroupBox)
            {
                ((RtsMultiplyableGroupBox)parameterBox).AddButtonClicked -= new EventHandler<ParameterAddedEventArgs>(this.RtsMultiplyableGroupBox_AddButtonClicked);
                ((RtsMultiplyableGroupBox)parameterBox).RemoveButtonClicked -= new EventHandler(this.RtsMultiplyableGroupBox_RemoveButtonClicked);
            }
            this.InnerGroupBox.Panel.Controls.Remove(parameterBox);
        }

        /// <summary>
        /// Each box is moved to index 0 in container order, so the first parameter ends last; e.g.
        /// container A (duplicate A2), B yields B at 0, A2 at 1, A at 2.
        /// </summary>
        private void SortParameter()
        {
            for (int i = 0; i < this.ParameterContainer.Count; i++)
            {
                SearchParameterBase parameter = this.ParameterContainer[i];
                do
                {
                    // Parameters without a box, such as hidden ones, are skipped, but the walk
                    // still follows their Duplicate chain.
                    if (this.parameterControlDictionary.ContainsKey(parameter))
                    {
                        RtsParameterBox box = this.parameterControlDictionary[parameter];
                        this.InnerGroupBox.Panel.Controls.SetChildIndex(box, 0);
                    }
                    parameter = parameter.Duplicate;
                }
                while (parameter != null);
            }
        }

        /// <summary>
        /// Runs when either flag is on; public so a group box handling a clone's remove button can
        /// reposition another box's label.
        /// </summary>
        public void UpdateLablePosition()
        {
            if (this.useExpandLableConfiguration || this.UseExpandLable)
            {
                int lablePosition = 0;
                if (this.InnerGroupBox.Panel.Controls.Count > this.controlsBeforeMoreLable + 1)
                {
                    // Count - 1 - controlsBeforeMoreLable leaves that many controls after the panel
                    // in the collection. For example, with three kept, 8 controls gives index 4.
                    // With controlsBeforeMoreLable + 1 or fewer controls the panel goes to index 0.
                    lablePosition = this.InnerGroupBox.Panel.Controls.Count - this.controlsBeforeMoreLable - 1;
                }
                this.InnerGroupBox.Panel.Controls.SetChildIndex(this.expandLablePanel, lablePosition);
            }
        }

        /// <summary>
        /// Counts only controls that carry a visible parameter; e.g. with three kept and four
        /// visible parameter controls, the more/less label is shown.
        /// </summary>
        protected void UpdateLableVisibility()
        {
            int parameterCount = 0;
            foreach (Control control in this.InnerGroupBox.Panel.Controls)
            {
                if (control is IParameterControl && ((IParameterControl)control).Parameter.Visible)
                {
                    parameterCount++;
                }
            }
            // Configuration mode alone never shows the more/less label; it still needs
            // useExpandLable.
            this.expandLablePanel.SetVisibleForMoreLessLabel(this.useExpandLable && parameterCount > this.controlsBeforeMoreLable);
        }

        /// <summary>
        /// Controls before the fold are shown when the label is in its less state and hidden
        /// otherwise.
        /// </summary>
        protected void ToggleParameterVisibility()
        {
            this.ToggleParameterVisibility(this.expandLablePanel.CurrentState == RtsExpandLablePanel.LableState.less);
        }

        /// <summary>
        /// Uses the cached index: controls before it get the given visibility, controls after it
        /// are always shown, and the label panel itself is left untouched. With 8 controls and
        /// three kept, index 4: controls 0 to 3 follow the flag, 5 to 7 are shown.
        /// </summary>
        protected void ToggleParameterVisibility(bool visible)
        {
            try
            {
                this.InternalSuspendLayout();
                // A negative index means the panel holds no more controls than the kept count, so
                // nothing is changed and no event is raised.
                if (this.LableIndex > -1)
                {
                    for (int i = 0; i < this.LableIndex; i++)
                    {
                        this.InnerGroupBox.Panel.Controls[i].Visible = visible;
                    }
                    for (int j = this.LableIndex + 1; j < this.InnerGroupBox.Panel.Controls.Count; j++)
                    {
                        this.InnerGroupBox.Panel.Controls[j].Visible = true;
                    }
                    this.OnExtendedChanged();
                }
            }
            finally
            {
                this.InternalResumeLayout();
            }
        }

        protected void RefreshCachedLableIndex()
        {
            // Count includes the label panel itself; e.g. 8 controls with three kept gives 4, and
            // 3 controls gives -1.
            this.lableIndex = this.InnerGroupBox.Panel.Controls.Count - 1 - this.controlsBeforeMoreLable;
        }

        /// <summary>
        /// Any reorder changes what lies before and after the label, so its position and the fold
        /// are reapplied.
        /// </summary>
        public override void SetChildIndex(Control child, int index)
        {
            base.SetChildIndex(child, index);
            if (this.useExpandLable || this.useExpandLableConfiguration)
            {
                this.UpdateLablePosition();
                this.ToggleParameterVisibility();
            }
        }

        /// <summary>
        /// Adds 20 pixels to the base height whenever the inner group box is expanded.
        /// </summary>
        protected override void FitSize()
        {
            base.FitSize();
            if (this.InnerGroupBox.Expanded)
            {
                this.Height += 20;
            }
        }

        /// <summary>
        /// Suspends this control, the inner group box and its panel in that order; each call must
        /// be paired with InternalResumeLayout, which callers do in a finally block.
        /// </summary>
        protected void InternalSuspendLayout()
        {
            this.SuspendLayout();
            if (this.InnerGroupBox != null)
            {
                this.InnerGroupBox.SuspendLayout();
                if (this.InnerGroupBox.Panel != null)
                {
                    this.InnerGroupBox.Panel.SuspendLayout();
                }
            }
        }

        /// <summary>
        /// Resumes in the same order the layout was suspended, skipping parts that are null.
        /// </summary>
        protected void InternalResumeLayout()
        {
            this.ResumeLayout();
            if (this.InnerGroupBox != null)
            {
                this.InnerGroupBox.ResumeLayout();
                if (this.InnerGroupBox.Panel != null)
                {
                    this.InnerGroupBox.Panel.ResumeLayout();
                }
            }
        }

        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the painter and designer components, clears the dictionary, then detaches
            // every handler this box attached to children, parameters, the container and the label
            // panel.
            if (disposing)
            {
                if (this.configPainter != null)
                {
                    this.configPainter.Dispose();
                    this.configPainter = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }

                if (this.parameterControlDictionary != null)
                {
                    this.parameterControlDictionary.Clear();
                }

                if (this.InnerGroupBox != null)
                {
                    if (this.InnerGroupBox.Panel != null)
                    {
                        // Detaches the visibility handler from each child control's parameter as
                        // well as from the container's parameters below.
                        foreach (Control child in this.InnerGroupBox.Panel.Controls)
                        {
                            if (child is RtsGroupBoxBase)
                            {
                                ((RtsGroupBoxBase)child).CheckedChanged -= new EventHandler(this.ChildGroupBox_CheckedChanged);
                            }

                            if (child is IParameterControl)
                            {
                                ((IParameterControl)child).Parameter.VisibilityChanged -= new EventHandler(this.Parameter_VisibilityChanged);
                            }
                        }
                    }
                }

                if (this.ParameterContainer != null)
                {
                    this.ParameterContainer.Changed -= new EventHandler(this.ParameterContainer_Changed);
                    foreach (SearchParameterBase parameter in this.ParameterContainer)
                    {
                        parameter.VisibilityChanged -= new EventHandler(this.Parameter_VisibilityChanged);
                    }
                }

                if (this.expandLablePanel != null)
                {
                    this.expandLablePanel.LableClick -= new EventHandler<RtsExpandLablePanel.LableClickEventArgs>(this.expandLablePanel_LableClick);
                    this.expandLablePanel.LableConfigurationClick -= new EventHandler<EventArgs>(this.expandConfigurationLablePanel_LableClick);
                }

                // Dropping the reference keeps this box from holding the owner after disposal.
                if (this.owner != null)
                {
                    this.owner = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
