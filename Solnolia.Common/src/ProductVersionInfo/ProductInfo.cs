/*
 * Describes a product by name, version and install folder, and keeps one lazily created instance
 * for the running program. Version strings are normalized before parsing and fall back to 1.0.
 * Formatting limits the requested field count to the fields that are actually set. Equality,
 * hashing and ordering use only name, ignoring case, and version, and ordering compares name first
 * and then version.
 */
#region Using declarations

using System;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem;

#endregion

namespace Solnolia.Common.ProductVersionInfo
{
    [Serializable]
    public class ProductInfo : IComparable<ProductInfo>, IEquatable<ProductInfo>
    {


        /// <summary>
        /// Locking on this object makes sure the Current instance is built once, even when several
        /// threads read Current at the same time.
        /// </summary>
        private static readonly object SyncObject = new object();
        private static ProductInfo _productInfo;
        /// <summary>
        /// Product Info for the current JetViewSoft or ISODesigner.
        /// </summary>
        public static ProductInfo Current
        {
            get
            {

                lock (SyncObject)
                {
                    if (_productInfo == null)
                    {
                        // The name depends on which product is running, and the directory is the
                        // folder that holds the running executable.
                        _productInfo = new ProductInfo
                            {
                                Version = new Version("3.3.6.2966"),
                                Name =
                                    JVEnvironment.IsJetViewSoft
                                        ? ResXML.JETVIEWSOFTPRODUCTNAME
                                        : ResXML.ISODESIGNERPRODUCTNAME,
                                DirectoryPath =
                                    IOPath.GetDirectoryPath(JVSpecialFolder.ExeFullFileName)
                            };
                        
                    }
                    return _productInfo;
                }
            }
        }

        /// <summary>
        /// This is the fallback for empty or unparseable version strings. Its major of 1 also makes
        /// VersionNumberElements count it as valid.
        /// </summary>
        private static readonly Version MinVersion = new Version(1, 0);

        /// <summary>
        /// Version
        /// </summary>
        public Version Version { get; private set; }

        /// <summary>
        /// Product name, e.g. JetViewSoft or ISODesigner.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Product directory path.
        /// </summary>
        public string DirectoryPath { get; private set; }

        /// <summary>
        /// The default Version() is 0.0. VersionNumberElements treats a major below 1 as having no
        /// fields, so this default formats as an empty version.
        /// </summary>
        private ProductInfo()
        {
            Version = new Version();
            Name = string.Empty;
            DirectoryPath = string.Empty;
        }
        public ProductInfo(string version, string productName)
            : this()
        {
            Version = CreateVersionFromString(version);
            Name = productName;
        }

        /// <summary>
        /// Version.Clone returns object, hence the cast. Name and DirectoryPath are strings and are
        /// shared.
        /// </summary>
        public ProductInfo Clone()
        {
            return new ProductInfo
                       {
                           DirectoryPath = DirectoryPath,
                           Name = Name,
                           Version = Version.Clone() as Version
                       };
        }

        /// <summary>
        /// Normalizes before parsing. For example, 3,3 becomes 3.3, 5 becomes 5.0, .3.6. is trimmed
        /// to 3.6, and null, whitespace or text that still fails to parse gives 1.0. The trim runs
        /// only when a dot is present.
        /// </summary>
        private static Version CreateVersionFromString(string strVersion)
        {
            if (string.IsNullOrWhiteSpace(strVersion))
            {
                return MinVersion;
            }
            // Convert "," to a "."
            strVersion = strVersion.Replace(",", ".");
            // Append ".0" to the string, if no "." is found.
            if (!strVersion.Contains("."))
            {
                strVersion = strVersion + ".0";
            }
            else
            {
                strVersion = strVersion.Trim(new[] { '.' });
            }
            Version result;
            return Version.TryParse(strVersion, out result) ? result : MinVersion;
        }

        /// <summary>
        /// Counts the fields Version really has, since an unset Build or Revision is -1. So 3.3
        /// gives 2, 3.3.6 gives 3, a four-part version gives 4, and any major below 1 gives 0.
        /// </summary>
        private short VersionNumberElements()
        {
            if (Version == null)
            {
                return 0;
            }
            if (Version.Major < 1)
            {
                return 0;
            }
            if (Version.Minor < 0)
            {
                return 0;
            }
            if (Version.Build < 0)
            {
                return 2;
            }
            if (Version.Revision < 0)
            {
                return 3;
            }

            return 4;
        }

        /// <summary>
        /// Caps the requested count at the available fields so Version.ToString is never asked for
        /// more than exist. For example, version 3.3 with the default of 3 prints 3.3, and a zero
        /// major prints an empty string.
        /// </summary>
        public string VersionString(int versionFieldCount = 3)
        {
            if (Version == null)
            {
                return string.Empty;
            }
            var number = VersionNumberElements();
            if (number < 1)
            {
                return string.Empty;
            }
            if (versionFieldCount > number)
            {
                versionFieldCount = number;
            }
            return Version.ToString(versionFieldCount);
        }

        /// <summary>
        /// Produces Name (version). Either part is dropped when empty, so a missing name leaves the
        /// result starting with a space, as in (3.3.6) preceded by a blank.
        /// </summary>
        public string GetProductVersionString(int versionFieldCount = 3)
        {
            var productVersion = string.Empty;
            var strVersion = VersionString(versionFieldCount);
            if (!string.IsNullOrWhiteSpace(strVersion))
            {
                productVersion = " (" + strVersion + ")";
            }
            if (!string.IsNullOrWhiteSpace(Name))
            {
                productVersion = Name + productVersion;
            }
            if (string.IsNullOrWhiteSpace(productVersion))
            {
                return string.Empty;
            }
            return productVersion;
        }

        #region IEquatable及びIComparable実装

        public bool Equals(ProductInfo other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Names are compared ignoring case, matching the case-insensitive hash in GetHashCode.
            return Equals(other.Version, Version) && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact type, so an instance of a derived type never equals a
            // ProductInfo.
            if (obj.GetType() != typeof(ProductInfo))
            {
                return false;
            }
            return Equals((ProductInfo)obj);
        }

        public override int GetHashCode()
        {
            // Combines the version hash, multiplied by 397, with a case-insensitive name hash, so
            // objects that are equal under Equals always hash the same.
            return ((Version != null ? Version.GetHashCode() : 0) * 397) ^ (Name != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Name) : 0);
        }

        public int CompareTo(ProductInfo other)
        {
            // Names are ordered ignoring case, and versions break ties. For example, 3.3 sorts
            // before 3.3.6, because a missing build of -1 is lower than 6.
            var c = string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
            if (c == 0)
            {
                return Version.CompareTo(other.Version);
            }
            return c;
        }

        #endregion
    }
}
