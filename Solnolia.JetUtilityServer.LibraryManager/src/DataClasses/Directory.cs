/*
 * A composite tree node that holds a folder picture, scaled to size 96 on a white background when
 * it is built. Clear disposes the picture and sets it to null.
 */
using System.Drawing;
using System.ComponentModel;
using Solnolia.Common.Components.Generics;
using Solnolia.JetUtilityServer.Properties;

namespace Solnolia.JetUtilityServer.LibraryManager.DataClasses
{
    [Description("Directory")]
    public sealed class Directory : Composite
    {
        public Directory()
        {
            Picture = StaticFunctions.ScaleToFixedSize(Resources.folder64.ToBitmap(), 96, Color.White);
        }

        public Image Picture { get; private set; }

        internal override void Clear()
        {
            base.Clear();
            Picture.Dispose();
            Picture = null;
        }
    }
}
