using static Galsato.Middleware.Common.DataModel.Navigator.BANKORDNER_GLOBAL;

namespace MarketManager.Data.Bankordner
{
    /// <summary>
    /// An entry as the typed row of BANKORDNER_GLOBAL, the form in which the main window reads it.
    /// </summary>
    public partial class BankTreeData
    {
        public BANKORDNER_GLOBALRow GetRowFromID(string id)
        {
            return (BANKORDNER_GLOBALRow)GetEntry(id);
        }
    }
}
