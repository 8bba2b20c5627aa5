namespace Ascom.Unite.AutoUpdater.Resources {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizationResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ascom.Unite.AutoUpdater.Resources.LocalizationResource", typeof(LocalizationResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        internal static string Update_Part_1 {
            get {
                return ResourceManager.GetString("Update_Part_1", resourceCulture);
            }
        }
        
        internal static string Update_Part_2 {
            get {
                return ResourceManager.GetString("Update_Part_2", resourceCulture);
            }
        }
        
        internal static string Update_Failed {
            get {
                return ResourceManager.GetString("Update_Failed", resourceCulture);
            }
        }
        
        internal static string The_application_will_not_start {
            get {
                return ResourceManager.GetString("The_application_will_not_start", resourceCulture);
            }
        }
        
        internal static string Another_AutoUpdater_Is_Running {
            get {
                return ResourceManager.GetString("Another_AutoUpdater_Is_Running", resourceCulture);
            }
        }
        
        internal static string Authentication_Exception {
            get {
                return ResourceManager.GetString("Authentication_Exception", resourceCulture);
            }
        }
        
        internal static string Authentication_Exception_Suggestion {
            get {
                return ResourceManager.GetString("Authentication_Exception_Suggestion", resourceCulture);
            }
        }
        
        internal static string Auto_Update_Cannot_Download_Version_File {
            get {
                return ResourceManager.GetString("Auto_Update_Cannot_Download_Version_File", resourceCulture);
            }
        }
        
        internal static string Please_connect_to_the_network_and_try_again {
            get {
                return ResourceManager.GetString("Please_connect_to_the_network_and_try_again", resourceCulture);
            }
        }
        
        internal static string Unexpected_Error_Performing_Auto_Update {
            get {
                return ResourceManager.GetString("Unexpected_Error_Performing_Auto_Update", resourceCulture);
            }
        }
        
        internal static string Unexpected_Error_Starting_Auto_Update {
            get {
                return ResourceManager.GetString("Unexpected_Error_Starting_Auto_Update", resourceCulture);
            }
        }
    }
}
