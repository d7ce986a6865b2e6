/*
 * Internal contract for an expression that carries an Operator and tests whether a component
 * matches.
 */
namespace Solnolia.Common.Components.Keywords
{
    internal interface IExpression
    {
        Operator Operator
        {
            get;
        }

        bool Match(IComponent component);

    }
}
