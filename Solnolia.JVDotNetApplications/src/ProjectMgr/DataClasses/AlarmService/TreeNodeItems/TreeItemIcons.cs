namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems
{
    using System.Collections.Generic;
    using System.Drawing;
    using Solnolia.Common.Components.Generics;

    internal class TreeItemIcons
    {
        /// <summary>
        /// The scaled images
        /// </summary>
        private readonly Dictionary<Image, Image> _scaledImages = new Dictionary<Image, Image>();

        /// <summary>
        /// The default icon width and heigth
        /// </summary>
        private const int DefaultIconWidthHeigth = 16;

        /// <summary>
        /// Gets or sets the color of the back.
        /// </summary>
        /// <value>
        /// The color of the back.
        /// </value>
        public Color BackColor { private get; set; }

        /// <summary>
        /// Gets the scaled image of the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Returns the scaled image, or null if the item has no image.</returns>
        public Image GetImage(TreeBaseItem item)
        {
            if (item == null)
            {
                return null;
            }

            if (item.Image == null)
            {
                return null;
            }

            Image image = item.Image;

            Image result;
            if (!_scaledImages.TryGetValue(image, out result))
            {
                result = StaticFunctions.ScaleToFixedSize(image, DefaultIconWidthHeigth, BackColor);
                _scaledImages.Add(image, result);
            }

            return result;
        }
    }
}
