// Written from its callers: event arguments of the permissioning SOAP proxy (the generated proxy file is lost; only its delegate is declared).
namespace MarketManager.Data.MasterData
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public partial class galsatoUserStamm_ActiveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal galsatoUserStamm_ActiveCompletedEventArgs(System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}
