/*
 * Shows a chain-type cache as a two-column details list of instrument and chain type. The rows are
 * filled by reading the cache's non-public dictionary through reflection. Assigning the
 * ChainTypeCache property, or pressing F5, rebuilds every row from the current cache contents.
 */
using MarketManager.Data.Fields;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace MarketManager.Data.Diagnostics
{
    public class ChainTypeCacheList : ListView
    {
        private ChainTypeCache chainTypeCache;
        private IContainer components;

        /// <summary>
        /// Hidden from the designer and never serialized; setting it refreshes the list at once,
        /// and a null value leaves the list empty.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ChainTypeCache ChainTypeCache
        {
            get { return chainTypeCache; }
            set
            {
                chainTypeCache = value;
                UpdateItems();
            }
        }

        public ChainTypeCacheList()
        {
            InitializeComponent();
            View = View.Details;
            Columns.Add("Instrument");
            Columns.Add("ChainType");
        }

        internal void UpdateItems()
        {
            SuspendLayout();
            // Each column gets 45% of the control's width at refresh time, e.g. a 400-pixel list
            // gives two 180-pixel columns; widths are not recalculated on resize.
            Columns[0].Width = (int)(Width * 0.45);
            Columns[1].Width = (int)(Width * 0.45);
            Items.Clear();
            if (chainTypeCache != null)
            {
                // Depends on ChainTypeCache keeping a non-public instance field named chainTypes
                // of type Dictionary<string, ChainType>; renaming or retyping that field breaks
                // this lookup or cast at run time.
                foreach (var row in (System.Collections.Generic.Dictionary<string, ChainUtils.ChainType>)typeof(ChainTypeCache).GetField("chainTypes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chainTypeCache))
                {
                    Items.Add(new ListViewItem(new string[] { row.Key, row.Value.ToString() }));
                }
            }
            ResumeLayout();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5) UpdateItems();
            base.OnKeyUp(e);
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
}
