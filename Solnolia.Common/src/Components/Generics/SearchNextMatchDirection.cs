namespace Solnolia.Common.Components.Generics
{
    /// <summary>
    /// Enumeration for the user to choose the the method used for 
    /// searching the next match in a IJvTextFragmentComposite.
    /// </summary>
    public enum SearchNextMatchDirection
    {
        None = 0,

        /// <summary>
        /// Handled top down in alphabetical alignment in tree associated to file system.
        /// </summary>
        Ascending = 1,

        /// <summary>
        /// Handled bottom up in alphabetical alignment in tree associated to file system.
        /// </summary>
        Descending,

        /// <summary>
        /// Handled top down in alphabetical alignment in tree associated to file system
        /// starting with equal items.
        /// </summary>
        AscendingRepeat,

        /// <summary>
        /// Handled bottom up in alphabetical alignment in tree associated to file system
        /// starting with equal items.
        /// </summary>
        DescendingRepeat
        
    }

}
