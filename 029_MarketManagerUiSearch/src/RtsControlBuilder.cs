using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.Search.Controls;
using Environment = System.Environment;
using ParameterControls = MarketManager.Ui.Search.Controls.ParameterControls;
using Infragistics.Win.Misc;

namespace MarketManager.Ui.Search
{
    public static class RtsControlBuilder
    {
		#region search parameter controls
		/// <summary>
		/// Creates new ParameterControl for given parameter and sets parameter in parameter control.
		/// </summary>
		/// <param name="parameter">ParameterContainer, that contains all necessary informations.</param>
		/// <param name="owner">RtsBaseSearchSubControl.</param>
		internal static MarketManager.Ui.Search.Controls.ParameterControls.RtsParameterControlBase CreateControl(SearchParameterBase parameter, RtsBaseSearchSubControl owner, MarketManager.Ui.Search.Look.Appearance.SearchConfigAppearance searchConfigAppearance, MarketManager.Ui.Search.Look.Appearance.SearchContentAppearance searchContentAppearance)
        {
            // Uses ResearchTS as the search type for callers that do not pass one.
            return CreateControl(parameter, MarketManager.Data.Metadata.MetadataConsumer.ResearchTS, owner, searchConfigAppearance, searchContentAppearance);
        }

        /// <summary>
        /// Creates new ParameterControl for given parameter and sets parameter in parameter control.
        /// </summary>
        /// <param name="parameter">ParameterContainer, that contains all necessary informations.</param>
        /// <param name="searchSecType">SearchSectionType.</param>
        /// <param name="owner">RtsBaseSearchSubControl.</param>
        internal static MarketManager.Ui.Search.Controls.ParameterControls.RtsParameterControlBase CreateControl(SearchParameterBase parameter, MarketManager.Data.Metadata.MetadataConsumer searchSecType, RtsBaseSearchSubControl owner, MarketManager.Ui.Search.Look.Appearance.SearchConfigAppearance searchConfigAppearance, MarketManager.Ui.Search.Look.Appearance.SearchContentAppearance searchContentAppearance)
		{
			try
			{
				ParameterControls.RtsParameterControlBase control = null;

				// Order matters only if one parameter type derives from another; the first
				// matching check wins.
				if (parameter is SearchParameterBool)
				{
					control = new ParameterControls.RtsCheckBoxControl((SearchParameterBool)parameter, owner, searchConfigAppearance);
				}
				else if (parameter is SearchParameterMultiSelect)
				{
					control = new ParameterControls.RtsMultiSelectControl((SearchParameterMultiSelect)parameter, owner, searchConfigAppearance);
				}
				else if (parameter is SearchParameterDateTimeRange)
				{
					control = new ParameterControls.RtsDateTimeRangeControl((SearchParameterDateTimeRange)parameter, owner, searchConfigAppearance);
				}
				else if (parameter is SearchParameterSingleSelect)
				{
					control = new ParameterControls.RtsDropdown((SearchParameterSingleSelect)parameter, owner, searchConfigAppearance);
				}
				else if (parameter is SearchParameterDoubleRange)
				{
					control = new ParameterControls.RtsNumericControl((SearchParameterDoubleRange)parameter, owner, searchConfigAppearance);
                }
                else if (parameter is SearchParameterIntRange)
				{
                    control = new ParameterControls.RtsNumericControl((SearchParameterIntRange)parameter, owner, searchConfigAppearance);
                }
                else if (parameter is SearchParameterText)
                {
                    control = new ParameterControls.RtsTextBox((SearchParameterText)parameter, owner, searchConfigAppearance);
                }
                else if (parameter is SearchParameterTwoSingleSelects)
				{
					control = new ParameterControls.RtsTwoDropdown((SearchParameterTwoSingleSelects)parameter, owner, searchConfigAppearance);
				}
                else if (parameter is SearchParameterFunction)
                {
                    control = new ParameterControls.RtsFunctionControl((SearchParameterFunction)parameter, searchSecType, owner, searchConfigAppearance, searchContentAppearance);
                }
				else if (parameter is SearchParameterLabelWithPageLink)
				{
					control = new ParameterControls.RtsLabelWithPageLink((SearchParameterLabelWithPageLink)parameter, searchSecType, owner, searchConfigAppearance);
				}
                else
                {
                    // An unknown parameter type yields null, so callers must handle a missing
                    // control.
                    AppUtils.Logger.Info("RtsControlBuilder Unknow InputType '" + parameter.Id + "'.");
                }

                return control;
			}
			catch (Exception exception)
			{
				AppUtils.Logger.Info("RtsControlBuilder: Control erstellung fehlgeschlagen '" + parameter.Name + "'." + Environment.NewLine + exception.ToString());
				return null;
			}
        }

        /// <summary>
        /// Creates a new groupbox based on searchconfigappearance and ini some groupboxpanel
        /// based on a existing parameter.
        /// </summary>
        /// <param name="name">name of groupbox to be created.</param>
        /// <param name="parameter">GroupBox container to change configuration panel.</param>
        /// <param name="configAppearance">appearence of searchconfiapp, that changes the design of the groupoboxes.</param>
        /// <returns>Initiated RtsParameterBox.</returns>
        internal static RtsParameterBox InitParameterBox(string name, SearchParameterBase parameter, MarketManager.Ui.Search.Look.Appearance.SearchConfigAppearance configAppearance)
		{
			RtsParameterBox box = null;
			// Duplicatable parameters get a box with add and remove buttons; others get a plain
			// box.
			if ((parameter != null) && (parameter.IsDuplicatable == true))
			{
				box = new RtsMultiplyableGroupBox(parameter, configAppearance);
				((RtsMultiplyableGroupBox)box).ShowAddRemoveButtons = true;
			}
			else
			{
				box = new RtsParameterBox(parameter, configAppearance);
			}

			// initialize
			box.InnerGroupBox.Text = Translator.Translation(name, "RTS_");

			// Copies after the first get their number appended to the box text, e.g. "Revenue2".
			if ((parameter != null) && (parameter.IsDuplicatable == true) && (parameter.DuplicateCount > 0))
			{
				box.Text = box.Text + parameter.DuplicateCount.ToString();
			}

			return box;
		}

		#endregion

		/// <summary>
		/// Translates the Key names of the Keys of a given parameter (SEARCH_FILTER_NAME_) with the translator.
		/// </summary>
		/// <param name="internalParameter">List of SearchParameters with Keys that should be translated.</param>
		/// <returns>New List of SearchParameters with translatet Keys</returns>
		internal static List<InternalParameter> TranslateInternalParameter(List<InternalParameter> internalParameter)
		{
			List<InternalParameter> retList = new List<InternalParameter>();

			// Only the list is copied; the InternalParameter items are shared, so their names are
			// translated in place on the caller's objects too.
			retList.AddRange(internalParameter);

			for (int i = 0; i < retList.Count; i++)
			{
				if (retList[i] != null)
				{
					// Names starting with "&" are time codes and are resolved instead of
					// translated.
					if (retList[i].Name.StartsWith("&"))
					{
						retList[i].Name = ResolveTimeCode(retList[i].Name);
					}
					else
					{
						retList[i].Name = Translator.Translation(retList[i].Name);
					}
				}
			}
			return retList;
		}

        /// <summary>
        /// Resolves a year code (e.g. "&amp;y+1") to the year relative to today.
        /// </summary>
        /// <param name="code">Time code of the element.</param>
        /// <returns>The resolved year, or an empty string.</returns>
		private static string ResolveTimeCode(string code)
		{
			try
			{
				if (code.StartsWith("&y"))
				{
					// Example: "&y+1" parses the substring "+1" and yields next year; a code
					// without a sign throws and returns an empty string.
					int years = Int32.Parse(code.Substring(code.IndexOfAny(new char[] { '+', '-' })));
					DateTime time = DateTime.Now;
					time = time.AddYears(years);
					int year = time.Year;
					return year.ToString();
				}

				// Codes starting with "&" but not "&y" resolve to an empty name.
				return string.Empty;
			}
			catch (Exception exception)
			{
				AppUtils.Logger.Info("RtsControlBuilder.ResolveTimeCode(): Auflösung des Zeitcodes " + code + " für Suchparameter fehlgeschlagen." + Environment.NewLine + exception.ToString());
				return string.Empty;
			}
		}

        /// <summary>
        /// Returns SearchParameters that are filled.
        /// </summary>
        /// <param name="container">Parameter that that needs to be sorted out.</param>
        /// <returns>Sorted SearchParameterBase List.</returns>
		internal static List<MarketManager.Ui.Search.SearchParameterBase> GetSortedParameter(SearchParameterContainer container)
		{
			return GetSortedParameter(container, container.Count);
		}

        /// <summary>
        /// Returns SearchParameters that are filled.
        /// </summary>
        /// <param name="maxCount">Maximal number of parameters that are displayed.</param>
        /// <param name="container">Parameter that that needs to be sorted out.</param>
        /// <returns>Sorted SearchParameterBase List.</returns>
        internal static List<MarketManager.Ui.Search.SearchParameterBase> GetSortedParameter(SearchParameterContainer container, int maxCount)
		{
			List<MarketManager.Ui.Search.SearchParameterBase> returnList = new List<MarketManager.Ui.Search.SearchParameterBase>();

			// Valid, visible parameters come first, in container order, up to maxCount.
			for (int i = 0; i < container.Count; i++)
			{
				if (returnList.Count >= maxCount)
					break;

				SearchParameterBase tmpParameter = container[i];
				if (tmpParameter.Validation == SearchParameterValueValidation.Valid && tmpParameter.Visible)
				{
					returnList.Add(tmpParameter);
				}
			}

			// if not enough elements, add elements from user sort order
			int diff = maxCount - returnList.Count;
			if (returnList.Count < maxCount)
			{
				// Remaining slots are filled with other visible parameters in container order, one
				// per pass.
				for (int i = 0; i < diff && i < container.Count; i++)
				{
					foreach (SearchParameterBase tmpParameter in container)
					{
						if (!returnList.Contains(tmpParameter) && tmpParameter.Visible)
						{
							returnList.Add(tmpParameter);
							break;
						}
					}
				}
			}
			return returnList;
		}

        /// <summary>
        /// Adds a given root groupbox to a given control, if the control is no groupbox it is added as child.
        /// </summary>
        /// <param name="parent">Control to add root group box too.</param>
        /// <param name="child">Control added to given control.</param>
        public static void AddControlToParent(Control parent, Control child)
		{
			if (parent is RtsGroupBoxBase)
			{
				((RtsGroupBoxBase)parent).InnerGroupBox.Panel.Controls.Add(child);
			}
			else
			{
				parent.Controls.Add(child);
			}
        }

        /// <summary>
        /// Resize size of a given control
        /// </summary>
        /// <param name="component">Control whose size is fitted to its visible child controls.</param>
        public static void ResizeComponent(Control component)
		{
			int height = 0;
			int width = component.Width;
			
			// Expand-label panels keep their own size and are not resized.
			if (component.Controls.Count > 0 && !(component is RtsExpandLablePanel))
			{
				foreach (Control control in component.Controls)
				{
					if (control.Visible)
					{
						// Parameter controls are taken at their own size; other containers are
						// sized recursively first, so heights build up from the inside.
						if (!(control is ParameterControls.RtsParameterControlBase))
						{
							ResizeComponent(control);
						}
						// Visible children are assumed to stack vertically: heights are summed and
						// the widest child sets the width, which never shrinks below the current
						// width.
						height = height + control.Height;
						width = Math.Max(width, control.Width);
					}
				}
					SetControlSize(component, width, height);
			}
		}

        /// <summary>
        /// Set size of a given control.
        /// </summary>
        /// <param name="control">Control which size needs to be changed.</param>
        /// <param name="width">new width of the control.</param>
        /// <param name="height">New height of the control.</param>
        private static void SetControlSize(Control control, int width, int height)
		{
			if (control is UltraExpandableGroupBoxPanel)
			{
				UltraExpandableGroupBoxPanel panel = (UltraExpandableGroupBoxPanel)control;
				UltraExpandableGroupBox eb = (UltraExpandableGroupBox)panel.Parent;
				// The 55 pixels add room for the expandable group box's header and border around
				// the panel content.
				panel.Parent.Height = height + 55;
				panel.Parent.Width = width;
				// The outer box then takes its preferred size, which can override the width and
				// height set just above.
				eb.Size = eb.PreferredSize;
			}
			else
			{
				control.Height = height;
				control.Width = width;
			}
		}
	}
}
