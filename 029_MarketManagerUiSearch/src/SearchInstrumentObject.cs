/*
 * Data holder for one search hit, with five string properties that can be set through the
 * constructor or individually.
 */
namespace MarketManager.Ui.Search
{
    public class SearchInstrumentObject
    {
        public SearchInstrumentObject() { }

        public SearchInstrumentObject(string iid, string isin, string name, string typ, string wkn)
        {
            this.Iid = iid;
            this.Isin = isin;
            this.Name = name;
            this.Typ = typ;
            this.Wkn = wkn;
        }



        public string Iid {get; set;}
        public string Isin { get; set; }

        public string Name { get; set; }

        public string Typ { get; set; }

        public string Wkn { get; set; }


    }
}
