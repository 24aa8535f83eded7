namespace Galsato.Middleware.Common.DataModel.Navigator
{
    /// <summary>
    /// The bank folder (Bankordner) tree of a bank and user, as a data set.
    /// </summary>
    public class BANKORDNER_GLOBAL : System.Data.DataSet
    {
        public BANKORDNER_GLOBAL()
        {
            DataSetName = "BANKORDNER_GLOBAL";
        }
    }
}
