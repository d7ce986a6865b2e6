namespace Solnolia.JVDotNetApplications.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solnolia.JVDotNetApplications.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string AuthorLabel {
            get {
                return ResourceManager.GetString("AuthorLabel", resourceCulture);
            }
        }
        
        internal static string AuthorToolTip {
            get {
                return ResourceManager.GetString("AuthorToolTip", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap baustelle {
            get {
                object obj = ResourceManager.GetObject("baustelle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Category {
            get {
                object obj = ResourceManager.GetObject("Category", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap CategoryWithResource {
            get {
                object obj = ResourceManager.GetObject("CategoryWithResource", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon closedfolder16 {
            get {
                object obj = ResourceManager.GetObject("closedfolder16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon closedlibrary32 {
            get {
                object obj = ResourceManager.GetObject("closedlibrary32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string CommonPropertyTabToolTipText {
            get {
                return ResourceManager.GetString("CommonPropertyTabToolTipText", resourceCulture);
            }
        }
        
        internal static string CommonSettingsGroupLabel {
            get {
                return ResourceManager.GetString("CommonSettingsGroupLabel", resourceCulture);
            }
        }

        internal static System.Drawing.Icon CommunicationService {
            get {
                object obj = ResourceManager.GetObject("CommunicationService", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string CompanyLabel {
            get {
                return ResourceManager.GetString("CompanyLabel", resourceCulture);
            }
        }
        
        internal static string CompanyToolTip {
            get {
                return ResourceManager.GetString("CompanyToolTip", resourceCulture);
            }
        }
        
        internal static string ControlConfigurationKeyLabel {
            get {
                return ResourceManager.GetString("ControlConfigurationKeyLabel", resourceCulture);
            }
        }
        
        internal static string ControlConfigurationKeyToolTip {
            get {
                return ResourceManager.GetString("ControlConfigurationKeyToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Controller {
            get {
                object obj = ResourceManager.GetObject("Controller", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ControllerWithResource {
            get {
                object obj = ResourceManager.GetObject("ControllerWithResource", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon CopyComponents {
            get {
                object obj = ResourceManager.GetObject("CopyComponents", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string CreateNewDirectoryKeyLabel {
            get {
                return ResourceManager.GetString("CreateNewDirectoryKeyLabel", resourceCulture);
            }
        }
        
        internal static string CreateNewDirectoryKeyToolTip {
            get {
                return ResourceManager.GetString("CreateNewDirectoryKeyToolTip", resourceCulture);
            }
        }
        
        internal static string CreateNewLibraryKeyLabel {
            get {
                return ResourceManager.GetString("CreateNewLibraryKeyLabel", resourceCulture);
            }
        }
        
        internal static string CreateNewLibraryKeyToolTip {
            get {
                return ResourceManager.GetString("CreateNewLibraryKeyToolTip", resourceCulture);
            }
        }
        
        internal static string DeleteKeyLabel {
            get {
                return ResourceManager.GetString("DeleteKeyLabel", resourceCulture);
            }
        }
        
        internal static string DeleteKeyToolTip {
            get {
                return ResourceManager.GetString("DeleteKeyToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Icon DeviceUpdater {
            get {
                object obj = ResourceManager.GetObject("DeviceUpdater", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap Direcory {
            get {
                object obj = ResourceManager.GetObject("Direcory", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Event {
            get {
                object obj = ResourceManager.GetObject("Event", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap EventState {
            get {
                object obj = ResourceManager.GetObject("EventState", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap EventStateWithResource {
            get {
                object obj = ResourceManager.GetObject("EventStateWithResource", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap EventWithResource {
            get {
                object obj = ResourceManager.GetObject("EventWithResource", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ExportLibraryKeyLabel {
            get {
                return ResourceManager.GetString("ExportLibraryKeyLabel", resourceCulture);
            }
        }
        
        internal static string ExportLibraryKeyToolTip {
            get {
                return ResourceManager.GetString("ExportLibraryKeyToolTip", resourceCulture);
            }
        }
        
        internal static string ExportToNewLibKeyLabel {
            get {
                return ResourceManager.GetString("ExportToNewLibKeyLabel", resourceCulture);
            }
        }
        
        internal static string ExportToNewLibKeyToolTip {
            get {
                return ResourceManager.GetString("ExportToNewLibKeyToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Icon folder64 {
            get {
                object obj = ResourceManager.GetObject("folder64", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon folderUp64 {
            get {
                object obj = ResourceManager.GetObject("folderUp64", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon Icon_MacroEditor {
            get {
                object obj = ResourceManager.GetObject("Icon_MacroEditor", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string ImportLibraryKeyLabel {
            get {
                return ResourceManager.GetString("ImportLibraryKeyLabel", resourceCulture);
            }
        }
        
        internal static string ImportLibraryKeyToolTip {
            get {
                return ResourceManager.GetString("ImportLibraryKeyToolTip", resourceCulture);
            }
        }
        
        internal static string InfoScrollerTextISO {
            get {
                return ResourceManager.GetString("InfoScrollerTextISO", resourceCulture);
            }
        }
        
        internal static string InfoScrollerTextJVS {
            get {
                return ResourceManager.GetString("InfoScrollerTextJVS", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap ISO_ScrollerBackground {
            get {
                object obj = ResourceManager.GetObject("ISO_ScrollerBackground", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string JDETagAdressColumnHeaderText {
            get {
                return ResourceManager.GetString("JDETagAdressColumnHeaderText", resourceCulture);
            }
        }
        
        internal static string JDETagNameColumnHeaderText {
            get {
                return ResourceManager.GetString("JDETagNameColumnHeaderText", resourceCulture);
            }
        }
        
        internal static string JDETagTypeColumnHeaderText {
            get {
                return ResourceManager.GetString("JDETagTypeColumnHeaderText", resourceCulture);
            }
        }

        internal static System.Drawing.Icon JumpToLetter {
            get {
                object obj = ResourceManager.GetObject("JumpToLetter", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string JvImageViewStatusDefaultText {
            get {
                return ResourceManager.GetString("JvImageViewStatusDefaultText", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap JVNoData {
            get {
                object obj = ResourceManager.GetObject("JVNoData", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap JVNoDataNoImage {
            get {
                object obj = ResourceManager.GetObject("JVNoDataNoImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap JVNoImage {
            get {
                object obj = ResourceManager.GetObject("JVNoImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap JVS_ScrollerBackground {
            get {
                object obj = ResourceManager.GetObject("JVS_ScrollerBackground", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string JvSearchViewSearchForLabel {
            get {
                return ResourceManager.GetString("JvSearchViewSearchForLabel", resourceCulture);
            }
        }
        
        internal static string JvSearchViewSearchScopeLabel {
            get {
                return ResourceManager.GetString("JvSearchViewSearchScopeLabel", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap lib96 {
            get {
                object obj = ResourceManager.GetObject("lib96", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LibMgr_UseLastUsedUserSettingsLabel {
            get {
                return ResourceManager.GetString("LibMgr_UseLastUsedUserSettingsLabel", resourceCulture);
            }
        }
        
        internal static string LibMgr_UseLastUsedUserSettingsToolTip {
            get {
                return ResourceManager.GetString("LibMgr_UseLastUsedUserSettingsToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Icon LngResDoc {
            get {
                object obj = ResourceManager.GetObject("LngResDoc", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap logo_claim_400px {
            get {
                object obj = ResourceManager.GetObject("logo_claim_400px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Mask {
            get {
                object obj = ResourceManager.GetObject("Mask", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MaskActive {
            get {
                object obj = ResourceManager.GetObject("MaskActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap numbervar {
            get {
                object obj = ResourceManager.GetObject("numbervar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon numvar {
            get {
                object obj = ResourceManager.GetObject("numvar", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string OpenControlConfigAutomaticallyLabel {
            get {
                return ResourceManager.GetString("OpenControlConfigAutomaticallyLabel", resourceCulture);
            }
        }
        
        internal static string OpenControlConfigAutomaticallyToolTip {
            get {
                return ResourceManager.GetString("OpenControlConfigAutomaticallyToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Icon openfolder16 {
            get {
                object obj = ResourceManager.GetObject("openfolder16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon openlibrary32 {
            get {
                object obj = ResourceManager.GetObject("openlibrary32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap OtherFile {
            get {
                object obj = ResourceManager.GetObject("OtherFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon page_white_text {
            get {
                object obj = ResourceManager.GetObject("page_white_text", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap Project {
            get {
                object obj = ResourceManager.GetObject("Project", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SearchForComboBoxItemCounterLabel {
            get {
                return ResourceManager.GetString("SearchForComboBoxItemCounterLabel", resourceCulture);
            }
        }
        
        internal static string SearchForComboBoxItemCounterToolTip {
            get {
                return ResourceManager.GetString("SearchForComboBoxItemCounterToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Icon SearchLetter {
            get {
                object obj = ResourceManager.GetObject("SearchLetter", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string SelectValue_NewRegisterdefinition {
            get {
                return ResourceManager.GetString("SelectValue_NewRegisterdefinition", resourceCulture);
            }
        }
        
        internal static string SelectValue_SelectCommServiceTag {
            get {
                return ResourceManager.GetString("SelectValue_SelectCommServiceTag", resourceCulture);
            }
        }
        
        internal static string SelectValue_SelectResource {
            get {
                return ResourceManager.GetString("SelectValue_SelectResource", resourceCulture);
            }
        }
        
        internal static string ShortcutsGroupDescription {
            get {
                return ResourceManager.GetString("ShortcutsGroupDescription", resourceCulture);
            }
        }
        
        internal static string ShortcutsGroupLabel {
            get {
                return ResourceManager.GetString("ShortcutsGroupLabel", resourceCulture);
            }
        }
        
        internal static string ShortcutsTabToolTipText {
            get {
                return ResourceManager.GetString("ShortcutsTabToolTipText", resourceCulture);
            }
        }
        
        internal static string SortingOrderGroupLabel {
            get {
                return ResourceManager.GetString("SortingOrderGroupLabel", resourceCulture);
            }
        }
        
        internal static string SortingOrderGroupToolTip {
            get {
                return ResourceManager.GetString("SortingOrderGroupToolTip", resourceCulture);
            }
        }
        
        internal static string state_CreateSelectionLabel {
            get {
                return ResourceManager.GetString("state_CreateSelectionLabel", resourceCulture);
            }
        }
        
        internal static string state_CreateSelectionToolTip {
            get {
                return ResourceManager.GetString("state_CreateSelectionToolTip", resourceCulture);
            }
        }
        
        internal static string state_PathDelimiterLabel {
            get {
                return ResourceManager.GetString("state_PathDelimiterLabel", resourceCulture);
            }
        }
        
        internal static string state_PathDelimiterToolTip {
            get {
                return ResourceManager.GetString("state_PathDelimiterToolTip", resourceCulture);
            }
        }
        
        internal static string state_SortingOrder_CaseSensitiveSortingLabel {
            get {
                return ResourceManager.GetString("state_SortingOrder_CaseSensitiveSortingLabel", resourceCulture);
            }
        }
        
        internal static string state_SortingOrder_CaseSensitiveSortingToolTip {
            get {
                return ResourceManager.GetString("state_SortingOrder_CaseSensitiveSortingToolTip", resourceCulture);
            }
        }
        
        internal static string state_SortingOrder_ControlsInFrontOfFoldersLabel {
            get {
                return ResourceManager.GetString("state_SortingOrder_ControlsInFrontOfFoldersLabel", resourceCulture);
            }
        }
        
        internal static string state_SortingOrder_ControlsInFrontOfFoldersToolTip {
            get {
                return ResourceManager.GetString("state_SortingOrder_ControlsInFrontOfFoldersToolTip", resourceCulture);
            }
        }
        
        internal static string state_SortingOrder_DescendingOrderLabel {
            get {
                return ResourceManager.GetString("state_SortingOrder_DescendingOrderLabel", resourceCulture);
            }
        }
        
        internal static string state_SortingOrder_DescendingOrderToolTip {
            get {
                return ResourceManager.GetString("state_SortingOrder_DescendingOrderToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Icon stringvar {
            get {
                object obj = ResourceManager.GetObject("stringvar", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon tag {
            get {
                object obj = ResourceManager.GetObject("tag", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap tag_doc {
            get {
                object obj = ResourceManager.GetObject("tag_doc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Template {
            get {
                object obj = ResourceManager.GetObject("Template", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string TitleJVLibMgrClient {
            get {
                return ResourceManager.GetString("TitleJVLibMgrClient", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Trigger {
            get {
                object obj = ResourceManager.GetObject("Trigger", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UserSettingsGroupLabel {
            get {
                return ResourceManager.GetString("UserSettingsGroupLabel", resourceCulture);
            }
        }
        
        internal static string UserSettingsGroupToolTip {
            get {
                return ResourceManager.GetString("UserSettingsGroupToolTip", resourceCulture);
            }
        }
        
        internal static string ViewSelectionKeyLabel {
            get {
                return ResourceManager.GetString("ViewSelectionKeyLabel", resourceCulture);
            }
        }
        
        internal static string ViewSelectionKeyToolTip {
            get {
                return ResourceManager.GetString("ViewSelectionKeyToolTip", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Visualisation {
            get {
                object obj = ResourceManager.GetObject("Visualisation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
