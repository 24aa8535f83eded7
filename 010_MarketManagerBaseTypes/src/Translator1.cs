/*
 * Translates user-interface text by passing each string through the AppUtils.Translations indexer
 * and writing the result back in place. TranslateComponent is the central dispatcher. It tests an
 * object's runtime type and translates text-bearing controls directly. It recurses into child
 * collections of containers such as group boxes, panels, tab controls and user controls. It hands
 * toolbars, dock managers, grids and option sets to typed helpers. TranslateControl and
 * TranslateArray feed many objects into it at once. Because text is replaced in place, a second
 * pass sends already translated text through the lookup again.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using MarketManager.Core;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinSchedule;

using Xceed.Grid;

namespace MarketManager.BaseTypes
{
	/// <summary>
	/// Translate Components
	/// </summary>
	public class Translator1
	{
		#region ctor
		public Translator1()
		{
		}
		#endregion

		/// <summary>
		/// Returns the lookup result for one string without touching any control.
		/// </summary>
		public string   TranslateText( string text)
		{
			return AppUtils.Translations[text];
		}

		#region public methods 
		public  void TranlsateUltraToolBar(UltraToolbarsManager ut)
		{
		
			// Every tool in the manager's Tools collection gets both its caption and its tooltip
			// text replaced.
			foreach(ToolBase tb  in ut.Tools)
			{
				tb.SharedProps.Caption = AppUtils.Translations[tb.SharedProps.Caption];
				tb.SharedProps.ToolTipText = AppUtils.Translations[tb.SharedProps.ToolTipText];
			}
		}

		public  void TranslateOptionsSet(UltraOptionSet uos)
		{
			// Only each item's display text changes, while its data value is not touched.
			foreach(ValueListItem vli in uos.Items)
			{
				vli.DisplayText = AppUtils.Translations[vli.DisplayText];
			}
		}
		public void TranslateUltraColumns(ColumnsCollection columns)
		{
			foreach(UltraGridColumn ugc in columns)
			{
				ugc.Header.Caption = AppUtils.Translations[ugc.Header.Caption];
			}
		}
		public  void TranslateXceedColumns(Xceed.Grid.GridControl grid)
		{
			foreach(Xceed.Grid.Column c in grid.Columns)
			{
				c.Title = AppUtils.Translations[c.Title];
			}
		}

		public  void TranslateUltraExplorerBar(UltraExplorerBar bar)
		{
			// Groups are visited by index, and only their own Text changes; items inside the
			// groups are not translated.
			for(int i=0;i<bar.Groups.Count;i++)
			{
				bar.Groups[i].Text =  AppUtils.Translations[bar.Groups[i].Text];
			}
		}
		public void TranslateLabel(UltraLabel label)
		{
			label.Text = AppUtils.Translations[label.Text];
		}

		public  void TranslateLabel(Label label)
		{
			label.Text = AppUtils.Translations[label.Text];
		}
		public  void TranslateButton(UltraButton button)
		{
			button.Text = AppUtils.Translations[button.Text];
		}
		public  void TranslateButton(Button button)
		{
			button.Text = AppUtils.Translations[button.Text];
		}
		public  void TranslateGroupBox(GroupBox groupBox)
		{
			groupBox.Text = AppUtils.Translations[groupBox.Text];
		}
		public  void TranslateGroupBox(UltraGroupBox groupBox)
		{
			groupBox.Text = AppUtils.Translations[groupBox.Text];
		}
		/// <summary>
		/// only for UltraTabControl
		/// </summary>
		/// <param name="tabControl"></param>
		public  void TranslateTabControl(UltraTabControl tabControl)
		{
			// Tab captions are translated first. Then TranslateControl runs over the tab control's
			// own Controls collection, passing each child to TranslateComponent.
			foreach(UltraTab ut in tabControl.Tabs)
			{
				ut.Text = AppUtils.Translations[ut.Text];
			}
			TranslateControl(tabControl.Controls);
		}
		public  void TranslateRadioButton(RadioButton button)
		{
			button.Text = AppUtils.Translations[button.Text];
		}
		public  void TranslateArray(ArrayList array)
		{
			// Each entry may be any object TranslateComponent recognises, such as a
			// ColumnsCollection or an UltraToolbarsManager. This lets non-control components of a
			// form be translated in one call.
			for(int i=0;i<array.Count;i++)
			{
				TranslateComponent(array[i]);
			}
		}
		public void TranslateUltraDockManager(Infragistics.Win.UltraWinDock.UltraDockManager udm)
		{
			for(int i=0;i<udm.DockAreas.Count;i++)
			{
				// The inner loop walks every pane of each dock area; with two areas of three panes
				// each, six pane texts are rewritten.
				for(int k=0;k<udm.DockAreas[i].Panes.Count;k++)
				{		
					udm.DockAreas[i].Panes[k].Text = AppUtils.Translations[udm.DockAreas[i].Panes[k].Text];
				}
			}
		}

		#endregion // end public methods
		#region public methods 
		public void TranslateControl(System.Windows.Forms.Control.ControlCollection control)
		{
			// Each child goes through TranslateComponent, which calls back here for containers, so
			// a whole nested control tree is covered from one top-level collection.
			foreach(object o in control)
			{
				TranslateComponent(o);
			}
		}
		public void TranslateUltraNumericEditor(UltraNumericEditor ume)
		{
			// An empty NullText is left unchanged, so the lookup runs only when there is text to
			// translate.
			if(ume.NullText.Length>0)
			{
				ume.NullText = AppUtils.Translations[ume.NullText];
			}
		}
		public  void TranslateComponent(object componente)
		{
			// The type tests run top to bottom and only the first match executes. A branch for a
			// subclass therefore has to sit before the branch for its base class, or it is never
			// reached. Types in the skip list further down return unchanged, and a type with no
			// branch is only logged.
			if(componente is System.Windows.Forms.Control.ControlCollection)
				TranslateControl(componente as  System.Windows.Forms.Control.ControlCollection);
			else if(componente is UltraToolbarsManager)
				TranlsateUltraToolBar(componente as UltraToolbarsManager);
			else if(componente is ColumnsCollection)
			{
				foreach(UltraGridColumn ugc in componente as ColumnsCollection)
				{
					ugc.Header.Caption = AppUtils.Translations[ugc.Header.Caption];
				}
			}
            else if (componente is Xceed.Grid.GridControl)
            {
                Xceed.Grid.GridControl xceed = (Xceed.Grid.GridControl) componente;
                // Among the fixed header rows, only GroupByRow instances have their NoGroupText
                // translated; other header rows are passed over.
                foreach (Xceed.Grid.Row r in  xceed.FixedHeaderRows)
                {
                   if( r is Xceed.Grid.GroupByRow)
                   {
                        Xceed.Grid.GroupByRow gr = (Xceed.Grid.GroupByRow)r;
                        gr.NoGroupText = AppUtils.Translations[gr.NoGroupText];
                    }

                }
                foreach (Xceed.Grid.Column  c in xceed.Columns)
                {
                    c.Title = AppUtils.Translations[c.Title];
                }
            }
           		
			else if(componente is UltraExplorerBar )
			{
			
				foreach(UltraExplorerBarGroup g in (componente as UltraExplorerBar).Groups)
				{
					g.Text =  AppUtils.Translations[g.Text];
				}
			}
			else if(componente is UltraLabel)
				(componente as UltraLabel).Text = AppUtils.Translations[(componente as UltraLabel).Text];
			else if(componente is Label)
				(componente as Label).Text = AppUtils.Translations[(componente as Label).Text];
			else if(componente is UltraButton)
				(componente as UltraButton).Text = AppUtils.Translations[(componente as UltraButton).Text];
			else if(componente is Button)
				(componente as Button).Text = AppUtils.Translations[(componente as Button).Text];
			else if(componente is GroupBox)
			{
				(componente as GroupBox).Text = AppUtils.Translations[(componente as GroupBox).Text];
				// After its own caption, the group box's child controls are translated
				// recursively.
				TranslateControl((componente as GroupBox).Controls);
			}
			else if(componente is UltraGroupBox)
			{
				(componente as UltraGroupBox).Text = AppUtils.Translations[(componente as UltraGroupBox).Text];
				TranslateControl((componente as UltraGroupBox).Controls);
			}
			else if(componente is UltraTabControl)
				TranslateTabControl(componente as UltraTabControl);
			else if(componente is RadioButton)
				(componente as RadioButton).Text = AppUtils.Translations[(componente as RadioButton).Text];
			else if(componente is Infragistics.Win.UltraWinDock.UltraDockManager)
				TranslateUltraDockManager(componente as Infragistics.Win.UltraWinDock.UltraDockManager);
			else if(componente is Panel)
				TranslateControl((componente as Panel).Controls);
			else if(componente is TextBox)
				(componente as TextBox).Text = AppUtils.Translations[(componente as TextBox).Text];
			else if(componente is CheckedListBox)
			{
				// Here the child controls are handled before the list's own Text, the reverse of
				// the group box order. The entries in the list are not translated.
				TranslateControl((componente as CheckedListBox).Controls);
				(componente as CheckedListBox).Text = AppUtils.Translations[(componente as CheckedListBox).Text];
			}
			else if(componente is UltraGrid)
			{
                UltraGrid ultra = (componente as UltraGrid);
                // The grid's Text is translated only when it is non-empty and does not start with
                // "ultraGrid", so a text such as "ultraGrid1" stays as it is.
                if (ultra.Text.Length > 0 && !ultra.Text.StartsWith("ultraGrid"))
                {
                    ultra.Text = AppUtils.Translations[ultra.Text];
                }
    
				// Column headers in every band, not only the top band, are translated.
				for(int i= 0;i<ultra.DisplayLayout.Bands.Count;i++)
				{
					TranslateUltraColumns(ultra.DisplayLayout.Bands[i].Columns);
				}
			}
			else if(componente is UltraNumericEditor)
				TranslateUltraNumericEditor(componente as UltraNumericEditor);
			else if(componente is UltraCheckEditor)
				(componente as UltraCheckEditor).Text =  AppUtils.Translations[(componente as UltraCheckEditor).Text];
			else if(componente is UltraCalendarCombo)
			{
				UltraCalendarCombo ucc = (UltraCalendarCombo)componente;
				ucc.NullDateLabel = AppUtils.Translations[ucc.NullDateLabel];
			}
			else if(	componente is  UltraToolbarsDockArea	|| 
						componente is UltraTextEditor		||
				  		componente is System.Windows.Forms.DataVisualization.Charting.Chart ||
						componente is System.Windows.Forms.ComboBox ||
						componente is UltraCombo ||
						componente is  UltraColorPicker ||
						componente is Infragistics.Win.UltraWinStatusBar.UltraStatusBar  ||
						componente is Infragistics.Win.Misc.CommonControls.AnimationControl) 
				return; 
			else if(componente is CheckBox)
				(componente as CheckBox).Text = AppUtils.Translations[(componente as CheckBox).Text];
            else if (componente is  UltraOptionSet)
                this.TranslateOptionsSet(componente as UltraOptionSet);
            else if (componente is UserControl)
                TranslateControl((componente as UserControl).Controls);
			else
				AppUtils.Logger.Info("Für Componente " + componente.GetType() + 
										" gibt es in\t Translator.TranslateConponente keinen passenden Typ");
		}//end public methods 
		
		#endregion
	}//end public class
}// end namespace
