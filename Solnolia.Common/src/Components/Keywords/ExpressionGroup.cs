using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solnolia.Common.Components.Keywords
{
    /// <summary>
    /// Realizes a part of the global expression e. g. e1(AND or OR)e2(AND or OR)....
    /// with eN = IExpression e.g. Operator Expression or keyword Expression or ExpressionGroup
    /// </summary>
    internal class ExpressionGroup : IExpression
    {
        public ExpressionGroup()
        {
            InnerExpressions = new List<IExpression>();
        }

        public List<IExpression> InnerExpressions { get; private set; }
        public Operator Operator { get; set; }


        //The keywords that are related to a hit are collected in a list. Depending on the logical link need not all keywords
        //apply to the hit. Example: Circuit AND Stencil OR XOr NOT Sys04072
        //The group is created within the searched list. 
        public bool Match(IComponent component)
        {
            bool? localResult = null;

            foreach (IExpression ie in InnerExpressions)
            {
                switch (ie.Operator)
                {
                    case Operator.And:


                        localResult = (localResult ?? true) && ie.Match(component);
                        break;
                    case Operator.Or:

                        localResult = (localResult ?? false) || ie.Match(component);
                        break;
                    case Operator.Not:

                        localResult = (localResult ?? true) && (!ie.Match(component));
                        break;
                    default:
                        throw new ArgumentException("Unknown operator: " + ie.Operator);
                }
            }
            return localResult ?? false;
        }



        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(Operator.ToString().ToUpper());
            sb.Append(" (");
            foreach (IExpression ie in InnerExpressions)
            {
                sb.Append(" ");
                sb.Append(ie.ToString());
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
}
