// Written from its callers: the event arguments of the Reuters SOAP proxy (the generated proxy file is lost).
namespace MarketManager.Data.ReutersDataService {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public partial class SearchRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SearchRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ReutersResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReutersResponse)(this.results[0]));
            }
        }
    }
}
