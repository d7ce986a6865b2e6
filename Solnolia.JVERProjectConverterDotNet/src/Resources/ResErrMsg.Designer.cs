namespace Solnolia.JVERProjectConverterDotNet.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResErrMsg {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResErrMsg() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solnolia.JVERProjectConverterDotNet.Resources.ResErrMsg", typeof(ResErrMsg).Assembly);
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
        
        internal static string AMBIGOUS_RESOURCE_ID {
            get {
                return ResourceManager.GetString("AMBIGOUS_RESOURCE_ID", resourceCulture);
            }
        }
        
        internal static string AMBIGOUS_RESOURCE_ID_INVALIDATED {
            get {
                return ResourceManager.GetString("AMBIGOUS_RESOURCE_ID_INVALIDATED", resourceCulture);
            }
        }
        
        internal static string CANNOT_RESLOVE_RESOURCE_INCLUDE {
            get {
                return ResourceManager.GetString("CANNOT_RESLOVE_RESOURCE_INCLUDE", resourceCulture);
            }
        }

        internal static string EVENT_INVALID_PARAM_COUNT {
            get {
                return ResourceManager.GetString("EVENT_INVALID_PARAM_COUNT", resourceCulture);
            }
        }

        internal static string EVENT_IS_NOT_DEFINED_FOR_PLATFORM {
            get {
                return ResourceManager.GetString("EVENT_IS_NOT_DEFINED_FOR_PLATFORM", resourceCulture);
            }
        }

        internal static string LANGUAGE_INCONSISTENCY {
            get {
                return ResourceManager.GetString("LANGUAGE_INCONSISTENCY", resourceCulture);
            }
        }

        internal static string SOLUTION_AMBIGOUS_RESOURCE_ID {
            get {
                return ResourceManager.GetString("SOLUTION_AMBIGOUS_RESOURCE_ID", resourceCulture);
            }
        }
        
        internal static string SOLUTION_AMBIGOUS_RESOURCE_ID_INVALIDATED {
            get {
                return ResourceManager.GetString("SOLUTION_AMBIGOUS_RESOURCE_ID_INVALIDATED", resourceCulture);
            }
        }
        
        internal static string SOLUTION_LANGUAGE_INCONSISTENCY {
            get {
                return ResourceManager.GetString("SOLUTION_LANGUAGE_INCONSISTENCY", resourceCulture);
            }
        }
        
        internal static string SOURCE_FILE_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("SOURCE_FILE_DOES_NOT_EXIST", resourceCulture);
            }
        }

        internal static string TARGETDIR_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("TARGETDIR_DOES_NOT_EXIST", resourceCulture);
            }
        }
    }
}
