// The SOAP client of the configuration update service, in the form of the proxy that the web
// reference generates: CheckForUpdateCompressed (the call ConfigUpdater makes) and the
// CompletedEventArgs of the two web methods that Reference.cs declares handlers for.
namespace MarketManager.Data.Update.UpdateService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// This class has no constructor, so a caller sets the inherited Url before calling the
    /// service.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="MmfConfigServiceSoap", Namespace="http://www.galsato.com/")]
    public class MmfConfigService : SoapHttpClientProtocol {

        /// <summary>
        /// Takes base64(gzip(the XML of an UpdateInput)).
        /// </summary>
        [SoapDocumentMethodAttribute("http://www.galsato.com/CheckForUpdateCompressed", RequestNamespace="http://www.galsato.com/", ResponseNamespace="http://www.galsato.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CheckForUpdateCompressedResponseCheckForUpdateCompressedResult CheckForUpdateCompressed(string input) {
            // Invoke sends the one string argument as the wrapped, document-literal request named
            // by the attribute above and waits for the answer; the result is the first
            // deserialised response element.
            object[] results = this.Invoke("CheckForUpdateCompressed", new object[] {
                        input});
            return ((CheckForUpdateCompressedResponseCheckForUpdateCompressedResult)(results[0]));
        }
    }

    /// <summary>
    /// Carries the outcome of an asynchronous CheckForUpdate call: the response elements here, plus
    /// the error, cancel flag and user state that the base class keeps.
    /// </summary>
    public class CheckForUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal CheckForUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CheckForUpdateResponseCheckForUpdateResult Result {
            get {
                // RaiseExceptionIfNecessary throws InvalidOperationException when the call was
                // cancelled, or TargetInvocationException wrapping the call's error, so Result
                // returns a value only after a successful completion.
                this.RaiseExceptionIfNecessary();
                return ((CheckForUpdateResponseCheckForUpdateResult)(this.results[0]));
            }
        }
    }

    public class CheckForUpdateCompressedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal CheckForUpdateCompressedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// As in the class above, Result throws for a cancelled or failed call; otherwise it
        /// returns the first response element.
        /// </summary>
        public CheckForUpdateCompressedResponseCheckForUpdateCompressedResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CheckForUpdateCompressedResponseCheckForUpdateCompressedResult)(this.results[0]));
            }
        }
    }
}
