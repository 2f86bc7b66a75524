namespace calrivel.jbdict.service.feedback {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void SendFeedbackCompletedEventHandler(object sender, SendFeedbackCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void SendFeedback2CompletedEventHandler(object sender, SendFeedback2CompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void SendLogCompletedEventHandler(object sender, SendLogCompletedEventArgs e);

    /// <remarks>
    /// SOAP 1.1 client of the feedback service (Feedback.asmx); every reply is Base64 of "OK|message" or "ERROR|message".
    /// </remarks>
    [System.Web.Services.WebServiceBindingAttribute(Name="FeedbackSoap", Namespace="http://tempuri.org/")]
    public partial class Feedback : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SendFeedbackOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendFeedback2OperationCompleted;
        
        private System.Threading.SendOrPostCallback SendLogOperationCompleted;
        
        public Feedback() {
            this.Url = global::calrivel.jbdict.Properties.Settings.Default.JBDictionaryDesktop_service_feedback_Feedback;
        }
        
        public event SendFeedbackCompletedEventHandler SendFeedbackCompleted;
        
        public event SendFeedback2CompletedEventHandler SendFeedback2Completed;
        
        public event SendLogCompletedEventHandler SendLogCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendFeedback", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SendFeedback(long iClientType, long iVendorID, string sIdString, string sName, string sEmail, string sMessage) {
            object[] results = this.Invoke("SendFeedback", new object[] {iClientType, iVendorID, sIdString, sName, sEmail, sMessage});
            return ((string)(results[0]));
        }
        
        public void SendFeedbackAsync(long iClientType, long iVendorID, string sIdString, string sName, string sEmail, string sMessage) {
            if ((this.SendFeedbackOperationCompleted == null)) {
                this.SendFeedbackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendFeedbackOperationCompleted);
            }
            this.InvokeAsync("SendFeedback", new object[] {iClientType, iVendorID, sIdString, sName, sEmail, sMessage}, this.SendFeedbackOperationCompleted, null);
        }
        
        private void OnSendFeedbackOperationCompleted(object arg) {
            if ((this.SendFeedbackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendFeedbackCompleted(this, new SendFeedbackCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendFeedback2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SendFeedback2(long iClientType, long iVendorID, string sIdString, string sName, string sEmail, string sMessage, string sErrorDetails) {
            object[] results = this.Invoke("SendFeedback2", new object[] {iClientType, iVendorID, sIdString, sName, sEmail, sMessage, sErrorDetails});
            return ((string)(results[0]));
        }
        
        public void SendFeedback2Async(long iClientType, long iVendorID, string sIdString, string sName, string sEmail, string sMessage, string sErrorDetails) {
            if ((this.SendFeedback2OperationCompleted == null)) {
                this.SendFeedback2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendFeedback2OperationCompleted);
            }
            this.InvokeAsync("SendFeedback2", new object[] {iClientType, iVendorID, sIdString, sName, sEmail, sMessage, sErrorDetails}, this.SendFeedback2OperationCompleted, null);
        }
        
        private void OnSendFeedback2OperationCompleted(object arg) {
            if ((this.SendFeedback2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendFeedback2Completed(this, new SendFeedback2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendLog", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SendLog(long iClientType, long iVendorID, string sIdString, string sFileName, byte[] btLogData) {
            object[] results = this.Invoke("SendLog", new object[] {iClientType, iVendorID, sIdString, sFileName, btLogData});
            return ((string)(results[0]));
        }
        
        public void SendLogAsync(long iClientType, long iVendorID, string sIdString, string sFileName, byte[] btLogData) {
            if ((this.SendLogOperationCompleted == null)) {
                this.SendLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendLogOperationCompleted);
            }
            this.InvokeAsync("SendLog", new object[] {iClientType, iVendorID, sIdString, sFileName, btLogData}, this.SendLogOperationCompleted, null);
        }
        
        private void OnSendLogOperationCompleted(object arg) {
            if ((this.SendLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendLogCompleted(this, new SendLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    public partial class SendFeedbackCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SendFeedbackCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class SendFeedback2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SendFeedback2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class SendLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SendLogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
