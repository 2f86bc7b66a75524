/*
 * Calls the update web service over SOAP 1.1. CheckUpdates sends each request through
 * SoapHttpClientProtocol.Invoke, with the arguments in the order the web method declares them, and
 * casts the first returned value to string. GetVersionInfo can also run asynchronously:
 * GetVersionInfoAsync starts InvokeAsync with a cached callback. That callback raises
 * GetVersionInfoCompleted with a GetVersionInfoCompletedEventArgs carrying the results, the error
 * and the cancel flag. Reading Result on those args rethrows any failure before the string is
 * handed out.
 */
namespace calrivel.jbdict.service.update {
    using System.Web.Services.Protocols;

    /// <remarks>
    /// SOAP 1.1 client of the update service (CheckForUpdates.asmx): version check and upload sessions.
    /// </remarks>
    [System.Web.Services.WebServiceBindingAttribute(Name="CheckUpdatesSoap", Namespace="http://tempuri.org/")]
    public partial class CheckUpdates : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Created on the first asynchronous call and reused for every later one.
        /// </summary>
        private System.Threading.SendOrPostCallback GetVersionInfoOperationCompleted;
        
        public CheckUpdates() {
            // The endpoint is read from the application settings once, here; setting Url
            // afterwards sends later calls elsewhere.
            this.Url = global::calrivel.jbdict.Properties.Settings.Default.JBDictionaryDesktop_service_update_CheckUpdates;
        }
        
        public event GetVersionInfoCompletedEventHandler GetVersionInfoCompleted;
        
        [SoapDocumentMethodAttribute("http://tempuri.org/GetVersionInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetVersionInfo(long iClientType, long iVendorID, string sInfo) {
            // The array order must match the wrapped request; on a SOAP fault or a network error
            // Invoke throws instead of returning.
            object[] results = this.Invoke("GetVersionInfo", new object[] {iClientType, iVendorID, sInfo});
            return ((string)(results[0]));
        }
        
        public void GetVersionInfoAsync(long iClientType, long iVendorID, string sInfo) {
            if ((this.GetVersionInfoOperationCompleted == null)) {
                this.GetVersionInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionInfoOperationCompleted);
            }
            // No user state is passed, so handlers always see null in e.UserState.
            this.InvokeAsync("GetVersionInfo", new object[] {iClientType, iVendorID, sInfo}, this.GetVersionInfoOperationCompleted, null);
        }
        
        private void OnGetVersionInfoOperationCompleted(object arg) {
            // With no subscriber, both the result and any error of the call are dropped.
            if ((this.GetVersionInfoCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.GetVersionInfoCompleted(this, new GetVersionInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [SoapDocumentMethodAttribute("http://tempuri.org/NewSessionID", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string NewSessionID(long iClientType, long iVendorID, string sIdString, string sDescription, string sSettingsXml) {
            // Synchronous only; the calling thread waits for the service's string reply.
            object[] results = this.Invoke("NewSessionID", new object[] {iClientType, iVendorID, sIdString, sDescription, sSettingsXml});
            return ((string)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://tempuri.org/CloseSession", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string CloseSession(string sClientName, string sSessionID) {
            // Also synchronous; the reply string is returned to the caller without being checked.
            object[] results = this.Invoke("CloseSession", new object[] {sClientName, sSessionID});
            return ((string)(results[0]));
        }
    }
    
    public delegate void GetVersionInfoCompletedEventHandler(object sender, GetVersionInfoCompletedEventArgs e);
    
    public partial class GetVersionInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetVersionInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                // This throws the stored error, or InvalidOperationException if the call was
                // cancelled, so the cast below runs only for a successful call.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
