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
}
