namespace Solnolia.JVERProjectConverterDotNet.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResMsg {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResMsg() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solnolia.JVERProjectConverterDotNet.Resources.ResMsg", typeof(ResMsg).Assembly);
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
        
        internal static string COPY_FILE_TO_NEW_WORKINGDIR {
            get {
                return ResourceManager.GetString("COPY_FILE_TO_NEW_WORKINGDIR", resourceCulture);
            }
        }
        
        internal static string CURRENT_CONVERSIONTYPE {
            get {
                return ResourceManager.GetString("CURRENT_CONVERSIONTYPE", resourceCulture);
            }
        }
        
        internal static string CURRENT_PRODUCTVERSION {
            get {
                return ResourceManager.GetString("CURRENT_PRODUCTVERSION", resourceCulture);
            }
        }
        
        internal static string MESSAGE {
            get {
                return ResourceManager.GetString("MESSAGE", resourceCulture);
            }
        }
        
        internal static string NEW_RELATIVE_PATH {
            get {
                return ResourceManager.GetString("NEW_RELATIVE_PATH", resourceCulture);
            }
        }

        internal static string NEW_WORKING_COPY_CREATED {
            get {
                return ResourceManager.GetString("NEW_WORKING_COPY_CREATED", resourceCulture);
            }
        }

        internal static string NO_HARDWARE_TO_CONVERT {
            get {
                return ResourceManager.GetString("NO_HARDWARE_TO_CONVERT", resourceCulture);
            }
        }
        
        internal static string NO_PAGEID_FILE_TO_CONVERT {
            get {
                return ResourceManager.GetString("NO_PAGEID_FILE_TO_CONVERT", resourceCulture);
            }
        }
        
        internal static string OLD_LOGFILE_RENAMED {
            get {
                return ResourceManager.GetString("OLD_LOGFILE_RENAMED", resourceCulture);
            }
        }
        
        internal static string OLD_RELATIVE_PATH {
            get {
                return ResourceManager.GetString("OLD_RELATIVE_PATH", resourceCulture);
            }
        }
        
        internal static string PROJECT_WAS_ALREADY_CONVERTED {
            get {
                return ResourceManager.GetString("PROJECT_WAS_ALREADY_CONVERTED", resourceCulture);
            }
        }
        
        internal static string PROPERTIES_FOR_TAG {
            get {
                return ResourceManager.GetString("PROPERTIES_FOR_TAG", resourceCulture);
            }
        }
        
        internal static string REMOVE_DIRECTORY {
            get {
                return ResourceManager.GetString("REMOVE_DIRECTORY", resourceCulture);
            }
        }
        
        internal static string REMOVE_FILE {
            get {
                return ResourceManager.GetString("REMOVE_FILE", resourceCulture);
            }
        }
        
        internal static string REMOVE_OBSOLETE_DIRECTORIES {
            get {
                return ResourceManager.GetString("REMOVE_OBSOLETE_DIRECTORIES", resourceCulture);
            }
        }
        
        internal static string REMOVE_OBSOLETE_FILES {
            get {
                return ResourceManager.GetString("REMOVE_OBSOLETE_FILES", resourceCulture);
            }
        }
        
        internal static string REMOVE_OBSOLETE_NODE {
            get {
                return ResourceManager.GetString("REMOVE_OBSOLETE_NODE", resourceCulture);
            }
        }

        internal static string REMOVE_UNSUPPORTED_PROJECTS {
            get {
                return ResourceManager.GetString("REMOVE_UNSUPPORTED_PROJECTS", resourceCulture);
            }
        }

        internal static string SOURCE_FILE {
            get {
                return ResourceManager.GetString("SOURCE_FILE", resourceCulture);
            }
        }
        
        internal static string START_CHECK {
            get {
                return ResourceManager.GetString("START_CHECK", resourceCulture);
            }
        }
        
        internal static string START_CONVERSION {
            get {
                return ResourceManager.GetString("START_CONVERSION", resourceCulture);
            }
        }
        
        internal static string STOP_CHECK {
            get {
                return ResourceManager.GetString("STOP_CHECK", resourceCulture);
            }
        }
        
        internal static string STOP_CONVERSION {
            get {
                return ResourceManager.GetString("STOP_CONVERSION", resourceCulture);
            }
        }
        
        internal static string SUMMARY {
            get {
                return ResourceManager.GetString("SUMMARY", resourceCulture);
            }
        }
        
        internal static string TAG_DELETED {
            get {
                return ResourceManager.GetString("TAG_DELETED", resourceCulture);
            }
        }
        
        internal static string TAG_RENAMED {
            get {
                return ResourceManager.GetString("TAG_RENAMED", resourceCulture);
            }
        }
        
        internal static string TAG_RENAMED_IN_MACRO {
            get {
                return ResourceManager.GetString("TAG_RENAMED_IN_MACRO", resourceCulture);
            }
        }
        
        internal static string TAG_RENAMED_IN_OBJECTDYNAMIC {
            get {
                return ResourceManager.GetString("TAG_RENAMED_IN_OBJECTDYNAMIC", resourceCulture);
            }
        }
        
        internal static string TARGET_FILE {
            get {
                return ResourceManager.GetString("TARGET_FILE", resourceCulture);
            }
        }
    }
}
