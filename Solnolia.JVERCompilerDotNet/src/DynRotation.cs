using System.Xml;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Rotates the object in degrees around its reference point (PropertySheet Rotation: Tag, Min, Max, Start, End, RefPoint)
    /// </summary>
    public class DynRotation : DynRange
    {
        public DynRotation(XmlNode node, Object parent)
            : base(node, parent, DynType.dtRotation, "", 1401)
        {
        }
    }
}
