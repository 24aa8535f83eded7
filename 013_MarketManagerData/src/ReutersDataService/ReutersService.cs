namespace MarketManager.Data.ReutersDataService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReutersServiceSoap", Namespace="http://www.marketdata.example/")]
    public partial class ReutersService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GenericRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback SearchRequestOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ReutersService() {
            this.Url = global::MarketManager.Data.Properties.Settings.Default.MarketManager_Data_ReutersDataService_ReutersService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event GenericRequestCompletedEventHandler GenericRequestCompleted;
        
        /// <remarks/>
        public event SearchRequestCompletedEventHandler SearchRequestCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.marketdata.example/GenericRequest", RequestNamespace="http://www.marketdata.example/", ResponseNamespace="http://www.marketdata.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReutersResponse GenericRequest(string user, string RIC, bool international) {
            object[] results = this.Invoke("GenericRequest", new object[] {
                        user,
                        RIC,
                        international});
            return ((ReutersResponse)(results[0]));
        }
        
        /// <remarks/>
        public void GenericRequestAsync(string user, string RIC, bool international) {
            this.GenericRequestAsync(user, RIC, international, null);
        }
        
        /// <remarks/>
        public void GenericRequestAsync(string user, string RIC, bool international, object userState) {
            if ((this.GenericRequestOperationCompleted == null)) {
                this.GenericRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGenericRequestOperationCompleted);
            }
            this.InvokeAsync("GenericRequest", new object[] {
                        user,
                        RIC,
                        international}, this.GenericRequestOperationCompleted, userState);
        }
        
        private void OnGenericRequestOperationCompleted(object arg) {
            if ((this.GenericRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GenericRequestCompleted(this, new GenericRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.marketdata.example/SearchRequest", RequestNamespace="http://www.marketdata.example/", ResponseNamespace="http://www.marketdata.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReutersResponse SearchRequest(string user, string searchSymbol, bool international, int resultLimit) {
            object[] results = this.Invoke("SearchRequest", new object[] {
                        user,
                        searchSymbol,
                        international,
                        resultLimit});
            return ((ReutersResponse)(results[0]));
        }
        
        /// <remarks/>
        public void SearchRequestAsync(string user, string searchSymbol, bool international, int resultLimit) {
            this.SearchRequestAsync(user, searchSymbol, international, resultLimit, null);
        }
        
        /// <remarks/>
        public void SearchRequestAsync(string user, string searchSymbol, bool international, int resultLimit, object userState) {
            if ((this.SearchRequestOperationCompleted == null)) {
                this.SearchRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSearchRequestOperationCompleted);
            }
            this.InvokeAsync("SearchRequest", new object[] {
                        user,
                        searchSymbol,
                        international,
                        resultLimit}, this.SearchRequestOperationCompleted, userState);
        }
        
        private void OnSearchRequestOperationCompleted(object arg) {
            if ((this.SearchRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SearchRequestCompleted(this, new SearchRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
