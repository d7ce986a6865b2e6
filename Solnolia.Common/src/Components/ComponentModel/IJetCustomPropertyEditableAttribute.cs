/*
 * Contract for passing a custom edit request along with the current string value.
 */
namespace Solnolia.Common.Components.ComponentModel
{
    public interface IJetCustomPropertyEditableAttribute
    {
        void Fire_OnShowCustom(string sValue);
    }

}
