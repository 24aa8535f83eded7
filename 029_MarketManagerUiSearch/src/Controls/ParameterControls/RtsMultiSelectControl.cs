/*
 * Lets the user pick several values for one search parameter: the first metadata entries, up to a
 * configured limit, appear as checkboxes and any further entries go into a single multi-select
 * list. Keys of checked boxes are collected in a buffer, and the list's selection is read directly
 * from the list when the parameter value is built. Initialize throws away all children and
 * rebuilds them, while ApplyMetadata rebuilds on top of the existing children and reuses
 * checkboxes it finds. Both keep layout suspended on the parents while rebuilding. The control's
 * height is set to the total height of the children it lays out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Data.Metadata;
using MarketManager.Core;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Data.Web.XmlInterface;

//*****************************************************************************
// Klasse RtsMultiSelectControl, stellt Checkboxen und ggfs. ein UltraCombolist-Steuerlement zur Verfügung
// ****************************************************************************

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    ///<summary>
    /// Steuerelement welches Checkboxen und ggfs. eine Mehrfachauswahlliste
    /// zur Auswahl von Suchparameterwerten anzeigt.
    ///</summary>
    internal class RtsMultiSelectControl : RtsMetaDataParameterControlBase
    {
        /// <summary>
        /// Created only when the metadata has more entries than the checkbox limit; ClearControl
        /// sets it back to null, so the next rebuild creates a new one.
        /// </summary>
        SelectControl selectControl;

        internal SearchParameterMultiSelect Parameter
        {
            // The cast throws InvalidCastException if the base holds any other parameter type.
            get { return (SearchParameterMultiSelect)base.Parameter; }
        }

        // === bestimmen wieviele Suchparameter (mit Checkboxen) maximal angezeigt werden sollen,
        // wenn es mehr Suchparameter gibt wird die MultiSelectList angezeigt

        private int MaxCheckBoxCountInternal
        {
            get 
            { 
                // With the setting at 3 and CurrentSortCount 5 this gives 3; with CurrentSortCount
                // 2 it gives 2, so every entry from index 2 on goes to the list.
                return Math.Min(this._limitedCheckBoxCount, Parameter.Metadata.CurrentSortCount); 
            }
        }
        // === aus der Konfigdatei
        private int _limitedCheckBoxCount = AppUtils.Settings.GetInt("DETAIL_SEARCH_MAX_COUNT_METADATA_CHECKBOX", 3); 

        //*************************************************************************
        // ctor
        // **************************************************************************
        public RtsMultiSelectControl(SearchParameterMultiSelect parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance) :
            base(parentParameter, owner, searchConfigAppearance)
        {
            InitializeComponent();
            DoubleBuffered = true;
            this.delayChanges = true;
        }

        #region | Controls erstellen |

        // setzen, dass Suchparameter den gespeicherten Wert verwendet
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The cast relies on AttachInputControlChangeEvents subscribing this handler only to
            // MetaDataCheckBox instances.
            var checkBox = (MetaDataCheckBox)sender;

            if (checkBox.Checked)
            {
                this.valueBuffer.Add(checkBox.Key);
            }
            else
            {
                this.valueBuffer.Remove(checkBox.Key);
            }

            this.OnChangeInternal();
        }
        
        private void selectControl_ValueChanged(object sender, EventArgs e)
        {
            this.OnChangeInternal();
        }
        private void selectControl_Resize(object sender, EventArgs e)
        {
            // Sums the heights of every child in Controls to fit this panel around the list after
            // it resizes itself.
            var panelHeight = 0;
            foreach (Control control in Controls)
            {
                panelHeight += control.Height;
            }

            this.Height = panelHeight;
        }

        // erstellen der Checkboxen
        private void CreateControls(List<SearchMetadataEntry> metaDataList)
        {
            // zuerst auf Visible False setzen. Falls nachher nicht genug Controls vorhanden sind fehlen
            // sie schon einmal und werden nachher neu erstellt
            foreach (Control control in this.Controls)
            {
                // Reused checkboxes are made visible again below; children left over from a larger
                // earlier metadata set stay hidden.
                control.Visible = false;
            }
            
            //Am häufigsten Fall ist die Anzahl der Controls gleich aber die Einträge unterscheiden sich. Dier vorhanden
            //Controls werden wiederverwendet, fehlende Controls werden neu erstellt
            
            // Anzahl der vorhandenen Controls
            var metaDataCheckBoxList = new List<MetaDataCheckBox>();
            foreach (Control control in Controls)
            {
                if (control is MetaDataCheckBox)
                {
                    metaDataCheckBoxList.Add(control as MetaDataCheckBox);
                }
            }                

            var panelHeight = 0;            
            // Example with limit 3, five metadata entries and two existing checkboxes: i=0 and i=1
            // reuse them, i=2 creates a new box, i=3 shows the list with entries 3 and 4 and the
            // loop stops.
            for (var i = 0; i < Parameter.Metadata.Count; i++)
            {
                // ueber MaxCheckBoxCountInternal stehen nur noch die Mehrfachauswahlliste zur Verfügung
                if (i < MaxCheckBoxCountInternal)
                {
                    // wenn Controls im Control vorhanden sind werden diese wiederverwendet
                    if (metaDataCheckBoxList.Count >= i + 1)
                    {
                        var metaDataCheckBox = metaDataCheckBoxList[i];
                        metaDataCheckBox.Visible = true;
                        metaDataCheckBox.SetSearchMetadataEntry(Parameter.Metadata[i]);                    
                                                       
                        // Each processed child is moved to index 0, so after the loop the children
                        // sit in Controls in reverse processing order.
                        Controls.SetChildIndex(metaDataCheckBox, 0); 
                        panelHeight += metaDataCheckBox.Height;
                    }
                    // falls nicht mehr genuegend vorhanden sind, werden sie neu erstellt
                    else
                    {
                        panelHeight += CreateMetadataCheckBox(Parameter.Metadata[i]);
                    }					
				}
                else
                {
                    panelHeight += CreateSelectControl();
                    // The list takes every remaining entry at once, so the loop ends at the first
                    // index past the limit; with no such index no list is shown.
                    break;
                }
            }

            // A stored value is pushed into the checkboxes and the list only once they hold the
            // new entries.
            if (!Parameter.IsValueNullOrEmpty)
            {
                ApplyParameterValues();
            }

            // Hidden leftover children are not counted here, unlike in selectControl_Resize.
            Height = panelHeight;                 
        }

        private void ClearControl()
        {
            // Handlers are removed before the children are disposed.
            DetachInputControlChangeEvents();

            while (Controls.Count > 0)
            {
                try
                {
                    // Disposing a child removes it from its parent's Controls, which is what moves
                    // the loop forward; if a dispose throws, the loop stops and Clear removes
                    // whatever remains.
                    Controls[0].Dispose();
                }
                catch (Exception)
                {
                    break;
                }
            }

            Controls.Clear();
            this.selectControl = null;
        }

        


        private int CreateMetadataCheckBox(SearchMetadataEntry metadata)
        {
            
            // A new box gets the panel's width, and its height is returned so the caller can add
            // it to the panel height.
            var cb = new MetaDataCheckBox(metadata, configAppearance);
            Controls.Add(cb);
            Controls.SetChildIndex(cb, 0);

            cb.Width = this.Width;
            return cb.Height;            
        }

        private int CreateSelectControl()
        {
            // The list and its Resize subscription are created only once per list instance, so the
            // handler is attached only once.
            if (this.selectControl == null)
            {
                this.selectControl = new SelectControl(configAppearance);
                this.selectControl.Width = this.Width;
                this.selectControl.Dock = DockStyle.Top;
                Controls.Add(this.selectControl);
                this.selectControl.Resize += selectControl_Resize;
            }

            var selectControlHeight = 0;
            this.selectControl.Visible = true;

            List<SearchMetadataEntry> dataSource = new List<SearchMetadataEntry>(Parameter.Metadata);
            // Takes the entries after the checkbox range: with five entries and a limit of 3 this
            // is GetRange(3, 2), i.e. entries 3 and 4.
            this.selectControl.DataSource = dataSource.GetRange(MaxCheckBoxCountInternal, Parameter.Metadata.Count - MaxCheckBoxCountInternal);
            selectControlHeight = this.selectControl.Height; 
            Controls.SetChildIndex(this.selectControl, 0);            

            return selectControlHeight;
        }

        #endregion

        #region | Set Values |
        /// <summary>
        /// Initiales setzen der Parameter im Control. Wird nachdem die Controls erstellt sind ausfgeführt.
        /// </summary>
        protected override void ApplyParameterValues()
        {
            // The buffer is rebuilt from scratch so that it matches the stored value and not any
            // earlier clicks.
            this.valueBuffer.Clear();
            var valueDictionaryKeys = new List<string>(Parameter.Value.Keys);
            // Example: value {A, D}, checkboxes A, B, C and list entries D, E gives A checked,
            // buffer [A], and D left over for the list.
            foreach (Control control in this.Controls)
            {
                if (control is MetaDataCheckBox)
                {
                    MetaDataCheckBox checkBox = (MetaDataCheckBox)control;
                    if (valueDictionaryKeys.Contains(checkBox.Key))
                    {
                        checkBox.Checked = true;
                        this.valueBuffer.Add(checkBox.Key);
                    }
                    else
                    {
                        checkBox.Checked = false;
                    }

                    // What stays in the key list after this loop is the keys that no checkbox
                    // covers.
                    valueDictionaryKeys.Remove(checkBox.Key);
                }
            }

            // die Entries für die MultiselectList holen
            var entries = new List<SearchMetadataEntry>();
            // Leftover keys with no matching metadata entry are dropped and are not selected
            // anywhere.
            foreach (var paramKey in valueDictionaryKeys)
            {
                foreach (var entry in Parameter.Metadata)
                {
                    if (entry.Key == paramKey)
                    {
                        entries.Add(entry);
                    }
                }
            }
            if (this.selectControl != null)
                this.selectControl.SelectedEntries = entries;
        }

        protected override void SetValuesToParameter()
        {
            // The cast works because GetSearchParameterValue always returns a
            // SearchParameterValueMultiSelect.
            Parameter.Value = (SearchParameterValueMultiSelect)this.GetSearchParameterValue();
        }

        #endregion

        #region | Events |

        /// <summary>
        /// Must match DetachInputControlChangeEvents exactly; if a handler were attached twice, a
        /// single click would add the same key to the buffer twice.
        /// </summary>
        protected override void AttachInputControlChangeEvents()
        {
            // === Checkboxen
            foreach (Control control in this.Controls)
            {
                if (control is MetaDataCheckBox)
                {
                    ((MetaDataCheckBox)control).CheckedChanged += checkBox_CheckedChanged;
                }
            }
            // ====Select-Control
            if (this.selectControl != null)
            {
                this.selectControl.ValueChanged += selectControl_ValueChanged;
            }
        }

        /// <summary>
        /// Runs over the same children and list as AttachInputControlChangeEvents, so every
        /// subscription it made is removed.
        /// </summary>
        protected override void DetachInputControlChangeEvents()
        {
            // ==== Checkboxen
            foreach (Control control in this.Controls)
            {
                if (control is MetaDataCheckBox)
                {
                    ((MetaDataCheckBox)control).CheckedChanged -= this.checkBox_CheckedChanged;
                }
            }
            // ==== Select-Control
            if (this.selectControl != null)
            {
                this.selectControl.ValueChanged -= selectControl_ValueChanged;
            }
        }
    
        protected override void UpdateInputControlStatus()
        {
        }

        #endregion

       

        #region | SearchParameterValue |

        /// <summary>
        /// Checkbox keys come first, followed by the list's selected keys: buffer [A] and list
        /// selection [D] give keys [A, D].
        /// </summary>
        protected override SearchParameterValue GetSearchParameterValue()
        {
            // variable für die Checkboxen
            var keys = new List<string>();
            keys.AddRange(valueBuffer);

            // hinzufügen vie selectControl
            if (this.selectControl != null)
            {
                foreach (var entry in this.selectControl.SelectedEntries)
                {
                    keys.Add(entry.Key);
                }
            }           
      
            return new SearchParameterValueMultiSelect(keys);
        }

        #endregion

        #region | MetaData |


        /// <summary>
        /// Full rebuild: every child is disposed and then created again, so no checkbox is reused
        /// on this path.
        /// </summary>
        protected override void Initialize()
        {
            try
            {
                RtsMainSearchControlEx.SuspendLayoutExtendedToParent(this);
                this.ClearControl();
                this.DetachInputControlChangeEvents();
                this.CreateControls(new List<SearchMetadataEntry>(Parameter.Metadata));

                this.AttachInputControlChangeEvents();
            }
            catch (Exception e)
            {
                // Failures are logged at Info level and not rethrown, so the control can be left
                // partly built.
                AppUtils.Logger.Info("MM.Ui.Search.RtsMultiSelectControl.Initialize -> Fehler beim Initialize.");
                AppUtils.Logger.Info(e.ToString());
            }
            finally
            {
                // Runs even after a failure, so the parents' layout is never left suspended.
                RtsMainSearchControlEx.ResumeLayoutExtendedToParent(this);
            }
        }

        protected override void ApplyMetadata(SearchParameterMetadata metaData, SearchParameterMetadata.SearchMetadataChangedType changeType)
        {
            try
            {
                RtsMainSearchControlEx.SuspendLayoutExtendedToParent(this);
                 // Unlike Initialize, this path keeps the existing children and reuses them, and
                 // handlers stay attached throughout.
                 this.CreateControls(new List<SearchMetadataEntry>(Parameter.Metadata));

                if (!Parameter.IsValueNullOrEmpty)
                {
                    ApplyParameterValues();
                }
                    
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("MM.Ui.Search.RtsMultiSelectControl.ApplyMetadata -> Fehler beim (neu)Setzen der Metadaten.");
                AppUtils.Logger.Info(e.ToString());
            }
            finally
            {
                RtsMainSearchControlEx.ResumeLayoutExtendedToParent(this);
            }
        }

        /// <summary>
        /// Example: value {A, X} with only A in the metadata becomes {A}; value {X} resets the
        /// parameter; a value whose keys are all known is left unchanged.
        /// </summary>
        protected override void MatchValueWithMetaData()
        {
            var matchingKeys = new List<string>();
            foreach (var key in Parameter.Value.Keys)
            {
                if (Parameter.Metadata.ContainsKey(key))
                {
                    matchingKeys.Add(key);
                }
            }

            if (matchingKeys.Count <= 0)
            {
                Parameter.Reset();
            }
            else if(matchingKeys.Count != Parameter.Value.Keys.Count)
            {
                Parameter.Value = new SearchParameterValueMultiSelect(matchingKeys);
            }
        }

        #endregion

        #region | Dispose |

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.selectControl != null)
                {
                    // The Resize subscription is removed first, because ClearControl sets the
                    // field to null.
                    this.selectControl.Resize -= selectControl_Resize;                    
                }
                this.ClearControl();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region | Fields |

        /// <summary>
        /// Holds only the keys of checked boxes; list selections are read from selectControl each
        /// time a value is built.
        /// </summary>
        private List<string> valueBuffer = new List<string>();
        /// <summary>
        /// Designer container; it is created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Comonent Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
