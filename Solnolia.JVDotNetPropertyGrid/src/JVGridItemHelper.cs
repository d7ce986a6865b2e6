/*
 * Finds the grid row that belongs to a given property descriptor, anywhere in a property grid, by
 * climbing from any grid item to the root and then searching the tree depth first.
 */
using System.Windows.Forms;
using PropertySpecDescriptor = Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag.PropertySpecDescriptor;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid
{
    public class JVGridItemHelper
    {
        /// <summary>
        /// gridItem must be non-null, because the climb reads its Parent without a check.
        /// </summary>
        public static GridItem FindGridItem(GridItem gridItem, PropertySpecDescriptor propDesc)
        {
            var topLevelParentGridItem = FindTopLevelParentGridItem(gridItem);

            if (topLevelParentGridItem == null)
                return null;

            return FindGridItemInChildren(topLevelParentGridItem, propDesc);
        }

        private static GridItem FindTopLevelParentGridItem(GridItem gridItem)
        {
            while(gridItem.Parent != null)
            {
                gridItem = gridItem.Parent;
            }
            // The root is the item with no parent, so this never returns null.
            return gridItem;
        }

        private static GridItem FindGridItemInChildren(GridItem gridItem, PropertySpecDescriptor propDesc)
        {
            if (gridItem == null)
                return null;

            var descriptor = gridItem.PropertyDescriptor as PropertySpecDescriptor;

            if (descriptor != null)
            {
                // Rows match on Category and Dispid only, so the first match in pre-order wins,
                // with a parent checked before its children.
                if (descriptor.PropertySpec.Row.Category == propDesc.PropertySpec.Row.Category &&
                    descriptor.PropertySpec.Row.Dispid == propDesc.PropertySpec.Row.Dispid)
                    return gridItem;
            }

            foreach (GridItem item in gridItem.GridItems)
            {
                var tmp = FindGridItemInChildren(item, propDesc);

                if (tmp != null)
                    return tmp;
            }
            return null;
        }
    }
}
