namespace TelveRex.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single instance so that concurrent access to the settings is
        /// serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Marked as a web service URL setting. It is application scoped, so it is read-only at
        /// runtime and can only be changed through the config file: an appSettings key of the same
        /// name wins over the applicationSettings value.
        /// </summary>
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://timbrado.example/WS-TFD/WS-TFD.asmx")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TelveRex_TimbradoCFDIRef_WS_TFD {
            get {
                return (global::System.Configuration.ConfigurationManager.AppSettings["TelveRex_TimbradoCFDIRef_WS_TFD"] ?? (string)(this["TelveRex_TimbradoCFDIRef_WS_TFD"]));
            }
        }
    }
}
