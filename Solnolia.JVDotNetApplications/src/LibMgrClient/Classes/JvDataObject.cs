/*
 * Carries components through the clipboard or drag and drop as an array of their full path
 * strings. One side is computed from the other on first access and then cached. SerializableData
 * comes from Components, and Components is resolved from SerializableData with
 * LibraryManager.FindComponent. Only the path array and the cut flag are serialized. Equality
 * compares the cut flag and the paths in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes {
    /// <summary>
    /// serializable container for components passed through the clipboard or by drag and drop
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class JvDataObject : IDisposable, IEquatable<JvDataObject>, ISerializable {
        #region Fields
        [NonSerialized]
        private bool _disposed;
        /// <summary>
        /// Only this array and the cut flag cross serialization; the components themselves are
        /// rebuilt from it.
        /// </summary>
        private string[] _serializableData;
        [NonSerialized]
        private IEnumerable<Component> _components;
        #endregion

        #region Properties
        public string[] SerializableData {
            get {
                if (_serializableData == null) {
                    // Requires _components to be set. Once computed, the array is not refreshed
                    // when Components is reassigned.
                    _serializableData = _components.Select(component => component.Path.GetFullPath()).ToArray();
                }
                return _serializableData;
            }
            private set {
                _serializableData = value;
            }
        }

        public bool CuttedComponents { get; set; }

        public IEnumerable<Component> Components {
            get {
                if (_components == null) {
                    // Select is deferred, so FindComponent runs again each time the sequence is
                    // enumerated, not once.
                    _components = _serializableData.Select<string, Component>(LibraryManager.FindComponent);
                }
                return _components;
            }
            set {
                _components = value;
            }
        }
        #endregion

        #region Constructors & Destructors
        public JvDataObject() {
        }

        /// <summary>
        /// The keys "IsCutted" and "SerializableData" must match the ones written by GetObjectData.
        /// </summary>
        protected JvDataObject(SerializationInfo info, StreamingContext context) {
            CuttedComponents = info.GetBoolean("IsCutted");
            SerializableData = (string[])info.GetValue("SerializableData", typeof(string[]));
        }
        #endregion

        #region Methods
        public void Dispose() {
            if (!_disposed) {
                _disposed = true;
                _components = null;
                // Both caches are cleared, so a later read of SerializableData needs Components to
                // be set again.
                SerializableData = null;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("IsCutted", CuttedComponents);
            // Reading the property here builds the path array if only Components was set.
            info.AddValue("SerializableData", SerializableData);
            // Records the runtime type, so a derived class is restored as itself.
            info.SetType(GetType());
        }

        public bool Equals(JvDataObject other) {
            if (other == null) {
                return false;
            }
            if (CuttedComponents != other.CuttedComponents) {
                return false;
            }
            // The comparison depends on order, so the same paths in a different order are not
            // equal. Both path arrays are built on demand for the comparison.
            return SerializableData.SequenceEqual(other.SerializableData);
        }
        #endregion
    }
}
