/*
 * Logical operators for keyword expressions. None is 0, so it is also the default value.
 */
namespace Solnolia.Common.Components.Keywords
{
    public enum Operator
    {
        None = 0,
        And,
        Not,
        Or
    }
}
