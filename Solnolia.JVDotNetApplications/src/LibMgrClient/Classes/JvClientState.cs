using System;

using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes {
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    /// <summary>
    /// serializable from client gui to save and load client settings to and from file
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [XmlRoot("ClientState", Namespace = "", IsNullable = true)]
    public sealed class JvClientState {
        #region Fields
        private string _keyword;
        private object _syncObject = new object();
        #endregion

        #region Constructors & Destructors
        /// <summary>Initializes a new instance of the <see cref="JvClientState"/> class.</summary>
        public JvClientState() {
            SortingOrder = new JVSortingOrder();
            Keyword = string.Empty;
            SelectedViewComponents = null;
            SelectedTreeComponent = string.Empty;
            PathDelimiter = @"\";
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Creates a deep copy of this state under a lock, so it can be handed to other threads.
        /// </summary>
        /// <returns>The returned copy copies this object deep.</returns>
        public JvClientState Clone() {
            lock (_syncObject) {
                var copy = new JvClientState {
                    Keyword = Keyword,
                    PathDelimiter = PathDelimiter,
                    SelectedViewComponents = SelectedViewComponents == null ? null : SelectedViewComponents.Clone() as string[],
                    CreateSelection = CreateSelection,
                    SelectedTreeComponent = SelectedTreeComponent,
                };

                if (SortingOrder != null) {
                    copy.SortingOrder = new JVSortingOrder(
                        SortingOrder.CaseSensitiveSorting,
                        SortingOrder.DescendingOrder,
                        SortingOrder.ControlsInFrontOfFolders);
                }

                return copy;
            }
        }
        #endregion

        #region Properties
        /// <summary>Saves and restores whether only a new selection
        ///          should be created instead of using the selected Component as new root (true) or not (false).
        ///</summary>
        [XmlElement]
        public bool CreateSelection { get; set; }

        /// <summary>Saves and restores the actual used path delimiter.</summary>
        [XmlAttribute]
        public string PathDelimiter { get; set; }

        /// <summary>Saves and restores the actual serch keyword as a single string.</summary>
        [XmlElement]
        public string Keyword {
            get {
                return _keyword;
            }
            set {
                _keyword = value;
            }
        }

        /// <summary>Saves and restores the actual selected tree component as a full path with knowledge
        /// of the pathdelimiter
        ///</summary>
        [XmlElement]
        public string SelectedTreeComponent { get; set; }

        /// <summary>Saves and restores the sorting options used at last visit in the client.</summary>
        [XmlElement]
        public JVSortingOrder SortingOrder { get; set; }

        /// <summary>Saves and restores a list of Components seleceted from last visit as a string array.</summary>
        [XmlArray("SelectedViewComponents")]
        [XmlArrayItem("Component", typeof(string))]
        public string[] SelectedViewComponents { get; set; }
        #endregion

        #region Methods
        public void SetTreeComponent(Composite composite) {
            if (composite == null) {
                SelectedTreeComponent = string.Empty;
            }
            else {
                SelectedTreeComponent = composite.Path.GetFullPath();
            }
        }

        #endregion
    }
}
