namespace Solnolia.JVWorkspaceView.Common
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The static list view images.
    /// </summary>
    [ComVisible(false)]
    public enum StaticListViewImages
    {
        /// <summary>
        /// The no image.
        /// </summary>
        NoImage = 0
    }
}
