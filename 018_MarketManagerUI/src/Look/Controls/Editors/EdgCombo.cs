/*
 * Shows a star value as a dropdown of pictures and exposes the chosen value as text, limited to 0
 * through 5 by the conversions. Setting Appearance builds a painter and an image table. OnLoad
 * fills the data source with one row per table entry, and InitializeRow shows each row's picture.
 * A user pick flows from ValueChanged through TryConvertStarValue into the StarValue setter, which
 * selects the row and raises StarValueChanged unless the control is between BeginInit and EndInit.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls.Editors
{
    public partial class EdgCombo : UserControl, IEdgControl, ISupportInitialize
    {
        #region [====== Private Fields ======]
        private IConfigAppearance appearance;
        /// <summary>
        /// Static, so every EdgCombo shares one image table, and any instance's Appearance setter
        /// replaces it for all of them.
        /// </summary>
        private static Dictionary<int, Image> edgImageDict;
        private ConfigPainter painter;
        private PainterColors starBackcolor = PainterColors.Input;
        /// <summary>
        /// True between BeginInit and EndInit; while set, the StarValue setter selects nothing and
        /// raises no event.
        /// </summary>
        private bool isInit = false;
        #endregion

        #region [====== Constructor(s) ======]

        public EdgCombo(IConfigAppearance appearance)
            : this()
        {
            Appearance = appearance;
        }

        public EdgCombo()
        {
            InitializeComponent();
        }
        #endregion

        #region [====== Public Properties ======]
        public IConfigAppearance Appearance
        {
            get { return appearance; }
            set
            {
                // A null appearance is stored but keeps the old painter and images; otherwise the
                // old painter is disposed, images are rebuilt at the combo's size with
                // StarBackcolor, and UpdateUDS swaps them into existing rows.
                appearance = value;
                if (appearance != null)
                {
                    if (painter != null)
                    {
                        painter.Dispose();
                    }
                    painter = new ConfigPainter(appearance);
                    edgImageDict = EdgLabel.GetEdgImages(painter, UC_EDG.Size, StarBackcolor);
                    UpdateUDS();
                }
            }
        }

        public PainterColors StarBackcolor
        {
            get { return starBackcolor; }
            set { starBackcolor = value; }
        }

        private Dictionary<int, Image> EdgImageDict
        {
            get
            {
                // Built on first use and stays null until an Appearance is given, in which case
                // CreateUDS adds no rows.
                if (edgImageDict == null && painter != null)
                {
                    edgImageDict = EdgLabel.GetEdgImages(painter, UC_EDG.Size, StarBackcolor);
                }
                return edgImageDict;
            }
        }
        #endregion

        #region [====== Ultra Datasource ======]

        private void CreateUDS()
        {
            Dictionary<int, Image> imageDict = EdgImageDict;
            if (imageDict == null)
            {
                return;
            }
            foreach (KeyValuePair<int, Image> kvp in imageDict)
            {
                object[] values = new object[] { kvp.Key, kvp.Value };
                UDS_EDG_IMAGES.Rows.Add(values);
            }
        }

        private void UpdateUDS()
        {
            // Remember current selected row
            Infragistics.Win.UltraWinGrid.UltraGridRow row = UC_EDG.SelectedRow;

            Dictionary<int, Image> imageDict = EdgImageDict;
            foreach (Infragistics.Win.UltraWinDataSource.UltraDataRow udRow in UDS_EDG_IMAGES.Rows)
            {
                // Column 0 holds the star value used as the key, and column 1 gets its new
                // picture; before OnLoad there are no rows, so nothing happens.
                udRow.SetCellValue(1, imageDict[(int)udRow.GetCellValue(0)]);
            }

            // Restore current selected row
            UC_EDG.ValueChanged -= UC_EDG_ValueChanged;
            UC_EDG.SelectedRow = row;
            UC_EDG.ValueChanged += UC_EDG_ValueChanged;
        }

        private void UC_EDG_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // Set image to combo row
            int value = (int)e.Row.Cells[0].Value;
            Image img = EdgImageDict[value];
            e.Row.CellAppearance.Image = img;
            e.Row.Appearance.Image = img;
        }
        #endregion

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            CreateUDS();

            // Selecting the first row below fires ValueChanged; with isInit set the StarValue
            // setter ignores it, so loading raises no StarValueChanged.
            this.BeginInit();
            UC_EDG.Rows.Band.Columns[0].Hidden = true;
            // At the designer width of 115, the image column is 85 wide.
            UC_EDG.Rows.Band.Columns[1].Width = this.Width - 30;
            UC_EDG.DisplayMember = UDS_EDG_IMAGES.Band.Columns[1].Key;
            UC_EDG.EditAreaDisplayStyle = Infragistics.Win.UltraWinGrid.EditAreaDisplayStyle.ImageOnly;

            if (UC_EDG != null && UC_EDG.Rows.Count > 0 && UC_EDG.Rows[0] != null)
            {
                UC_EDG.SelectedRow = UC_EDG.Rows[0];
            }
            this.EndInit();
        }
        #region [====== Event Handler(s) ======]
        private void UC_EDG_ValueChanged(object sender, System.EventArgs e)
        {
            // Detached so that selecting a row inside the StarValue setter cannot re-enter this
            // handler; the row's number 3 becomes "3", and anything outside 0..5 becomes "0".
            UC_EDG.ValueChanged -= UC_EDG_ValueChanged;
            StarValue = TryConvertStarValue((int)UC_EDG.SelectedRow.Cells[0].Value);
            UC_EDG.ValueChanged += UC_EDG_ValueChanged;
        }

        public event System.EventHandler<System.EventArgs> StarValueChanged;
        public string StarValue
        {
            get
            {
                string selectedValue = "0";
                if (UC_EDG.SelectedRow != null)
                {
                    selectedValue = UC_EDG.SelectedRow.Cells[0].Value.ToString();
                }
                return selectedValue;
            }
            set
            {
                if (!isInit)
                {
                    int valueAsInt = 0;
                    // The parsed number is used directly as a row index, so "2" selects the third
                    // row; text that does not parse, or an empty list, changes nothing and raises
                    // nothing.
                    if (int.TryParse(value, out valueAsInt) && UC_EDG != null && UC_EDG.Rows.Count > 0 && UC_EDG.Rows[valueAsInt] != null)
                    {
                        UC_EDG.SelectedRow = UC_EDG.Rows[valueAsInt];
                        if (StarValueChanged != null)
                        {
                            StarValueChanged(this, System.EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public int TryConvertStarValue(string starValue)
        {
            int convertedValue = 0;
            // Only one character from 0 to 5 is accepted: "4" gives 4, while "7", "12" or "" give
            // 0.
            if (starValue.Length == 1
                && "012345".Contains(starValue)
                && int.TryParse(starValue, out convertedValue))
            {
                return convertedValue;
            }
            else
            {
                return 0;
            }
        }

        public string TryConvertStarValue(int starValue)
        {
            if (starValue >= 0 && starValue <= 5)
            {
                return starValue.ToString();
            }
            else
            {
                return "0";
            }
        }

        public void BeginInit()
        {
            // These only toggle isInit, with no nesting count, so a single EndInit clears it.
            isInit = true;
        }

        public void EndInit()
        {
            isInit = false;
        } 
        #endregion
    }
}
