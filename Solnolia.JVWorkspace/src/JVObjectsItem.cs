namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// A folder node that groups object items (such as the events of a mask) under a workspace item.
    /// </summary>
    public class JVObjectsItem : JVWorkspaceItemBase
    {
    }
}
