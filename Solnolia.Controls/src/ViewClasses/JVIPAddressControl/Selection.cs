/*
 * Selection choices: None, the zero default, or All.
 */
namespace Solnolia.Controls.ViewClasses.JVIPAddressControl
{
    internal enum Selection
    {
        None,
        All
    }
}
