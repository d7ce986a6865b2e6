using System.Drawing.Design;

using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

}
