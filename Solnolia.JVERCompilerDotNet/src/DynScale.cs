using System.Xml;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Scales the object along the X or the Y axis in percent (PropertySheet Scale: TagX, MinX, MaxX, StartX, EndX, ...)
    /// </summary>
    public class DynScale : DynRange
    {
        public DynScale(XmlNode node, Object parent, DynamicType type)
            : base(node, parent, (DynType)type, type == DynamicType.ScaleX ? "X" : "Y", 1501)
        {
        }
    }
}
