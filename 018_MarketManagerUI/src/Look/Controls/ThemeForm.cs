/*
 * Provides the themed dialog base: ThemeFormBase builds an Infragistics UltraFormManager and four
 * dock areas that frame a flat, rounded, fixed, non-resizable dialog. ThemeForm derives from it
 * and adds its own empty component container. Because the base constructor runs first, the form
 * manager exists before any derived InitializeComponent runs. Each class disposes its own
 * container.
 */
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinToolbars;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Just a basic dialog coded for using the application the line manager provides for general GUI guidance / stylings.
    /// 
    /// (We can descend from this for most GUI dialogs)
    /// </summary>
    public class ThemeForm : ThemeFormBase
    {
        /// <summary>
        /// This container belongs to ThemeForm and is separate from the container in ThemeFormBase.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ThemeForm()
            :
            base()
        {
              InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

    public class ThemeFormBase : System.Windows.Forms.Form, IFormManaged
    {
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _ThemeDialog_UltraFormManager_Dock_Area_Left;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _ThemeDialog_UltraFormManager_Dock_Area_Right;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _ThemeDialog_UltraFormManager_Dock_Area_Top;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _ThemeDialog_UltraFormManager_Dock_Area_Bottom;
        /// <summary>
        /// It is internal rather than private, so code in the same assembly can reach it directly
        /// as well as through Manager.
        /// </summary>
        internal Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Returns the manager created in InitializeComponent, which is set once the constructor
        /// has returned.
        /// </summary>
        public UltraFormManager Manager
        {
            get
            {
                return this.ultraFormManager;
            }
        }

        public ThemeFormBase()
            : base()
        {
            // HACK: Something weird going on with gettting this form manager set up programmatically right
            //   so if this isn't called first under certain statup scenarios (not the normal), the 
            //   library complains about both Manager and FormManager being null at show point.
            InitializeComponent();


        }

        /// <summary>
        /// Disposing the container also releases the form manager, because the manager was
        /// constructed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the manager inside the components container and wraps its setup in BeginInit and
        /// EndInit. The dock areas tile a 382×175 client area: top is 382×27 at the origin, left
        /// and right are 4×144 from y 27 (right sits at x 378 = 382 − 4), and bottom is 382×4 at y
        /// 171 = 27 + 144.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ultraFormManager = new Infragistics.Win.UltraWinForm.UltraFormManager(this.components);
            this._ThemeDialog_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._ThemeDialog_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._ThemeDialog_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraFormManager
            // 
            this.ultraFormManager.Form = this;
            this.ultraFormManager.FormStyleSettings.FormDisplayStyle = Infragistics.Win.UltraWinToolbars.FormDisplayStyle.RoundedFixed;
            this.ultraFormManager.ShowToolTips = false;
            this.ultraFormManager.UseAppStyling = false;
            this.ultraFormManager.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.ultraFormManager.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _ThemeDialog_UltraFormManager_Dock_Area_Left
            // 
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager;
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 4;
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.Name = "_ThemeDialog_UltraFormManager_Dock_Area_Left";
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.Size = new System.Drawing.Size(4, 144);
            this._ThemeDialog_UltraFormManager_Dock_Area_Left.UseAppStyling = false;
            // 
            // _ThemeDialog_UltraFormManager_Dock_Area_Right
            // 
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager;
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 4;
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.Location = new System.Drawing.Point(378, 27);
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.Name = "_ThemeDialog_UltraFormManager_Dock_Area_Right";
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.Size = new System.Drawing.Size(4, 144);
            this._ThemeDialog_UltraFormManager_Dock_Area_Right.UseAppStyling = false;
            // 
            // _ThemeDialog_UltraFormManager_Dock_Area_Top
            // 
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager;
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.Name = "_ThemeDialog_UltraFormManager_Dock_Area_Top";
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.Size = new System.Drawing.Size(382, 27);
            this._ThemeDialog_UltraFormManager_Dock_Area_Top.UseAppStyling = false;
            // 
            // _ThemeDialog_UltraFormManager_Dock_Area_Bottom
            // 
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager;
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 4;
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 171);
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.Name = "_ThemeDialog_UltraFormManager_Dock_Area_Bottom";
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.Size = new System.Drawing.Size(382, 4);
            this._ThemeDialog_UltraFormManager_Dock_Area_Bottom.UseAppStyling = false;
            // 
            // ThemeFormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 175);
            this.Controls.Add(this._ThemeDialog_UltraFormManager_Dock_Area_Left);
            this.Controls.Add(this._ThemeDialog_UltraFormManager_Dock_Area_Right);
            this.Controls.Add(this._ThemeDialog_UltraFormManager_Dock_Area_Top);
            this.Controls.Add(this._ThemeDialog_UltraFormManager_Dock_Area_Bottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThemeDialogBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ThemeDialog";
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
