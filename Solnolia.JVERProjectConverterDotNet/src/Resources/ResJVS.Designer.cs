namespace Solnolia.JVERProjectConverterDotNet.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResJVS {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResJVS() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solnolia.JVERProjectConverterDotNet.Resources.ResJVS", typeof(ResJVS).Assembly);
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
        
        internal static string CONVERSION_CAPTION {
            get {
                return ResourceManager.GetString("CONVERSION_CAPTION", resourceCulture);
            }
        }
        
        internal static string CONVERSION_CAPTION_INVALID_FILE {
            get {
                return ResourceManager.GetString("CONVERSION_CAPTION_INVALID_FILE", resourceCulture);
            }
        }
        
        internal static string CONVERSION_FAILED {
            get {
                return ResourceManager.GetString("CONVERSION_FAILED", resourceCulture);
            }
        }
        
        internal static string CONVERSION_FAILED_INVALID_FILE {
            get {
                return ResourceManager.GetString("CONVERSION_FAILED_INVALID_FILE", resourceCulture);
            }
        }
        
        internal static string CONVERSION_FOLDER_NOT_EMPTY {
            get {
                return ResourceManager.GetString("CONVERSION_FOLDER_NOT_EMPTY", resourceCulture);
            }
        }
        
        internal static string CONVERSION_IN_PROGRESS {
            get {
                return ResourceManager.GetString("CONVERSION_IN_PROGRESS", resourceCulture);
            }
        }
        
        internal static string CONVERSION_MESSAGE {
            get {
                return ResourceManager.GetString("CONVERSION_MESSAGE", resourceCulture);
            }
        }
        
        internal static string SELECT_CONVERSION_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_CONVERSION_FOLDER", resourceCulture);
            }
        }
    }
}
