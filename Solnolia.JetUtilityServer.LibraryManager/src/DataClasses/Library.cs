/*
 * The root composite of a library tree, tied to a file on disk. Setting Name creates the file info
 * and takes the display name from its file name. Dispose releases the tree and then the file's
 * temporary files. The library locks on its own private gate object.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.Common.Components.Extensions;
using Solnolia.JetUtilityServer.LibraryManager.Classes;

namespace Solnolia.JetUtilityServer.LibraryManager.DataClasses
{
    [Description("Library")]
    public sealed class Library : Composite, ITransactionSource
    {
        private readonly object _gate = new object();

        internal System.Version Version { get; set; }
        internal LibraryFileInfo File { get; private set; }

        internal Library()
        {
            // New libraries start at the highest version the parser supports.
            Version = Xml.Parser.MaxSupportedVersion;
        }

        public override void Dispose()
        {
            // The Disposed check lets repeated Dispose calls skip the file cleanup.
            if (!Disposed)
            {
                base.Dispose();

                if (File != null)
                {
                    File.DeleteTemporaryFiles();
                    File = null;
                }
            }            
        }

        internal override Component Clone()
        {
            lock (Gate)
            {
                // The copy is a Directory, not a Library, with the members copied from this
                // instance and clones of all children inserted.
                var library = new Directory();
                if (!library.CopyMembersFrom(this))
                    return null;

                Children.Select(child => child.Clone())
                    .Do(clonedChild => clonedChild.Parent = library)
                    .Execute(library.InsertChild);

                return library;
            }
        }

        internal override bool CopyMembersFrom(Component other)
        {
            lock (Gate)
            {
                // The base copy runs before the type check, so members are still copied when other
                // is not a Library, even though false is returned.
                return base.CopyMembersFrom(other) && other is Library;
            }
        }

        public override string Name
        {
            internal set
            {
                lock (Gate)
                {
                    File = new LibraryFileInfo(value);
                    // Name holds only the file name without extension, while File keeps the full
                    // value given.
                    base.Name = System.IO.Path.GetFileNameWithoutExtension(File.FileName);
                }
            }
        }

        public override object Gate
        {
            // Base methods that lock Gate all use this one private object.
            get { return _gate; }
        }
    }
}
