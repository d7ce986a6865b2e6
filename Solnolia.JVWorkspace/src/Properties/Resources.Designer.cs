namespace Solnolia.JVWorkspaceModel.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources()
        {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solnolia.JVWorkspaceModel.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string ControllerListItemTypeName {
            get {
                return ResourceManager.GetString("ControllerListItemTypeName", resourceCulture);
            }
        }
        
        internal static string DisplayListItemTypeName {
            get {
                return ResourceManager.GetString("DisplayListItemTypeName", resourceCulture);
            }
        }
        
        internal static string FileExtension_ISODeviceManager {
            get {
                return ResourceManager.GetString("FileExtension_ISODeviceManager", resourceCulture);
            }
        }
        
        internal static string FORMATSTRING_SIZE {
            get {
                return ResourceManager.GetString("FORMATSTRING_SIZE", resourceCulture);
            }
        }
        
        internal static string HardwareItemTypeName {
            get {
                return ResourceManager.GetString("HardwareItemTypeName", resourceCulture);
            }
        }
        
        internal static string HardwareResourceFormatString {
            get {
                return ResourceManager.GetString("HardwareResourceFormatString", resourceCulture);
            }
        }
        
        internal static string XPathHardware {
            get {
                return ResourceManager.GetString("XPathHardware", resourceCulture);
            }
        }
        
        internal static string XPathHardwareList {
            get {
                return ResourceManager.GetString("XPathHardwareList", resourceCulture);
            }
        }
        
        internal static string XPathHardwareRoot {
            get {
                return ResourceManager.GetString("XPathHardwareRoot", resourceCulture);
            }
        }
        
        internal static string XPathToActiveDisplayInISODeviceManager {
            get {
                return ResourceManager.GetString("XPathToActiveDisplayInISODeviceManager", resourceCulture);
            }
        }
    }
}
