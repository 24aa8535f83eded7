/*
 * Lets the user find one underlying by text. The type box and the search box feed Search, which
 * sends a basic quote search through the XML interface without waiting for it. ShowResult then
 * turns the reply's elements into BaseValue items in the list. The type sent is the one chosen in
 * the box, or FilterForUnderlyingsForType while the box shows NONE, and TypeCode turns it into the
 * server's code. Each search first empties the list, so the list only ever holds the latest reply.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search.Structures;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    /// <summary>
    /// The dialog page that picks an underlying (RtsFunctionControl): a search string looked up
    /// by the XML interface's basic quote search, for the instrument type chosen (or the one the
    /// underlyings are filtered for), and the list of what it found; the chosen one is the
    /// SelectedBaseValue.
    /// </summary>
    internal class BaseValueControl : UserControl, IConfigDialogControl
    {
        /// <summary>
        /// Id of the only dialog button, which ButtonCollection declares with DialogResult.OK.
        /// </summary>
        private const string ButtonOkId = "OK";

        /// <summary>
        /// The choices of the type box, in this order; neither the constructor nor SetData ever
        /// selects a type outside this array.
        /// </summary>
        private static readonly InstrumentTypeEnum[] Types = new InstrumentTypeEnum[]
        {
            InstrumentTypeEnum.NONE, InstrumentTypeEnum.STOCK, InstrumentTypeEnum.INDEX, InstrumentTypeEnum.BOND, InstrumentTypeEnum.FUNDS,
            InstrumentTypeEnum.ETF, InstrumentTypeEnum.FUTURE, InstrumentTypeEnum.OPTION, InstrumentTypeEnum.DERIVATIVE, InstrumentTypeEnum.CURRENCY,
        };

        private readonly ComboBox typeBox = new ComboBox();
        private readonly TextBox searchBox = new TextBox();
        private readonly System.Windows.Forms.Button searchButton = new System.Windows.Forms.Button();
        private readonly ListBox resultList = new ListBox();
        private InstrumentTypeEnum filterForUnderlyingsForType = InstrumentTypeEnum.NONE;

        public BaseValueControl(InstrumentTypeEnum instrumentType, bool searchAtOnce)
        {
            this.typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (InstrumentTypeEnum type in Types)
            {
                this.typeBox.Items.Add(type);
            }
            // A type the box doesn't hold falls back to NONE; for example, a passed STK, which is
            // absent from Types, shows as NONE.
            this.typeBox.SelectedItem = Array.IndexOf(Types, instrumentType) < 0 ? InstrumentTypeEnum.NONE : instrumentType;
            this.typeBox.SetBounds(4, 4, 120, 21);
            this.searchBox.SetBounds(128, 4, 160, 21);
            this.searchButton.SetBounds(292, 3, 80, 23);
            this.searchButton.Text = Translator.Translation("RTS.SEARCH");
            this.resultList.SetBounds(4, 30, 368, 200);
            this.resultList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Only this button and Enter in the search box start a search; typing alone does not.
            this.searchButton.Click += delegate { this.Search(); };
            this.searchBox.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) this.Search(); };
            this.Controls.AddRange(new Control[] { this.typeBox, this.searchBox, this.searchButton, this.resultList });
            this.Size = new System.Drawing.Size(376, 234);
            if (searchAtOnce)
            {
                this.Search();
            }
        }

        /// <summary>
        /// The instrument type the underlyings are searched among while the user chooses none.
        /// </summary>
        public InstrumentTypeEnum FilterForUnderlyingsForType
        {
            get { return this.filterForUnderlyingsForType; }
            set { this.filterForUnderlyingsForType = value; }
        }

        public string SearchString
        {
            get { return this.searchBox.Text; }
        }

        public InstrumentTypeEnum UserRequestedInstrumentType
        {
            // An empty selection reads as NONE, which Search treats as "no type chosen".
            get { return this.typeBox.SelectedItem == null ? InstrumentTypeEnum.NONE : (InstrumentTypeEnum)this.typeBox.SelectedItem; }
        }

        /// <summary>
        /// The underlying chosen in the list; an empty one while none is.
        /// </summary>
        public BaseValue SelectedBaseValue
        {
            // Never null: with nothing selected, the caller gets a new empty BaseValue.
            get { return this.resultList.SelectedItem as BaseValue ?? new BaseValue(); }
        }

        /// <summary>
        /// Shows the type and search string and looks the string up.
        /// </summary>
        public void SetData(InstrumentTypeEnum instrumentType, string searchString)
        {
            // A type outside Types leaves the box's current selection as it is rather than
            // clearing it.
            if (Array.IndexOf(Types, instrumentType) >= 0)
            {
                this.typeBox.SelectedItem = instrumentType;
            }
            // A null string shows as empty and, like an empty one, starts no search, so the
            // previous results stay in the list.
            this.searchBox.Text = searchString ?? string.Empty;
            if (!string.IsNullOrEmpty(searchString))
            {
                this.Search();
            }
        }

        /// <summary>
        /// The search server's type code of an instrument type of this dialog (null: any type).
        /// </summary>
        private static string TypeCode(InstrumentTypeEnum type)
        {
            // FUNDS and ETF share the code FND, so both ask for the same results; NONE and any
            // other value give null, which Search sends without a type filter.
            switch (type)
            {
                case InstrumentTypeEnum.STOCK: return InstrumentTypeEnum.STK.ToString();
                case InstrumentTypeEnum.INDEX: return InstrumentTypeEnum.IND.ToString();
                case InstrumentTypeEnum.BOND: return InstrumentTypeEnum.BND.ToString();
                case InstrumentTypeEnum.FUNDS: case InstrumentTypeEnum.ETF: return InstrumentTypeEnum.FND.ToString();
                case InstrumentTypeEnum.FUTURE: return InstrumentTypeEnum.FUT.ToString();
                case InstrumentTypeEnum.OPTION: return InstrumentTypeEnum.OPT.ToString();
                case InstrumentTypeEnum.DERIVATIVE: return InstrumentTypeEnum.WNT.ToString();
                case InstrumentTypeEnum.CURRENCY: return InstrumentTypeEnum.CUR.ToString();
                default: return null;
            }
        }

        private void Search()
        {
            // Cleared before the empty check, so searching with an empty box removes the old
            // results.
            this.resultList.Items.Clear();
            if (string.IsNullOrEmpty(this.searchBox.Text))
            {
                return;
            }
            // Example: the box at NONE with the filter set to FUTURE sends FUT; the box at BOND
            // sends BND whatever the filter says.
            InstrumentTypeEnum type = this.UserRequestedInstrumentType == InstrumentTypeEnum.NONE ? this.filterForUnderlyingsForType : this.UserRequestedInstrumentType;
            SearchParameters<MSC_BasicQuoteSearch> search = new SearchParameters<MSC_BasicQuoteSearch>("BaseValue", this.searchBox.Text, 0, 50, null, true);
            string typeCode = TypeCode(type);
            if (typeCode != null)
            {
                search.AdditionalParameters.Add(new RequestedBlockTypeParameter("filterType", typeCode));
            }
            // The success callback ignores its argument and reads the result from the captured
            // search object; a failure is only logged, and the list stays empty from the clear
            // above.
            XmlInterfaceRequestBase<object> request = new XmlInterfaceRequestBase<object>(r => this.ShowResult(search), (r, ex) => AppUtils.Logger.Info("BaseValueControl: " + ex));
            // Fills the request's URL and proxy from the XML_INTERFACE entry before the search is
            // added and sent.
            AppUtils.UrlManager.GetUrlAndProxy("XML_INTERFACE", out request.Config.Url, out request.Config.Proxy);
            request.Add(search);
            new AsyncWebRequestServer().BeginRequest(request);
        }

        private void ShowResult(SearchParameters<MSC_BasicQuoteSearch> search)
        {
            List<BaseValue> found = new List<BaseValue>();
            if (search.Result != null && search.Result.element != null)
            {
                foreach (MSC_BasicQuoteSearchElement element in search.Result.element)
                {
                    // An element without instrument data still gives an item, built from an empty
                    // InstrumentData's name, WKN and ISIN.
                    InstrumentData data = element.instrumentdata ?? new InstrumentData();
                    found.Add(new BaseValue(data.name, data.wkn, data.isin, element.Instrument));
                }
            }
            // With a handle, BeginInvoke posts the AddRange to the thread that owns the control,
            // whatever thread runs the callback; without a handle the list is filled directly, and
            // a disposed control is left alone.
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.BeginInvoke((MethodInvoker)delegate { this.resultList.Items.AddRange(found.ToArray()); });
            }
            else if (!this.IsDisposed)
            {
                this.resultList.Items.AddRange(found.ToArray());
            }
        }

        /// <summary>
        /// OK carries DialogResult.OK and needs no action here; the choice stays readable through
        /// SelectedBaseValue.
        /// </summary>
        public void ButtonClicked(string buttonId)
        {
        }

        public void CheckChanged(bool isChecked)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get { return new CustomButtonDefinition[] { new CustomButtonDefinition(ButtonOkId, Translator.Translation("UNIVERSAL.OK"), DialogResult.OK) }; }
        }
    }
}
