/*
 * Lets an implementer supply the StandardValuesCollection that a TypeConverter offers, chosen by a
 * name string.
 */
using System.ComponentModel;

namespace Solnolia.Common.Components.ComponentModel
{
    public interface IJetTypeListConverterConformable
    {
        TypeConverter.StandardValuesCollection GetValuesCollection(string strName);

    }
}
