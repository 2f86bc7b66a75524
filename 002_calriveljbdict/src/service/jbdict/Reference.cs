namespace calrivel.jbdict.service.jbdict {
    
    /// <remarks>
    /// Result of the dictionary service's list of sets: the Base64 dict-sets XML.
    /// </remarks>
    public partial class GetAvailableDictSetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAvailableDictSetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
