using System.Xml;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Moves the object along the X or the Y axis (PropertySheet Move: TagX, MinX, MaxX, StartX, EndX, ...)
    /// </summary>
    public class DynMove : DynRange
    {
        public DynMove(XmlNode node, Object parent, DynamicType type)
            : base(node, parent, (DynType)type, type == DynamicType.MoveX ? "X" : "Y", 1301)
        {
        }
    }
}
