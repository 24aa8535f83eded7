using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.FieldControls
{
	/// <summary>
	/// Summary description for  Raldator TextBox control
	/// </summary>
	/// <remarks >
	/// This control should only be used for fields of type string
	/// </remarks>
	internal class TextBoxWithCheckBox : FieldControlBase
	{
		#region UI Components, fields and properties

		internal Infragistics.Win.UltraWinEditors.UltraTextEditor textBox;

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Returns the linkedterms collection that is created
		/// based on the ucheckBox and textBox's values
		/// In Case if the check box is not checked, an empty collection is returned
		/// </summary>
		public override System.Collections.ObjectModel.ReadOnlyCollection<LinkedTerms> Terms
		{
			get
			{
				try
				{
					// A custom callback, when set, fully replaces the default term building below.
					if (GetTermsCustomCallbackFunction != null)
						return GetTermsCustomCallbackFunction(this);

					// The shared collection is cleared on every read, so each call rebuilds the
					// result from the current check box and text box state.
					linkedtermsCollection.Clear();
					Term term;
					var lterms = new LinkedTerms();

					// A disabled or unchecked control contributes no condition and returns an
					// empty collection.
					if (Enabled && checkBox.Checked)
					{
						if (textBox.Value != DBNull.Value && textBox.Value != null)
						{
							// Only the first supported field is searched; with no supported
							// fields, no term is produced.
							if (SupportedFields.Count > 0)
							{
								term = new Term(SupportedFields[0], Operator.eq, Convert.ToString(textBox.Value));
								lterms.Head = term;

								// An empty string gives no condition, so a blank but checked box
								// behaves like an unchecked one here.
								if (!String.IsNullOrEmpty(term.Value))
									linkedtermsCollection.Add(lterms);
							}
						}
					}

					return linkedtermsCollection.AsReadOnly();
				}
				catch (Exception ex)
				{
					// Failures are logged and yield an empty collection, so a search never throws
					// from this getter.
					AppUtils.Logger.Info("Exception: " + ex + " Target site : " + ex.TargetSite);
					linkedtermsCollection.Clear();
					return linkedtermsCollection.AsReadOnly();
				}
			}
		}

		#endregion

		#region Constructors

		public TextBoxWithCheckBox()
		{
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();

			// Attach the Value changed event of the control
			// to the check box for the disabling
			// and enabling purposes
			this.checkBox.MonitorControl(this.textBox);
			// Unchecked before the handlers are attached, so neither handler runs during
			// construction.
			this.checkBox.Checked = false;
			this.textBox.ValueChanged += new EventHandler(this.textBox_ValueChanged);
			this.checkBox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Event handler that occurs when the check box is checked or uncecked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks>
		/// External events can happen
		/// eg: If user, sets the value of the check box by calling SetTerms, and then unchecks the control
		/// while doing so, this particular event does not occur, hence must be handled externally as well
		/// </remarks>
		protected override void checkBox_CheckedChanged(object sender, EventArgs e)
		{
			// Clears the validation state once the check box is unchecked
			if (this.checkBox.Checked == false)
			{
				if (IsValid == false)
				{
					IsValid = true;
				}

				if (this.ErrorProvider == null)
				{
					this.ErrorProvider = new ErrorProvider();
					this.ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
				}

				this.ErrorProvider.SetError(this.textBox, null);
			}
		}

		/// <summary>
		/// Called when ever ValueChanged happens for the control
		/// This revalidates the entered value
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBox_ValueChanged(object sender, EventArgs e)
		{
			ProcessValidation();
		}

		#endregion

		#region Control Event Handling & Overrides

		[Category("Raldator")]
		[Description("TextBox Location")]
		public Point TextBoxLocation
		{
			get { return this.textBox.Location; }
			set { this.textBox.Location = value; }
		}

		[Category("Raldator")]
		[Description("TextBox Size")]
		public Size TextBoxSize
		{
			get { return this.textBox.Size; }
			set { this.textBox.Size = value; }
		}

		/// <summary>
		/// Called when some external command wants a term to be set into the component
		/// this function would take care of casting the generic term into corresponding
		/// values and setting to the component
		/// </summary>
		/// <param name="terms"></param>
		/// <remarks>
		///  Calling CanProcessTerms before processing would make sure only valid fields
		///  are set
		/// </remarks>
		internal override void SetTerms(LinkedTerms terms)
		{
			try
			{
				if (SetTermsCustomCallbackFunction != null)
				{
					SetTermsCustomCallbackFunction(this, terms);
					return;
				}

				if (CanProcessTerms(terms))
				{
					// The check box is set before the text so the validation fired by the text
					// change sees the final checked state.
					checkBox.Checked = terms.Checked;

					if (terms.MoveFirst())
					{
						// A null head leaves the previous text in place.
						if (terms.Head != null)
							textBox.Value = terms.Head.Value;
					}
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("Exception: " + ex + " Target site : " + ex.TargetSite);
			}
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidating(e);
			this.ProcessValidation();
		}

		protected override void ProcessValidation()
		{
			string validationErrorText = null;
			// An unchecked box is always valid; the null error text then clears any shown error.
			if (this.checkBox.Checked == false)
			{
				if (IsValid == false)
				{
					IsValid = true;
				}
			}
			else
			{
				// Only null or DBNull fail; an empty string counts as a value and passes
				// validation.
				if (this.textBox.Value == null || this.textBox.Value is DBNull)
				{
					IsValid = false;
					validationErrorText = AppUtils.Translations["RTS.Ein Wert muss angegeben werden"];
				}
				else
					IsValid = true;
			}

			// Created on first use with blinking off, same as in the check box handler.
			if (this.ErrorProvider == null)
			{
				this.ErrorProvider = new ErrorProvider();
				this.ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			}

			// With the error provider disabled, IsValid is still updated but no error icon is
			// shown.
			if (this.DisableErrorProvider == false)
				this.ErrorProvider.SetError(this.textBox, validationErrorText);
			else
				this.ErrorProvider.SetError(this.textBox, null);
		}

		/// <summary>
		/// Resets the internal status of the field control
		/// (for example if validation error was prior to reset that is cleared)
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clears the text after the base reset has cleared the shared state.
			this.textBox.ResetText();
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// true if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.textBox)).BeginInit();
			this.SuspendLayout();
			//
			// textBox
			//
			this.textBox.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Flat;
			this.textBox.Location = new System.Drawing.Point(183, 0);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(224, 21);
			this.textBox.TabIndex = 3;
			//
			// TextBoxWithCheckBox
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBox);
			this.Name = "TextBoxWithCheckBox";
			this.Size = new System.Drawing.Size(438, 23);
			this.Controls.SetChildIndex(this.checkBox, 0);
			this.Controls.SetChildIndex(this.textBox, 0);
			((System.ComponentModel.ISupportInitialize)(this.textBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
