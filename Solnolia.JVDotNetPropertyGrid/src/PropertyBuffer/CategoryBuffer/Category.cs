/*
 * Holds one category's name, fixed at construction and exposed read-only.
 */
namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.CategoryBuffer
{
    public class Category
    {
        private string _sName;

        public Category(string sName)
        {
            _sName = sName;
        }
        public string Name { get { return _sName; } }
    }
}
