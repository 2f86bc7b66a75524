namespace calrivel.jbdict.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0" +
        ".0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://updates.example:8887/webservices/checker/CheckUpdates/CheckForUpdates.asmx" +
            "")]
        public string JBDictionaryDesktop_service_update_CheckUpdates {
            get {
                return ((string)(this["JBDictionaryDesktop_service_update_CheckUpdates"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://updates.example:8887/webservices/checker/CheckUpdates/JBDictServices.asmx" +
            "")]
        public string JBDictionaryDesktop_service_jbdict_JBDictServices {
            get {
                return ((string)(this["JBDictionaryDesktop_service_jbdict_JBDictServices"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://updates.example:8887/webservices/checker/CheckUpdates/Feedback.asmx")]
        public string JBDictionaryDesktop_service_feedback_Feedback {
            get {
                return ((string)(this["JBDictionaryDesktop_service_feedback_Feedback"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://service.example:8887/webservices/checker/CheckUpdates/UploadFile.ashx")]
        public string JBDictionaryDesktop_uploader_UploadFile {
            get {
                return ((string)(this["JBDictionaryDesktop_uploader_UploadFile"]));
            }
        }
    }
}
