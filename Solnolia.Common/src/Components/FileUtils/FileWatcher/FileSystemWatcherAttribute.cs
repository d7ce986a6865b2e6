/*
 * Class-level marker naming the one file extension, without the dot and compared ignoring case,
 * that FileSystemWatcherItem.CheckFileExtension accepts for a file-path type; subclasses inherit
 * it and it may appear once per class.
 */
using System;
using System.Runtime.InteropServices; 

namespace Solnolia.Common.Components.FileUtils.FileWatcher 
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class FileSystemWatcherAttribute : Attribute
    {
        private string _FileExtension = string.Empty;

        public FileSystemWatcherAttribute()
        {
        }

        public FileSystemWatcherAttribute(string fileExtension)
        {
            this.FileExtension = fileExtension;
        }

        public string FileExtension
        {
            get
            {
                return _FileExtension;
            }
            set
            {
                _FileExtension = value;
            }
        }
    }
}
