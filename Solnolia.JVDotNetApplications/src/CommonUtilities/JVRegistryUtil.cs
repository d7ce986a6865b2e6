using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9DBF90D3-7085-4C0A-8197-35D5F56A0CCE")]
    public class JVRegistryUtil : IJVRegistryUtil
    {
        public JVRegistryUtil()
        { 
        }

        /// <summary>
        /// To rename subKey name
        /// </summary>
        /// <param name="sParentKey">Parent Key name</param>
        /// <param name="sSubKey">sub key to rename</param>
        /// <param name="sNewSubKey">new name of the sub key</param>
        /// <returns>rename status</returns>
        public bool RenameKey(string sParentKey, string sSubKey, string sNewSubKey)
        {
            try
            {
                using (RegistryKey parent = Registry.CurrentUser.OpenSubKey(sParentKey, true))
                {
                    if (parent == null)
                        return false;

                    // Delete sub key, if it already exists
                    //
                    parent.DeleteSubKeyTree(sNewSubKey, false);

                    if (!CopyKey(parent, sSubKey, sNewSubKey))
                        return false;

                    parent.DeleteSubKeyTree(sSubKey);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// To copy Registry key
        /// </summary>
        /// <param name="parentKey">registry parent key</param>
        /// <param name="keyNameToCopy">key name to copy</param>
        /// <param name="newKeyName">new name of the key</param>
        public bool CopyKey(RegistryKey parentKey, string keyNameToCopy, string newKeyName)
        {
            using (RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy))
            {
                if (sourceKey == null)
                    return false;

                using (RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName))
                {
                    RecurseCopyKey(sourceKey, destinationKey);
                }
            }
            return true;
        }

        /// <param name="sourceKey">source key to copy</param>
        /// <param name="destinationKey">destination destination where to copy</param>
        private void RecurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            // copy all child Values
            //
            foreach (string sKey in sourceKey.GetValueNames())
            {
                Object objValue = sourceKey.GetValue(sKey);
                RegistryValueKind valKind = sourceKey.GetValueKind(sKey);
                destinationKey.SetValue(sKey, objValue, valKind);
            }

            // Copy all child keys
            //
            foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames())
            {
                using (RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName))
                using (RegistryKey destSubKey = destinationKey.CreateSubKey(sourceSubKeyName))
                {
                    RecurseCopyKey(sourceSubKey, destSubKey);
                }
            }
        }
    }
}
