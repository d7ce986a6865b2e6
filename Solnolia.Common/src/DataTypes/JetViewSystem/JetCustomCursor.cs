using System;
using System.Windows.Forms;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    /// <summary>
    /// Jet Custom Cursor which can be set manually to a cursor shape. Call this with the using(new JetCustomCursor(Cursors.SomeCursor)){}. At the end of the block the cursor will be reset to its default
    /// </summary>
    public class JetCustomCursor : IDisposable
    {
        /// <summary>
        /// The initial cursor which will be set back to normal
        /// </summary>
        private readonly Cursor m_InitialCursor;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cursor">The default cursor will be used as a wait cursor until the Dispose method is called</param>
        private JetCustomCursor(Cursor cursor)
        {
            m_InitialCursor = Cursor.Current;
            Application.DoEvents();
            Cursor.Current = cursor;
        }

        /// <summary>
        /// Gets a wait cursor object with a using directive
        /// </summary>
        public static JetCustomCursor WaitCursor
        {
            get { return new JetCustomCursor(Cursors.WaitCursor); }
        }

        /// <summary>
        /// Gets the default cursor object with a using directive
        /// </summary>
        public static JetCustomCursor Default
        {
            get { return new JetCustomCursor(Cursors.Default); }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Cursor.Current = m_InitialCursor;
        }

        #endregion
    }
}
