namespace Solnolia.JVDotNetApplications.Dialogs.Properties.UserManagement {
    /// <summary>
    /// The texts of the user management page.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UserManagement {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal UserManagement() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Solnolia.JVDotNetApplications.Dialogs.Properties.UserManagement.UserManagement", typeof(UserManagement).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }

        internal static string DESCRIPTION {
            get {
                return ResourceManager.GetString("DESCRIPTION", resourceCulture);
            }
        }

        internal static string COMBODESCRIPTION {
            get {
                return ResourceManager.GetString("COMBODESCRIPTION", resourceCulture);
            }
        }

        internal static string LEVEL {
            get {
                return ResourceManager.GetString("LEVEL", resourceCulture);
            }
        }

        internal static string PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD", resourceCulture);
            }
        }

        internal static string CHANGE {
            get {
                return ResourceManager.GetString("CHANGE", resourceCulture);
            }
        }

        internal static string LOGIN {
            get {
                return ResourceManager.GetString("LOGIN", resourceCulture);
            }
        }

        internal static string LOGOUT {
            get {
                return ResourceManager.GetString("LOGOUT", resourceCulture);
            }
        }

        internal static string EMPTY_USERNAME {
            get {
                return ResourceManager.GetString("EMPTY_USERNAME", resourceCulture);
            }
        }

        internal static string DUPPLICATE_USERNAME {
            get {
                return ResourceManager.GetString("DUPPLICATE_USERNAME", resourceCulture);
            }
        }

        internal static string CHANGE_LEVEL_DENIED {
            get {
                return ResourceManager.GetString("CHANGE_LEVEL_DENIED", resourceCulture);
            }
        }
    }
}
