/*
 * Holds an event's ID and its list of conditional parameters as public fields, with no logic of
 * its own.
 */
namespace Solnolia.JVERProjectConverterDotNet.Singletons
{
    using System.Collections.Generic;

    /// <summary>
    /// Object to save Event Data.
    /// </summary>
    internal class CJVEvent
    {
        #region ATTRIBUTES

        public string m_strEventID;

        /// <summary>
        /// The constructor leaves this null, so callers must assign a list before adding to it.
        /// </summary>
        public List<CJVConditionalParam> m_listConditionalParam;

        #endregion //ATTRIBUTES

        public CJVEvent()
        {
        }
    }
}
