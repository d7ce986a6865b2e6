using System.Collections.Generic;

namespace Solnolia.Common.Components.Generics
{
    /// <summary>
    /// Composite to static lists with word matching methods.
    /// Extends on simple search strings.
    /// </summary>
    public interface IJvTextFragmentComposite<TComponentType>: IJvTextFragmentSearchable
        where TComponentType: class, IJvTextFragmentSearchable
    {
        List<TComponentType> Children
        {
            get;
        }

    }
}
