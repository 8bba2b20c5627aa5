namespace Presentation.WPF.ConfigTool.Resources {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizationResource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Presentation.WPF.ConfigTool.Resources.LocalizationResource", typeof(LocalizationResource).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Login_ActionLogin_OpenID_Link {
            get {
                return ResourceManager.GetString("Login_ActionLogin_OpenID_Link", resourceCulture);
            }
        }

        public static string Login_ActionLogin_OpenID_Link_Template {
            get {
                return ResourceManager.GetString("Login_ActionLogin_OpenID_Link_Template", resourceCulture);
            }
        }

        public static string Login_OpenID_Click_Message_Template {
            get {
                return ResourceManager.GetString("Login_OpenID_Click_Message_Template", resourceCulture);
            }
        }

        public static string Login_SessionHasTimedOut {
            get {
                return ResourceManager.GetString("Login_SessionHasTimedOut", resourceCulture);
            }
        }
    }
}
