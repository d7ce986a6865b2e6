namespace Solnolia.Common.DataTypes.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ResFile
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResFile()
        {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solnolia.Common.DataTypes.Resources.ResFile", typeof(ResFile).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string EXT_JCS {
            get {
                return ResourceManager.GetString("EXT_JCS", resourceCulture);
            }
        }
        
        public static string EXT_JFI {
            get {
                return ResourceManager.GetString("EXT_JFI", resourceCulture);
            }
        }
        
        public static string EXT_JHW {
            get {
                return ResourceManager.GetString("EXT_JHW", resourceCulture);
            }
        }
        
        public static string EXT_JOP {
            get {
                return ResourceManager.GetString("EXT_JOP", resourceCulture);
            }
        }
        
        public static string EXT_JPUO {
            get {
                return ResourceManager.GetString("EXT_JPUO", resourceCulture);
            }
        }
        
        public static string EXT_JRC {
            get {
                return ResourceManager.GetString("EXT_JRC", resourceCulture);
            }
        }
        
        public static string EXT_JSR {
            get {
                return ResourceManager.GetString("EXT_JSR", resourceCulture);
            }
        }
        
        public static string EXT_JVD {
            get {
                return ResourceManager.GetString("EXT_JVD", resourceCulture);
            }
        }
        
        public static string EXT_JVI {
            get {
                return ResourceManager.GetString("EXT_JVI", resourceCulture);
            }
        }
        
        public static string EXT_JVO {
            get {
                return ResourceManager.GetString("EXT_JVO", resourceCulture);
            }
        }
        
        public static string EXT_JVP {
            get {
                return ResourceManager.GetString("EXT_JVP", resourceCulture);
            }
        }
        
        public static string EXT_JVW {
            get {
                return ResourceManager.GetString("EXT_JVW", resourceCulture);
            }
        }
        
        public static string EXT_XML {
            get {
                return ResourceManager.GetString("EXT_XML", resourceCulture);
            }
        }
        
        public static string FILE_DEPLOYMENT {
            get {
                return ResourceManager.GetString("FILE_DEPLOYMENT", resourceCulture);
            }
        }
        
        public static string FILE_LOGFILE {
            get {
                return ResourceManager.GetString("FILE_LOGFILE", resourceCulture);
            }
        }
        
        public static string FILE_MAINJRC {
            get {
                return ResourceManager.GetString("FILE_MAINJRC", resourceCulture);
            }
        }
        
        public static string FILE_OBJ {
            get {
                return ResourceManager.GetString("FILE_OBJ", resourceCulture);
            }
        }
        
        public static string FILE_OUTPUT {
            get {
                return ResourceManager.GetString("FILE_OUTPUT", resourceCulture);
            }
        }
        
        public static string IMAGEDIRECTORYNAME {
            get {
                return ResourceManager.GetString("IMAGEDIRECTORYNAME", resourceCulture);
            }
        }
        
        public static string JVER_DEVICE_CE {
            get {
                return ResourceManager.GetString("JVER_DEVICE_CE", resourceCulture);
            }
        }
        
        public static string JVER_DEVICE_PC {
            get {
                return ResourceManager.GetString("JVER_DEVICE_PC", resourceCulture);
            }
        }
        
        public static string JVER_FILE {
            get {
                return ResourceManager.GetString("JVER_FILE", resourceCulture);
            }
        }
        
        public static string JVER_SYSTEM_RESOURCE_FILE {
            get {
                return ResourceManager.GetString("JVER_SYSTEM_RESOURCE_FILE", resourceCulture);
            }
        }
    }
}
